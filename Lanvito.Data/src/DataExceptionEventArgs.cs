/*
 * Carries the SQL text, the exception and the operation ID to handlers of AsynchronousExecute's
 * DataException event. The worker thread raises that event after it logs a failed insert, update
 * or select.
 */
#region using directives

using System;

#endregion

namespace Lanvito.Data
{
    public class DataExceptionEventArgs : EventArgs
    {
        #region Instance Variables

        private Exception _ex = null;
        private string _sql = string.Empty;
        private long _operationID = 0;

        #endregion

        public DataExceptionEventArgs(string SQL, Exception Ex, long DataOperationID)
        {
            _ex = Ex;
            _sql = SQL;
            _operationID = DataOperationID;
        }

        #region Properties

        public long DataOperationID
        {
            get { return _operationID; }
            set { _operationID = value; }
        }

        public string SQL
        {
            get { return _sql; }
            set { _sql = value; }
        }

        public Exception Ex
        {
            get { return _ex; }
            set { _ex = value; }
        }

        #endregion

        /// <summary>
        /// Produces one line per value, joined by CRLF: for ID 7 the lines are
        /// "DataExceptionEventArgs: ", "ID=7", then the SQL and the exception text.
        /// </summary>
        public override string ToString()
        {
            return (string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nException={3}", new object[] { this.GetType().Name, _operationID, _sql, _ex.ToString() }));
        }
    }
}
