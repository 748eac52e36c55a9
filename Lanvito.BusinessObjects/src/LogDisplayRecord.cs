/*
 * Flattens a device record into one display row. The constructor checks the record's runtime type
 * against several record classes, copies the fields each matching class offers, and then builds a
 * sort key from the timestamp and log number. Fields that no matching class supplies keep their
 * defaults.
 */
using System;
using System.Linq;

namespace Lanvito.BusinessObjects
{
    public class LogDisplayRecord
    {
        /// <summary>
        /// Builds LogDisplayRecord from any DeviceRecord object
        /// </summary>
        public LogDisplayRecord(IBusinessObject DeviceRecord)
        {
            // The runtime type is checked rather than the declared interface, so each block also
            // accepts subclasses; a null argument throws here.
            Type objectType = DeviceRecord.GetType();

            // These checks are independent rather than else-if, so an object matching more than
            // one class has fields copied by each matching block.
            if ((objectType == typeof(DeviceRecord)) || (objectType.IsSubclassOf(typeof(DeviceRecord))))
            {
                this.RecordType = ((DeviceRecord)DeviceRecord).RecordType;
                this.IsAlarm = ((DeviceRecord)DeviceRecord).IsAlarm;
                this.LogNumber = ((DeviceRecord)DeviceRecord).LogNumber;
                this.MachineID = ((DeviceRecord)DeviceRecord).MachineID;
                this.Station = ((DeviceRecord)DeviceRecord).Station;
                this.Text = ((DeviceRecord)DeviceRecord).Text;

            } //end if

            // Header records supply only the Data text.
            if ((objectType == typeof(DSD201HeaderRecord)) || (objectType.IsSubclassOf(typeof(DSD201HeaderRecord))))
            {
                this.Data = ((DSD201HeaderRecord)DeviceRecord).Data;
            } //end if

            // Event records supply the program and the timestamp.
            if ((objectType == typeof(DSD201EventRecord)) || (objectType.IsSubclassOf(typeof(DSD201EventRecord))))
            {
                this.Program = ((DSD201EventRecord)DeviceRecord).Program;
                this.Timestamp = ((DSD201EventRecord)DeviceRecord).Timestamp;
            } //end if


            // Runs after the event block, so for a type matching both, this timestamp wins; if no
            // block sets it, Timestamp stays DateTime.MinValue.
            if ((objectType == typeof(TimestampedHeaderRecord)) || (objectType.IsSubclassOf(typeof(TimestampedHeaderRecord))))
            {
                this.Timestamp = ((TimestampedHeaderRecord)DeviceRecord).Timestamp;
            } //end if

            // Fourteen timestamp digits followed by the log number zero-padded to six, so
            // LogNumber 42 ends the key in 000042 and plain string sorting orders by time, then
            // log number; numbers above 999999 make the key longer.
            this.SortKey = this.Timestamp.ToString("yyyyMMddHHmmss") + this.LogNumber.ToString("000000");

        }

        #region Properties

        /// <summary>
        /// Backing fields; any not filled by the constructor keep the type's default, meaning null
        /// strings and zero numbers.
        /// </summary>
        private DeviceRecordTypes _recordType;
        private bool _isAlarm;
        private long _logNumber;
        private long _machineID;
        private string _station;
        private string _text;
        private int _program;
        private DateTime _timestamp;
        private string _data;
        private string _sortKey;


        /// <summary>
        /// Filled by the constructor from Timestamp and LogNumber; changing either property later
        /// does not update it.
        /// </summary>
        public string SortKey
        {
            get { return _sortKey; }
            set { _sortKey = value; }
        }

        public DeviceRecordTypes RecordType
        {
            get
            {
                return _recordType;
            }

            set
            {
                _recordType = value;
            }
        }

        public bool IsAlarm
        {
            get
            {
                return _isAlarm;
            }

            set
            {
                _isAlarm = value;
            }
        }

        public long LogNumber
        {
            get
            {
                return _logNumber;
            }

            set
            {
                _logNumber = value;
            }
        }

        public long MachineID
        {
            get
            {
                return _machineID;
            }

            set
            {
                _machineID = value;
            }
        }

        public string Station
        {
            get
            {
                return _station;
            }

            set
            {
                _station = value;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                _text = value;
            }
        }

        public int Program
        {
            get
            {
                return _program;
            }

            set
            {
                _program = value;
            }
        }

        /// <summary>
        /// Comes from event or timestamped header records, whichever block matched last.
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }

            set
            {
                _timestamp = value;
            }
        }

        public string Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }
        #endregion Properties
     
          
    }
}
