/*
 * Writes a device record's current values back to its LogRecords row, which is matched by the
 * record's key. The constructor stores the record, and Update builds a parameterized statement
 * from InsertLogRecord.LogRecordValues and sends it through the base Insert call.
 */
using System;
using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
    public class UpdateLogRecord : AsynchronousExecute, IUpdateQuery
    {
        private IDeviceRecord _record = null;

        public UpdateLogRecord(IDeviceRecord Record)
        {
            _record = Record;
        }

        /// <summary>
        /// Updates the record's row in LogRecords, found by its key; the outcome arrives through
        /// InsertComplete or DataException.
        /// </summary>
        public void Update()
        {
            try
            {
                string SQL = "update LogRecords set RecordType=?, IsAlarm=?, LogNumber=?, MachineID=?, Station=?, [Text]=?, Program=?, Data=?, [Timestamp]=?" +
                             " where [Key]=?";
                object[] Values = InsertLogRecord.LogRecordValues(_record);

                // The placeholders are positional, so the first nine values must follow the order
                // of the set list, with the key last for the where clause.
                base.Insert(SQL, new object[] { Values[0], Values[1], Values[2], Values[3], Values[4], Values[5], Values[6], Values[7], Values[8], _record.Key });
            }
            catch (Exception Ex)
            {
                // Exceptions thrown while building or starting the update are logged here and not
                // rethrown.
                ErrorHandler.GetInstance().LogException("UpdateLogRecord.Update error: ", Ex);
            }
        }
    }
}
