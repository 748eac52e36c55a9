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
         string strSQL = "Update Admin set AdminKey = " + Constants.DoubleQuote + EscapeText(_admin) + Constants.DoubleQuote;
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
   }
}
