/*
 * Pairs a cycle report key with a log record key; JoinTableMapper fills one for each row it reads.
 * Equality compares both keys, but only against an object of exactly this type.
 */
using System;

namespace Lanvito.BusinessObjects
{
    public class CycleReportLogRecord : IBusinessObject
    {
        private String _cycleKey = String.Empty;
        private string _logKey = String.Empty;

        public CycleReportLogRecord(string CycleReportKey, string LogRecordKey)
        {
            this._cycleKey = CycleReportKey;
            this._logKey = LogRecordKey;
        }

        public CycleReportLogRecord()
        {
        }

        public string CycleReportKey
        {
            get { return this._cycleKey; }
            set { this._cycleKey = value; }
        }

        public string LogRecordKey
        {
            get { return this._logKey; }
            set { this._logKey = value; }
        }

        #region IBusinessObject Members

        public String Key
        {
            // Reading Key always throws, so any caller that reads Key on this type gets an
            // exception.
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool Equals(IBusinessObject BusinessObject)
        {
            bool success = false;

            // This is an exact type check, so a subclass instance compares unequal even when both
            // keys match.
            if (BusinessObject.GetType().Equals(typeof(CycleReportLogRecord)))
                success = this._cycleKey == ((CycleReportLogRecord)BusinessObject).CycleReportKey &&
                    this._logKey == ((CycleReportLogRecord)BusinessObject).LogRecordKey;

            return success;

        }

        #endregion

        public override String ToString()
        {
            // The text ends with CRLF, so joined outputs land on separate lines.
            return String.Format("CycleReportKey={0} LogRecordKey={1}\r\n",
                this._cycleKey,
                this._logKey);
        }

    }
}
