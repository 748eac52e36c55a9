/*
 * Moves the link rows of cycle reports that started before the archive date into
 * ArchiveCycleReportLogRecords, within one transaction on the shared connection. The insert copies
 * only links whose LogRecordKey is not yet archived. If it copied any row, the matching links are
 * then deleted from CycleReportLogRecords. The transaction commits only when that delete removed
 * rows, and Insert returns the delete count, or 0 after a rollback.
 */
using System;
using System.Globalization;
using Lanvito.BusinessObjects;
using Lanvito.Common;
using System.Data;
using System.Data.Common;
using System.Data.AccessClient;

namespace Lanvito.Data.Queries
{
	public class ArchiveCycleReportLogRecords
	{
		private DateTime _date = DateTime.MinValue;

		public ArchiveCycleReportLogRecords(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		public int Insert()
		{
			int rowsProcessed = 0;
			string _sql = string.Empty;

			// The date is written in the invariant culture's month-first form between delimiters,
			// so the statement does not depend on the machine's regional settings.
			_sql += " insert into ArchiveCycleReportLogRecords ( CycleReportKey, LogRecordKey ) " +
					" select\t\t CycleReportLogRecords.CycleReportKey, CycleReportLogRecords.LogRecordKey" +
					" from\t     CycleReportLogRecords" +
					" where\t\t CycleReportKey in (" +
					"                   select\t[Key]" +
					"                   from\t\tCycleReports" +
					"                   where    StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ") " +
					" and         LogRecordKey not in ( Select LogRecordKey from ArchiveCycleReportLogRecords)";

			_sql = _sql.Replace("\t", " ");
	
			AccessConnection connection = Connection.GetInstance();
			DbTransaction transaction = null;
		
			try
			{
				connection.Open();
				transaction = connection.BeginTransaction();
				
				using(AccessCommand command = new AccessCommand())
				{
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					command.CommandText = _sql;
					command.Transaction = transaction;
					
					rowsProcessed = command.ExecuteNonQuery();
				}
			}
			catch(Exception e)
			{
				// The transaction is still null when Open or BeginTransaction failed, so there is
				// nothing to roll back.
				if(transaction != null)
					transaction.Rollback();
				ErrorHandler.GetInstance().LogException("ArchiveCycleReportLogRecords Insert Error: ", e);
				throw;
			}

			// When nothing was copied, for example because every matching link is already
			// archived, the delete is skipped. rowsProcessed stays 0, so the transaction is rolled
			// back below.
			if( rowsProcessed > 0)
			{
				_sql = " delete from\t CycleReportLogRecords" +
					   " where\t\t CycleReportKey in (" +
					   "						select\t[Key]" +
					   "						from\t\tCycleReports" +
					   "						where    StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ")";

				_sql = _sql.Replace("\t", " ");

				try
				{
					using(AccessCommand command = new AccessCommand())
					{
						command.Connection = connection;
						command.CommandType = CommandType.Text;
						command.CommandText = _sql;
						command.Transaction = transaction;
					
						rowsProcessed = command.ExecuteNonQuery();
					}
				}
				catch(Exception e)
				{
					transaction.Rollback();
					ErrorHandler.GetInstance().LogException("ArchiveCycleReportLogRecords Delete Error: ", e);
					throw;
				}
			}

			// rowsProcessed now holds the delete count: copying 3 links and deleting 5, 2 of them
			// archived earlier, commits and returns 5.
			if(rowsProcessed > 0)
				transaction.Commit();
			else
				transaction.Rollback();
			
			transaction.Dispose();
						
			return rowsProcessed;
		}
	}
}
