/*
 * Holds the database and helpers that the data, listener and reporting tests share: a SQLite file
 * in the temp folder, a reset that points the app's settings at it and empties it, blocking
 * wrappers around the event-driven queries, and a store that writes one cycle as rows. Select and
 * Execute subscribe to a query's completion and error events, run it, and wait for one of them.
 * The assembly attribute above the namespace turns off xUnit's parallel runs, since every test
 * uses this one file and the shared settings instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Lanvito.BusinessObjects;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Data;
using Lanvito.Data.Queries;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvito.Tests
{
    /// <summary>
    /// The test database, made from the shipped schema, and waits on the asynchronous queries.
    /// </summary>
    public static class Db
    {
        /// <summary>
        /// The GUID gives each run of the suite its own file name.
        /// </summary>
        public static readonly string File = Path.Combine(Path.GetTempPath(), "lanvito-test-" + Guid.NewGuid() + ".db");

        /// <summary>
        /// Points the shared connection at the test database and empties its tables.
        /// </summary>
        public static void Reset()
        {
            // The app's own queries read their connection string from this setting, so they open
            // the test file.
            TextSettings.GetInstance()[SettingTypes.Database, "DataSource"] = "Data Source=" + File;
            // On the first call the file does not exist yet: opening the connection creates it,
            // and Lanvito.sql, copied beside the test assembly, builds the schema. Later calls
            // only empty the six tables and clear AdminKey.
            bool created = System.IO.File.Exists(File);
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + File))
            {
                connection.Open();
                string sql = created ? "delete from CycleReports; delete from CycleReportLogRecords; delete from LogRecords;" +
                    " delete from ArchiveCycleReports; delete from ArchiveCycleReportLogRecords; delete from ArchiveLogRecords;" +
                    " update Admin set AdminKey = '';"
                    : System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lanvito.sql"));
                using (SqliteCommand command = new SqliteCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string Sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + File))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(Sql, connection)) return command.ExecuteScalar();
            }
        }

        public static long Count(string Table)
        {
            // SQLite returns count(*) as a 64-bit integer, so the count is read as long.
            return Convert.ToInt64(Scalar("select count(*) from " + Table));
        }

        /// <summary>
        /// Runs an asynchronous select and returns what its mapper built.
        /// </summary>
        public static List<IBusinessObject> Select(AsynchronousExecute Query, Action Run)
        {
            // The result stays null unless the query ends in SelectComplete.
            List<IBusinessObject> result = null;
            Wait(Query, Run, e => result = DataMapCaster.Cast(e.Data), null);
            return result;
        }

        /// <summary>
        /// Runs an asynchronous insert or update and returns the rows it affected.
        /// </summary>
        public static int Execute(AsynchronousExecute Query, Action Run)
        {
            // The count stays -1 unless the query ends in InsertComplete.
            int rows = -1;
            Wait(Query, Run, null, e => rows = e.RowsAffected);
            return rows;
        }

        private static void Wait(AsynchronousExecute Query, Action Run, Action<SelectCompleteEventArgs> Selected, Action<InsertCompleteEventArgs> Inserted)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Exception error = null;
            // All three handlers are attached before Run, so a query that completes at once is not
            // missed, and whichever event comes first releases the wait.
            Query.SelectComplete += (s, e) => { Selected(e); done.Set(); };
            Query.InsertComplete += (s, e) => { Inserted(e); done.Set(); };
            Query.DataException += (s, e) => { error = e.Ex; done.Set(); };
            Run();
            // A query that raises none of its events within ten seconds fails the test.
            Assert.True(done.WaitOne(10000), "the query did not complete");
            // A DataException from the query is thrown again with the query's exception as its
            // inner one.
            if (error != null) throw new Exception("query failed", error);
        }

        /// <summary>
        /// Stores a cycle as the CacheManager does: its log records, its report and their links.
        /// </summary>
        public static CycleReport Store(List<byte[]> Cycle, DateTime HeaderStamp)
        {
            // Every header record gets HeaderStamp as its timestamp.
            List<DeviceRecord> records = Cycle.ConvertAll(r => Records.Parse(r, HeaderStamp));
            CycleReport report = Records.Report(records);
            foreach (DeviceRecord rec in records)
            {
                InsertLogRecord insert = new InsertLogRecord(rec);
                Assert.Equal(1, Execute(insert, insert.Insert));
                // The link insert returns its row count directly, while the log record insert is
                // awaited through Execute.
                Assert.Equal(1, new InsertCycleReportLogRecord(report.Key, rec.Key).Insert());
            }
            // The report row is inserted only after all of its log records and links.
            InsertCycleReport insertReport = new InsertCycleReport(report);
            Assert.Equal(1, Execute(insertReport, insertReport.Insert));
            return report;
        }
    }
}
