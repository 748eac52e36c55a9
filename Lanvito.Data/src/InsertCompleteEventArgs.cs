/*
 * Carries the result of a successful AsynchronousExecute non-query to InsertComplete handlers.
 * Updates raise the same event, so RowsAffected also counts modified rows.
 */
#region using directives

using System;

#endregion

namespace Lanvito.Data
{
    public class InsertCompleteEventArgs : EventArgs
    {
        #region Instance Variables

        private string _sql = string.Empty;
        private int _count = 0;
        private long _operationID = 0;

        #endregion

        /// <summary>
        /// The ID lets a handler match this result to the object whose Insert or Update started it.
        /// </summary>
        public InsertCompleteEventArgs(string SQL, int RecordsAffected, long DataOperationID)
        {
            _sql = SQL;
            _count = RecordsAffected;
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

        public int RowsAffected
        {
            get { return _count; }
            set { _count = value; }
        }

        #endregion

        /// <summary>
        /// Renders the type name, ID, SQL and row count on separate CRLF-delimited lines.
        /// </summary>
        public override string ToString()
        {
            return (string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nRowsAffected={3}", new object[] { this.GetType().Name, _operationID, _sql, _count.ToString() }));
        }
    }
}
