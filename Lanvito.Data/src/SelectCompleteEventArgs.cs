/*
 * Carries the SQL, the data mapper and the operation ID to SelectComplete handlers.
 * AsynchronousExecute's worker thread raises the event after passing the reader to the mapper, so
 * handlers run on that worker thread.
 */
#region using directives

using System;

#endregion

namespace Lanvito.Data
{
    public class SelectCompleteEventArgs : EventArgs
    {
        #region Instance Variables

        private string _sql = string.Empty;
        private Lanvito.BusinessObjects.IDataMapper _data = null;
        private long _operationID = 0;

        #endregion

        public SelectCompleteEventArgs(string SQL, Lanvito.BusinessObjects.IDataMapper Data, long DataOperationID)
        {
            _sql = SQL;
            _data = Data;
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

        public Lanvito.BusinessObjects.IDataMapper Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #endregion

        /// <summary>
        /// Prints the mapper through its own ToString; a null mapper leaves the Data line empty.
        /// </summary>
        public override string ToString()
        {
            return (string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nData={3}", new object[] { this.GetType().Name, _operationID, _sql, _data }));
        }
    }
}
