using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Lanvito.BusinessObjects;
using Lanvito.Common;
using Lanvito.Data;
using Lanvito.Data.Queries;

namespace Lanvito.Reporting {
	/// <summary>
	/// The first window: the cycle reports that the selector's criteria find, and below them the
	/// log records of the selected one.
	/// </summary>
	public class frmCycles : frmBase {
		#region Fields
		private ucSelector filterSelector;
		private UltraGrid gridCycles;
		private UltraGrid gridRecords;
		private SelectCycleReportsByFilterList _query = null;
		/// <summary>
		/// This is written on the query's thread and read by DisplayData on the UI thread. Invoke
		/// waits for DisplayData before returning.
		/// </summary>
		private List<IBusinessObject> _pendingData = null;
		private List<CycleDisplayRow> _displayData = null;
		private delegate void UpdateDisplay();

		/// <summary>
		/// One grid row: a cycle report's fields.
		/// </summary>
		private class CycleDisplayRow {
			private CycleReport _report;
			public CycleDisplayRow(CycleReport Report) { _report = Report; }
			internal CycleReport Report { get { return _report; } }
			public long MachineID { get { return _report.MachineID; } }
			public string Station { get { return _report.Station; } }
			public DateTime StartTimestamp { get { return _report.StartTimestamp; } }
			public DateTime EndTimestamp { get { return _report.EndTimestamp; } }
			public int CycleCount { get { return _report.CycleCount; } }
			public int DisinfectantCycleCount { get { return _report.DisinfectantCycleCount; } }
			public long OperatorID { get { return _report.OperatorID; } }
			public long PatientID { get { return _report.PatientID; } }
			public long PhysicianID { get { return _report.PhysicianID; } }
			public long ScopeID { get { return _report.ScopeID; } }
			public string SSGRatio { get { return _report.SSGRatio; } }
		}
		#endregion

		#region Constructors
		public frmCycles() {
			InitializeComponent();

			// One query object serves every selection. Dispose removes both handlers before
			// disposing it.
			_query = new SelectCycleReportsByFilterList();
			_query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);
			_query.DataException += new DataExceptionEventHandler(query_DataException);

			// Marks this form's own navigation button as current and disables it.
			btnCycles.BackColor = Color.Black;
			btnCycles.BackColorLight = Color.Green;
			btnCycles.Enabled = false;
			textCycles.Enabled = false;
		}

		public override void Dispose() {
			if (_query != null) {
				_query.DataException -= new DataExceptionEventHandler(query_DataException);
				_query.SelectComplete -= new SelectCompleteEventHandler(query_SelectComplete);
				_query.Dispose();
			}
			base.Dispose();
		}

