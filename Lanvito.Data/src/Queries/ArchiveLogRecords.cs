/*
 * Moves log records whose Timestamp is before the archive date from LogRecords into
 * ArchiveLogRecords within one transaction on the shared connection. Only keys not yet archived
 * are copied, and if any were, all live records before the date are deleted. It commits and
 * returns the delete count when rows were deleted; otherwise it rolls back and returns 0.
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
	public class ArchiveLogRecords
	{
		private DateTime _date = DateTime.MinValue;

		public ArchiveLogRecords(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		public int Insert()
		{
			int rowsProcessed = 0;
			string _sql = string.Empty;

			// The cut-off is strict: a record stamped exactly at the archive date stays live.
			_sql += " insert into ArchiveLogRecords ( [Key], RecordType, IsAlarm, LogNumber, MachineID, Station, [Text], Program, Data, [Timestamp] )" +
					" select LogRecords.Key, LogRecords.RecordType, LogRecords.IsAlarm, LogRecords.LogNumber, LogRecords.MachineID, LogRecords.Station, LogRecords.Text, LogRecords.Program, LogRecords.Data, LogRecords.Timestamp" +
					" from\tLogRecords" +
					" where  LogRecords.Timestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
					" and    LogRecords.Key not in ( select [Key] from ArchiveLogRecords)";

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
				// A null transaction means Open or BeginTransaction threw, so only logging and
				// rethrowing remain.
				if(transaction != null)
					transaction.Rollback();
				ErrorHandler.GetInstance().LogException("ArchiveLogRecords Insert Error: ", e);
				throw;
			}

			// The delete runs only after at least one record was copied. Both steps share the
			// transaction, so a failed delete rolls the copy back too.
			if( rowsProcessed > 0)
			{
				_sql = " delete from LogRecords" +
					   " where       LogRecords.Timestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;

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
					ErrorHandler.GetInstance().LogException("ArchiveLogRecords Delete Error: ", e);
					throw;
				}
			}

			if(rowsProcessed > 0)
				transaction.Commit();
			else
				transaction.Rollback();
			
			transaction.Dispose();
						
			return rowsProcessed;
		}
	}
}
