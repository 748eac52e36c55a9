/*
 * Turns database rows into device records. Each row's RecordType text chooses an event record or a
 * timestamped header record. Columns matched by their lower-cased name fill that record, and it is
 * appended to a list that Data and BusinessObjectCollection both expose. Rows are not grouped and
 * the list is not cleared before a read, so setting Reader again appends to it. The first failing
 * row stops the read and is logged with the column being cast; rows already added stay in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;

using Lanvito.Common;

namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// This class maps a known collection of columns into collection of DeviceRecord
    /// classes
    /// </summary>
    public class LogRecordDataMapper : IDataMapper
    {
        #region IDataMapper overrides

        /// <summary>
        /// Bind our BusinessObjectList to an ObjectList
        /// </summary>
        public List<IBusinessObject> BusinessObjectCollection
        {
            get { return _list; }
        }

        /// <summary>
        /// Bind our DeviceRecordMapper to an OleDbReader
        /// </summary>
        public DbDataReader Reader
        {
            set
            {
                string column = string.Empty;

                try
                {
                    // Keep reading until null is returned
                    while (value.Read())
                    {
                        // create proper type of object
                        IDeviceRecord rec = null;
                        // Enum.Parse is case-sensitive and throws on an unknown name; a null
                        // RecordType fails the string cast.
                        DeviceRecordTypes recordType = (DeviceRecordTypes)Enum.Parse(typeof(DeviceRecordTypes), (string)value["RecordType"]);
                

                        // Create our timestamped header if necessary
                        switch(recordType)
                        {
                            case DeviceRecordTypes.CycleStart:
                            case DeviceRecordTypes.CycleEnd:
                            case DeviceRecordTypes.LogRecord:
                                // CycleStart, CycleEnd and LogRecord rows get DSD201EventRecord;
                                // every other type gets TimestampedHeaderRecord, so the program
                                // and data casts below only fit their own kind.
                                rec = new DSD201EventRecord();
                                break;

                            default:
                                rec = new TimestampedHeaderRecord();
                                break;
                        }

                        // Cast our record types correctly
                        for (int i = 0; i < value.FieldCount; i++)
                        {
                            // Null columns are skipped, leaving defaults such as an empty Text or
                            // a DateTime.MinValue Timestamp.
                            if (value.IsDBNull(i) == false)
                            {
                                // Kept outside the try so the catch can name the field that was
                                // being read.
                                column = value.GetName(i).ToLower();

                                switch (column)
                                {
                                    case "machineid":
                                        ((DeviceRecord)rec).MachineID = value.GetInt32(i);
                                        break;

                                    case "station":
                                        ((DeviceRecord)rec).Station = value.GetString(i);
                                        break;

                                    // Reuses the value parsed above instead of reading the column
                                    // again.
                                    case "recordtype":
                                        ((DeviceRecord)rec).RecordType = recordType;
                                        break;

                                    case "isalarm":
                                        ((DeviceRecord)rec).IsAlarm = value.GetBoolean(i);
                                        break;

                                    // The 32-bit column value is widened into the long LogNumber.
                                    case "lognumber":
                                        ((DeviceRecord)rec).LogNumber = value.GetInt32(i);
                                        break;

                                    case "text":
                                        ((DeviceRecord)rec).Text = value.GetString(i);
                                        break;

                                    // A non-null program on a header row throws
                                    // InvalidCastException here, just as non-null data on an event
                                    // row does below.
                                    case "program":
                                        ((DSD201EventRecord)rec).Program = value.GetInt16(i);
                                        break;

                                    case "data":
                                        ((TimestampedHeaderRecord)rec).Data = value.GetString(i);     
                                        break;

                                    case "timestamp":
                                        ((ITimestampedDeviceRecord)rec).Timestamp = value.GetDateTime(i);
                                        break;

                                    // Unknown columns are ignored, so extra columns in a query do
                                    // no harm.
                                    default:
                                        break;
                                }
                            }
                        }

                        // Add our record to the collection, cast as IBusinessObject
                        _list.Add((DeviceRecord)rec);
                    }
                }
                catch (Exception e)
                {
                    // Gives a message like "LogRecordDataMapper.Reader error.  Casting field
                    // [lognumber]  Ex: " before the exception.
                    string errmsg = "LogRecordDataMapper.Reader error. ";
                    if (!column.Equals(string.Empty))
                        errmsg = errmsg + " Casting field [" + column + "] ";
                    errmsg += " Ex: ";

                    // Log it
                    ErrorHandler.GetInstance().LogException(errmsg, e);
                }
            }
        }

        /// <summary>
        /// Dispose of our collection of IBusinessObjects
        /// </summary>
        public void Dispose()
        {
            // Clears the contents but keeps the same instance, so held references see an empty
            // list.
            if (_list != null) _list.Clear();
        }

        /// <summary>
        /// Return the List of DeviceRecords back to the data layer...
        /// </summary>
        public object Data
        {
            get
            {
                return _list;
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// A DeviceRecordList rather than a plain list, so DataMapCaster.Cast takes its
        /// DeviceRecordList branch.
        /// </summary>
        private List<IBusinessObject> _list = new DeviceRecordList();

        #endregion
    }
}
