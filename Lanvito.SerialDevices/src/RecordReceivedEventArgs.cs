using System;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Event argument container for sending received record back to clients
    /// </summary>
    public class RecordReceivedEventArgs : EventArgs
    {
        private byte[] _record;

        public RecordReceivedEventArgs(byte[] Record)
        {
            // The array is stored by reference; changes by the caller or a listener are seen by
            // everyone holding these arguments.
            _record = Record;
        }

        public byte[] Record
        {
            get { return _record; }
            set { _record = value; }
        }

    }
}
