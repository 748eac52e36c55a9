using Lanvito.BusinessObjects;
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
    public class UpdateLogRecord : AsynchronousExecute, IUpdateQuery
    {
        private IDeviceRecord _record = null;

        /// <summary>
        /// Keeps the record given at construction; it may be null.
        /// </summary>
        public UpdateLogRecord(IDeviceRecord Record)
        {
            _record = Record;
        }
    }
}
