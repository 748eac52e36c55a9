/*
 * Builds cycle report selects, either by timestamp range or by report key, and hands each one to
 * the asynchronous base Select with a CycleReportDataMapper. Each query joins the reports to their
 * log records through the link table and sorts by report key.
 */
using System;
using System.Globalization;
using System.Data;

using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
    public class SelectCycleReports : AsynchronousExecute
    {
        #region SQL helpers
        /// <summary>
        /// The tables are listed without join conditions, and joinSQL supplies them, so joinSQL
        /// must follow a where clause.
        /// </summary>
        private string baseSQL =
                 " select CR.*, LR.* " +
                 " from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR";

        private string joinSQL =
                 " and    CR.[Key] = CRLR.CycleReportKey" +
                 " and    CRLR.LogRecordKey = LR.[Key] order by CR.[Key]";

        #endregion Helpers

        public void SelectByDates(DateTime StartDate, DateTime EndDate)
        {
            // The dates are written in invariant culture between date delimiters, so the text does
            // not vary with the machine's locale. The leading "and" in joinSQL continues this
            // where clause.
            string query = baseSQL +
                 " where  StartTimestamp >= " + Constants.DateDelimiter + StartDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
                 " and    EndTimestamp   <= " + Constants.DateDelimiter + EndDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
                         joinSQL;

            base.Select(query, new CycleReportDataMapper());
        }

        public void SelectByKey(string CycleReportKey)
        {
            // A null key becomes empty, and each embedded double quote is doubled so the key stays
            // inside the quoted literal.
            string safeKey = (CycleReportKey ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote);

            string query = baseSQL +
                 " where  CR.[Key] = " + Constants.DoubleQuote + safeKey + Constants.DoubleQuote +
                       joinSQL;

            base.Select(query, new CycleReportDataMapper());
        }
    }
}
