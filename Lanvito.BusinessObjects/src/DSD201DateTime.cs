using System;
using System.Globalization;

using Lanvito.Common;
using Lanvito.Common.Enums;


namespace Lanvito.BusinessObjects
{
    /// <summary>
    /// Converts between DateTime and the device's eleven-character ddMMMhhmmyy text, for example
    /// "05MAR143017" for 5 March 2017 14:30.
    /// </summary>
    internal class DSD201DateTime
    {
        private DateTime _date = DateTime.MinValue;

        public string DateString
        {
            get { return DSD201DateConverter(this._date); }
            set { this._date = DSD201DateConverter(value); }
        }

        public DateTime Date
        {
            get { return this._date; }
            set { this._date = value; }
        }

        /// <summary>
        /// A utility to convert a DSD201 device-generated date into
        /// something usable by .NET
        /// </summary>
        /// <param name="DSD201DateString">String representation of a DSD201 date</param>
        /// <returns>A DateTime class</returns>
        public static DateTime DSD201DateConverter(string DSD201DateString)
        {
            try
            {
                string day = DSD201DateString.Substring(0, 2);
                string month = DSD201DateString.Substring(2, 3);

                string hour = DSD201DateString.Substring(5, 2);
                string minute = DSD201DateString.Substring(7, 2);

                string year = DSD201DateString.Substring(9, 2);

                // Parsing goes through Convert.ToDateTime and so follows the current culture for
                // month names and two-digit years.
                return Convert.ToDateTime(string.Format("{0} {1} {2} {3}:{4}",
                    day, month, year, hour, minute));
            }
            catch (Exception ex)
            {
                ErrorHandler.GetInstance().LogException(LogEntryType.Error, "Error casting from DSD201 Date: " + ex.ToString());
                // Failures give DateTime.MinValue, which CycleReport.Validate treats as unset.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// A utility to convert a .NET encoded date into
        /// a suitable DSD201 Date
        /// </summary>
        /// <param name="Date">the .NET encoded date</param>
        /// <returns>A DSD201 formatted date</returns>
        public static string DSD201DateConverter(DateTime Date)
        {
            try
            {
                return string.Format("{0}{1}{2}{3}{4}",
                    Date.Day.ToString("00"),
                    Date.ToString("MMM", CultureInfo.InvariantCulture).ToUpper(),
                    Date.Hour.ToString("00"),
                    Date.Minute.ToString("00"),
                    (Date.Year % 100).ToString("00"));
            }
            catch (Exception ex)
            {
                ErrorHandler.GetInstance().LogException(LogEntryType.Error, "Error casting to DSD201 Date: " + ex.ToString());
                return "01JAN000000";
            }

        }
    }
}
