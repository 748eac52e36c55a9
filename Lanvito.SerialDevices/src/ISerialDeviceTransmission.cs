/*
 * Contract for a device transmission: the source device kind and a settable raw byte payload.
 */
using System;

namespace Lanvito.SerialDevices
{
    public interface ISerialDeviceTransmission
    {
        SupportedSerialDevices SourceDevice { get; }
        Byte[] Data { get; set;  }
        String ToString();
    }
}
