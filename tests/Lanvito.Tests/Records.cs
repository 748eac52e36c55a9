/*
 * Builds the raw records that the tests feed to the parsers, the database helpers and the
 * listener. Each starts with two fixed bytes, the type, machine, log number, station and an
 * 18-byte text, 26 bytes in all. An event adds a program digit and an 11-character date and comes
 * to 41 bytes; a header adds a 10-byte data field and comes to 39. Each record ends with an
 * additive checksum and CR LF. Cycle lays out ten such records in a fixed order, and Parse and
 * Report turn them into the objects under test.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Lanvito.BusinessObjects;

namespace Lanvito.Tests
{
    /// <summary>
    /// Builds raw DSD-201 records byte by byte, in the layout of DSD201Constants.
    /// </summary>
    public static class Records
    {
        public static byte[] Event(byte Type, int Machine, int LogNumber, char Station, string Text, int Program, string Date)
        {
            List<byte> bytes = Start(Type, Machine, LogNumber, Station, Text);
            // The program is written as one ASCII digit, so only values 0 to 9 give a digit.
            bytes.Add((byte)('0' + Program));
            bytes.AddRange(Encoding.ASCII.GetBytes(Date));
            return End(bytes);
        }

        public static byte[] Header(byte Type, int Machine, int LogNumber, char Station, string Text, string Data)
        {
            List<byte> bytes = Start(Type, Machine, LogNumber, Station, Text);
            // Data is padded with NUL bytes to ten. Longer data is not cut and makes the record
            // longer than 39 bytes.
            bytes.AddRange(Encoding.ASCII.GetBytes(Data.PadRight(10, '\0')));
            return End(bytes);
        }

        /// <summary>
        /// One whole cycle of machine 1234, station A: its header records, a start, an alarm and an end.
        /// </summary>
        public static List<byte[]> Cycle(string Day, char Station = 'A', string Operator = "1001", string Hour = "14")
        {
            // Log numbers go up by 11 from 275 to 374. Dates are day, "MAR", hour, minute and
            // "17", so the start, alarm and end fall at minutes 15, 20 and 30.
            return new List<byte[]>
            {
                Header(0xA2, 1234, 275, Station, "CYCLE COUNT", "42"),
                Header(0x5D, 1234, 286, Station, "DISINF COUNT", "7"),
                Header(0xE8, 1234, 297, Station, "OPERATOR", Operator),
                Header(0xE9, 1234, 308, Station, "PATIENT", "2002"),
                Header(0xEA, 1234, 319, Station, "PHYSICIAN", "3003"),
                Header(0xE7, 1234, 330, Station, "SCOPE", "4004"),
                Header(0xEB, 1234, 341, Station, "SSG RATIO", "123456789"),
                Event(0x56, 1234, 352, Station, "CYCLE START", 3, Day + "MAR" + Hour + "1517"),
                Event(0x12, 1234, 363, Station, "LOW PRESSURE", 3, Day + "MAR" + Hour + "2017"),
                Event(0x30, 1234, 374, Station, "CYCLE END", 3, Day + "MAR" + Hour + "3017"),
            };
        }

        /// <summary>
        /// A record of the kind its type byte names, parsed from its bytes.
        /// </summary>
        public static DeviceRecord Parse(byte[] Raw, DateTime Stamp = default(DateTime))
        {
            // Only a length of 39 bytes marks a header record; any other length is parsed as an
            // event.
            bool header = Raw.Length == 39;
            DeviceRecord rec = header ? (DeviceRecord)new TimestampedHeaderRecord() : new DSD201EventRecord();
            rec.FromByteArray(Raw);
            // Header bytes carry no date, so the timestamp is Stamp, or 14:10 on 5 March 2017 when
            // none is given.
            if (header) ((TimestampedHeaderRecord)rec).Timestamp = Stamp == default(DateTime) ? new DateTime(2017, 3, 5, 14, 10, 0) : Stamp;
            return rec;
        }

        /// <summary>
        /// The cycle report of a cycle's records, built as CycleReport requires: the end first.
        /// </summary>
        public static CycleReport Report(List<DeviceRecord> Cycle)
        {
            CycleReport report = new CycleReport();
            // The end record is added first, then the others in list order, since CycleReport
            // refuses other records before its end is in.
            report.AddRecord(Cycle[Cycle.Count - 1]);
            for (int i = 0; i < Cycle.Count - 1; i++) report.AddRecord(Cycle[i]);
            return report;
        }

        private static List<byte> Start(byte Type, int Machine, int LogNumber, char Station, string Text)
        {
            // The machine is split into two base-100 bytes, so 1234 gives 12 and 34. The log
            // number is high byte first, so 363 (0x016B) gives 0x01 and 0x6B.
            List<byte> bytes = new List<byte> { 0x14, 0x11, Type, (byte)(Machine / 100), (byte)(Machine % 100),
                (byte)(LogNumber >> 8), (byte)(LogNumber & 0xFF), (byte)Station };
            // Text is padded with NUL bytes to 18; longer text is not cut.
            bytes.AddRange(Encoding.ASCII.GetBytes(Text.PadRight(18, '\0')));
            return bytes;
        }

        private static byte[] End(List<byte> Bytes)
        {
            byte sum = 0;
            // The byte sum wraps modulo 256 and covers every byte before it, the two leading bytes
            // included.
            foreach (byte b in Bytes) sum += b;
            Bytes.Add(sum);
            Bytes.Add(13);
            Bytes.Add(10);
            return Bytes.ToArray();
        }
    }
}
