using System;
using System.Timers;
using System.IO;
using Lanvito.Comm;
using Lanvito.Common.Enums;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Simulates serial data received from a DSD201 device
    /// </summary>
    public class DSD201Simulation : DSD201, ISerialDevice, ICommPortController, IDisposable
    {
        #region Constants and declarations

        /// <summary>
        /// Number of bytes read from the simulation file for each simulated record.
        /// </summary>
        public const int DSD201RecordLength = 35;

        #endregion

        #region Construction and destruction

        private Timer _timer;
        private string _path;
        private BinaryReader _file;
        private int _interval;
        private dlgDSD_201Simulation _dlg;
        private bool _rollFile;

        public DSD201Simulation()
            : base()
        {
            _timer = null;
            _path = String.Empty;
            _file = null;
            // Default of 5000 ms between simulated records, used when the timer is first created.
            _interval = 5000;
            _dlg = null;
            _rollFile = false;

            // Records raised by the base class are re-raised through this class's own
            // RecordReceived event, which hides the base event.
            base.RecordReceived += new RecordReceivedEventHandler(DSD201Simulation_RecordReceived);
            _dlg = new dlgDSD_201Simulation(this);

            // The control dialog is shown as soon as the simulation is constructed.
            _dlg.Show();
        }

        public new void Dispose()
        {
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Dispose();
            }

            if (_dlg != null)
                _dlg.Dispose();

            if (_file != null)
                _file.Close();

            base.Dispose();
        }

        #endregion

        #region Event

        public new event RecordReceivedEventHandler RecordReceived;

        #endregion

        #region Methods

        private void OnDataReceived(byte[] Data)
        {
            Log.WriteLog(LogEntryType.Debug, "Simulated DSD201 data received [" +
                Common.Utilities.ByteArrayToString(Data, true) + "]");
            CommDataArrived(this, new DataArrivedEventArgs(Data));
        }

        private void DSD201Simulation_RecordReceived(object sender, RecordReceivedEventArgs e)
        {
            if (RecordReceived != null)
                RecordReceived(this, e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full path to the file containing raw data records for the simulation (*.grp)
        /// </summary>
        public string SimulationFilePath
        {
            get 
            { 
                return _path; 
            }
            set 
            {
                // Setting the same path again is ignored, so the open file keeps its read
                // position.
                if (!_path.Equals(value))
                {
                    // The new path is stored before the existence check, so a missing file still
                    // changes the path, while the earlier file stays open.
                    _path = value;
                    if (File.Exists(_path))
                    {
                        if (_file != null)
                        {
                            _file.Close();
                            _file.BaseStream.Dispose();
                        }

                        _file = new BinaryReader(File.Open(_path, FileMode.Open, FileAccess.Read));
                    }
                    else
                        throw new ArgumentException(
                            "Simulation File " + _path + " not found!");
                }
            }
        }

        /// <summary>
        /// Interval at which a record will be read from the simulation file. This value may 
        /// not be set if the timer is running
        /// </summary>
        public int RecordReadInterval
        {
            // Reports the live timer interval once the timer exists, otherwise the stored value.
            get { return (_timer == null ? _interval : (int)_timer.Interval); }
            set
            {
                _interval = value;
                if (_timer != null)
                    _timer.Interval = value;
                
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the internal timer. If the SimulationFilePath property
        /// has not been set with a valid file in GPR or other raw format
        /// the timer will fail to start.
        /// </summary>
        /// <param name="RollFile">If true the file will be closed and reopened
        /// when the end of file is encountered, resulting in material continuing
        /// to run through the system.</param>
        public void StartTimer(bool RollFile)
        {
            if (_timer == null)
            {
                _timer = new Timer(_interval);
                // The handler is attached only when the timer is created, so repeated calls to
                // StartTimer do not add duplicate handlers.
                _timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed); 
            }

            _timer.Enabled = true;
            _rollFile = RollFile;
        }

        /// <summary>
        /// Stops the internal timer and exits the simulation
        /// </summary>
        public void StopTimer()
        {
            if (_timer != null)
                _timer.Enabled = false;
        }

        internal void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_file != null)
            {
                // At the end of the file nothing is sent; with rolling enabled the next tick
                // starts again from the first record.
                if (_file.BaseStream.Position < _file.BaseStream.Length)
                    OnDataReceived(_file.ReadBytes(DSD201RecordLength));
                else
                {
                    if (_rollFile)
                        _file.BaseStream.Position = 0;
                }
            }
        }

        #endregion
    }
}
