/*
 * Describes raw DSD201 records. It holds the record-type bytes that DeviceRecord.FromByteArray
 * maps to DeviceRecordTypes, the column indexes, the byte offsets and field lengths used by the
 * FromByteArray methods, and the two-byte start and end flags.
 */
namespace Lanvito.BusinessObjects
{
    public class DSD201Constants
    {
        #region Raw Record Constants

        public const byte RawRecordTypeCycleStart = 0x56;
        /// <summary>
        /// Both of these bytes map to CycleEnd.
        /// </summary>
        public const byte RawRecordTypeCycleEnd_a = 0x30;
        public const byte RawRecordTypeCycleEnd_b = 0x31;

        public const byte RawRecordTypeScopeID = 0xE7;
        public const byte RawRecordTypeOperatorID = 0xE8;
        public const byte RawRecordTypePatientID = 0xE9;
        public const byte RawRecordTypePhysicianID = 0xEA;
        public const byte RawRecordTypeCycleCount = 0xA2;
        public const byte RawRecordTypeDisinfectantCycleCount = 0x5D;
        public const byte RawRecordTypeSSGRatio = 0xEB;
        /// <summary>
        /// In DeviceRecord.FromByteArray, any unlisted type byte at or below this value marks a log
        /// record as an alarm.
        /// </summary>
        public const byte RawRecordAlarmIndicator = 0x2F;

        #endregion

        #region Header Column Constants

        public const int RecordType = 0;
        public const int LogNumber = 1;
        public const int MachineID = 2;
        public const int Station = 3;
        public const int Text = 4;
        public const int Program = 5;
        public const int Day = 6;
        public const int Month = 7;
        public const int Hour = 8;
        public const int Minute = 9;
        public const int Year = 10;
        /// <summary>
        /// Data shares index 5 with Program, because header records hold Data where event records
        /// hold Program.
        /// </summary>
        public const int Data = 5;

        #endregion

        #region Raw Event Record Positions

        public const int StartFlagPos = 0;

        /// <summary>
        /// Offsets chain from the previous field's length: RecordTypePos 2, MachineIDPos 3,
        /// LogNumberPos 5, StationPos 7, TextPos 8, ProgramPos 26, DayPos 27, MonthPos 29, HourPos
        /// 32, MinutePos 34, YearPos 36, EventChecksumPos 38, EventEndFlagPos 39.
        /// </summary>
        public const int RecordTypePos = StartFlagPos + 2;
        public const int MachineIDPos = RecordTypePos + 1;
        public const int LogNumberPos = MachineIDPos + 2;
        public const int StationPos = LogNumberPos + 2;
        public const int TextPos = StationPos + 1;
        public const int ProgramPos = TextPos + 18;
        /// <summary>
        /// Bytes 27 through 37 (DayPos up to YearPos plus YearLen) form the 11-character
        /// DDMMMHHMMYY text that DSD201DateTime parses.
        /// </summary>
        public const int DayPos = ProgramPos + 1;
        public const int MonthPos = DayPos + 2;
        public const int HourPos = MonthPos + 3;
        public const int MinutePos = HourPos + 2;
        public const int YearPos = MinutePos + 2;
        public const int EventChecksumPos = YearPos + 2;
        public const int EventEndFlagPos = EventChecksumPos + 1;

        public const int DataPos = ProgramPos;
        /// <summary>
        /// Header records end sooner: data fills 26 through 35, the checksum is at 36 and the end
        /// flag at 37.
        /// </summary>
        public const int HeaderChecksumPos = DataPos + 10;
        public const int HeaderEndFlagPos = HeaderChecksumPos + 1;

        #endregion

        #region Raw Record Lengths...

        public const int RecordTypeLen = 1;
        public const int LogNumberLen = 2;
        public const int MachineIDLen = 2;
        public const int StationLen = 1;
        public const int TextLen = 18;
        public const int ChecksumLen = 1;
        public const int ProgramLen = 1;
        public const int DayLen = 2;
        public const int MonthLen = 3;
        public const int HourLen = 2;
        public const int MinuteLen = 2;
        public const int YearLen = 2;
        public const int DataLen = 10;

        #endregion

        public static byte[] StartFlag = new byte[] { 20, 17 };
        public static byte[] EndFlag = new byte[] { 13, 10 };
        /// <summary>
        /// Static fields initialise in declaration order, so StartFlag and EndFlag must stay above
        /// these lengths.
        /// </summary>
        public static int StartFlagLen = StartFlag.Length;
        public static int EndFlagLen = EndFlag.Length;
        
    }
}
