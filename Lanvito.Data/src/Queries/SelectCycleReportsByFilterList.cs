/*
 * Builds and runs a cycle report search from a dictionary of filter criteria. Each entry, matched
 * by its trimmed upper-case key, adds one or two conditions joined by and. The result is wrapped
 * in a select over CycleReports, CycleReportLogRecords and LogRecords, and joinSQL links them.
 * Text values are escaped and quoted, numeric IDs go in bare, and timestamps sit between
 * Constants.DateDelimiter characters. The finished statement goes to the base Select of
 * AsynchronousExecute with a CycleReportDataMapper, and Select itself returns nothing.
 */
using Lanvito.BusinessObjects;
using Lanvito.Common;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lanvito.Data.Queries
{
    public class SelectCycleReportsByFilterList : AsynchronousExecute
    {
        public SelectCycleReportsByFilterList()
        {


        }

//-------------------------------------------------------------------
//
//                   Base Query Declarations
//
//                   {Base Sql / Join Sql}
//
//-------------------------------------------------------------------

        private static string selectList = @" CR.*, LR.* ";
        /// <summary>
        /// The three tables are listed with no join condition. The where clause built in Select
        /// must be followed by joinSQL, whose conditions begin with and, to link them and order by
        /// LR.Key.
        /// </summary>
        private static string baseSQL =
            @" select   " + selectList +
            @" from     CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR ";


//---------------------------------------------------------------------
//
//                              Join SQL
//
//---------------------------------------------------------------------
        private static string joinSQL =
            " and      CR.[Key] = CRLR.CycleReportKey " +
            " and      CRLR.LogRecordKey = LR.[Key] " +
            " order by LR.Key ";



        /// <summary>
        /// A null FilterCriteria throws in the loop and is logged and rethrown. Keys are matched
        /// case-insensitively after trimming, and unknown keys are only logged.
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
                            // Any DateDelimiter characters already in the value are removed first,
                            // so the value ends up wrapped in exactly one pair.
                            whereCriteria = AndAdder(whereCriteria, "CR.StartTimeStamp >= " + Constants.DateDelimiter + StripDateDelimiter(criterion.Value) + Constants.DateDelimiter);
                            break;

                        case "ENDTIMESTAMP":
                            // This is an inclusive upper bound on the same StartTimeStamp column
                            // that STARTTIMESTAMP limits from below.
                            whereCriteria = AndAdder(whereCriteria, "CR.StartTimeStamp <= " + Constants.DateDelimiter + StripDateDelimiter(criterion.Value) + Constants.DateDelimiter);
                            break;

                        case "DATE":
                            // A DATE value selects a whole calendar day: a value on day D at 14:30
                            // gives D 00:00:00 as an inclusive bound and D+1 00:00:00 as an
                            // exclusive one. Convert.ToDateTime uses the current culture, and
                            // unparsable text throws, which is logged and rethrown.
                            dateTimeDate = Convert.ToDateTime(criterion.Value).Date;
                            whereCriteria = AndAdder(whereCriteria, "CR.StartTimeStamp >= " + Constants.DateDelimiter + dateTimeDate.ToString("MM-dd-yyyy HH:mm:ss") + Constants.DateDelimiter);
                            whereCriteria = AndAdder(whereCriteria, "CR.StartTimeStamp < " + Constants.DateDelimiter + dateTimeDate.AddDays(1).ToString("MM-dd-yyyy HH:mm:ss") + Constants.DateDelimiter);
                            break;
                        //Get both machine id and station
                        case "MACHINESTATION":
                            sMachineID = criterion.Value.ToString();
                            // The last character is the station and the rest the machine ID, so
                            // 12A gives MachineID=12 and Station A. An empty value makes Substring
                            // throw, which is logged and rethrown.
                            sStation = sMachineID.Substring(sMachineID.Length - 1);
                            sMachineID = sMachineID.Remove(sMachineID.Length - 1);
                            whereCriteria = AndAdder(whereCriteria, "CR.MachineID=" + NumberOrText(sMachineID));
                            whereCriteria = AndAdder(whereCriteria, "CR.Station=" + Constants.DoubleQuote + EscapeText(sStation) + Constants.DoubleQuote);
                            break;

                        case "OPERATOR":
                            // OPERATOR, PATIENT, PHYSICIAN and SCOPE each compare one CycleReports
                            // ID column, with NumberOrText choosing between a bare number and a
                            // quoted string.
                            whereCriteria = AndAdder(whereCriteria, "CR.OperatorID=" + NumberOrText(criterion.Value.ToString()));
                            break;

                        case "PATIENT":
                            whereCriteria = AndAdder(whereCriteria, "CR.PatientID=" + NumberOrText(criterion.Value.ToString()));
                            break;

                        case "PHYSICIAN":
                            whereCriteria = AndAdder(whereCriteria, "CR.PhysicianID=" + NumberOrText(criterion.Value.ToString()));
                            break;

                        case "SCOPE":
                            whereCriteria = AndAdder(whereCriteria, "CR.ScopeID=" + NumberOrText(criterion.Value.ToString()));
                            break;

                        //Changed to exists for speed
                        case "EVENTTEXT":

                            // The exists subquery keeps a cycle report when any log record linked
                            // to it has exactly this Text. It adds no rows to the outer
                            // three-table join.
                            whereCriteria = AndAdder(whereCriteria, @"exists ( " +
                                                                        @"select CRLR2.CycleReportKey" +
                                                                        @" from CycleReportLogRecords CRLR2, LogRecords LR2" +
                                                                        @" where CRLR2.CycleReportKey = CR.[Key]" +
                                                                        @" and LR2.[Key]=CRLR2.[LogRecordKey]" +
                                                                        @" and LR2.Text=" + Constants.DoubleQuote + EscapeText(criterion.Value.ToString()) + Constants.DoubleQuote + @")");
                            break;

                        default:
                            // Unsupported keys are logged and skipped, and the query still runs
                            // with the remaining criteria.
                            ErrorHandler.GetInstance().LogException(string.Format("Unsupported criterion type {0} value {1}", criterion.Key, criterion.Value));
                            break;
                    }
                }
            }
            catch (Exception ex)
            { ErrorHandler.GetInstance().LogException("SelectLogRecordsByFilterList", ex); throw; }

            // With no criteria, 1=1 keeps the where clause valid because joinSQL begins with and.
            // For example, {Operator: 7} yields where  CR.OperatorID=7  followed by and CR.[Key] =
            // CRLR.CycleReportKey and so on.
            whereCriteria = baseSQL + " where " + (whereCriteria.Length > 0 ? whereCriteria : "1=1") + joinSQL;
            base.Select(whereCriteria, new CycleReportDataMapper());

        }
        
        /// <summary>
        /// Returns NewSql alone when OriginalSql is null or empty, and otherwise appends it after
        /// and. Each call pads both ends with a space, so blanks accumulate but the SQL stays
        /// valid.
        /// </summary>
        private string AndAdder(string OriginalSql, string NewSql)
        {
            if (OriginalSql == null || OriginalSql.Equals(string.Empty) ||  OriginalSql.Length == 0) return " " + NewSql + " ";
            else return " " + OriginalSql + " and " + NewSql + " ";

        }

        /// <summary>
        /// Doubles each quote character so the value can sit inside a quoted literal, and returns
        /// null unchanged.
        /// </summary>
        private static string EscapeText(string value)
        {
            if (value == null) return value;
            string quote = Constants.DoubleQuote.ToString();
            return value.Replace(quote, quote + quote);
        }

        /// <summary>
        /// Removes every DateDelimiter so the caller can add exactly one surrounding pair.
        /// </summary>
        private static string StripDateDelimiter(string value)
        {
            if (value == null) return value;
            return value.Replace(Constants.DateDelimiter.ToString(), string.Empty);
        }

        /// <summary>
        /// A value that parses as a decimal under the invariant culture is returned as written, so
        /// " 42 " or -1.5 go in bare. Only a sign, a decimal point and surrounding spaces are
        /// allowed. Anything else is escaped and quoted, and null becomes an empty quoted literal.
        /// </summary>
        private static string NumberOrText(string value)
        {
            decimal number;
            NumberStyles styles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            if (value != null && decimal.TryParse(value, styles, CultureInfo.InvariantCulture, out number)) return value;
            return Constants.DoubleQuote + EscapeText(value) + Constants.DoubleQuote;
        }

    }
}
