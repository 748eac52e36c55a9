using System;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// A DSD201 header record with a Timestamp appended.  This type of record
    /// is used to insert into the database so that we can resolve reporting
    /// issues involved with having just an auto-incrementing field as an
    /// absolute value.  If the service was offline for a length of time, it is
    /// impossible to tell 100% of the time what a cycle calue actually means,
    /// and may over-write an earlier found record.
    ///
    /// The Timestamp allows us to keep both old and new records in our datbase.
    /// </summary>
    public class TimestampedHeaderRecord : DSD201HeaderRecord, ITimestampedDeviceRecord
    {
        private DateTime _timestamp = DateTime.MinValue;

        public TimestampedHeaderRecord() { }

        /// <summary>
        /// Copy a header record and attach a timestamp
        /// </summary>
        /// <param name="Record">The header record to duplicate</param>
        /// <param name="Timestamp">The timestamp to attach</param>
        public TimestampedHeaderRecord(DSD201HeaderRecord Record, DateTime Timestamp)
        {
            // Copies every field of the source header, so later changes to the source do not reach
            // this record.
            this.Data = Record.Data;
            this.IsAlarm = Record.IsAlarm;
            this.LogNumber = Record.LogNumber;
            this.MachineID = Record.MachineID;
            this.RecordType = Record.RecordType;
            this.Station = Record.Station;
            this.Text = Record.Text;

            // Timestamp defaults to DateTime.MinValue when not supplied through this constructor
            // or the property.
            this._timestamp = Timestamp;
        }

        #region ITimestampedDeviceRecord implementation

        public DateTime Timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }

        #endregion

        #region BusinessObject overrides

        public override string Key
        {
            // Unlike the header key, this key carries the timestamp and leaves out Data, so two
            // rows differing only in Data share a key.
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
        }

        /// <summary>
        /// Output the record properties
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string rec = base.ToString();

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
            return (base.Equals(Record) && this.Timestamp.Equals(((TimestampedHeaderRecord)Record).Timestamp));
        }

        #endregion

    }
}
