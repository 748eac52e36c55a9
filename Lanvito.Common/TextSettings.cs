using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using Lanvito.Common.Enums;

namespace Lanvito.Common
{
    /// <summary>
    /// Settings kept in INI text files. A two-key value (type, key) lives in section [type], a
    /// three-key value (type, section, key) in section [type.section]. Load(Folder, AppName) reads
    /// the program's settings file; Load() adds the user's own file, and Save() writes to it the
    /// values set here or read by Load().
    /// </summary>
    public class TextSettings : IDisposable
    {
        private static TextSettings _instance = null;
        private static object _lock = new object();

        private Dictionary<string, NameValueCollection> _settings = new Dictionary<string, NameValueCollection>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, NameValueCollection> _userSettings = new Dictionary<string, NameValueCollection>(StringComparer.OrdinalIgnoreCase);

        public static TextSettings GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null) _instance = new TextSettings();
                return _instance;
            }
        }

        /// <summary>
        /// Reads PathSlash(Folder) + AppName + ".ini".
        /// </summary>
        public void Load(string Folder, string AppName)
        {
            Read(Utilities.PathSlash(Folder) + AppName + ".ini", false);
        }

        /// <summary>
        /// Adds the user's settings file, where it exists.
        /// </summary>
        public void Load()
        {
            if (File.Exists(UserFile)) Read(UserFile, true);
        }

        /// <summary>
        /// Writes the values set here or read by Load() to the user's settings file.
        /// </summary>
        public void Save()
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UserFile));
                using (StreamWriter writer = new StreamWriter(UserFile, false))
                {
                    foreach (KeyValuePair<string, NameValueCollection> section in this._userSettings)
                    {
                        writer.WriteLine("[" + section.Key + "]");
                        foreach (string key in section.Value.AllKeys) writer.WriteLine(key + "=" + section.Value[key]);
                        writer.WriteLine();
                    }
                }
            }
        }

        public string this[SettingTypes Type, string Key]
        {
            get { return Get(Type.ToString(), Key); }
            set { Set(Type.ToString(), Key, value); }
        }

        public string this[SettingTypes Type, string Section, string Key]
        {
            get { return Get(Type + "." + Section, Key); }
            set { Set(Type + "." + Section, Key, value); }
        }

        /// <summary>
        /// The names of the sections under a type: for [AppSettings.General], "General".
        /// </summary>
        public StringCollection GetSectionNames(SettingTypes Type)
        {
            StringCollection names = new StringCollection();
            lock (_lock)
            {
                foreach (string section in this._settings.Keys)
                    if (section.StartsWith(Type + ".", StringComparison.OrdinalIgnoreCase))
                        names.Add(section.Substring(Type.ToString().Length + 1));
            }
            return names;
        }

        public NameValueCollection GetSettings(SettingTypes Type, string Section)
        {
            lock (_lock)
            {
                NameValueCollection values;
                if (this._settings.TryGetValue(Type + "." + Section, out values)) return new NameValueCollection(values);
                return new NameValueCollection();
            }
        }

        /// <summary>
        /// Releases nothing: the values stay readable, since TxQueue reads its capture setting
        /// after the Listener has disposed of the settings at the end of its start.
        /// </summary>
        public void Dispose()
        {
        }

        private static string UserFile
        {
            get
            {
                return Utilities.PathSlash(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) +
                    Utilities.PathSlash("Lanvito") + Utilities.GetAppName() + ".ini";
            }
        }

        private string Get(string Section, string Key)
        {
            lock (_lock)
            {
                NameValueCollection values;
                if (this._settings.TryGetValue(Section, out values) && values[Key] != null) return values[Key];
                return string.Empty;
            }
        }

        private void Set(string Section, string Key, string Value)
        {
            lock (_lock)
            {
                Put(this._settings, Section, Key, Value);
                Put(this._userSettings, Section, Key, Value);
            }
        }

        private static void Put(Dictionary<string, NameValueCollection> Settings, string Section, string Key, string Value)
        {
            if (!Settings.ContainsKey(Section)) Settings.Add(Section, new NameValueCollection(StringComparer.OrdinalIgnoreCase));
            Settings[Section][Key] = Value;
        }

        private void Read(string FileName, bool UserValues)
        {
            string section = string.Empty;
            lock (_lock)
            {
                foreach (string rawLine in File.ReadAllLines(FileName))
                {
                    string line = rawLine.Trim();
                    if (line == string.Empty || line.StartsWith(";")) continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    int equals = line.IndexOf('=');
                    if (equals < 0) continue;
                    Put(this._settings, section, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                    if (UserValues) Put(this._userSettings, section, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                }
            }
        }
    }
}
