using System;


namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// Represents a header of DSD201 records.  This type of record is also
    /// referred to as a bach record, and contains caseload information.
    /// </summary>
    public class DSD201HeaderRecord : DeviceRecord
    {
        private string _data = string.Empty;

        public DSD201HeaderRecord() { }

        /// <summary>
        /// Create a record and assign it a user defined data value
        /// </summary>
        /// <param name="Data">The user defined Data string</param>
        public DSD201HeaderRecord(string Data)
        {
            this._data = Data;
        }

        public string Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        #region BusinessObject Overrides

        /// <summary>
        /// Creates the object key from the record properties.
        /// </summary>
        public override string Key
        {
            // Header keys have no timestamp, so the same header read again later gets the same
            // key; the data text is part of the key.
            get { return this.LogNumber.ToString("0000") + this.RecordType + this.MachineID.ToString("0000") + this.Station + this.Data; }
        }

        #endregion

        #region Device Record overrides

        /// <summary>
        /// This method moves non-static parts of the header record
        /// into their respective object properties.  
        /// </summary>
        /// <param name="Data"></param>
        public override void FromByteArray(byte[] Data)
        {
            base.FromByteArray(Data);

            // Create our data field
            this._data = string.Empty;
            // Bytes 26 to 35 hold the ten-character data field, with nulls turned into spaces and
            // trimmed off.
            for (int i = DSD201Constants.DataPos; i < DSD201Constants.DataPos + DSD201Constants.DataLen; i++)
                this._data = this._data + (char)Data[i];

            this._data = this._data.Replace('\0', ' ').Trim();
        }

        /// <summary>
        /// Output the record properties
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string header = base.ToString();
            header += string.Format("Data = {0}\r\n", this.Data);

            return header;
        }

        /// <summary>
        /// Compare the HeaderRecord properties with another.
        /// </summary>
        /// <param name="Record">The other record to compeare</param>
        /// <returns></returns>
        public override bool Equals(IDeviceRecord Record)
        {
            // The argument must be a DSD201HeaderRecord, or the cast throws.
            return (base.Equals(Record) && this.Data.Equals(((DSD201HeaderRecord)Record).Data));
        }

        #endregion
    }
}
