/*
 * Contract for queries that run an insert and expose an operation identifier.
 */
using Lanvito.BusinessObjects;

namespace Lanvito.Data.Queries
{
    public interface IInsertQuery
    {
        void Insert();
        long DataOperationID
        {
            get;
        }
    }
}
