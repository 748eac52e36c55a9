/*
 * Tests the listener end to end. One test runs the built service under mono-service on the serial
 * line from Work.Socat, feeds it raw cycles, pauses and resumes it with Unix signals, and watches
 * its own SQLite file. The other starts the parse dispatcher and cache manager in this process
 * against the shared test database. Both poll the database instead of waiting on events. They
 * compare the row counts of LogRecords, CycleReports and CycleReportLogRecords as one comma-joined
 * string, so "10,1,10" means ten log records, one report and ten links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Parser;
using Lanvito.SerialDevices;
using Mono.Data.Sqlite;
using Xunit;

namespace Lanvito.Tests
{
    public class ListenerTests
    {
        private static object Scalar(string Database, string Sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(Sql, connection)) return command.ExecuteScalar();
            }
        }

        private static string Counts(string Database)
        {
            return string.Join(",", new[] { "LogRecords", "CycleReports", "CycleReportLogRecords" }.Select(t => Scalar(Database, "select count(*) from " + t).ToString()));
        }

        private static bool WaitFor(Func<bool> Condition, int Seconds = 30)
        {
            // Checks every 100 ms, so Seconds * 10 checks cover about Seconds seconds.
            for (int i = 0; i < Seconds * 10; i++)
            {
                if (Condition()) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        private static byte[] Bytes(List<byte[]> Records)
        {
            return Records.SelectMany(r => r).ToArray();
        }

        private static void Signal(int Pid, string Name)
        {
            // Sends the named signal, such as USR1 or TERM, to the process through kill.
            Process.Start("kill", "-" + Name + " " + Pid).WaitForExit();
        }

        /// <summary>
        /// The service, started by mono-service in a working folder laid out as the README's, on a
        /// DSD-201 over the pty stand-in.
        /// </summary>
        [Fact]
        public void ServiceStoresCyclesOnceAndHoldsThemWhilePaused()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lanvito-listener-" + Guid.NewGuid());
            // "C:/Program Files/Lanvito" is not rooted on Unix, so Path.Combine makes it a
            // subfolder of the temp working folder given to mono-service with -d.
            string appFolder = Path.Combine(folder, "C:/Program Files/Lanvito");
            string database = Path.Combine(appFolder, "Lanvito.db");
            Directory.CreateDirectory(appFolder);
            File.Copy(Path.Combine(Work.Repo, "Lanvito.Listener/Lanvito.ini"), Path.Combine(appFolder, "Lanvito.ini"));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                // The schema from the repository is loaded into a new, empty database file.
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(Work.Repo, "Lanvito.Data/Lanvito.sql")), connection)) command.ExecuteNonQuery();
            }

            Process socat = Work.Socat(folder);
            string lockFile = Path.Combine(folder, "listener.lock");
            // mono-service runs the service in the background and writes its process id to the -l
            // lock file, so the launcher exits and the service's pid is read from that file.
            ProcessStartInfo info = new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + folder + " " +
                Path.Combine(Work.Repo, "Lanvito.Listener/bin/Debug/net48/Lanvito.Listener.exe"));
            info.UseShellExecute = false;
            Process.Start(info).WaitForExit();
            // The wait is for the lock file to be non-empty, not just present, so the pid can be
            // read whole.
            Assert.True(WaitFor(() => File.Exists(lockFile) && new FileInfo(lockFile).Length > 0), "the service did not start");
            int pid = Convert.ToInt32(File.ReadAllText(lockFile).Trim());
            try
            {
                // Time for the service to open COM1.
                Thread.Sleep(4000);
                // Header records are stamped to the minute, so both sends fall in one minute.
                while (DateTime.Now.Second > 30) Thread.Sleep(500);
                Work.Feed(folder, Bytes(Records.Cycle("05")));
                // A whole cycle gives ten log records, one report and ten links.
                Assert.True(WaitFor(() => Counts(database) == "10,1,10"), "the cycle was not stored: " + Counts(database));
                Assert.Equal("42|7|1001|2002|3003|4004|123:456:78.9", Scalar(database,
                    "select CycleCount || '|' || DisinfectantCycleCount || '|' || OperatorID || '|' || PatientID || '|' || PhysicianID || '|' || ScopeID || '|' || SSGRatio from CycleReports"));

                // The same cycle sent again changes none of the counts.
                Work.Feed(folder, Bytes(Records.Cycle("05")));
                Thread.Sleep(4000);
                Assert.Equal("10,1,10", Counts(database));

                // Between USR1 and USR2 a new cycle (B) is received but nothing is stored. After
                // USR2 it is stored, and the counts double.
                Signal(pid, "USR1");
                Thread.Sleep(1000);
                Work.Feed(folder, Bytes(Records.Cycle("06", 'B')));
                Thread.Sleep(4000);
                Assert.Equal("10,1,10", Counts(database));

                Signal(pid, "USR2");
                Assert.True(WaitFor(() => Counts(database) == "20,2,20"), "the paused cycle was not stored: " + Counts(database));
            }
            finally
            {
                // The service and the serial line are stopped even when an assertion fails.
                Signal(pid, "TERM");
                Work.Stop(socat);
            }
        }

        /// <summary>
        /// The parse dispatcher and cache manager in this process, as the Listener starts them.
        /// </summary>
        [Fact]
        public void MisfitRecordsAreLeftOutAndChangedRecordsUpdated()
        {
            // Work.Enter comes before Db.Reset, and the settings below are written before either
            // singleton starts.
            Work.Enter();
            Db.Reset();
            TextSettings.GetInstance()[SettingTypes.CacheManager, "CommitInterval"] = "500";
            TextSettings.GetInstance()[SettingTypes.CacheManager, "CommitGranularity"] = "1";
            List<byte[]> cycle = Records.Cycle("07");
            // An extra event with log number 364, timed 14:25, goes in before the end record. It
            // is stored as an eleventh log record but gets no link, so the counts become
            // "11,1,10".
            cycle.Insert(9, Records.Event(0x12, 1234, 364, 'A', "OUT OF STEP", 3, "07MAR142517"));
            // The shipped commit interval; queued before the dispatcher starts, so this thread
            // creates the TxQueue that the dispatcher reads.
            foreach (byte[] record in cycle) TxQueue.GetInstance().Enqueue(new SerialDeviceTransmission(SupportedSerialDevices.DSD201, record));
            // The cache manager starts before the dispatcher that parses the queued transmissions.
            CacheManager.GetInstance().Start();
            ParseDispatcher.GetInstance().Start();
            try
            {
                Assert.True(WaitFor(() => Counts(Db.File) == "11,1,10"), "the cycle was not stored: " + Counts(Db.File));
                Assert.Equal(0L, Scalar(Db.File, "select count(*) from CycleReportLogRecords where LogRecordKey like '%0364%'"));

                // Log number 363 arrives again with new text, and its row is rewritten in place.
                // The unchanged counts show no row was added.
                TxQueue.GetInstance().Enqueue(new SerialDeviceTransmission(SupportedSerialDevices.DSD201,
                    Records.Event(0x12, 1234, 363, 'A', "HIGH PRESSURE", 3, "07MAR142017")));
                Assert.True(WaitFor(() => Scalar(Db.File, "select [Text] from LogRecords where LogNumber = 363").Equals("HIGH PRESSURE")), "the record was not updated");
                Assert.Equal("11,1,10", Counts(Db.File));
            }
            finally
            {
                // Both singletons are stopped in finally so they do not keep running into later
                // tests.
                ParseDispatcher.GetInstance().Stop();
                CacheManager.GetInstance().Stop();
            }
        }
    }
}
