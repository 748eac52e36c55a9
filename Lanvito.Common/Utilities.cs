using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Lanvito.Common
{
    public class Constants
    {
        public const string DoubleQuote = "\"";
        /// <summary>
        /// Encloses a date literal in Access SQL, as in #12/13/2026#.
        /// </summary>
        public const string DateDelimiter = "#";
        public const string ElementDelimiter = ",";
    }

    public class Utilities
    {
        /// <summary>
        /// One char per byte.
        /// </summary>
        public static string ByteArrayToString(byte[] Data)
        {
            return ByteArrayToString(Data, false);
        }

        /// <summary>
        /// One char per byte; made printable, a control byte shows as its value, e.g. &lt;14&gt;.
        /// </summary>
        public static string ByteArrayToString(byte[] Data, bool MakePrintable)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in Data)
            {
                if (MakePrintable && (b < 0x20 || b >= 0x7F)) text.Append("<" + b.ToString() + ">");
                else text.Append((char)b);
            }
            return text.ToString();
        }

        /// <summary>
        /// One byte per char, the reverse of ByteArrayToString.
        /// </summary>
        public static byte[] StringToByteArray(string Text)
        {
            byte[] data = new byte[Text.Length];
            for (int i = 0; i < Text.Length; i++) data[i] = (byte)Text[i];
            return data;
        }

        /// <summary>
        /// Turns both kinds of slash into the platform's separator and ends the path with one.
        /// </summary>
        public static string PathSlash(string Path)
        {
            string path = Path.Replace('\\', System.IO.Path.DirectorySeparatorChar).Replace('/', System.IO.Path.DirectorySeparatorChar);
            if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) path += System.IO.Path.DirectorySeparatorChar;
            return path;
        }

        /// <summary>
        /// The running program's name, e.g. Lanvito.Reporting.
        /// </summary>
        public static string GetAppName()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null) return entry.GetName().Name;
            return System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
        }
    }

    /// <summary>
    /// Hands out a new number on each call.
    /// </summary>
    public class Sequence
    {
        private static Sequence _instance = new Sequence();
        private long _value = 0;

        public static Sequence GetInstance()
        {
            return _instance;
        }

        public long NextValue
        {
            get { return Interlocked.Increment(ref this._value); }
        }
    }

    /// <summary>
    /// The program's entries in the registry.
    /// </summary>
    public class Registry
    {
        private static Registry _instance = new Registry();

        public static Registry GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// HKLM\SOFTWARE\Lanvito "ApplicationFolder" where set, else the running program's folder.
        /// </summary>
        public string ApplicationFolder
        {
            get
            {
                try
                {
                    object folder = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lanvito", "ApplicationFolder", null);
                    if (folder != null && folder.ToString() != string.Empty) return folder.ToString();
                }
                catch { }
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }
    }
}
