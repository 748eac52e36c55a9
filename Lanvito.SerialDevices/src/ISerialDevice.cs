/*
 * Serial device contract adding its device type and a record-received event.
 */
using System;
namespace Lanvito.SerialDevices
{
    public interface ISerialDevice : ICommPortController, IDisposable
    {
        SupportedSerialDevices Device { get; }

        event RecordReceivedEventHandler RecordReceived;
    }
}
