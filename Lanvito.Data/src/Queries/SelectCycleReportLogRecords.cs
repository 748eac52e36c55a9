/*
 * Loads the CycleReportLogRecords rows for one cycle report key. It builds a select with the
 * escaped key between Constants.DoubleQuote characters and runs it through the base Select with a
 * JoinTableMapper, logging any failure.
 */
using System.Collections.Generic;
using Lanvito.BusinessObjects;
using Lanvito.Common;
using System;

namespace Lanvito.Data.Queries
{
    public class SelectCycleReportLogRecords : SynchronousExecute
    {
        public List<IBusinessObject> Select(string CycleReportKey)
        {
            string sql = string.Empty;
            List<IBusinessObject> list = null;
            sql += " select * from CycleReportLogRecords ";
            sql += " where  CycleReportKey=";
            sql += Constants.DoubleQuote + EscapeText(CycleReportKey) + Constants.DoubleQuote;

            // On any exception the error is logged and null is returned, so callers must handle
            // null as well as a possibly empty list.
            try { list = base.Select(sql, new JoinTableMapper()); }
            catch (Exception ex)
            {
                ErrorHandler.GetInstance().LogException("SelectCycleReportLogRecords", ex);
                list = null;
            }
            return list;
        }

        /// <summary>
        /// Doubles each Constants.DoubleQuote character so the value stays inside its quoted
        /// literal, for example a"b becomes a""b. A null value passes through unchanged.
        /// </summary>
        private static string EscapeText(string value)
        {
            if (value == null) return value;
            string quote = Constants.DoubleQuote.ToString();
            return value.Replace(quote, quote + quote);
        }
    }
}
