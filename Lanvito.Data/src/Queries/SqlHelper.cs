/*
 * Holds const copies of the shared cycle report select and join fragments. This joinSQL orders by
 * log number, not by report key as SelectCycleReports does.
 */
namespace Lanvito.Data.Queries
{
    struct sqlHelper
    {
        internal const string baseSQL =
                                 " select CR.*, LR.* " +
                                 " from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR";

        internal const string joinSQL =
                 " and    CR.[Key] = CRLR.CycleReportKey" +
                 " and    CRLR.LogRecordKey = LR.[Key] order by LR.LogNumber";
    }
}
