/*
 * Checks that raw DSD-201 records parse into event and header records, and that CycleReport
 * gathers the records of one cycle, refuses records that do not fit, and gives each cycle its own
 * key. The raw bytes come from Records, so each test reads back the field values it built.
 */
using System;

using Lanvito.BusinessObjects;
using Xunit;

namespace Lanvito.Tests
{
    public class BusinessObjectsTests
    {
        [Fact]
        public void EventRecordParsesEveryField()
        {
            DSD201EventRecord rec = new DSD201EventRecord();
            // The date field is read as day, month, hour, minute and two-digit year, so
            // "05MAR143017" gives 5 March 2017 at 14:30, as the timestamp assertion shows.
            rec.FromByteArray(Records.Event(0x12, 1234, 363, 'B', "LOW PRESSURE", 3, "05MAR143017"));

            Assert.Equal(DeviceRecordTypes.LogRecord, rec.RecordType);
            Assert.True(rec.IsAlarm);
            Assert.Equal(1234, rec.MachineID);
            Assert.Equal(363, rec.LogNumber);
            Assert.Equal("B", rec.Station);
            Assert.Equal("LOW PRESSURE", rec.Text);
            Assert.Equal(3, rec.Program);
            Assert.Equal(new DateTime(2017, 3, 5, 14, 30, 0), rec.Timestamp);

            // The same object is filled again from new bytes, and every checked field follows the
            // second record. Type byte 0x31 reads as CycleEnd and is not an alarm.
            rec.FromByteArray(Records.Event(0x31, 1234, 374, 'B', "CYCLE END", 3, "05MAR143017"));
            Assert.Equal(DeviceRecordTypes.CycleEnd, rec.RecordType);
            Assert.False(rec.IsAlarm);
        }

        [Fact]
        public void HeaderRecordParsesTrimmedData()
        {
            DSD201HeaderRecord rec = new DSD201HeaderRecord();
            // The data field is sent as "  1001" with leading spaces, and Data comes back trimmed
            // to "1001".
            rec.FromByteArray(Records.Header(0xE8, 1234, 297, 'A', "OPERATOR", "  1001"));

            Assert.Equal(DeviceRecordTypes.OperatorID, rec.RecordType);
            Assert.False(rec.IsAlarm);
            Assert.Equal("1001", rec.Data);
            Assert.Equal("OPERATOR", rec.Text);
        }

        [Fact]
        public void CycleReportTakesTheHeaderValuesOfAWholeCycle()
        {
            // The ten records of Records.Cycle give the counts and IDs from their header data. The
            // raw ratio "123456789" comes back as "123:456:78.9". StartTimestamp is 14:15, which
            // is the CYCLE START event's time and not the 14:10 stamp that Parse puts on headers.
            CycleReport report = Records.Report(Records.Cycle("05").ConvertAll(r => Records.Parse(r)));

            Assert.True(report.Validate());
            Assert.Equal(42, report.CycleCount);
            Assert.Equal(7, report.DisinfectantCycleCount);
            Assert.Equal(1001, report.OperatorID);
            Assert.Equal(2002, report.PatientID);
            Assert.Equal(3003, report.PhysicianID);
            Assert.Equal(4004, report.ScopeID);
            Assert.Equal("123:456:78.9", report.SSGRatio);
            Assert.Equal(new DateTime(2017, 3, 5, 14, 15, 0), report.StartTimestamp);
            Assert.Equal(10, report.LogRecords.Count);
        }

        [Fact]
        public void CycleReportRefusesRecordsThatDoNotFit()
        {
            // In Records.Cycle, index 9 is the end, index 8 the alarm and index 7 the start.
            var raw = Records.Cycle("05");
            CycleReport report = new CycleReport();
            // Before the end record, every other record is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => report.AddRecord(Records.Parse(raw[8])));
            report.AddRecord(Records.Parse(raw[9]));
            // After the end is in, a record with log number 364 is still refused, even though it
            // falls between the alarm's 363 and the end's 374.
            Assert.Throws<ArgumentOutOfRangeException>(() => report.AddRecord(Records.Parse(Records.Event(0x12, 1234, 364, 'A', "OFF BY ONE", 3, "05MAR142017"))));
            report.AddRecord(Records.Parse(raw[8]));
            // A record that is already in throws IndexOutOfRangeException, which differs from the
            // out-of-range error a misfit throws.
            Assert.Throws<IndexOutOfRangeException>(() => report.AddRecord(Records.Parse(raw[8])));
            Assert.False(report.Validate()); // no start yet
            report.AddRecord(Records.Parse(raw[7]));
            // Validate is true once the start is in, though none of the seven header records were
            // added.
            Assert.True(report.Validate());
        }

        [Fact]
        public void CyclesTwelveHoursApartHaveTheirOwnKeys()
        {
            // Both cycles share the day, minutes and station and differ only in hour, 02 against
            // 14. The keys must still differ.
            var morning = Records.Cycle("05", Hour: "02").ConvertAll(r => Records.Parse(r));
            var afternoon = Records.Cycle("05").ConvertAll(r => Records.Parse(r));

            Assert.NotEqual(Records.Report(afternoon).Key, Records.Report(morning).Key);
            Assert.NotEqual(afternoon[7].Key, morning[7].Key); // the CycleStart records
        }
    }
}