		private void InitializeComponent() {
			this.filterSelector = new ucSelector();
			this.gridCycles = new UltraGrid();
			this.gridRecords = new UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.gridCycles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridRecords)).BeginInit();
			this.SuspendLayout();
			this.filterSelector.BorderStyle = BorderStyle.FixedSingle;
			this.filterSelector.Font = new Font("Tahoma", 10F);
			this.filterSelector.Location = new Point(8, 79);
			// The base form has been scaled to its font by now, so sizes follow its client area.
			this.filterSelector.Size = new Size(176, this.ClientSize.Height - 87);
			this.filterSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.filterSelector.Name = "filterSelector";
			this.filterSelector.FilterCriteriaChanged += new ucSelector.FilterCriteriaChangedEventHandler(this.filterSelector_FilterCriteriaChanged);
			this.gridCycles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.gridCycles.Font = new Font("Tahoma", 9.75F);
			this.gridCycles.Location = new Point(190, 79);
			this.gridCycles.Size = new Size(this.ClientSize.Width - 194, (this.ClientSize.Height - 87) / 2);
			this.gridCycles.MultiSelect = false;
			this.gridCycles.Name = "gridCycles";
			this.gridCycles.SelectionChanged += new EventHandler(this.gridCycles_SelectionChanged);
			this.gridRecords.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.gridRecords.Font = new Font("Tahoma", 9.75F);
			this.gridRecords.Location = new Point(190, 85 + (this.ClientSize.Height - 87) / 2);
			this.gridRecords.Size = new Size(this.ClientSize.Width - 194, this.ClientSize.Height - 93 - (this.ClientSize.Height - 87) / 2);
			this.gridRecords.Name = "gridRecords";
			this.gridRecords.InitializeRow += new InitializeRowEventHandler(this.gridRecords_InitializeRow);
			this.MinimumSize = new Size(650, 539);
			this.Controls.Add(this.filterSelector);
			this.Controls.Add(this.gridCycles);
			this.Controls.Add(this.gridRecords);
			this.Name = "frmCycles";
			this.Text = "Cycles";
			this.Load += new EventHandler(this.frmCycles_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridCycles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridRecords)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Overrides
		public override Enums.Forms FormType {
			get { return Enums.Forms.Cycles; }
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// The selector's choices start at "(All)"; the grid fills once a choice is made.
		/// </summary>
		private void frmCycles_Load(object sender, EventArgs e) {
			filterSelector.SelectorsLoad();
		}

		private void filterSelector_FilterCriteriaChanged(object sender, ucSelector.FilterCriteriaChangedEventArgs e) {
			// Empty criteria start no query and leave the grid unchanged. The wait cursor is reset
			// only by DisplayData or the error handler.
			if (e != null && e.FilterCriteria != null && e.FilterCriteria.Count > 0) {
				this.Cursor = Cursors.WaitCursor;
				// The criteria are copied, so later changes in the selector do not reach the
				// running query.
				_query.Select(new Dictionary<string, string>(e.FilterCriteria));
			}
		}

		/// <summary>
		/// Runs on the query's thread; the grid is filled on the UI thread.
		/// </summary>
		private void query_SelectComplete(object sender, SelectCompleteEventArgs e) {
			_pendingData = DataMapCaster.Cast(e.Data);
			// Controls must be touched on the UI thread, so the display is marshalled there.
			this.Invoke(new UpdateDisplay(DisplayData));
		}

		private void query_DataException(object sender, DataExceptionEventArgs e) {
			ErrorHandler.GetInstance().LogException("UI query error SQL=" + e.SQL, e.Ex);
			// The cursor is reset here too, or it would stay a wait cursor after a failed query.
			this.Invoke(new UpdateDisplay(delegate {
				this.Cursor = Cursors.Default;
				App.ShowError("Error reported retrieving database data", string.Format("SQL={0}\r\nEx={1}", e.SQL, e.Ex.ToString()));
			}));
		}

		private void DisplayData() {
			this.Cursor = Cursors.Default;
			_displayData = new List<CycleDisplayRow>();
			foreach (IBusinessObject item in _pendingData)
				_displayData.Add(new CycleDisplayRow((CycleReport)item));
			// Sorting newest first puts the latest start timestamp in the top row.
			_displayData.Sort((a, b) => b.StartTimestamp.CompareTo(a.StartTimestamp));

			gridCycles.DataSource = _displayData;
			if (_displayData.Count > 0) {
				gridCycles.DisplayLayout.Bands[0].Columns["StartTimestamp"].Format = "MM-dd-yyyy HH:mm";
				gridCycles.DisplayLayout.Bands[0].Columns["EndTimestamp"].Format = "MM-dd-yyyy HH:mm";
			}
			// The record grid is rebuilt for the new data even when no selection event fires.
			gridCycles_SelectionChanged(null, null);
		}

		/// <summary>
		/// Shows the selected report's log records, in time and log number order.
		/// </summary>
		private void gridCycles_SelectionChanged(object sender, EventArgs e) {
			List<LogDisplayRecord> records = new List<LogDisplayRecord>();
			// A grid row's index is used as its position in _displayData. The bound check keeps a
			// stale row from indexing past the new list.
			if (gridCycles.CurrentRow != null && _displayData != null && gridCycles.CurrentRow.Index < _displayData.Count) {
				foreach (IDeviceRecord rec in _displayData[gridCycles.CurrentRow.Index].Report.LogRecords)
					records.Add(new LogDisplayRecord((IBusinessObject)rec));
				// Ordinal comparison orders the keys by character codes, independent of culture.
				records.Sort((a, b) => string.CompareOrdinal(a.SortKey, b.SortKey));
			}
			gridRecords.DataSource = records;
			if (records.Count > 0)
				gridRecords.DisplayLayout.Bands[0].Columns["Timestamp"].Format = "MM-dd-yyyy HH:mm";
		}

		private void gridRecords_InitializeRow(object sender, InitializeRowEventArgs e) {
			// The records grid is bound only to LogDisplayRecord lists, so this cast holds for
			// each row.
			if (((LogDisplayRecord)e.Row.ListObject).IsAlarm) {
				e.Row.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
				e.Row.Appearance.ForeColor = Color.Red;
			}
		}
		#endregion
	}
}
