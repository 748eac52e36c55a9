/*
 * Callback signature raised when an insert finishes, carrying InsertCompleteEventArgs.
 */
namespace Lanvito.Data
{
      public delegate void InsertCompleteEventHandler(object sender, InsertCompleteEventArgs e);
}
