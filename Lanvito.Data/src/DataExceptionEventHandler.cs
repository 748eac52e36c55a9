/*
 * Callback signature for reporting data exceptions with a DataExceptionEventArgs payload.
 */
namespace Lanvito.Data
{
      public delegate void DataExceptionEventHandler(object sender, DataExceptionEventArgs e);
}
