using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;

using Lanvito.Common;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// Maps rows of a two-column join query into CycleReportLogRecord pairs; column 0 is the cycle
    /// report key and column 1 the log record key, both read as strings.
    /// </summary>
    public class JoinTableMapper : IBusinessObjectDataMapper
    {
        #region DataMapper overrides

        /// <summary>
        /// Bind our BusinessObjectList to an ObjectList
        /// </summary>
        public List<IBusinessObject> BusinessObjectCollection
        {
            get { return _list; }
        }

        /// <summary>
        /// Bind our JoinTableMapper to an OleDbReader
        /// </summary>
        public DbDataReader Reader
        {
            set
            {
                // Any read or cast failure is logged and swallowed, so the list keeps whatever
                // rows were added before the failing row.
                try
                {
                    // Keep reading until null is returned
                    while (value.Read())
                    {
                        CycleReportLogRecord cycleReportLog = new CycleReportLogRecord();

                        // GetString throws on a DBNull value, which ends the read loop through the
                        // catch below.
                        cycleReportLog.CycleReportKey = value.GetString(0);
                        cycleReportLog.LogRecordKey = value.GetString(1);

                        // Add our record to the collection, cast as IBusinessObject
                        _list.Add(cycleReportLog);
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler.GetInstance().LogException("JoinTableMapper.Reader error: ", e);
                }
            }
        }

        /// <summary>
        /// Dispose of our collection of IBusinessObjects
        /// </summary>
        public void Dispose()
        {
            if (_list != null) _list.Clear();
        }

        /// <summary>
        /// Return the List of records back to the data layer...
        /// </summary>
        public object Data
        {
            get { return _list; }
        }
        #endregion

        #region Private Members
        private List<IBusinessObject> _list = new List<IBusinessObject>();
        #endregion
    }
}
