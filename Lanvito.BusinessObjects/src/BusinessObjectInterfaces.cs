/*
 * Declares the contracts for business objects and device records. Both expose a string Key and
 * typed equality. Device records also decode themselves from a byte array and carry a report key.
 */
using System;

using Lanvito.Common;

namespace Lanvito.BusinessObjects
{
    public interface IBusinessObject
    {
        string Key { get; }
        bool Equals(IBusinessObject Object);
        string ToString();

    }

    public interface IDeviceRecord
    {
        void FromByteArray(byte[] Data);
        string Key { get; }
        string ReportKey { get; }

        string ToString();
        bool Equals(IDeviceRecord Record);
    }

    /// <summary>
    /// Adds a writable Timestamp to the device-record contract.
    /// </summary>
    public interface ITimestampedDeviceRecord : IDeviceRecord
    {
        DateTime Timestamp { get; set; }

    }


}
