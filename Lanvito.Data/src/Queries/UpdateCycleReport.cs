/*
 * Writes the eleven non-key columns of a held CycleReport back to the CycleReports row with the
 * same Key through the inherited Update. Any exception is logged and swallowed, so the caller is
 * not told that the update failed.
 */
using System;
using System.Globalization;
using Lanvito.Common;
using Lanvito.BusinessObjects;

namespace Lanvito.Data.Queries
{
	public class UpdateCycleReport : AsynchronousExecute, IUpdateQuery
	{
		CycleReport _report = null;

		public UpdateCycleReport(CycleReport Record)
		{
			_report = Record;
		}

		public void Update()
		{
			try
			{
				string _cols = "MachineID,Station,StartTimestamp,EndTimestamp,CycleCount,DisinfectantCycleCount,OperatorID,PatientID,PhysicianID,ScopeID,SSGRatio";

				// Values must stay in the same order as the names in _cols, because the loop below
				// pairs them by index. Strings are quoted with inner quotes doubled, and dates use
				// the invariant culture between delimiters.
				string[]	colData  = new string[] {
							   _report.MachineID.ToString(),
							   Constants.DoubleQuote + EscapeQuotes(_report.Station) + Constants.DoubleQuote,
							   Constants.DateDelimiter + _report.StartTimestamp.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter,
							   Constants.DateDelimiter + _report.EndTimestamp.ToString(CultureInfo.InvariantCulture)   + Constants.DateDelimiter,
							   _report.CycleCount.ToString(),
							   _report.DisinfectantCycleCount.ToString(),
							   _report.OperatorID.ToString(),
							   _report.PatientID.ToString(),
							   _report.PhysicianID.ToString(),
							   _report.ScopeID.ToString(),
							   Constants.DoubleQuote + EscapeQuotes(_report.SSGRatio) + Constants.DoubleQuote };

				string[]	colNames = _cols.Split(",".ToCharArray());

				string		update = string.Empty;
				for(int i=0; i<colNames.Length; i++)
				{
					if(!update.Equals(string.Empty))
						update += ", ";
					update += colNames[i].Trim() + "=" + colData[i];
				}

				// Key is matched, never set. The statement reads, e.g., update CycleReports set
				// MachineID=3, Station="A", ... where [Key]="k1".
				update = "update CycleReports set " + update + " where [Key]=" + Constants.DoubleQuote + EscapeQuotes(_report.Key) + Constants.DoubleQuote;

				base.Update(update);
			}
			catch(Exception e)
			{
				ErrorHandler.GetInstance().LogException("UpdateCycleReport.Insert error: ", e);				
			}
		}

		/// <summary>
		/// Returns null unchanged; otherwise doubles each double quote, so ab"c becomes ab""c.
		/// </summary>
		private static string EscapeQuotes(string value)
		{
			if(value == null)
				return value;
			return value.Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote);
		}
	}
}
