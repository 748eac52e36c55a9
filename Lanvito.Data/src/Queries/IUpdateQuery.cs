/*
 * Contract for queries that run an update and expose an operation identifier.
 */
namespace Lanvito.Data.Queries
{
    public interface IUpdateQuery 
    {
        void Update();
        long DataOperationID
        {
            get;
        }
    }
}
