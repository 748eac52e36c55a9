using System;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// A DSD201 Event record.  This type of record either signals the beginning
    /// or end of a cycle, or describes a specific event in a disinfect cycle
    /// </summary>
    public class DSD201EventRecord : DeviceRecord, ITimestampedDeviceRecord
    {
        #region ITimestampedDeviceRecord implementation
        private DateTime _timestamp;

        public DateTime Timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }
        #endregion

        private int _program = 0;
        public int Program
        {
            get { return this._program; }
            set { this._program = value; }
        }

        public DSD201EventRecord() { }


        #region BusinessObject overrides
        public override string Key
        {
            get { return this.Timestamp.ToString("yyyyMMddHHmm") + this.LogNumber.ToString("0000") + this.RecordType + this.MachineID.ToString("0000") + this.Station; }
        }

        #endregion

        #region DeviceRecord overrides

        /// <summary>
        /// This method moves non-static parts of the timestamped event record
        /// into their respective object properties.  
        /// </summary>
        /// <param name="Data"></param>
        public override void FromByteArray(byte[] Data)
        {
            base.FromByteArray(Data);

            // Get the program
            this.Program = Data[DSD201Constants.ProgramPos] - 48;

            string timestamp = string.Empty;
            // Bytes 27 to 37 hold the eleven-character date text in the ddMMMhhmmyy layout that
            // DSD201DateConverter parses.
            for (int i = DSD201Constants.DayPos; i < DSD201Constants.YearPos + DSD201Constants.YearLen; i++)
                timestamp = timestamp + (char)Data[i];

            // An unparseable date is logged and becomes DateTime.MinValue rather than throwing.
            this._timestamp = DSD201DateTime.DSD201DateConverter(timestamp);
        }

        /// <summary>
        /// Output the record properties
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string rec = base.ToString();

            rec += string.Format("Program = {0}\r\n", this.Program);
            rec += string.Format("Timestamp = {0}\r\n", this._timestamp.ToString());

            return rec;
        }

        /// <summary>
        /// Compare the DeviceRecord properties with another.
        /// </summary>
        /// <param name="Record">The other record to compeare</param>
        /// <returns></returns>
        public override bool Equals(IDeviceRecord Record)
        {
            return (base.Equals(Record) &&
                    this.Timestamp.Equals(((DSD201EventRecord)Record).Timestamp) &&
                    this.Program.Equals(((DSD201EventRecord)Record).Program));
        }

        #endregion
    }
}
