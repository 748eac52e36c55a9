/*
 * Reports whether the shared connection from Connection.GetInstance can be opened and then closed,
 * returning false if either call throws.
 */
using System.Data.OleDb;

namespace Lanvito.Data
{
   public sealed class ConnectionTest
   {
      public static bool ConnectTest()
      {
         try
         {
            Connection.GetInstance().Open();
            Connection.GetInstance().Close();
         }
         catch
         {
            return false;
         }
         
         return true;
      }
   }
}
