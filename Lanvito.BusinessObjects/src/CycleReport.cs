using System;
using System.Collections.Generic;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// The CycleReport class contains a cleansed list of log records.  These are
    /// DSD201 records with a full timestamp that have no record acquisition 
    /// problems.
    /// </summary>
    public class CycleReport : IBusinessObject
    {

        private List<IDeviceRecord> _records;

        // Properties set from the records list
        public long MachineID = 0;
        public string Station = string.Empty;
        public DateTime StartTimestamp = DateTime.MinValue;
        public DateTime EndTimestamp = DateTime.MinValue;

        public int CycleCount = 0;
        public int DisinfectantCycleCount = 0;
        public long OperatorID = 0;
        public long PatientID = 0;
        public long PhysicianID = 0;
        public long ScopeID = 0;
        public string SSGRatio = "000:000:00.0";

        public CycleReport()
        {
            this._records = new List<IDeviceRecord>();
        }

        public CycleReport(long MachineID, string Station)
        {
            this._records = new List<IDeviceRecord>();
            this.MachineID = MachineID;
            this.Station = Station;
        }

        public List<IDeviceRecord> LogRecords
        {
            get { return this._records; }
        }

        #region IBusinessObject implementation
        /// <summary>
        /// Start and end timestamps are written as yyyyMMddHHmm (24-hour); an unset timestamp
        /// shows as 000101010000.
        /// </summary>
        public string Key
        {
            get
            {
                return string.Format("{0}{1}{2}{3}",
                    this.MachineID.ToString("0000"),
                    this.Station,
                    this.StartTimestamp.ToString("yyyyMMddHHmm"),
                    this.EndTimestamp.ToString("yyyyMMddHHmm"));
            }
        }

        /// <summary>
        /// Strips the end timestamp portion of the key so that
        /// CycleReports can be keyed to their corresponding log
        /// records
        /// </summary>
        /// <returns></returns>
        public string ReportKey
        {
            get { return this.MachineID.ToString("0000") + this.Station; }
        }

        #endregion

        #region CycleReport Specific

        /// <summary>
        /// Set by the CycleEnd record; all other records are checked against it, so the end record
        /// must be added first.
        /// </summary>
        private int _endingLogNumber = 0;
        private bool _initHeaderValues = false;

        /// <summary>
        /// Add a record to this report
        /// </summary>
        /// <param name="Record">The record to add</param>
        public void AddRecord(DeviceRecord Record)
        {
            try
            {
                // Machine and station come from the first record only; later records for another
                // machine are not rejected.
                if (_initHeaderValues == false)
                {
                    this.MachineID = Record.MachineID;
                    this.Station = Record.Station;

                    this._initHeaderValues = true;
                }

                // Validate the log
                if (ValidateLogNumber(Record) == false)
                    throw new ArgumentOutOfRangeException(
                        string.Format("Log number {0} does not fit into report containing Ending log number {1}",
                        Record.LogNumber,
                        this._endingLogNumber));

                // Check to see if we already have this record in our report...
                if (this._records != null && this._records.Count > 0)
                {
                    foreach (IDeviceRecord rec in _records)
                    {
                        // Matching keys count as a duplicate, and IndexOutOfRangeException is
                        // thrown.
                        if (rec.Key.Equals(Record.Key))
                            throw new IndexOutOfRangeException(
                                string.Format("Record {0} is already present in records collection for report {1}", 
                                Record.ToString(),
                                this.ToString()));
                    }
                }

                // Store any record type around which we can run a report...
                string resolvedSSGRatio;
                switch (Record.RecordType)
                {
                    case DeviceRecordTypes.CycleCount:
                        // Header data must be a plain integer after trimming, otherwise
                        // FormatException or OverflowException goes to the caller.
                        this.CycleCount = 
                            Convert.ToInt32(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.CycleEnd:
                        this.EndTimestamp = ((DSD201EventRecord)Record).Timestamp;
                        break;

                    case DeviceRecordTypes.CycleStart:
                        this.StartTimestamp = ((DSD201EventRecord)Record).Timestamp;
                        break;

                    case DeviceRecordTypes.DisinfectantCycleCount:
                        this.DisinfectantCycleCount = 
                            Convert.ToInt32(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.OperatorID:
                        this.OperatorID = 
                            Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.PatientID:
                        this.PatientID = 
                            Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.PhysicianID:
                        this.PhysicianID = 
                            Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.ScopeID:
                        this.ScopeID = 
                            Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
                        break;

                    case DeviceRecordTypes.SSGRatio:
                        // Pads to nine characters, then inserts separators; for example
                        // "123456789" becomes "123:456:78.9".
                        resolvedSSGRatio = ((DSD201HeaderRecord)Record).Data.Trim().PadRight(9, ' ');
                        resolvedSSGRatio = resolvedSSGRatio.Insert(3, ":");
                        resolvedSSGRatio = resolvedSSGRatio.Insert(7, ":");
                        resolvedSSGRatio = resolvedSSGRatio.Insert(10, ".");
                        this.SSGRatio = resolvedSSGRatio;
                        break;

                    default: break;
                }

                // Records are added only after every check and field update above succeeded.
                this._records.Add(Record);
            }
            catch { throw; }
        }


        /// <summary>
        /// Returns a string describing the CycleReport
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string report = string.Empty;

            report += string.Format("MachineID = {0}\r\n", this.MachineID);
            report += string.Format("Station = {0}\r\n", this.Station);
            report += string.Format("StartTimestamp = {0}\r\n", this.StartTimestamp);
            report += string.Format("EndTimeStamp = {0}\r\n", this.EndTimestamp);
            report += string.Format("CycleCount = {0}\r\n", this.CycleCount.ToString());
            report += string.Format("DisinfectantCycleCount = {0}\r\n", this.DisinfectantCycleCount.ToString());
            report += string.Format("OperatorID = {0}\r\n", this.OperatorID.ToString());
            report += string.Format("PatientID = {0}\r\n", this.PatientID.ToString());
            report += string.Format("PhysicianID = {0}\r\n", this.PhysicianID.ToString());
            report += string.Format("ScopeID = {0}\r\n", this.ScopeID.ToString());
            report += string.Format("SSGRatio = {0}\r\n", this.SSGRatio);

            foreach (IDeviceRecord rec in this._records)
                report += string.Format("\r\n{0}", rec.ToString());

            return report;
        }

        /// <summary>
        /// Make sure that our CycleReport has valid, if not required
        /// fields
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // A report is valid only with a machine, a station, both timestamps set and an end not
            // earlier than the start.
            if (this.MachineID == 0 || this.Station == string.Empty ||
                this.StartTimestamp.Equals(DateTime.MinValue) || this.EndTimestamp.Equals(DateTime.MinValue))
                return false;

            if (this.EndTimestamp.CompareTo(this.StartTimestamp) < 0)
                return false;

            return true;
        }

        /// <summary>
        /// Determine of two cycle reports are very similar, if not possibly one in the
        /// same
        /// </summary>
        /// <param name="Report"></param>
        /// <returns></returns>
        public bool Equals(CycleReport Report)
        {
            // Counts must match and every record must be found in both lists; duplicates are not
            // counted, so lists with the same distinct items in different multiplicities can still
            // match.
            bool success = (Report.Key == this.Key &&
                            Report.CycleCount == this.CycleCount &&
                            Report.DisinfectantCycleCount == this.DisinfectantCycleCount &&
                            Report.OperatorID == this.OperatorID &&
                            Report.PatientID == this.PatientID &&
                            Report.PhysicianID == this.PhysicianID &&
                            Report.ScopeID == this.ScopeID &&
                            Report.SSGRatio == this.SSGRatio);

            if (success)
                success = this._records.Count == Report.LogRecords.Count;

            // verify all of the logs are in both lists
            if (success)
            {
                foreach (IDeviceRecord logOne in this._records)
                {
                    bool found = false;

                    foreach (IDeviceRecord rec in Report.LogRecords)
                    {
                        if (logOne.Equals(rec))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        success = false;
                        break;
                    }
                }
            }

            // verify all of the logs are in both lists
            if (success)
            {
                foreach (IDeviceRecord recOne in Report.LogRecords)
                {
                    bool found = false;

                    foreach (IDeviceRecord rec in this._records)
                    {
                        if (recOne.Equals(rec))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// A type-casting wrapper to allow type safe calls from
        /// the DAO layer
        /// </summary>
        /// <param name="BusinessObject"></param>
        /// <returns></returns>
        public bool Equals(IBusinessObject BusinessObject)
        {
            bool success = false;

            // Only an exact CycleReport is compared; any other type gives false.
            if (BusinessObject.GetType().Equals(typeof(CycleReport)))
                success = Equals((CycleReport)BusinessObject);

            return success;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Assess whether or not the log number fits into the
        /// contiguous string of numbers...
        /// </summary>
        /// <param name="LogNumber">The log number to test...</param>
        /// <returns></returns>
        private bool ValidateLogNumber(DeviceRecord rec)
        {
            bool success = false;

            // An end record always passes and resets the reference log number for later records.
            if (rec.RecordType == DeviceRecordTypes.CycleEnd)
            {
                success = true;
                _endingLogNumber = (Int32)rec.LogNumber;
            }
            else
            {
                // Let's make sure that this log record can actually fit into the report...

                if (this._endingLogNumber - rec.LogNumber > 0)
                // we have a record that might be out of order
                {
                    // An earlier record fits when its distance below the end number is a multiple
                    // of 11; for example an end of 330 accepts 319 and 308 but not 320.
                    if ((this._endingLogNumber - rec.LogNumber) % 0x0B == 0)
                    success = true;
                }
                else if (this._endingLogNumber - 0x8000 <= 220 && 
                     0xBED2 - rec.LogNumber <= 220)
                {
                    // ending log number wrapped off the charts.  The remaining log
                    // records incremented from 32767 to 48849,
                    success = true;
                }
                else if (this._endingLogNumber - 0xBEDD <= 220 && 
                     0xFDAF - rec.LogNumber <= 220)
                {
                    success = true;
                }


            }

            return success;
        }

        #endregion

    }
}
