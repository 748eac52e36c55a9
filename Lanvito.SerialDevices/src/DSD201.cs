/*
 * Turns the raw byte stream from a serial port into framed records for the DSD-201 reader. Once a
 * port is assigned through CommPort, each DataArrived chunk is appended to a persistent character
 * buffer. CommDataArrived then repeatedly cuts out each span that starts with TxStartDelimiter and
 * ends with TxEndDelimiter, and raises RecordReceived with that span's bytes. Port errors and
 * parsing exceptions are only written to the log, so Log must be assigned before the port starts
 * delivering data.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Windows.Forms;

using Lanvito.Comm;
using Sax.Communications.Community;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Record reader device class for the DSD-201
    /// </summary>
    public class DSD201 : ISerialDevice, ICommPortController, IDisposable
    {
        
        #region public static string TxStartDelimiter = (Convert.ToString((char)0x14) + Convert.ToString((char)0x11)); //  DLE \ DC1
        /// <summary>
        /// The two-character marker every record must begin with; CommDataArrived drops anything in
        /// the buffer ahead of it.
        /// </summary>
        public static string TxStartDelimiter = (Convert.ToString((char)0x14) + Convert.ToString((char)0x11)); //  DLE \ DC1
        #endregion

        #region public static string TxEndDelimiter = (Convert.ToString((char)0x0D) + Convert.ToString((char)0x0A)); // <cr><lf>
        /// <summary>
        /// Marks the end of a record, and it is kept in the bytes passed to RecordReceived, so
        /// subscribers see both delimiters.
        /// </summary>
        public static string TxEndDelimiter = (Convert.ToString((char)0x0D) + Convert.ToString((char)0x0A)); // <cr><lf>
        #endregion

        #region public DSD201()
        /// <summary>
        /// Creates a new DSD201 instance.
        /// </summary>
        public DSD201()
		{
		}
        #endregion

        #region public void Dispose()
        /// <summary>
        /// Implements IDisposable.Dispose.
        /// </summary>
        public void Dispose()
        {
            // The port may never have been assigned, hence the null check.
            if (_port != null)
                _port.Dispose();
        }
        #endregion

        #region public ICommDevice CommPort {get; set}
        /// <summary>
        /// Gets or sets the instance of the communications port.
        /// </summary>
        public ICommDevice CommPort
        {
            get { return _port; }
            set
            {
                // Assigning a new port disposes the previous one before the handlers are attached
                // to the replacement.
                if (_port != null)
                    _port.Dispose();

                _port = value;
                _port.DataArrived += new DataArrivedEventHandler(CommDataArrived);
                _port.CommError += new CommErrorEventHandler(CommDataError);
            }
        }
        #endregion

        #region public event RecordReceivedEventHandler RecordReceived
        /// <summary>
        /// Implements the <see cref="RecordReceivedEventHandler"/> protocol
        /// </summary>
        public event RecordReceivedEventHandler RecordReceived;
        #endregion

        #region protected void CommDataArrived(object sender, DataArrivedEventArgs e)
        /// <summary>
        /// Handles the CommPort.DataArrived event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CommDataArrived(object sender, DataArrivedEventArgs e)
        {
            try
            {
                // done stops the scan when no complete record remains, and aberrant notes a
                // zero-length cut so that a single warning is logged after the loop.
                bool done = false;
                bool aberrant = false;
                int i, j;
                string record;

                _log.WriteLog(LogEntryType.Information, "DSD201 data received [" + Utilities.ByteArrayToString(e.Data, true) + "]");

                // assimilate incoming bytes into string memory
                foreach (byte b in e.Data)
                    _buffer += (char)b;

                // Worked example: for a buffer of 'xy' + start + 'ABC' + CR LF, i = 2, so the
                // buffer is trimmed to start + 'ABC' + CR LF. Then j = 5, and the record length is
                // 5 + 2 = 7, which is the whole remaining buffer; it is removed and the loop ends.
                do
                {
                    // reset any extraneous front-end data
                    i = _buffer.IndexOf(TxStartDelimiter);
                    if (i > 0)
                    {
                        // After trimming, the start delimiter sits at index 0, which lets the
                        // later Substring treat j as an offset from the front.
                        _buffer = _buffer.Substring(i);
                        i = 0;
                    }

                    // isolate any record
                    if (i < 0)
                        done = true;
                    else
                    {
                        // End delimiter?
                        j = _buffer.IndexOf(TxEndDelimiter);
                        // With no end delimiter yet, the record is partial and stays in _buffer
                        // until a later DataArrived call completes it.
                        if (j < 0)
                            done = true;
                        else
                        {
                            record = _buffer.Substring(i, j + TxEndDelimiter.Length);
                            if (record != string.Empty)
                            {
                                _log.WriteLog(LogEntryType.Information, "DSD201 record identified and received event raised. Record:" + _buffer);
                                // identified new record, notify subscribers and remove from buffer
                                if (RecordReceived != null)
                                    RecordReceived(this, new RecordReceivedEventArgs(Utilities.StringToByteArray(record)));
                                // The record always starts at index 0, so cutting its length off
                                // the front leaves whatever follows for the next pass.
                                _buffer = _buffer.Substring(record.Length);
                            }
                            else
                            {
                                done = true;
                                aberrant = true;
                            }
                        }
                    }
                } while ((_buffer.Length > 0) && !done);

                if (aberrant)
                    _log.WriteLog(LogEntryType.Information, "DSD201 reports malformed record received: " + Utilities.ByteArrayToString(e.Data), EventLogEntryType.Warning);

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so _buffer keeps its state at the moment
                // of failure and the next chunk is parsed on top of it.
                _log.WriteLog(LogEntryType.Error, "CommDataArrived - likely malformed record [" + Utilities.ByteArrayToString(e.Data) + "]:" + ex.ToString(), EventLogEntryType.Error, Utilities.StringToByteArray(e.ToString()));
            }
        }
        #endregion

        #region private void CommDataError(object sender, CommErrorEventArgs e)
        /// <summary>
        /// Handles the CommPort.CommError event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommDataError(object sender, CommErrorEventArgs e)
        {
            _log.WriteLog(LogEntryType.Error, "CommDataError: " + e.Message, EventLogEntryType.Error, Utilities.StringToByteArray(e.ToString()));
        }
        #endregion

        #region private ICommDevice _port = null
        private ICommDevice _port = null;
        #endregion

        #region private string _buffer = string.Empty
        /// <summary>
        /// Holds received bytes, one char per byte, across DataArrived calls until they form a
        /// complete record.
        /// </summary>
        private string _buffer = string.Empty;
        #endregion



        #region private Log _log;
        private Log _log = null;
        #endregion // private Log _log;

        #region public Lanvito.Common.Logging.Log Log
        public Lanvito.Common.Logging.Log Log
        {
            get { return _log; }
            set { _log = value; }
        }
        #endregion //public Lanvito.Common.Logging.Log Log

        #region public SupportedSerialDevices Device { get; }
        public SupportedSerialDevices Device { get { return SupportedSerialDevices.DSD201; } }
        #endregion // public SupportedSerialDevices Device { get; }
    }
}
