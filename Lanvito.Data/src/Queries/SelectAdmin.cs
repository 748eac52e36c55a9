/*
 * Fetches the admin key as a string through the synchronous scalar select helper.
 */
using Lanvito.Common;

namespace Lanvito.Data.Queries
{
    public class SelectAdmin : SynchronousExecute
    {

        public string Select()
        {
             string query = "select distinct AdminKey from Admin";
             return (string)this.SelectScalar(query);
        }
    }
}
