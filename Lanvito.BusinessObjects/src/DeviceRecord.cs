using System;

namespace Lanvito.BusinessObjects
{
    // <summary>
    // This class implemetns the IDeviceRecord interface, has properties
    // and methods consistent across all types of records.
    // </summary>
    public abstract class DeviceRecord : IDeviceRecord, IBusinessObject
    {
        #region IDeviceRecord implementation

        public DeviceRecordTypes RecordType;
        public abstract string Key { get;}

        /// <summary>
        /// This method moves non-static parts of the header record
        /// into their respective object properties.  
        /// </summary>
        /// <param name="Data"></param>
        public virtual void FromByteArray(byte[] Data)
        {
            this.IsAlarm = false;

            // Store the record type
            switch (Data[DSD201Constants.RecordTypePos])
            {
                case DSD201Constants.RawRecordTypeCycleEnd_a:
                case DSD201Constants.RawRecordTypeCycleEnd_b:
                    this.RecordType = DeviceRecordTypes.CycleEnd;
                    break;

                case DSD201Constants.RawRecordTypeCycleStart:
                    this.RecordType = DeviceRecordTypes.CycleStart;
                    break;

                case DSD201Constants.RawRecordTypeCycleCount: this.RecordType = DeviceRecordTypes.CycleCount;
                    break;

                case DSD201Constants.RawRecordTypeDisinfectantCycleCount: this.RecordType = DeviceRecordTypes.DisinfectantCycleCount;
                    break; 

                case DSD201Constants.RawRecordTypeOperatorID: this.RecordType = DeviceRecordTypes.OperatorID;
                    break;

                case DSD201Constants.RawRecordTypePatientID: this.RecordType = DeviceRecordTypes.PatientID;
                    break;

                case DSD201Constants.RawRecordTypePhysicianID: this.RecordType = DeviceRecordTypes.PhysicianID;
                    break;

                case DSD201Constants.RawRecordTypeScopeID: this.RecordType = DeviceRecordTypes.ScopeID;
                    break;

                case DSD201Constants.RawRecordTypeSSGRatio: this.RecordType = DeviceRecordTypes.SSGRatio;
                    break;

                // Any unknown type code becomes a plain log record, and codes up to 0x2F are also
                // flagged as alarms.
                default:
                    this.RecordType = DeviceRecordTypes.LogRecord;

                    if (Data[DSD201Constants.RecordTypePos] <= DSD201Constants.RawRecordAlarmIndicator) this.IsAlarm = true;

                    break;
            }

            // Store the log number
            this.LogNumber = Data[DSD201Constants.LogNumberPos] << 8;
            this.LogNumber += Data[DSD201Constants.LogNumberPos + 1];

            // Store the machine id
            // Machine id bytes are two decimal digit pairs, not a 16-bit value; for example 12 and
            // 34 give 1234.
            this.MachineID = Data[DSD201Constants.MachineIDPos] * 100;
            this.MachineID += Data[DSD201Constants.MachineIDPos + 1];

            // Store the station
            this.Station = ((char)Data[DSD201Constants.StationPos]).ToString();
            
            // Store the text
            this.Text = string.Empty;
            // Bytes 8 to 25 hold the eighteen-character text; each byte is taken as one char with
            // no encoding step.
            for (int i = DSD201Constants.TextPos; i < DSD201Constants.TextPos + DSD201Constants.TextLen; i++)
            {
                this.Text = this.Text + (char)Data[i];
            }

            // Replace all nulls and trim
            this.Text = this.Text.Replace('\0', ' ');
            this.Text = this.Text.Trim();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Output the record properties
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string rec = string.Empty;

            rec += string.Format("RecordType = {0}\r\n", this.RecordType.ToString());
            rec += string.Format("IsAlarm = {0}\r\n", this.IsAlarm.ToString());
            rec += string.Format("LogNumber = {0}\r\n", this.LogNumber.ToString());
            rec += string.Format("MachineID = {0}\r\n", this.MachineID);
            rec += string.Format("Station = {0}\r\n", this.Station);
            rec += string.Format("Text = {0}\r\n", this.Text);

            return rec;
        }

        /// <summary>
        /// Compare the DeviceRecord properties with another.
        /// </summary>
        /// <param name="Record">The other record to compeare</param>
        /// <returns></returns>
        public virtual bool Equals(IDeviceRecord Record)
        {
            return  (this.IsAlarm.Equals(((DeviceRecord)Record).IsAlarm) &&
                     this.LogNumber.Equals(((DeviceRecord)Record).LogNumber) &&
                     this.MachineID.Equals(((DeviceRecord)Record).MachineID) &&
                     this.Station.Equals(((DeviceRecord)Record).Station) &&
                     this.Text.Equals(((DeviceRecord)Record).Text));
        }

        /// <summary>
        /// Override the base class method
        /// </summary>
        /// <param name="Record"></param>
        /// <returns></returns>
        public virtual bool Equals(IBusinessObject Record)
        {
            // Any object implementing IDeviceRecord is passed on, so a non-DeviceRecord
            // implementation throws in the cast.
            if (Record.GetType().GetInterface("IDeviceRecord", true) != null)
                return this.Equals((IDeviceRecord)Record);
            else
                return false;
        }

        public virtual string ReportKey
        {
            // Machine and station only, which matches CycleReport.ReportKey for records of the
            // same machine and station.
            get { return this.MachineID.ToString("0000") + this.Station; }
        }

        #endregion

        #region Public Member Properties

        public bool IsAlarm = false;
        public long LogNumber = 0;
        public long MachineID = 0;
        public string Station = string.Empty;
        public string Text = string.Empty;

        #endregion
    }
}
