#region using directives

using System;
using System.Collections.Generic;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using System.Collections;
using System.Data.Common;
using System.Data.AccessClient;

#endregion

namespace Lanvito.Data.Queries
{
    /// <summary>
    /// The SynchronousExecute class supports execution of SQL
    /// queries in a synchronous or scalar format.
    /// </summary>
    public class SynchronousExecute : IDisposable
    {
        #region Instance variables

        /// <summary>
        /// Drawn once per instance from the shared sequence, so every query run through one object
        /// logs the same DataOperationID. Create a new object to tell operations apart.
        /// </summary>
        long _id = Sequence.GetInstance().NextValue;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all unmanaged and managed resources allocated by the class.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Gets the unique identifier of the data operation.
        /// </summary>
        public long DataOperationID
        {
            get { return _id; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns the supplied text as a quoted SQL literal with embedded quotes escaped.
        /// </summary>
        /// <param name="Value">The text to quote.</param>
        protected static string QuoteText(string Value)
        {
            // A null value becomes an empty quoted literal rather than throwing.
            string Text = Value == null ? string.Empty : Value;

            // Every embedded Constants.DoubleQuote is doubled and the result is wrapped in one
            // more on each side. A 5-character value holding one quote comes back 8 characters
            // long: 5, plus 1 for the doubling, plus 2 for the wrapping.
            return Constants.DoubleQuote + Text.Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;
        }

        /// <summary>
        /// Executes an insert query against the supplied database.
        /// </summary>
        /// <param name="SQL">The insert query to be executed.</param>
        protected int Insert(string SQL)
        {
            // The full SQL text is logged before execution, so any literal values built into it
            // also reach the log.
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Insert DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            return ExecuteNonQuery(SQL);
        }

        /// <summary>
        /// Executes an update query against the supplied database.
        /// </summary>
        /// <param name="SQL">The update query to be executed.</param>
        protected int Update(string SQL)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Update DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);
                        
            return ExecuteNonQuery(SQL);
        }

        /// <summary>
        /// Executes a delete query against the supplied database.
        /// </summary>
        /// <param name="SQL">The delete query to be executed.</param>
        protected int Delete(string SQL)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Delete DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            return ExecuteNonQuery(SQL);
        }

        /// <summary>
        /// Executes a select query against the supplied database.
        /// </summary>
        /// <param name="SQL">The select query to be executed.</param>
        protected object SelectScalar(string SQL)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing SelectScalar DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            return ExecuteScalar(SQL);
        }
        
        /// <summary>
        /// Executes a select query against the supplied database.
        /// </summary>
        /// <param name="SQL">The select query to be executed.</param>
        /// <param name="Mapper">The Data Mapper to be used while processing the results of the query.</param>
        protected virtual List<Lanvito.BusinessObjects.IBusinessObject> Select(string SQL, Lanvito.BusinessObjects.IDataMapper Mapper)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Select DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);
            
            // The mapper must also implement IBusinessObjectDataMapper. Any other IDataMapper
            // fails this cast with InvalidCastException before the query runs.
            return ExecuteReader(SQL, (Lanvito.BusinessObjects.IBusinessObjectDataMapper)Mapper);   
        }

        protected virtual ArrayList Select(string SQL, UntypedDataMapper Mapper)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Select DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            return ExecuteReader(SQL, Mapper);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Executes an Insert, Delete, or Update query against a database
        /// and returns the count of rows inserted, deleted, or modified.
        /// </summary>
        /// <param name="SQL">The SQL query to execute.</param>
        private int ExecuteNonQuery(object SQL)
        {
            try
            {
                using (AccessCommand Command = new AccessCommand())
                {
                    // Every execution opens the shared Connection instance first. Only the command
                    // is disposed here; the connection is left as it is.
                    Connection.GetInstance().Open();

                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = (string)SQL;

                    lock (Connection.GetInstance()) return Command.ExecuteNonQuery();
                }
            }
            catch
            {
                // Exceptions reach the caller unchanged, so the calling query classes do their own
                // logging.
                throw;
            }
        }

        private ArrayList ExecuteReader(string SQL, UntypedDataMapper Mapper)
        {
            try
            {
                using (AccessCommand Command = new AccessCommand())
                {
                    Connection.GetInstance().Open();
                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = SQL;

                    lock (Connection.GetInstance())
                    using (DbDataReader Reader = Command.ExecuteReader())
                    {
                        // The Reader setter must consume every row it needs during this
                        // assignment, because the reader is closed on the next line and the
                        // mapper's collected results are returned afterwards.
                        Mapper.Reader = Reader;
                        Reader.Close();
                    }
                }

                return Mapper.Data;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a Select query against a database and returns a 
        /// list of business objects constructed from the result
        /// set created by the query.
        /// </summary>
        /// <param name="SQL">The SQL query to execute.</param>
        /// <param name="Mapper">The DataMapper to map the results to busienss objects.</param>
        private List<Lanvito.BusinessObjects.IBusinessObject> ExecuteReader(string SQL, Lanvito.BusinessObjects.IBusinessObjectDataMapper Mapper)
        {
            try
            {
                using (AccessCommand Command = new AccessCommand())
                {
                    Connection.GetInstance().Open();
                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = SQL;

                    lock (Connection.GetInstance())
                    using (DbDataReader Reader = Command.ExecuteReader())
                    {
                        Mapper.Reader = Reader;
                        Reader.Close();
                    }
                }

                // Returns the collection the mapper built while reading. All mapping happens
                // inside the Reader assignment above.
                return Mapper.BusinessObjectCollection;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Executes a select query against a database and return a 
        /// scalar value back to the caller.
        /// </summary>
        /// <param name="SQL">The SQL query to execute.</param>
        private object ExecuteScalar(string SQL)
        {
            try
            {
                using (AccessCommand Command = new AccessCommand())
                {
                    Connection.GetInstance().Open();
                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = SQL;

                    // ExecuteScalar yields the first column of the first row, or null when the
                    // query returns no rows.
                    lock (Connection.GetInstance()) return Command.ExecuteScalar();
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }
}
