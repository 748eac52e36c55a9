/*
 * Builds one insert statement for the CycleReport given at construction and hands it to
 * AsynchronousExecute.Insert, which logs it and runs it on a new thread. Insert returns before the
 * row is written. The row count or the failure arrives later through InsertComplete or
 * DataException, tagged with this object's DataOperationID.
 */
#region using directives

using System;
using System.Globalization;
using Lanvito.Common;
using Lanvito.BusinessObjects;

#endregion

namespace Lanvito.Data.Queries
{
    /// <summary>
    /// The InsertCycleReport class inserts a single CycleReport into
    /// the database.
    /// </summary>
    public class InsertCycleReport : AsynchronousExecute, IInsertQuery
    {
        #region Instance variables

        private CycleReport _report = null;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an initialized instance of the class.
        /// </summary>
        /// <param name="report">The CycleReport to insert into the database.</param>
        public InsertCycleReport(CycleReport report)
        {
            _report = report;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Inserts a single CycleReport into the database.
        /// </summary>
        public void Insert()
        {
            // This catch only sees errors raised while the SQL is built, such as a null report;
            // database errors surface on the worker thread instead.
            try
            {
                // Keep this list in step with the value list below: both have twelve entries,
                // matched by position.
                string InsertColumns = "[Key],MachineID,Station,StartTimestamp,EndTimestamp,CycleCount,DisinfectantCycleCount,OperatorID,PatientID,PhysicianID,ScopeID,SSGRatio";

                // Text fields go through QuoteText and numeric IDs and counts are written
                // unquoted. Timestamps use the invariant culture between DateDelimiter marks, so
                // the literal does not depend on the machine's regional settings.
                string Values = QuoteText(_report.Key) + ", " +
                                _report.MachineID.ToString() + ", " +
                                QuoteText(_report.Station) + ", " +
                                Constants.DateDelimiter + _report.StartTimestamp.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ", " +
                                Constants.DateDelimiter + _report.EndTimestamp.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ", " +
                                _report.CycleCount.ToString() + ", " +
                                _report.DisinfectantCycleCount.ToString() + ", " +
                                _report.OperatorID.ToString() + ", " +
                                _report.PatientID.ToString() + ", " +
                                _report.PhysicianID.ToString() + ", " +
                                _report.ScopeID.ToString() + ", " +
                                QuoteText(_report.SSGRatio);

                string SQL = "insert into CycleReports (" + InsertColumns + ") values (" + Values + ")";

                Insert(SQL);
            }
            catch (Exception Ex)
            {
                ErrorHandler.GetInstance().LogException("InsertCycleReport.Insert error: ", Ex);
            }       
        }

        #endregion
    }
}
