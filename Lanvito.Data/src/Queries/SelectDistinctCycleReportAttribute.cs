/*
 * Builds a select distinct query over CycleReports for the column or columns named by the
 * attribute. It runs the query synchronously and returns the untyped rows the mapper collects.
 * Database errors are not caught here and pass to the caller.
 */
#region using directives

using System;
using Lanvito.Common;
using System.Collections;

#endregion

namespace Lanvito.Data.Queries
{
    /// <summary>
    /// The SelectDistinctCycleReportAttribute class selects a distinct list 
    /// of cycle report attributes.
    /// </summary>
    public class SelectDistinctCycleReportAttribute : SynchronousExecute
    {
        #region Public methods

        public ArrayList Select(Enums.CycleReportAttributes Attribute, bool ConsumeErrors)
        {
            string SQL = "select distinct ";

            // For example, MachineStation produces "select distinct MachineID, Station from
            // CycleReports", giving one row per machine and station pair.
            switch (Attribute)
            {
                case Enums.CycleReportAttributes.Date:
                    SQL += "StartTimestamp";
                    break;

                case Enums.CycleReportAttributes.MachineStation:
                    SQL += "MachineID, Station";
                    break;
                
                case Enums.CycleReportAttributes.Operator:
                    SQL += "OperatorID";
                    break;
                
                case Enums.CycleReportAttributes.Patient:
                    SQL += "PatientID";
                    break;
                
                case Enums.CycleReportAttributes.Physician:
                    SQL += "PhysicianID";
                    break;
                
                case Enums.CycleReportAttributes.Scope:
                    SQL += "ScopeID";
                    break;

                default:
                    break;
            }

            SQL += " from CycleReports";

            // Because the mapper is typed UntypedDataMapper, the ArrayList overload of Select is
            // chosen. It returns the mapper's Data after the reader has been handed to it.
            return (base.Select(SQL, new UntypedDataMapper(ConsumeErrors)));
        }

        #endregion
    }
}
