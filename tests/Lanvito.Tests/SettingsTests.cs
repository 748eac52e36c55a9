/*
 * Checks that TextSettings loads values from an ini file in a given folder and that a key never
 * set reads as an empty string. Save writes the Apps entry to a per-user file under
 * ApplicationData and leaves out the Level value that came from the folder's file. Load() without
 * arguments reads that user file back over memory.
 */
using System;
using System.IO;

using Lanvito.Common;
using Lanvito.Common.Enums;
using Xunit;

namespace Lanvito.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreReadFromTheFileAndSavedForTheUser()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lanvito-settings-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // The DataSource value holds its own '=', so it reads back as everything after the
            // first '='.
            File.WriteAllText(Path.Combine(folder, "Lanvito.ini"),
                "[Database]\nDataSource=Data Source=x.db\n\n[AppSettings.General]\nLevel=3\n");

            TextSettings settings = TextSettings.GetInstance();
            settings.Load(folder, "Lanvito");
            Assert.Equal("Data Source=x.db", settings[SettingTypes.Database, "DataSource"]);
            // A key that no file ever set reads as string.Empty.
            Assert.Equal(string.Empty, settings[SettingTypes.Apps, "frmTest", "Left"]);
            Assert.Contains("General", settings.GetSectionNames(SettingTypes.AppSettings).Cast());
            Assert.Equal("3", settings.GetSettings(SettingTypes.AppSettings, "General")["Level"]);

            settings[SettingTypes.Apps, "frmTest", "Left"] = "120";
            settings.Save();
            string userFile = Utilities.PathSlash(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) +
                Utilities.PathSlash("Lanvito") + Utilities.GetAppName() + ".ini";
            string saved = File.ReadAllText(userFile);
            Assert.Contains("[Apps.frmTest]", saved);
            Assert.Contains("Left=120", saved);
            Assert.DoesNotContain("Level=3", saved);

            // Load() reads the user's file back over what is in memory.
            settings[SettingTypes.Apps, "frmTest", "Left"] = "7";
            settings.Load();
            Assert.Equal("120", settings[SettingTypes.Apps, "frmTest", "Left"]);

            // The loaded AppSettings values can still be read after Dispose.
            settings.Dispose();
            Assert.Equal("3", settings.GetSettings(SettingTypes.AppSettings, "General")["Level"]);
        }
    }

    internal static class StringCollectionExtensions
    {
        /// <summary>
        /// Copies the StringCollection into a string array so that Assert.Contains can search it.
        /// </summary>
        public static string[] Cast(this System.Collections.Specialized.StringCollection Names)
        {
            string[] names = new string[Names.Count];
            Names.CopyTo(names, 0);
            return names;
        }
    }
}
