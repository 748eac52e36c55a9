using System;
using Lanvito.Common;

namespace Lanvito.SerialDevices
{

    /// <summary>
    /// Container of encapsulated data along with source device
    /// </summary>
    public class SerialDeviceTransmission : ISerialDeviceTransmission
    {
        /// <summary>
        /// The source device type is fixed at construction; only the data can be replaced.
        /// </summary>
        private SupportedSerialDevices _device;
        private byte[] _data;

        /// <summary>
        /// Provides constructor to package transmitted bytes into an object
        /// for distribution through the messaging system
        /// </summary>
        /// <param name="SourceDevice">Device which transmitted the data</param>
        /// <param name="Data">Data transmitted</param>
        public SerialDeviceTransmission(SupportedSerialDevices SourceDevice, byte[] Data)
        {
            _device = SourceDevice;
            _data = Data;
        }

        /// <summary>
        /// Device which transmitted these bytes
        /// </summary>
        public SupportedSerialDevices SourceDevice
        {
            get { return _device; }
        }

        /// <summary>
        /// Bytes encapsulated by this object
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Gets string representation of object
        /// </summary>
        /// <returns>Object string</returns>
        public string ToString()
        {
            string str = _device.ToString() + ", ";
            str += Utilities.ByteArrayToString(_data);
            
            return str;
        }

        /// <summary>
        /// Gets printable string representation of object
        /// </summary>
        /// <param name="MakePrintable">True to convert non printable
        /// characters to printable version</param>
        /// <returns>Object String</returns>
        public string ToString(bool MakePrintable)
        {
            string str = _device.ToString() + ", ";
            str += Utilities.ByteArrayToString(_data, MakePrintable);

            return str;
        }
    }
}
