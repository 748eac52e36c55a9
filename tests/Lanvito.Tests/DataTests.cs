/*
 * Runs the Lanvito.Data queries against the test SQLite file, which starts each test with two
 * stored cycles: A on 5 March, station A, operator 1001, and B on 6 March, station B, operator
 * 1009. Event-driven queries are run and awaited through Db.Select and Db.Execute, while the link,
 * admin and archive queries return their results directly. Queries that take dates run under
 * DayFirst where the stored rows were written that way. Keys are sorted before they are compared,
 * so the row order a query returns never matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Lanvito.BusinessObjects;
using Lanvito.Data;
using Lanvito.Data.Queries;
using Xunit;

namespace Lanvito.Tests
{
    public class DataTests
    {
        /// <summary>
        /// The two stored reports are kept so that tests can compare keys and log records against
        /// what was stored.
        /// </summary>
        private CycleReport _a;
        private CycleReport _b;

        /// <summary>
        /// Cycle A: station A on 5 March 2017, operator 1001; cycle B: station B on 6 March, operator 1009.
        /// Both are stored as on a machine whose dates are written day first.
        /// </summary>
        public DataTests()
        {
            // xUnit makes a new instance for every test, so every test starts from emptied tables
            // and these two cycles.
            Db.Reset();
            // Header records get the 14:10 stamp of their own cycle's day. Event records carry
            // their own dates.
            _a = DayFirst(() => Db.Store(Records.Cycle("05"), new DateTime(2017, 3, 5, 14, 10, 0)));
            _b = DayFirst(() => Db.Store(Records.Cycle("06", 'B', "1009"), new DateTime(2017, 3, 6, 14, 10, 0)));
        }

        /// <summary>
        /// Runs a query under a culture that writes dates day first (en-GB).
        /// </summary>
        private static T DayFirst<T>(Func<T> Run)
        {
            // The old culture is restored in finally even when Run throws, so later code does not
            // keep running under en-GB.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try { return Run(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        private static List<string> Keys(List<IBusinessObject> Objects)
        {
            // Sorting lets the expected keys be written in any order, whatever order the query
            // returns rows in.
            return Objects.Select(o => o.Key).OrderBy(k => k).ToList();
        }

        private List<IBusinessObject> Reports<T>(T Query, Action<T> Run) where T : AsynchronousExecute
        {
            // Run receives the same query instance that Db.Select subscribed to, so the completion
            // event it raises reaches the waiter.
            return Db.Select(Query, () => Run(Query));
        }

        [Fact]
        public void CycleReportQueriesFindTheirCycles()
        {
            // Under en-GB only cycle A falls on 5 March. Its EndTimestamp of 14:30 comes from the
            // CYCLE END event's date.
            List<IBusinessObject> byDay = DayFirst(() => Reports(new SelectCycleReportsByDay(), q => q.Select(new DateTime(2017, 3, 5))));
            CycleReport report = (CycleReport)Assert.Single(byDay);
            Assert.Equal(_a.Key, report.Key);
            Assert.Equal(10, report.LogRecords.Count);
            Assert.Equal(1234, report.MachineID);
            Assert.Equal("A", report.Station);
            Assert.Equal(42, report.CycleCount);
            Assert.Equal(7, report.DisinfectantCycleCount);
            Assert.Equal(1001, report.OperatorID);
            Assert.Equal("123:456:78.9", report.SSGRatio);
            Assert.Equal(new DateTime(2017, 3, 5, 14, 30, 0), report.EndTimestamp);

            // "1234B" is machine 1234 followed by station B, so only cycle B matches.
            Assert.Equal(new[] { _b.Key }, Keys(Reports(new SelectCycleReportsByMachineStation(), q => q.Select("1234B"))));
            Assert.Equal(new[] { _b.Key }, Keys(Reports(new SelectCycleReportsByOperator(), q => q.Select(1009))));
            // Both cycles share patient 2002 and physician 3003, and the physician is passed as a
            // string. No cycle has scope 4005, because both have 4004.
            Assert.Equal(2, Reports(new SelectCycleReportsByPatient(), q => q.Select(2002)).Count);
            Assert.Equal(2, Reports(new SelectCycleReportsByPhysician(), q => q.Select("3003")).Count);
            Assert.Empty(Reports(new SelectCycleReportsByScope(), q => q.Select(4005)));
            // The range runs from 00:00 to 23:59 on 5 March, so B on 6 March is left out.
            Assert.Equal(new[] { _a.Key }, Keys(DayFirst(() => Reports(new SelectCycleReports(), q => q.SelectByDates(new DateTime(2017, 3, 5), new DateTime(2017, 3, 5, 23, 59, 0))))));
            Assert.Equal(new[] { _b.Key }, Keys(Reports(new SelectCycleReports(), q => q.SelectByKey(_b.Key))));
        }

        [Fact]
        public void CycleReportFilterListCombinesItsCriteria()
        {
            // This call is not wrapped in DayFirst, and "03/05/2017" matches only cycle A, so the
            // date is read month first as 5 March.
            Assert.Equal(new[] { _a.Key }, Keys(Reports(new SelectCycleReportsByFilterList(),
                q => q.Select(new Dictionary<string, string> { { "MACHINESTATION", "1234A" }, { "DATE", "03/05/2017" } }))));
            // Both cycles have LOW PRESSURE and scope 4004, and only operator 1009 narrows the
            // result to B. The criteria must all hold together.
            Assert.Equal(new[] { _b.Key }, Keys(Reports(new SelectCycleReportsByFilterList(),
                q => q.Select(new Dictionary<string, string> { { "EVENTTEXT", "LOW PRESSURE" }, { "OPERATOR", "1009" }, { "SCOPE", "4004" } }))));
            Assert.Empty(Reports(new SelectCycleReportsByFilterList(),
                q => q.Select(new Dictionary<string, string> { { "EVENTTEXT", "NO SUCH EVENT" } })));
            // An empty filter list returns both cycles.
            Assert.Equal(2, Reports(new SelectCycleReportsByFilterList(), q => q.Select(new Dictionary<string, string>())).Count);
            // A date that cannot be parsed throws from Select itself, before there is any event to
            // wait on.
            Assert.Throws<FormatException>(() => new SelectCycleReportsByFilterList().Select(new Dictionary<string, string> { { "DATE", "not a date" } }));
        }

        [Fact]
        public void LogRecordQueriesFindTheirRecords()
        {
            // The range from 6 to 7 March returns all ten of B's records, header records included.
            List<IBusinessObject> byDates = DayFirst(() => Reports(new SelectLogRecords(), q => q.SelectByDates(new DateTime(2017, 3, 6), new DateTime(2017, 3, 7))));
            Assert.Equal(10, byDates.Count);
            Assert.All(byDates, r => Assert.Equal("B", ((DeviceRecord)r).Station));
            DSD201EventRecord alarm = byDates.OfType<DSD201EventRecord>().Single(r => r.IsAlarm);
            Assert.Equal("LOW PRESSURE", alarm.Text);
            Assert.Equal(3, alarm.Program);
            Assert.Equal(363, alarm.LogNumber);
            // The operator header comes back as a TimestampedHeaderRecord whose Data holds B's
            // operator.
            Assert.Equal("1009", byDates.OfType<TimestampedHeaderRecord>().Single(r => r.RecordType == DeviceRecordTypes.OperatorID).Data);

            string key = _a.LogRecords[1].Key;
            Assert.Equal(new[] { key }, Keys(Reports(new SelectLogRecords(), q => q.SelectByKey(key))));
            Assert.Equal(new[] { key, _b.LogRecords[1].Key }.OrderBy(k => k), Keys(Reports(new SelectLogRecords(), q => q.SelectByKeys(new[] { key, _b.LogRecords[1].Key }))));
            Assert.Equal(_a.LogRecords.Select(r => r.Key).OrderBy(k => k), Keys(Reports(new SelectLogRecords(), q => q.SelectByCycleReport(_a.Key))));
            // Log numbers 363 to 374 on 5 March up to 23:00 match A's alarm (363) and end (374),
            // and leave out its start (352).
            Assert.Equal(2, Reports(new SelectLogRecords(), q => q.SelectByDateAndLogNumber(new DateTime(2017, 3, 5), new DateTime(2017, 3, 5, 23, 0, 0), 363, 374)).Count);

            // A caller that listens only for errors gets none from a select that succeeds.
            SelectLogRecords unheard = new SelectLogRecords();
            Exception error = null;
            unheard.DataException += (s, e) => error = e.Ex;
            unheard.SelectByKey(key);
            // The select completes on its own, so the test only pauses before checking that no
            // error was raised.
            Thread.Sleep(1000);
            Assert.Null(error);
        }

        [Fact]
        public void LogRecordFilterListAndDistinctValues()
        {
            Assert.Equal(10, Reports(new SelectLogRecordsByFilterList(), q => q.Select(new Dictionary<string, string> { { "MACHINESTATION", "1234B" } })).Count);
            // An empty filter list returns all twenty stored records of both cycles.
            Assert.Equal(20, Reports(new SelectLogRecordsByFilterList(), q => q.Select(new Dictionary<string, string>())).Count);
            Assert.Throws<FormatException>(() => new SelectLogRecordsByFilterList().Select(new Dictionary<string, string> { { "DATE", "not a date" } }));
            List<IBusinessObject> operators = Reports(new SelectLogRecordsByFilterList(), q => q.Select(new Dictionary<string, string> { { "OPERATOR", "1001" } }));
            // Filtering log records by operator returns only A's OperatorID header, not every
            // record of that cycle.
            Assert.Equal(_a.LogRecords.Single(r => ((DeviceRecord)r).RecordType == DeviceRecordTypes.OperatorID).Key, Assert.Single(operators).Key);

            // Both cycles carry the same ten texts, so there are ten distinct texts, not twenty.
            ArrayList texts = new SelectDistinctLogEventText().Select(false);
            Assert.Equal(10, texts.Count);
            // The two machine stations are 1234A and 1234B. Each entry is an array of
            // DictionaryEntry whose first pair is MachineID with value 1234.
            ArrayList stations = new SelectDistinctCycleReportAttribute().Select(Enums.CycleReportAttributes.MachineStation, false);
            Assert.Equal(2, stations.Count);
            DictionaryEntry[] first = (DictionaryEntry[])stations[0];
            Assert.Equal("MachineID", first[0].Key);
            Assert.Equal(1234, first[0].Value);
            // The operators 1001 and 1009 are distinct, while the patient 2002 is shared and so
            // appears once.
            Assert.Equal(2, new SelectDistinctCycleReportAttribute().Select(Enums.CycleReportAttributes.Operator, false).Count);
            Assert.Single(new SelectDistinctCycleReportAttribute().Select(Enums.CycleReportAttributes.Patient, false));
        }

        [Fact]
        public void UpdatesChangeTheStoredRows()
        {
            // The change is made only on the object in memory, and the update writes it to its one
            // row, under en-GB as it was stored.
            _a.OperatorID = 1111;
            UpdateCycleReport updateReport = new UpdateCycleReport(_a);
            Assert.Equal(1, DayFirst(() => Db.Execute(updateReport, updateReport.Update)));

            DSD201EventRecord alarm = (DSD201EventRecord)_a.LogRecords.Single(r => ((DeviceRecord)r).IsAlarm);
            alarm.Text = "HIGH PRESSURE";
            UpdateLogRecord updateRecord = new UpdateLogRecord(alarm);
            Assert.Equal(1, Db.Execute(updateRecord, updateRecord.Update));

            CycleReport report = (CycleReport)Assert.Single(Reports(new SelectCycleReports(), q => q.SelectByKey(_a.Key)));
            Assert.Equal(1111, report.OperatorID);
            // Reading the report back shows the new operator while its StartTimestamp survives the
            // update.
            Assert.Equal(_a.StartTimestamp, report.StartTimestamp);
            Assert.Contains(report.LogRecords, r => ((DeviceRecord)r).Text == "HIGH PRESSURE");
            // Updates add no rows: there are still twenty log records and two reports.
            Assert.Equal(20, Db.Count("LogRecords"));
            Assert.Equal(2, Db.Count("CycleReports"));
        }

        [Fact]
        public void LinkRowsAreSelectedAndDeleted()
        {
            // Each of A's ten log records has one link row to A's key.
            List<IBusinessObject> links = new SelectCycleReportLogRecords().Select(_a.Key);
            Assert.Equal(10, links.Count);
            Assert.All(links, l => Assert.Equal(_a.Key, ((CycleReportLogRecord)l).CycleReportKey));

            // Deleting by two log record keys removes 2 links, and deleting by the report key then
            // removes A's remaining 8. B's ten links stay.
            Assert.Equal(2, new DeleteCycleReportLogRecords().Delete(new List<string> { _a.LogRecords[0].Key, _a.LogRecords[1].Key }));
            Assert.Equal(8, new DeleteCycleReportLogRecords().Delete(_a.Key));
            Assert.Empty(new SelectCycleReportLogRecords().Select(_a.Key));
            Assert.Equal(10, Db.Count("CycleReportLogRecords"));
        }

        [Fact]
        public void AdminIsSelectedAndUpdated()
        {
            // Db.Reset empties AdminKey, so the first select returns an empty string, and the
            // update changes that single Admin row.
            Assert.True(ConnectionTest.ConnectTest());
            Assert.Equal(string.Empty, new SelectAdmin().Select());
            Assert.Equal(1, new UpdateAdmin("065066").Update());
            Assert.Equal("065066", new SelectAdmin().Select());
        }

        [Fact]
        public void ArchivingMovesTheOlderRowsOnce()
        {
            // With 6 March as the date, only cycle A's rows move: 10 links, 1 report and 10 log
            // records. B's rows stay in the live tables.
            DateTime date = new DateTime(2017, 3, 6);
            Assert.Equal(10, DayFirst(() => new ArchiveCycleReportLogRecords(date).Insert()));
            Assert.Equal(1, DayFirst(() => new ArchiveCycleReports(date).Insert()));
            Assert.Equal(10, DayFirst(() => new ArchiveLogRecords(date).Insert()));

            Assert.Equal(_a.Key, Db.Scalar("select [Key] from ArchiveCycleReports"));
            Assert.Equal(_b.Key, Db.Scalar("select [Key] from CycleReports"));
            Assert.Equal(10, Db.Count("ArchiveLogRecords"));
            Assert.Equal(10, Db.Count("LogRecords"));
            Assert.Equal(10, Db.Count("CycleReportLogRecords"));

            // A second run finds nothing left to move and returns 0, and the archive still holds
            // exactly ten links.
            Assert.Equal(0, new ArchiveCycleReportLogRecords(date).Insert());
            Assert.Equal(0, new ArchiveCycleReports(date).Insert());
            Assert.Equal(0, new ArchiveLogRecords(date).Insert());
            Assert.Equal(10, Db.Count("ArchiveCycleReportLogRecords"));
        }
    }
}
