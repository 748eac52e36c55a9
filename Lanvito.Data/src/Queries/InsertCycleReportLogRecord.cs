#region using directives

using System;
using Lanvito.Common;

#endregion

namespace Lanvito.Data.Queries
{
    /// <summary>
    /// The InsertCycleReportLogRecord class inserts log record keys for logs
    /// that exist within the scope of a cycle report.
    /// </summary>
    public class InsertCycleReportLogRecord : SynchronousExecute
    {
        #region Instance variables

        private string _logKey = string.Empty;
        private string _rptKey = string.Empty;

        #endregion

        /// <summary>
        /// Constructs an initialized instance of the class.
        /// </summary>
        /// <param name="CycleReportKey">The CycleReportKey associated with the new records.</param>
        /// <param name="LogRecordKey">The LogRecordKey associated with the new records.</param>
        public InsertCycleReportLogRecord(string CycleReportKey, string LogRecordKey)
        {
            _rptKey = CycleReportKey;
            _logKey = LogRecordKey;
        }
                
        /// <summary>
        /// Inserts a cycle report log record into the database.
        /// </summary>
        public int Insert()
        {
            // Stays 0 when the insert fails, so callers cannot tell a failure from an insert that
            // affected no rows. The details appear only in the error log.
            int RowsAffected = 0;

            // Null keys are written as empty literals by QuoteText, not as NULL.
            string SQL = "insert into CycleReportLogRecords (CycleReportKey, LogRecordKey) values (" +
                          QuoteText(_rptKey) + ", " +
                          QuoteText(_logKey) + ")";

            try
            {
                // Runs synchronously on the caller's thread.
                RowsAffected = Insert(SQL);
            }
            catch(Exception Ex)
            {
                ErrorHandler.GetInstance().LogException("InsertCycleReportLogRecord", Ex);
            }

            return RowsAffected;
        }
    }
}
