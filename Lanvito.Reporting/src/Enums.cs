/*
 * Declares the Forms enumeration, nested in Enums, whose default zero value None comes before
 * Admin, Cycles and Logs.
 */
namespace Lanvito.Reporting
{
    public class Enums
    {
        #region Enums

        // ---------------------------------------
        // Some commonly used
        #region Common Enums

        public enum Forms
        {
            None,
            Admin,
            Cycles,
            Logs
        }

        #endregion

        #endregion
    }

}
