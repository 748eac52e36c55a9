/*
 * Writes to the database in two ways. UpdateAdmin sets AdminKey on every Admin row to the escaped,
 * quoted value given at construction. It returns the base Insert result, or 0 after logging a
 * failure. InsertLogRecord adds one device record to LogRecords through a positional-parameter
 * insert. Its values are the record's key followed by the nine entries from LogRecordValues.
 */
using Lanvito.BusinessObjects;
using Lanvito.Common;
using System;

namespace Lanvito.Data.Queries
{
   public class UpdateAdmin : SynchronousExecute
   {
      private string _admin = string.Empty;

      public UpdateAdmin(string Admin)
      {
         _admin = Admin;
      }

      public int Update()
      {
         int iReturnValue = 0;
         // The statement has no where clause, so every row in Admin receives the same key.
         string strSQL = "Update Admin set AdminKey = " + Constants.DoubleQuote + EscapeText(_admin) + Constants.DoubleQuote;
         // 0 is returned both when Insert throws and when it reports 0, because the exception is
         // only logged.
         try { iReturnValue = base.Insert(strSQL); }
         catch (Exception ex)
         { ErrorHandler.GetInstance().LogException("UpdateAdmin", ex); }

         return iReturnValue;
      }

      private static string EscapeText(string value)
      {
         if (value == null) return value;
         string quote = Constants.DoubleQuote.ToString();
         return value.Replace(quote, quote + quote);
      }
   }

   public class InsertLogRecord : AsynchronousExecute, IInsertQuery
   {
      private IDeviceRecord _record = null;

      public InsertLogRecord(IDeviceRecord Record)
      {
         _record = Record;
      }

      /// <summary>
      /// Inserts the record into LogRecords; its outcome arrives through InsertComplete or
      /// DataException.
      /// </summary>
      public void Insert()
      {
         try
         {
            // The ten ? placeholders are positional, so the array passed below must follow this
            // column order: Key first, then the nine LogRecordValues entries in sequence.
            string SQL = "insert into LogRecords ([Key], RecordType, IsAlarm, LogNumber, MachineID, Station, [Text], Program, Data, [Timestamp])" +
                         " values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            object[] Values = LogRecordValues(_record);

            base.Insert(SQL, new object[] { _record.Key, Values[0], Values[1], Values[2], Values[3], Values[4], Values[5], Values[6], Values[7], Values[8] });
         }
         catch (Exception Ex)
         {
            // Exceptions raised before or during the base call, such as a record that is not a
            // DeviceRecord, are logged here and not rethrown.
            ErrorHandler.GetInstance().LogException("InsertLogRecord.Insert error: ", Ex);
         }
      }

      /// <summary>
      /// RecordType, IsAlarm, LogNumber, MachineID, Station, Text, Program, Data and Timestamp of
      /// a record: Program for event records, Data for header records.
      /// </summary>
      internal static object[] LogRecordValues(IDeviceRecord Record)
      {
         // The cast throws for an IDeviceRecord that is not a DeviceRecord. The as tests give null
         // for record kinds lacking Program, Data or Timestamp, and those columns receive
         // DBNull.Value.
         DeviceRecord rec = (DeviceRecord)Record;
         DSD201EventRecord eventRecord = rec as DSD201EventRecord;
         DSD201HeaderRecord headerRecord = rec as DSD201HeaderRecord;
         ITimestampedDeviceRecord timestamped = rec as ITimestampedDeviceRecord;

         return new object[] {
            rec.RecordType.ToString(),
            rec.IsAlarm,
            rec.LogNumber,
            rec.MachineID,
            rec.Station,
            rec.Text,
            eventRecord != null ? (object)eventRecord.Program : DBNull.Value,
            headerRecord != null ? (object)headerRecord.Data : DBNull.Value,
            timestamped != null ? (object)timestamped.Timestamp : DBNull.Value };
      }
   }
}
