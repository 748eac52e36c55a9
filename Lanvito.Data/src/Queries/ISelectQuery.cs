/*
 * Contract for selects driven by one untyped parameter, exposing an operation identifier.
 */
namespace Lanvito.Data.Queries
{
    public interface ISelectQuery
    {
        void Select(object Parameters);
        long DataOperationID
        {
            get;
        }
    }
}
