/*
 * Searches log records and lists their distinct event texts. SelectLogRecordsByFilterList turns a
 * filter dictionary into and-joined conditions on LogRecords columns and appends them to a select
 * ordered by LogNumber. It then passes the statement with a LogRecordDataMapper to the base
 * Select. Unlike the cycle report search, the operator, patient, physician and scope filters match
 * rows whose recordType names the field and whose Data holds the value. SelectDistinctLogEventText
 * returns every distinct Text through an UntypedDataMapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanvito.Common;
using Lanvito.BusinessObjects;

namespace Lanvito.Data.Queries
{
    public class SelectLogRecordsByFilterList : AsynchronousExecute
    {
        /// <summary>
        /// A null FilterCriteria throws in the loop and is logged and rethrown. Keys are matched
        /// case-insensitively after trimming.
        /// </summary>
        public void Select(Dictionary<string, string> FilterCriteria)
        {
            string whereCriteria = string.Empty;

            try
            {
                DateTime dateTimeDate;
                string sMachineID;
                string sStation;

                foreach (KeyValuePair<string, string> criterion in FilterCriteria)
                {
                    switch (criterion.Key.ToUpper().Trim())
                    {
                        case "STARTTIMESTAMP":
                            // Delimiters already in the value are stripped so the bound is wrapped
                            // in exactly one pair. Both timestamp bounds are inclusive.
                            whereCriteria = AndAdder(whereCriteria, "TimeStamp >= " + Constants.DateDelimiter + StripDateDelimiter(criterion.Value) + Constants.DateDelimiter);
                            break;

                        case "ENDTIMESTAMP":
                            whereCriteria = AndAdder(whereCriteria, "TimeStamp <= " + Constants.DateDelimiter + StripDateDelimiter(criterion.Value) + Constants.DateDelimiter);
                            break;

                        case "DATE":
                            // A value on day D yields D 00:00:00 as an inclusive bound and D+1
                            // 00:00:00 as an exclusive one, covering the whole day whatever its
                            // time part.
                            dateTimeDate = Convert.ToDateTime(criterion.Value).Date;
                            whereCriteria = AndAdder(whereCriteria, "TimeStamp >= " + Constants.DateDelimiter + dateTimeDate.ToString("MM-dd-yyyy HH:mm:ss") + Constants.DateDelimiter);
                            whereCriteria = AndAdder(whereCriteria, "TimeStamp < " + Constants.DateDelimiter + dateTimeDate.AddDays(1).ToString("MM-dd-yyyy HH:mm:ss") + Constants.DateDelimiter);
                            break;
                        //Get both machine id and station
                        case "MACHINESTATION":
                            sMachineID = criterion.Value.ToString();
                            // The last character is the station and the rest the machine ID, so
                            // 12A gives MachineID=12 and Station A. An empty value throws here.
                            sStation = sMachineID.Substring(sMachineID.Length - 1);
                            sMachineID = sMachineID.Remove(sMachineID.Length - 1);
                            whereCriteria = AndAdder(whereCriteria, "MachineID=" + NumberOrText(sMachineID));
                            whereCriteria = AndAdder(whereCriteria, "Station=" + Constants.DoubleQuote + EscapeText(sStation) + Constants.DoubleQuote);
                            break;

                        case "OPERATOR":
                            // The value is always escaped and quoted as text for Data, even when
                            // it looks numeric, unlike the MachineID test.
                            whereCriteria = AndAdder(whereCriteria, "recordType='OperatorID' and Data=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote);
                            break;

                        case "PATIENT":
                            whereCriteria = AndAdder(whereCriteria, "recordType='PatientID' and Data=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote);
                            break;

                        case "PHYSICIAN":
                            whereCriteria = AndAdder(whereCriteria, "recordType='PhysicianID' and Data=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote);
                            break;

                        case "SCOPE":
                            whereCriteria = AndAdder(whereCriteria, "recordType='ScopeID' and Data=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote);
                            break;

                        case "EVENTTEXT":
                            // This requires an exact match on the Text column.
                            whereCriteria = AndAdder(whereCriteria, "Text=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote);
                            break;

                        default:
                            // Unsupported keys are logged and skipped rather than stopping the
                            // query.
                            ErrorHandler.GetInstance().LogException(string.Format("Unsupported criterion type {0} value {1}", criterion.Key, criterion.Value));
                            break;
                    }
                }
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("SelectLogRecordsByFilterList", ex); throw; }

            // With no criteria the where keyword is left out, giving select LR.* from LogRecords
            // LR order by LR.LogNumber.
            whereCriteria = baseSQL + (whereCriteria.Length > 0 ? " where " + whereCriteria : string.Empty) + joinSQL;
            base.Select(whereCriteria, new LogRecordDataMapper());

        }

        /// <summary>
        /// Returns NewSql alone for a null or empty start, and otherwise joins it with and. Each
        /// call pads both ends with a space.
        /// </summary>
        private string AndAdder(string OriginalSql, string NewSql)
        {
            if (OriginalSql == null || OriginalSql.Equals(string.Empty) || OriginalSql.Length == 0) return " " + NewSql + " ";
            else return " " + OriginalSql + " and " + NewSql + " ";

        }

        /// <summary>
        /// Doubles each quote character so the value can sit inside a quoted literal. A null value
        /// is returned unchanged.
        /// </summary>
        private static string EscapeText(string value)
        {
            if (value == null) return value;
            string quote = Constants.DoubleQuote.ToString();
            return value.Replace(quote, quote + quote);
        }

        /// <summary>
        /// Removes every DateDelimiter so Select can add exactly one surrounding pair.
        /// </summary>
        private static string StripDateDelimiter(string value)
        {
            if (value == null) return value;
            return value.Replace(Constants.DateDelimiter.ToString(), string.Empty);
        }

        /// <summary>
        /// Decimal text under the invariant culture, with an optional sign, point and surrounding
        /// spaces, is returned bare. Anything else is escaped and quoted.
        /// </summary>
        private static string NumberOrText(string value)
        {
            decimal number;
            NumberStyles styles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            if (value != null && decimal.TryParse(value, styles, CultureInfo.InvariantCulture, out number)) return value;
            return Constants.DoubleQuote + EscapeText(value) + Constants.DoubleQuote;
        }

        /// <summary>
        /// baseSQL carries no where clause, which Select adds only when at least one condition was
        /// built.
        /// </summary>
        private string baseSQL = " select LR.*  from   LogRecords LR";
        private string joinSQL = " order by LR.LogNumber";

    }

    public class SelectDistinctLogEventText : SynchronousExecute
    {
        /// <summary>
        /// ConsumeErrors is handed to the UntypedDataMapper, and the rows come back in an
        /// ArrayList.
        /// </summary>
        public System.Collections.ArrayList Select(bool ConsumeErrors)
        {
            string sql = @"select distinct [Text] from LogRecords";
            return base.Select(sql, new UntypedDataMapper(ConsumeErrors));
        }
    }
}
