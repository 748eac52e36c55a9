/*
 * Moves cycle reports whose StartTimestamp is before the archive date from CycleReports into
 * ArchiveCycleReports inside one transaction on the shared connection. Rows whose Key is already
 * archived are not copied again. Once at least one row is copied, every live report before the
 * date is deleted, including ones skipped by that check. The transaction commits only if the
 * delete removed rows, and the delete count is returned, or 0 after a rollback.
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
	public class ArchiveCycleReports
	{
		private DateTime _date = DateTime.MinValue;

		public ArchiveCycleReports(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		public int Insert()
		{
			int rowsProcessed = 0;
			string _sql = string.Empty;

			// The insert's column list and the select's column list must stay in the same order,
			// since values are matched by position.
			_sql += " insert into ArchiveCycleReports ( [Key], MachineID, Station, StartTimestamp, EndTimestamp, CycleCount, DisinfectantCycleCount, OperatorID, PatientID, PhysicianID, ScopeID, SSGRatio ) " +
				    " select\t\t CycleReports.Key, CycleReports.MachineID, CycleReports.Station, CycleReports.StartTimestamp, CycleReports.EndTimestamp, CycleReports.CycleCount, CycleReports.DisinfectantCycleCount, CycleReports.OperatorID, CycleReports.PatientID, CycleReports.PhysicianID, CycleReports.ScopeID, CycleReports.SSGRatio " +
				    " from\t\t CycleReports" +
				    " where\t\t CycleReports.StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				    " and         CycleReports.Key not in ( select [Key] from ArchiveCycleReports)";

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
				// Null here means the failure came from Open or BeginTransaction, before any
				// transaction existed.
				if(transaction != null)
					transaction.Rollback();
				ErrorHandler.GetInstance().LogException("ArchiveCycleReports Insert Error: ", e);
				throw;
			}

			// With nothing copied the delete is not run, so rowsProcessed stays 0 and the
			// transaction is rolled back.
			if( rowsProcessed > 0)
			{
				_sql = " delete from  CycleReports" +
					   " where        CycleReports.StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;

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
					ErrorHandler.GetInstance().LogException("ArchiveCycleReports Delete Error: ", e);
					throw;
				}
			}

			// Example: 4 reports copied and 6 deleted, 2 of them archived before, commits and
			// returns 6.
			if(rowsProcessed > 0)
				transaction.Commit();
			else
				transaction.Rollback();
			
			transaction.Dispose();
						
			return rowsProcessed;
		}

	}
}
