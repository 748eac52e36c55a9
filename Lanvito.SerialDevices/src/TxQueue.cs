/*
 * A single process-wide queue of SerialDeviceTransmission items, obtained through GetInstance. Its
 * Enqueue and Dequeue wrap the base queue calls in a shared lock and log each item. On the first
 * Enqueue, a setting decides whether each enqueued item is also written to a capture file.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Summary description for TxQueue.
    /// </summary>
    public class TxQueue : Queue<SerialDeviceTransmission>, IDisposable
    {
        #region private static TxQueue _instance = null
        private static TxQueue _instance = null;
        private static readonly object _instanceLock = new object();
        #endregion

        #region private object _lock = new object()
        private object _lock = new object();
        #endregion

        #region private bool _captureInit = false;
        private bool _captureInit = false;
        #endregion

        #region private SerialDeviceCaptureFile _captureFile = null;
        private SerialDeviceCaptureFile _captureFile = null;
        #endregion

        #region private TxQueue()
        private TxQueue()
        {
        }
        #endregion
        #region public static TxQueue GetInstance()
        public static TxQueue GetInstance()
        {
            // Locking around the null check makes concurrent first callers share one instance
            // instead of each creating its own.
            lock (_instanceLock)
                if (_instance == null)
                    _instance = new TxQueue();

            return _instance;
        }
        #endregion

        #region public void Dispose()
        public void Dispose()
        {
        }
        #endregion

        #region public void Enqueue(SerialDeviceTransmission Tx)
        /// <summary>
        /// This is declared without override, so it hides Queue.Enqueue. Code that holds the object
        /// as a Queue&lt;SerialDeviceTransmission&gt; calls the base method and skips the lock, the
        /// capture and the log.
        /// </summary>
        public void Enqueue(SerialDeviceTransmission Tx)
        {
            lock (_lock)
            {
                base.Enqueue(Tx);

                CommCapture(Tx);
            }

            Log.GetInstance().WriteLog(LogEntryType.Information, "TxQueue reports receipt of record [" + Tx.ToString(true) + "]");
        }
        #endregion // public void Enqueue(SerialDeviceTransmission Tx)

        #region public SerialDeviceTransmission Dequeue()
        /// <summary>
        /// The same hiding applies here. The base Dequeue throws InvalidOperationException on an
        /// empty queue, and that reaches the caller before anything is logged.
        /// </summary>
        public SerialDeviceTransmission Dequeue()
        {
            SerialDeviceTransmission ret = null;

            lock (_lock)
                ret = base.Dequeue();

            Log.GetInstance().WriteLog(LogEntryType.Information, "TxQueue releasing record [" + ret.ToString() + "]");

            return ret;
        }
        #endregion

        #region private void CommCapture(SerialDeviceTransmission Tx)
        /// <summary>
        /// This runs inside Enqueue's lock, so the setting is read once even with concurrent
        /// producers. A missing, empty or '0' value leaves capture off, and because _captureInit is
        /// set either way, later changes to the setting are not seen by this instance.
        /// </summary>
        private void CommCapture(SerialDeviceTransmission Tx)
        {
            if (!_captureInit)
            {
                string selector = TextSettings.GetInstance()[SettingTypes.RollCall, "CommCaptureFile"];
                if (selector != null && selector.Length > 0)
                {
                    if (!selector.Equals(0.ToString()))
                        _captureFile = new SerialDeviceCaptureFile("C:\\Program Files\\Lanvito", "Capture.txt");
                }

                _captureInit = true;
            }

            if (_captureFile != null)
                _captureFile.Capture(Tx);
        }
        #endregion // private void CommCapture(SerialDeviceTransmission Tx)
    }
}
