using System;
using System.Diagnostics;
using System.IO;

using Lanvito.Common.Enums;

namespace Lanvito.Common.Logging
{
    /// <summary>
    /// A place that log entries are written to.
    /// </summary>
    public interface ILogProvider
    {
        void Initialize();
        void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType, byte[] Data);
    }

    /// <summary>
    /// Appends time-stamped lines to a text file, creating its folder.
    /// </summary>
    public class TextLog : ILogProvider
    {
        private string _path;
        private object _lock = new object();

        public TextLog(string Path)
        {
            this._path = Path;
        }

        public void Initialize()
        {
            string folder = System.IO.Path.GetDirectoryName(this._path);
            // GetDirectoryName gives an empty string for a bare file name, and CreateDirectory
            // rejects that. Such a log is written to the current folder.
            if (folder != string.Empty) Directory.CreateDirectory(folder);
        }

        public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType, byte[] Data)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, EntryType, Type, Message);
            // Data is made printable so that control bytes cannot split one entry across several
            // lines.
            if (Data != null) line += " [" + Utilities.ByteArrayToString(Data, true) + "]";
            // Serializes appends from several threads through this instance. A second TextLog on
            // the same path does not share this lock.
            lock (this._lock)
            {
                File.AppendAllText(this._path, line + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// Writes to the system event log "Application".
    /// </summary>
    public class ApplicationLog : ILogProvider
    {
        private string _source = Utilities.GetAppName();

        public void Initialize()
        {
            // Creating an event source needs administrative rights. Once the source is registered,
            // WriteEntry uses it by name.
            if (!EventLog.SourceExists(this._source)) EventLog.CreateEventSource(this._source, "Application");
        }

        public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType, byte[] Data)
        {
            EventLog.WriteEntry(this._source, Type + ": " + Message, EntryType, 0, 0, Data);
        }
    }

    /// <summary>
    /// The program's log. It writes to its Provider and does nothing while none is set.
    /// </summary>
    public class Log
    {
        private static Log _instance = null;
        private static object _lock = new object();

        public ILogProvider Provider = null;

        public static Log GetInstance()
        {
            lock (_lock)
            {
                // Created under the lock, so concurrent first calls all get the same Log.
                if (_instance == null) _instance = new Log();
                return _instance;
            }
        }

        public void WriteLog(string Message)
        {
            WriteLog(LogEntryType.Information, Message, EventLogEntryType.Information, null);
        }

        public void WriteLog(string Message, EventLogEntryType EntryType)
        {
            WriteLog(LogEntryType.Information, Message, EntryType, null);
        }

        public void WriteLog(LogEntryType Type, string Message)
        {
            WriteLog(Type, Message, EventLogEntryType.Information, null);
        }

        public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType)
        {
            WriteLog(Type, Message, EntryType, null);
        }

        public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType, byte[] Data)
        {
            // Reads the field once, so another thread clearing Provider between the check and the
            // call cannot cause a null reference.
            ILogProvider provider = this.Provider;
            if (provider == null) return;
            // A failing provider is ignored. Logging never throws to the caller, and that entry is
            // lost.
            try { provider.WriteLog(Type, Message, EntryType, Data); }
            catch { }
        }
    }
}
