/*
 * Groups joined database rows into cycle reports. Setting Reader walks every row, builds a
 * throwaway CycleReport from the report columns and one device record from the log columns, then
 * files that record under the report whose Key (machine, station, start and end timestamps) the
 * row produces. The first report built for a key is kept, and later rows with that key only add
 * their records to it. After the last row, _list is refilled with the grouped reports, which
 * BusinessObjectCollection and Data both return. Failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;

using Lanvito.Common;
using Lanvito.Common.Enums;

namespace Lanvito.BusinessObjects
{
    public class CycleReportDataMapper : IDataMapper
    {
        #region IDataMapper overrides

        /// <summary>
        /// Bind our BusinessObjectList to an ObjectList
        /// </summary>
        public List<IBusinessObject> BusinessObjectCollection
        {
            // Null until Reader has been set once.
            get { return _list; }
        }

        /// <summary>
        /// Bind our DeviceRecordMapper to an OleDbReader
        /// </summary>
        public DbDataReader Reader
        {
            set
            {
                // Instatiate the collection
                if (_list == null) _list = new List<IBusinessObject>();

                // Create a dictionary of our cycle reports
                Dictionary<string, IBusinessObject> reportCollection = new Dictionary<string, IBusinessObject>();

                // If a row throws, the catch logs it and _list keeps its earlier contents, because
                // the list is only cleared after the last row has been read.
                try
                {
                    // Keep reading until null is returned
                    while (value.Read())
                    {
                        // Create a new report
                        CycleReport report = new CycleReport();
                        // The report above is built for every row but kept only when its key is
                        // new, while the record built here is always kept.
                        IDeviceRecord rec = null;                        

                        string rt = (string)value["RecordType"];
                        // Enum.Parse is case-sensitive and throws on an unknown name, and a null
                        // RecordType fails the string cast; either one ends the whole read.
                        DeviceRecordTypes recordType = (DeviceRecordTypes)Enum.Parse(typeof(DeviceRecordTypes), rt);

                        // Create our timestamped header if necessary
                        switch (recordType)
                        {
                            // Event types get a DSD201EventRecord, which carries Program; every
                            // other type becomes a TimestampedHeaderRecord, which carries Data;
                            // both carry Timestamp.
                            case DeviceRecordTypes.CycleStart:
                            case DeviceRecordTypes.CycleEnd:
                            case DeviceRecordTypes.LogRecord:
                                rec = new DSD201EventRecord();
                                break;

                            default:
                                rec = new TimestampedHeaderRecord();
                                break;
                        }

                        for (int i = 0; i < value.FieldCount; i++)
                        {
                            // Null columns are skipped and keep the field's default; for example,
                            // StartTimestamp stays DateTime.MinValue.
                            if (value.IsDBNull(i) == false)
                            {
                                //  Cast all of our columns correctly
                                switch (value.GetName(i).ToLower())
                                {
                                    // Only the machine and station columns, named cr.machineid and
                                    // cr.station, fill both the report and the record; every other
                                    // column name is matched without a prefix.
                                    case "cr.machineid":
                                        report.MachineID = value.GetInt32(i);
                                        ((DeviceRecord)rec).MachineID = report.MachineID;
                                        break;

                                    case "cr.station":
                                        report.Station = value.GetString(i);
                                        ((DeviceRecord)rec).Station = report.Station;
                                        break;

                                    case "starttimestamp":
                                        report.StartTimestamp = value.GetDateTime(i);
                                        break;

                                    case "endtimestamp":
                                        report.EndTimestamp = value.GetDateTime(i);
                                        break;

                                    case "cyclecount":
                                        // GetInt16 here and GetInt32 below expect the column to
                                        // have that type; a mismatch can throw and stops the read.
                                        report.CycleCount = value.GetInt16(i);   
                                        break;

                                    case "disinfectantcyclecount":
                                        report.DisinfectantCycleCount = value.GetInt16(i);
                                        break;

                                    case "operatorid":
                                        report.OperatorID = value.GetInt32(i);
                                        break;

                                    case "patientid":
                                        report.PatientID = value.GetInt32(i);
                                        break;

                                    case "physicianid":
                                        report.PhysicianID = value.GetInt32(i);
                                        break;

                                    case "scopeid":
                                        report.ScopeID = value.GetInt32(i);
                                        break;

                                    case "ssgratio":
                                        report.SSGRatio = value.GetString(i);
                                        break;

                                    // Reuses the value already parsed above instead of reading the
                                    // column again.
                                    case "recordtype":
                                        ((DeviceRecord)rec).RecordType = recordType;
                                        break;

                                    case "isalarm":
                                        ((DeviceRecord)rec).IsAlarm = value.GetBoolean(i);
                                        break;

                                    case "lognumber":
                                        ((DeviceRecord)rec).LogNumber = value.GetInt32(i);
                                        break;

                                    case "text":
                                        ((DeviceRecord)rec).Text = value.GetString(i);
                                        break;

                                    // A non-null program on a header row, or non-null data on an
                                    // event row, makes the cast throw.
                                    case "program":
                                        ((DSD201EventRecord)rec).Program = value.GetInt16(i);
                                        break;

                                    case "data":
                                        ((TimestampedHeaderRecord)rec).Data = value.GetString(i);
                                        break;

                                    case "timestamp":
                                        ((ITimestampedDeviceRecord)rec).Timestamp = value.GetDateTime(i);
                                        break;
                                }
                            }
                        }

                        // Rows share a report only when machine, station, start and end all match,
                        // so rows with null start and end of one machine and station fall into a
                        // single report.
                        string reportKey = report.Key;

                        // Report columns of later rows with this key are ignored, and the record
                        // is added through LogRecords directly, so CycleReport.AddRecord's log
                        // number and duplicate checks do not run.
                        if (reportCollection.ContainsKey(reportKey) == false)
                            reportCollection.Add(reportKey, report);

                        ((CycleReport)reportCollection[reportKey]).LogRecords.Add(rec);
                    }

                    // When the reader yields no rows, this leaves an empty list.
                    if (_list == null)
                        _list = new List<IBusinessObject>();
                    else
                        _list.Clear();

                    foreach (IBusinessObject bo in reportCollection.Values)
                        _list.Add(bo);
                }
                catch (Exception e)
                {
                    // Log it
                    ErrorHandler.GetInstance().LogException("CycleReportDataMapper.Reader error: ", e);
                }
            }
        }

        /// <summary>
        /// Dispose of our collection of IBusinessObjects
        /// </summary>
        public void Dispose()
        {
            // Empties the list but keeps the same instance, so earlier references from
            // BusinessObjectCollection or Data also see it empty.
            if (_list != null) _list.Clear();
        }

        /// <summary>
        /// Return the List of DeviceRecords back to the data layer...
        /// </summary>
        public object Data
        {
            // The value is a plain List<IBusinessObject>, which DataMapCaster.Cast matches on its
            // first exact-type check.
            get { return _list; }
        }

        #endregion

        #region Private Members

        private List<IBusinessObject> _list = null;

        #endregion
    }
}
