using System;
using System.Collections.Generic;
using System.Threading;

using Lanvito.BusinessObjects;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using Lanvito.SerialDevices;

namespace Lanvito.Parser
{
    /// <summary>
    /// While started, takes each transmission off the TxQueue, parses it into a device record by
    /// its record type and hands it to the CacheManager. At each cycle end it builds the cycle's
    /// report from the records of that machine and station since the last one.
    /// </summary>
    public class ParseDispatcher
    {
        /// <summary>
        /// Single shared instance, created on first GetInstance call under _lock.
        /// </summary>
        private static ParseDispatcher _instance = null;
        private static object _lock = new object();

        private Thread _thread = null;
        private volatile bool _running = false;
        /// <summary>
        /// Records since the last cycle end, grouped by ReportKey. Only Parse touches it, and Parse
        /// runs only on the dispatch thread.
        /// </summary>
        private Dictionary<string, List<DeviceRecord>> _cycles = new Dictionary<string, List<DeviceRecord>>();

        private ParseDispatcher() { }

        public static ParseDispatcher GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null) _instance = new ParseDispatcher();
                return _instance;
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                // Calling Start again while running is a no-op, so at most one dispatch thread
                // exists.
                if (_running) return;
                _running = true;
                _thread = new Thread(new ThreadStart(Dispatch));
                // A background thread does not keep the process alive on exit.
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        public void Stop()
        {
            Thread thread;
            lock (_lock)
            {
                _running = false;
                thread = _thread;
                _thread = null;
            }
            // The join happens outside the lock, so Start is not blocked meanwhile. It is skipped
            // on the dispatch thread itself, which would otherwise wait on itself forever. The
            // wait can last up to the 100 ms sleep plus the parse in progress.
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
        }

        private void Dispatch()
        {
            while (_running)
            {
                if (TxQueue.GetInstance().Count == 0)
                {
                    Thread.Sleep(100);
                    continue;
                }
                // A transmission that fails to parse or cache is logged and dropped, and the loop
                // goes on with the next one.
                try
                {
                    Parse(TxQueue.GetInstance().Dequeue().Data);
                }
                catch (Exception ex)
                {
                    ErrorHandler.GetInstance().LogException("ParseDispatcher.Dispatch error: ", ex);
                }
            }
        }

        private void Parse(byte[] Data)
        {
            DeviceRecord record;
            switch (Data[DSD201Constants.RecordTypePos])
            {
                case DSD201Constants.RawRecordTypeScopeID:
                case DSD201Constants.RawRecordTypeOperatorID:
                case DSD201Constants.RawRecordTypePatientID:
                case DSD201Constants.RawRecordTypePhysicianID:
                case DSD201Constants.RawRecordTypeCycleCount:
                case DSD201Constants.RawRecordTypeDisinfectantCycleCount:
                case DSD201Constants.RawRecordTypeSSGRatio:
                    DSD201HeaderRecord header = new DSD201HeaderRecord();
                    header.FromByteArray(Data);
                    // Header records get the time of parsing, not a time taken from the data.
                    record = new TimestampedHeaderRecord(header, DateTime.Now);
                    break;

                default:
                    record = new DSD201EventRecord();
                    record.FromByteArray(Data);
                    break;
            }

            // Every record is cached on its own, including cycle ends and records that later fall
            // out of a report.
            CacheManager.GetInstance().CacheDeviceEvent(record);

            // The list is created even for a CycleEnd record, so a cycle end with no earlier
            // records still gets a report.
            if (!_cycles.ContainsKey(record.ReportKey)) _cycles.Add(record.ReportKey, new List<DeviceRecord>());
            if (record.RecordType != DeviceRecordTypes.CycleEnd)
            {
                _cycles[record.ReportKey].Add(record);
                return;
            }

            // CycleReport checks every record against the end record, so that goes in first.
            CycleReport report = new CycleReport();
            report.AddRecord(record);
            foreach (DeviceRecord cycleRecord in _cycles[record.ReportKey])
            {
                try
                {
                    report.AddRecord(cycleRecord);
                }
                catch (Exception ex)
                {
                    Log.GetInstance().WriteLog(LogEntryType.DeviceActivity, "ParseDispatcher leaves a record out of report " + report.Key + ": " + ex.Message);
                }
            }
            // Clearing the key lets the next cycle of the same machine and station start empty.
            _cycles.Remove(record.ReportKey);

            // A report that fails validation is only logged; its records stay cached individually.
            if (report.Validate())
                CacheManager.GetInstance().CacheDeviceReport(report);
            else
                Log.GetInstance().WriteLog(LogEntryType.DeviceActivity, "ParseDispatcher found no valid report: " + report.ToString());
        }
    }
}
