/*
 * Callback signature raised when a select finishes, carrying SelectCompleteEventArgs.
 */
namespace Lanvito.Data
{
      public delegate void SelectCompleteEventHandler(object sender, SelectCompleteEventArgs e);
}
