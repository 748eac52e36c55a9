using System;
using System.Diagnostics;
using System.Windows.Forms;

using Lanvito.Common.Enums;
using Lanvito.Common.Logging;

namespace Lanvito.Common
{
    /// <summary>
    /// Logs exceptions and errors to both of its providers. It logs nothing before Initialize
    /// and never throws.
    /// </summary>
    public class ErrorHandler
    {
        private static ErrorHandler _instance = null;
        private static object _lock = new object();
        private ILogProvider _primary = null;
        private ILogProvider _secondary = null;

        public static ErrorHandler GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null) _instance = new ErrorHandler();
                return _instance;
            }
        }

        public void Initialize(ILogProvider Primary, ILogProvider Secondary)
        {
            this._primary = Primary;
            this._secondary = Secondary;
        }

        public void LogException(string Message, Exception Ex)
        {
            Write(LogEntryType.Error, Message + " " + Ex);
        }

        public void LogException(string Message)
        {
            Write(LogEntryType.Error, Message);
        }

        public void LogException(LogEntryType Type, string Message)
        {
            Write(Type, Message);
        }

        public void LogException(bool ShowExceptions, string Message, Exception Ex)
        {
            LogException(Message, Ex);
            try
            {
                if (ShowExceptions) MessageBox.Show(Message + "\r\n" + Ex.Message, Utilities.GetAppName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch { }
        }

        private void Write(LogEntryType Type, string Message)
        {
            foreach (ILogProvider provider in new ILogProvider[] { this._primary, this._secondary })
            {
                try
                {
                    if (provider != null) provider.WriteLog(Type, Message, EventLogEntryType.Error, null);
                }
                catch { }
            }
        }
    }
}
