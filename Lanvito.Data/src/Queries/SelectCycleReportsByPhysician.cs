/*
 * Selects the cycle reports for one physician, joined to their log records and ordered by log
 * number. It then passes the query with a CycleReportDataMapper to the asynchronous base Select.
 */
using System;
using System.Data;

using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
    public class SelectCycleReportsByPhysician : AsynchronousExecute, ISelectQuery
    {

        public void Select(object PhysicianID)
        {
            long id;
            // Only a value that parses as a long reaches the SQL, reformatted in invariant
            // culture. Anything else, null included, becomes the literal NULL. For example, "15"
            // gives 15.
            string idText = long.TryParse(Convert.ToString(PhysicianID), out id) ? id.ToString(System.Globalization.CultureInfo.InvariantCulture) : "NULL";

            string query = " select CR.*, LR.* " +
                 " from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR" +
                 " where  PhysicianID = " + idText +
                 " and    CR.[Key] = CRLR.CycleReportKey" +
                 " and    CRLR.LogRecordKey = LR.[Key] order by LR.LogNumber";

            base.Select(query, new CycleReportDataMapper());
        }
    }
}
