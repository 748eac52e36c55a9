#region using directives

using System;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using System.Data.AccessClient;
using System.Data.Common;
using System.Threading;

#endregion

namespace Lanvito.Data
{
    /// <summary>
    /// The AsynchronousExecure class supports asynchronous
    /// query execution against the database.
    /// </summary>
    public class AsynchronousExecute : IDisposable
    {
        #region Events

        /// <summary>
        /// These events are raised on the worker thread that ran the query, not on the thread that
        /// called Insert, Update or Select. Handlers that touch the UI must marshal back to it
        /// themselves.
        /// </summary>
        public event SelectCompleteEventHandler SelectComplete;
        public event DataExceptionEventHandler DataException;
        public event InsertCompleteEventHandler InsertComplete;
        #endregion

        #region Instance variables

        /// <summary>
        /// One identifier per instance, so all calls through one object report the same
        /// DataOperationID in their event args.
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
            string Text = Value == null ? string.Empty : Value;

            return Constants.DoubleQuote + Text.Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;
        }

        /// <summary>
        /// Executes an insert query against the supplied database.
        /// </summary>
        /// <param name="SQL">The insert query to be executed.</param>
        protected void Insert(string SQL)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Insert DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            // Returns as soon as the thread starts, and the outcome arrives only through
            // InsertComplete or DataException. This is a foreground thread, so a pending query
            // keeps the process alive until it finishes.
            Thread InsertThread = new Thread(new ParameterizedThreadStart(ExecuteNonQuery));
            InsertThread.Start(SQL);
        }

        /// <summary>
        /// Executes an insert query against the supplied database, its ? placeholders taking the
        /// values in order.
        /// </summary>
        /// <param name="SQL">The insert query to be executed.</param>
        /// <param name="Values">The values of its parameters.</param>
        protected void Insert(string SQL, object[] Values)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Insert DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            Thread InsertThread = new Thread(new ParameterizedThreadStart(ExecuteNonQuery));
            InsertThread.Start(new object[] { SQL, Values });
        }

        /// <summary>
        /// Executes an update query against the supplied database.
        /// </summary>
        /// <param name="SQL">The update query to be executed.</param>
        protected void Update(string SQL)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Update DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            // Updates share ExecuteNonQuery, so their completion is also reported through
            // InsertComplete.
            Thread UpdateThread = new Thread(new ParameterizedThreadStart(ExecuteNonQuery));
            UpdateThread.Start(SQL);
        }

        /// <summary>
        /// Executes a select query against the supplied database.
        /// </summary>
        /// <param name="SQL">The select query to be executed.</param>
        /// <param name="Mapper">The Data Mapper to be used while processing the results of the query.</param>
        protected virtual void Select(string SQL, Lanvito.BusinessObjects.IDataMapper Mapper)
        {
            Log.GetInstance().WriteLog(LogEntryType.Information, "Executing Select DataOperationID = " + DataOperationID.ToString() + " SQL: " + SQL);

            // ExecuteReader unpacks this array by position, with SQL at index 0 and the mapper at
            // index 1. Both sides must keep the same order.
            object[] Parameters = new object[2];
            Parameters[0] = SQL;
            Parameters[1] = Mapper;

            Thread SelectThread = new Thread(new ParameterizedThreadStart(ExecuteReader));
            SelectThread.Start(Parameters);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Executes an Insert, Delete, or Update query against a database
        /// and raises InsertComplete with the count of rows inserted, deleted, or modified.
        /// </summary>
        /// <param name="SQL">The SQL query to execute.</param>
        private void ExecuteNonQuery(object SQL)
        {
            // With parameters, SQL holds the query at index 0 and the values at index 1.
            object[] Values = SQL is object[] ? (object[])((object[])SQL)[1] : new object[0];
            if (SQL is object[]) SQL = ((object[])SQL)[0];

            try
            {
                int RowsAffected = 0;

                using (AccessCommand Command = new AccessCommand())
                {
                    Connection.GetInstance().Open();
                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = (string)SQL;
                    foreach (object Value in Values)
                    {
                        DbParameter Parameter = Command.CreateParameter();
                        Parameter.Value = Value;
                        Command.Parameters.Add(Parameter);
                    }
                    lock (Connection.GetInstance()) RowsAffected = Command.ExecuteNonQuery();

                    // Raised inside the try, so an exception thrown by an InsertComplete handler
                    // is also logged and reported through DataException.
                    if (InsertComplete != null)
                        InsertComplete(this, new InsertCompleteEventArgs((string)SQL, RowsAffected, DataOperationID));
                }
            }
            catch (Exception Ex)
            {
                ErrorHandler.GetInstance().LogException("AsynchronousExecute.ExecuteNonQuery: ", Ex);

                // Errors never reach the caller of Insert or Update. They are logged and then
                // handed to DataException subscribers.
                if (DataException != null)
                    DataException(this, new DataExceptionEventArgs((string)SQL, Ex, DataOperationID));
            }
        }

        /// <summary>
        /// Executes a Select query against a database, maps the result
        /// set created by the query with the supplied DataMapper and
        /// raises SelectComplete.
        /// </summary>
        /// <param name="Parameters">The SQL query to execute and the DataMapper to map the results to busienss objects.</param>
        private void ExecuteReader(object Parameters)
        {
            string SQL = (string)((object[])Parameters)[0];
            Lanvito.BusinessObjects.IDataMapper Mapper = (Lanvito.BusinessObjects.IDataMapper)((object[])Parameters)[1];

            try
            {                
                using (AccessCommand Command = new AccessCommand())
                {
                    Connection.GetInstance().Open();
                    Command.Connection = Connection.GetInstance();
                    Command.CommandText = SQL;

                    lock (Connection.GetInstance())
                    using(DbDataReader Reader = Command.ExecuteReader())
                    {
                        // The mapper must finish reading during this assignment because the reader
                        // is closed right after.
                        Mapper.Reader = Reader;
                        Reader.Close();
                    }

                    // Subscribers receive the mapper itself, which by now holds the mapped
                    // results.
                    if (SelectComplete != null)
                        SelectComplete(this, new SelectCompleteEventArgs(SQL, Mapper, DataOperationID));
                }
            }
            catch (Exception Ex)
            {
                ErrorHandler.GetInstance().LogException("AsynchronousExecute.ExecuteReader: ", Ex);

                if (DataException != null)
                    DataException(this, new DataExceptionEventArgs(SQL, Ex, DataOperationID));
            }
        }

        #endregion
    }
}
