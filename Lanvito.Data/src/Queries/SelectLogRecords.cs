/*
 * Builds SELECT statements over LogRecords by date range, by one key, by a cycle report's links,
 * by a list of keys, or by dates combined with log numbers. Each statement goes to the inherited
 * Select with a LogRecordDataMapper. String values are put between double quotes with embedded
 * quotes doubled, and dates use the invariant culture between delimiters.
 */
using System;
using System.Globalization;
using Lanvito.BusinessObjects;
using Lanvito.Common;
using System.Data;
using System.Data.AccessClient;

namespace Lanvito.Data.Queries
{
	public class SelectLogRecords : AsynchronousExecute
	{
		/// <summary>
		/// Every query method appends its own where clause to this text.
		/// </summary>
		private string baseSQL = " select LR.*" +
								 " from LogRecords LR";

 		/// <summary>
 		/// Both ends are inclusive; the dates are written month first (the invariant
 		/// culture's format) between delimiters.
 		/// </summary>
 		public void SelectByDates(DateTime StartDate, DateTime EndDate)
		{
			string _sql;
			
			_sql = baseSQL +
				   " where  Timestamp >= " + Constants.DateDelimiter + StartDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				   " and    Timestamp <= " + Constants.DateDelimiter + EndDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;

			base.Select(_sql, new LogRecordDataMapper());
		}

		public void SelectByKey(string LogRecordKey)
		{
			string _sql;

			_sql = baseSQL +
				   " where  LR.[Key] = " + Constants.DoubleQuote + EscapeQuotes(LogRecordKey) + Constants.DoubleQuote;
				   
			base.Select(_sql, new LogRecordDataMapper());
		}

		public void SelectByCycleReport(string CycleReportKey)
		{
			string _sql;

			// The subquery picks the log keys linked to the cycle report in CycleReportLogRecords.
			_sql = baseSQL +
				   " where LR.[Key] in ( select LogRecordKey from CycleReportLogRecords where CycleReportKey = " + Constants.DoubleQuote + EscapeQuotes(CycleReportKey) + Constants.DoubleQuote + ")";
				   
			base.Select(_sql, new LogRecordDataMapper());
		}

		public void SelectByKeys(string [] LogRecordKeys)
		{
			string _sql = string.Empty;

			// Builds a comma-separated quoted list, e.g. keys a and b"c give "a", "b""c".
			foreach(string logRecordKey in LogRecordKeys)
			{
				if(!_sql.Equals(string.Empty))
					_sql += ", ";
				_sql += Constants.DoubleQuote + EscapeQuotes(logRecordKey) + Constants.DoubleQuote;
			}

			_sql = baseSQL +
					   " where  LR.[Key] in (" + _sql + ")";
	
			base.Select(_sql, new LogRecordDataMapper());
		}

		public void SelectByDateAndLogNumber(DateTime StartDate, DateTime EndDate, int StartLogNumber, int EndLogNumber)
		{
			string _sql;
			
			// Both the date range and the log-number range are inclusive, so 10 to 12 returns
			// numbers 10, 11 and 12.
			_sql = baseSQL +
				   " where  Timestamp >= " + Constants.DateDelimiter + StartDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				   " and    Timestamp <= " + Constants.DateDelimiter + EndDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				   " and	  LogNumber >= " + StartLogNumber.ToString() +
				   " and	  LogNumber <= " + EndLogNumber.ToString();

			base.Select(_sql, new LogRecordDataMapper());
		}

		/// <summary>
		/// A null value passes through unchanged; otherwise each double quote is doubled, so ab"c
		/// becomes ab""c.
		/// </summary>
		private static string EscapeQuotes(string value)
		{
			if(value == null)
				return value;
			return value.Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote);
		}
	}
}
