/*
 * Deletes rows from CycleReportLogRecords through SynchronousExecute.Delete on the calling thread,
 * either every row for one cycle report or the rows whose LogRecordKey is in a list. Each method
 * logs any error and returns 0, so a failure and a delete that matched nothing look the same to
 * the caller.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Data.AccessClient;
using System.Data.OleDb;
using Lanvito.Common;

#endregion

namespace Lanvito.Data.Queries
{
    public class DeleteCycleReportLogRecords : SynchronousExecute
    {
        #region Instance variables

        private string _key = string.Empty;
        private int rtnVal = 0;

        #endregion


        public int Delete(string CycleReportKey)
        {
            string SQL = string.Empty;


            SQL += " delete from CycleReportLogRecords ";
            SQL += " where  CycleReportKey=";
            // QuoteText turns null into an empty quoted literal and doubles any embedded quote
            // characters.
            SQL += QuoteText(CycleReportKey);

            try
            {
                rtnVal = base.Delete(SQL);
            }
            catch (Exception Ex)
            {
                ErrorHandler.GetInstance().LogException("DeleteCycleReportLogRecords error executing SQL (" + SQL + ")", Ex);
                rtnVal = 0;
            }

            return rtnVal;
        }

        /// <summary>
        /// A null or empty list issues no SQL and returns 0.
        /// </summary>
        public int Delete(List<string> LogRecordKeys)
        {
            int RtnVal = 0;

            if (LogRecordKeys != null && LogRecordKeys.Count>0)
            {

                string UnionString = string.Empty;

                foreach (string Key in LogRecordKeys)
                {
                    // A separator goes before every key except the first, so keys a and b yield
                    // their two quoted literals joined by ", ".
                    if (!UnionString.Equals(string.Empty))
                        UnionString += ", ";
                    UnionString += QuoteText(Key);
                }

                string SQL = " delete from CycleReportLogRecords " +
                             " where  LogRecordKey in (" + UnionString + ")";
                try
                {
                    //Delete the cycle report log records
                    RtnVal = base.Delete(SQL);
                }
                catch (Exception Ex)
                {
                    ErrorHandler.GetInstance().LogException("DeleteCycleReportLogRecords", Ex);
                    RtnVal = 0;
                }
            }
            return RtnVal;
        }
    }
}
