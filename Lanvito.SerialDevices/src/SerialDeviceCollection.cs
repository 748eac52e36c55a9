/*
 * Keeps the serial devices the system reads from, builds them from the COM settings, and funnels
 * every record they report into the shared TxQueue. LoadDevices creates one device per name in the
 * ActiveCommPorts setting, pairs it with a comm device using the common COMSettings string, opens
 * it, and stores it through Add, which hooks its RecordReceived event to TxReceived. A port that
 * fails to open is still kept, and one retry timer then retries every closed port each 30 seconds
 * until a pass opens them all. The provider given to the constructor is set on the Log singleton
 * handed to each device.
 */
using System;
using System.Collections.ObjectModel;
using System.Timers;
using Lanvito.Comm;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using Lanvito.Common.Settings;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Collection of serial devices used in the system
    /// </summary>
    public class SerialDeviceCollection : Collection<ISerialDevice>, IDisposable
    {
        /// <summary>
        /// Milliseconds, as System.Timers.Timer takes its interval in milliseconds, so 30000 gives
        /// a reopen attempt every 30 seconds.
        /// </summary>
        public const double ReopenRetryInterval = 30000;

        /// <summary>
        /// Factory key LoadDevices uses for every device it creates; it must be set before
        /// LoadDevices is called to take effect.
        /// </summary>
        private SupportedSerialDevices _serialDeviceType = SupportedSerialDevices.DSD201;

        /// <summary>
        /// Factory key for the comm device paired with each serial device in LoadDevices.
        /// </summary>
        private SupportedCommDevices _commPortType = SupportedCommDevices.CommPort;

        private bool _showExceptions = false;
        /// <summary>
        /// True while the retry timer has Timer_Elapsed attached and is running; keeps
        /// StartRetryTimer from attaching the handler again when several ports fail.
        /// </summary>
        private bool _timerStarted = false;
        private Timer _retryTimer = null;

        #region Construction and destruction

        /// <summary>
        /// Sets the provider on the Log singleton, the same instance LoadDevices hands to every
        /// device, so all their logging goes to LogProvider.
        /// </summary>
        public SerialDeviceCollection(ILogProvider LogProvider)
        {
            Log.GetInstance().Provider = LogProvider;
        }

        /// <summary>
        /// Private so code outside this class cannot build the collection without a log provider.
        /// </summary>
        private SerialDeviceCollection() { }

        /// <summary>
        /// Disposes each device before emptying the collection, so no device is dropped undisposed.
        /// </summary>
        public void Dispose()
        {
            foreach (ISerialDevice device in this)
            {
                device.Dispose();
            }

            this.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Type of serial device that will be loaded from LoadDevices
        /// </summary>
        public SupportedSerialDevices SerialDeviceType
        {
            get { return _serialDeviceType; }
            set { _serialDeviceType = value; }
        }

        /// <summary>
        /// Type of comm device that will be loaded from LoadDevices
        /// </summary>
        public SupportedCommDevices CommDeviceType
        {
            get { return _commPortType; }
            set { _commPortType = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Populates collection with active serial comm devices from the configuration
        /// database
        /// </summary>
        /// <returns>Count of serial devices that are open for communication</returns>
        public int LoadDevices()
        {
            return LoadDevices(false);
        }

        /// <summary>
        /// Populates collection with active serial comm devices from the configuration
        /// database
        /// </summary>
        /// <param name="ShowExceptions">If true exceptions will display in
        /// a message box</param>
        /// <returns>Count of serial devices that are open for communication</returns>
        public int LoadDevices(bool ShowExceptions)
        {
            // Kept in a field because the retry handler, which runs later on the timer, reports
            // its errors with the same setting.
            _showExceptions = ShowExceptions;

            int portsOpen = 0;

            try
            {
                Log.GetInstance().WriteLog(LogEntryType.Information, "SerialDeviceCollection loading devices");

                // The setting holds port names separated by Constants.ElementDelimiter; each name,
                // once trimmed, must match a CommPorts member.
                string ports = Common.TextSettings.GetInstance()[SettingTypes.COM,"ActiveCommPorts"];
                string[] activePorts = ports.Split(Constants.ElementDelimiter.ToCharArray());

                // An exception anywhere in a pass jumps to the catch, leaving devices already
                // added in place and skipping the remaining ports.
                foreach (string port in activePorts)
                {
                    ISerialDevice device = SerialDevices.SerialDevice(_serialDeviceType);
                    ICommDevice commDevice = Comm.CommDevices.CommDevice(_commPortType);

                    // Enum.Parse throws on a name that is not a CommPorts member, including an
                    // empty entry such as one left by a trailing delimiter.
                    CommPorts port2Open = (CommPorts)System.Enum.Parse(typeof(CommPorts), port.Trim());
                                        
                    // Every port gets the same COMSettings string; there is no per-port setting.
                    string settingString =
                        Common.TextSettings.GetInstance()[SettingTypes.COM, "COMSettings"];

                    commDevice.Port = port2Open;
                    commDevice.Settings = new CommPortSettings().FromString(settingString);
                    device.CommPort = commDevice;
                    device.Log = Lanvito.Common.Logging.Log.GetInstance();

                    Log.GetInstance().WriteLog(LogEntryType.Information,
                        String.Format("Opening CommPort {0}. Settings = {1}",
                            port2Open, settingString));

                    // Success is judged by IsOpen after the call; an exception from the call goes
                    // to the catch and ends the loop.
                    device.CommPort.OpenCommPort();
                    if (device.CommPort.IsOpen)
                    {
                        portsOpen++;
                        Log.GetInstance().WriteLog(LogEntryType.Information,
                            String.Format("CommPort {0} opened.", port2Open));
                    }
                    else
                    {
                        // May be reached once per failed port; StartRetryTimer starts only one
                        // timer however often it is called.
                        StartRetryTimer();
                        Log.GetInstance().WriteLog(LogEntryType.Information,
                            String.Format("CommPort {0} failed to open!", port2Open));
                    }

                    // Added even when closed so the retry handler finds it while walking the
                    // collection; Add also subscribes its records.
                    this.Add(device);
                }
            }
            catch (Exception ex)
            {
                Lanvito.Common.ErrorHandler.GetInstance().LogException(ShowExceptions,
                    "SerialDeviceCollection Initialize reports error", ex);
            }

            // Counts only ports opened in this call: three names with one failing returns 2 and
            // leaves the retry timer running.
            return portsOpen;
        }

        /// <summary>
        /// Hides Collection.Add to subscribe TxReceived before storing the device; a call through a
        /// Collection&lt;ISerialDevice&gt; reference reaches the base method and skips the
        /// subscription.
        /// </summary>
        public new void Add(ISerialDevice Device)
        {
            Device.RecordReceived += new RecordReceivedEventHandler(TxReceived);
            base.Add(Device);
        }

        private void TxReceived(ISerialDevice sender, RecordReceivedEventArgs e)
        {
            // Tags the record with the sender's device type so readers of TxQueue know where it
            // came from.
            TxQueue.GetInstance().Enqueue(new SerialDeviceTransmission(sender.Device,
                e.Record));
        }

        /// <summary>
        /// Creates the timer on first need and attaches Timer_Elapsed once; after a clean pass
        /// clears both fields, the next call builds a fresh timer.
        /// </summary>
        private void StartRetryTimer()
        {
            if (_retryTimer == null)
                _retryTimer = new Timer(ReopenRetryInterval);

            if (!_timerStarted)
            {
                _retryTimer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                _retryTimer.Start();
                _timerStarted = true;
            }
        }

        /// <summary>
        /// Runs on a thread pool thread each interval and tries only devices whose port is closed;
        /// open ports are left alone.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool hasError = false;

            foreach(ISerialDevice device in this)
            {
                if(!device.CommPort.IsOpen)
                {
                    Log.GetInstance().WriteLog(LogEntryType.Information,
                        String.Format("Attempting to reopen failed CommPort {0}. Settings = {1}",
                            device.CommPort.Port.ToString(), device.CommPort.Settings.ToString()));
                    try
                    {
                        device.CommPort.OpenCommPort();
                        if (device.CommPort.IsOpen)
                            Log.GetInstance().WriteLog(LogEntryType.Information,
                                String.Format("CommPort {0} opened.", device.CommPort.Port.ToString()));
                        else
                        {
                            hasError = true;
                            Log.GetInstance().WriteLog(LogEntryType.Information,
                                String.Format("CommPort {0} failed to open!", device.CommPort.Port.ToString()));
                        }
                    }
                    catch (Exception ex)
                    {
                        hasError = true;
                        ErrorHandler.GetInstance().LogException(_showExceptions,
                                "SerialDeviceCollection Reopen Port reports error", ex);
                    }
                }
            }

            // Only a pass with no failed or throwing reopen stops and disposes the timer;
            // otherwise it keeps firing.
            if(!hasError)
            {
                _retryTimer.Stop();
                _retryTimer.Dispose();
                _retryTimer = null;
                _timerStarted = false;
            }
        }
    }
        #endregion
}
