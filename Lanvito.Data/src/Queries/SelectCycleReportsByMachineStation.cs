/*
 * Parses a machine-and-station string such as 12B and loads that station's cycle reports joined to
 * their log records, ordered by log number.
 */
using System;
using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
	public class SelectCycleReportsByMachineStation : AsynchronousExecute, ISelectQuery
	{
		public void Select(object MachineIDStationString)
		{
			string _station = string.Empty;
			int _machineID = 0;
			string _sql;

			// The last character is always dropped as the station: 12B gives machine 12 and
			// station B, while 7A, 7C or 70 all give station A, the last with machine 7. An empty
			// string makes Substring throw.
			if(((string)MachineIDStationString).EndsWith("B"))
				_station = "B";
			else
				_station = "A";

			string tempMachineStr = ((string)MachineIDStationString).Substring(0, ((string)MachineIDStationString).Length-1);

			_machineID = Convert.ToInt32(tempMachineStr);

			_sql = " select CR.*, LR.*" +
				   " from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR" +
				   " where  CR.MachineID = " + _machineID.ToString() +
				   " and    CR.Station   = " + Constants.DoubleQuote + _station + Constants.DoubleQuote +
				   " and    CR.[Key] = CRLR.CycleReportKey" +
				   " and    CRLR.LogRecordKey = LR.[Key]" +
				   " order by LR.LogNumber";

			base.Select(_sql, new CycleReportDataMapper());
		}
	}
}
