/*
 * Loads the cycle reports that both start and end within one calendar day. Each is joined to its
 * log records through CycleReportLogRecords, ordered by log number and mapped by
 * CycleReportDataMapper.
 */
using System;
using System.Globalization;
using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
	public class SelectCycleReportsByDay : AsynchronousExecute, ISelectQuery
	{
		public void Select(object Day)
		{
			// Dropping the time keeps the window at midnight to next midnight, and a report
			// crossing midnight is left out.
			DateTime _Day = Convert.ToDateTime(Day).Date;

			string _sql;
			
			_sql = " select CR.*, LR.*" +
				   " from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR" +
				   " where  StartTimestamp >= " + Constants.DateDelimiter + _Day.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				   " and    EndTimestamp   <  " + Constants.DateDelimiter + _Day.AddDays(1).ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				   " and    CR.[Key] = CRLR.CycleReportKey" +
				   " and    CRLR.LogRecordKey = LR.[Key]" +
				   " order by LR.LogNumber";

			base.Select(_sql, new CycleReportDataMapper());
		}
	}
}
