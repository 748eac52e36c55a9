using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Lanvito.Common;
using Lanvito.Common.Enums;

namespace Lanvito.Tests
{
    /// <summary>
    /// A working folder laid out as the programs expect (C:\Program Files\Lanvito below it), with
    /// capture on, and the socat pair that stands in for a DSD-201's serial line.
    /// </summary>
    public static class Work
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "lanvito-work-" + Guid.NewGuid());

        public static string Repo
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../..")); }
        }

        public static string AppFolder
        {
            get { return Utilities.PathSlash(Path.Combine(Folder, "C:/Program Files/Lanvito")); }
        }

        public static void Enter()
        {
            Directory.CreateDirectory(AppFolder);
            Environment.CurrentDirectory = Folder;
            TextSettings.GetInstance()[SettingTypes.RollCall, "CommCaptureFile"] = "1";
        }

        /// <summary>
        /// Starts socat with COM1 (or Port) linked to FEED; bytes written to FEED arrive at the port.
        /// </summary>
        public static Process Socat(string Folder, string Port = "COM1")
        {
            File.Delete(Path.Combine(Folder, Port));
            File.Delete(Path.Combine(Folder, "FEED"));
            ProcessStartInfo info = new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=FEED");
            info.WorkingDirectory = Folder;
            info.UseShellExecute = false;
            Process socat = Process.Start(info);
            for (int i = 0; i < 50 && !(File.Exists(Path.Combine(Folder, Port)) && File.Exists(Path.Combine(Folder, "FEED"))); i++) Thread.Sleep(100);
            return socat;
        }

        public static void Feed(string Folder, byte[] Data)
        {
            using (FileStream feed = new FileStream(Path.Combine(Folder, "FEED"), FileMode.Open, FileAccess.Write))
            {
                feed.Write(Data, 0, Data.Length);
                feed.Flush();
            }
        }

        public static void Stop(Process Socat)
        {
            try { Socat.Kill(); Socat.WaitForExit(); } catch { }
        }
    }
}
