/*
 * Shows device log records in a grid, filled by a query that the filter selector and the
 * auto-refresh timer both drive. A criteria change is copied into _filterCriteria and passed to
 * RefreshData, which starts _query.Select. On completion the results are put in _pendingData, and
 * DisplayData is marshalled through Invoke to wrap each item in a LogDisplayRecord and bind the
 * list to the grid. The first initialized grid row enables the report buttons. LoadState and
 * SaveState keep page settings, export folder, auto-refresh and column widths under this form's
 * Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Lanvito.BusinessObjects;
using Lanvito.Common;
using Lanvito.Data;
using Lanvito.Data.Queries;
namespace Lanvito.Reporting {
	public partial class frmLogs : frmBase {
		#region Fields
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Stays true until frmLogs_Load finishes SelectorsLoad, so criteria events raised while
		/// the selectors fill do not start a query.
		/// </summary>
		private bool _loading = true;
		/// <summary>
		/// Set by the first grid_InitializeRow; it gates enabling the buttons once and saving
		/// column widths in SaveState.
		/// </summary>
		private bool _gridHasData = false;
		/// <summary>
		/// The form's own copy of the last non-empty criteria, reused by every timer refresh.
		/// </summary>
		private Dictionary<string, string> _filterCriteria = null;
		/// <summary>
		/// Saved widths as text, applied by column position in SetColumnWidths.
		/// </summary>
		private string[] _gridColumnWidths = null;
		private SelectLogRecordsByFilterList _query = null;
		/// <summary>
		/// Handed from query_SelectComplete to DisplayData, which sets it to null once consumed.
		/// </summary>
		private List<IBusinessObject> _pendingData = null;
		/// <summary>
		/// The list bound as the grid's DataSource.
		/// </summary>
		private List<LogDisplayRecord> _displayData = null;
		#endregion

		#region Constructors
		public frmLogs() {
			InitializeComponent();

			_query = new SelectLogRecordsByFilterList();
			_query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);
			_query.DataException += new DataExceptionEventHandler(query_DataException);

			btnLogs.BackColor = Color.Black;
			btnLogs.BackColorLight = Color.Green;
			btnLogs.Enabled = false;
			textLogs.Enabled = false;
		}

		/// <summary>
		/// Handlers are detached before the query is disposed so its events no longer reach this
		/// form.
		/// </summary>
		public override void Dispose() {
			if (_query != null) {
				_query.DataException -= new DataExceptionEventHandler(query_DataException);
				_query.SelectComplete -= new SelectCompleteEventHandler(query_SelectComplete);
				_query.Dispose();
			}
			if (_pendingData != null)
				_pendingData.Clear();

			base.Dispose();
		}
		#endregion

		#region Event handlers -- form events
		private void frmLogs_Load(object sender, EventArgs e) {
			_loading = true;

			filterSelector.SelectorsLoad();

			_loading = false;
		}
		#endregion

		#region Overrides
		public override Enums.Forms FormType {
			get { return Enums.Forms.Logs; }
		}
		#endregion

		#region Event Handlers -- query events
		private delegate void ClearCursor();
		private delegate void UpdateDisplay();

		/// <summary>
		/// Both UI steps go through Invoke, so the handler can be raised off the UI thread. The
		/// previous pending list is cleared before the new one replaces it.
		/// </summary>
		private void query_SelectComplete(object sender, SelectCompleteEventArgs e) {
			this.Invoke(new ClearCursor(StopWaiting));
			List<IBusinessObject> ds = DataMapCaster.Cast(e.Data);

			if (_pendingData != null)
				_pendingData.Clear();
			_pendingData = ds;
			grid.Invoke(new UpdateDisplay(DisplayData));
		}

		/// <summary>
		/// Resets the cursor first, then logs the SQL with the exception and shows both to the
		/// user.
		/// </summary>
		private void query_DataException(object sender, DataExceptionEventArgs e) {
			this.Invoke(new ClearCursor(StopWaiting));
			ErrorHandler.GetInstance().LogException("UI query error SQL=" + e.SQL, e.Ex);
			App.ShowError("Error reported retrieving database data", string.Format("SQL={0}\r\nEx={1}", e.SQL, e.Ex.ToString()));
		}

		/// <summary>
		/// Runs on the grid's thread. Each pending business object becomes one LogDisplayRecord;
		/// the old display list is cleared and a new one built rather than refilled.
		/// </summary>
		private void DisplayData() {
			lock (_pendingData) {
				if (_displayData != null)
					_displayData.Clear();
				_displayData = new List<LogDisplayRecord>();
				foreach (IBusinessObject item in _pendingData) {
					LogDisplayRecord rec = new LogDisplayRecord(item);
					_displayData.Add(rec);
				}

				_pendingData = null;
			}

			grid.DataSource = _displayData;

			// Column formatting and widths are applied only when rows exist. With the format
			// below, a record logged at 2:05 PM shows its time as 14:05.
			if (_displayData.Count > 0) {
				// Format columns
				grid.DisplayLayout.Bands[0].Columns["Timestamp"].Format = "MM-dd-yyyy HH:mm";

				// Resize the columns
				SetColumnWidths();
			}
		}

		private void StopWaiting() {
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Event handlers -- Selectors
		/// <summary>
		/// Ignores events during load, null arguments and null or empty criteria. Clearing the
		/// stored dictionary before copying avoids duplicate-key errors from Add on a second
		/// change.
		/// </summary>
		private void filterSelector_FilterCriteriaChanged(object sender, ucSelector.FilterCriteriaChangedEventArgs e) {
			if (!_loading)
				if (e != null)
					if (e.FilterCriteria != null)
						if (e.FilterCriteria.Count > 0) {
							if (_filterCriteria != null)
								_filterCriteria.Clear();
							else _filterCriteria = new Dictionary<string, string>();

							foreach (KeyValuePair<string, string> kp in e.FilterCriteria)
								_filterCriteria.Add(kp.Key, kp.Value);

						RefreshData();
					}
		}
		#endregion

		#region Event handlers -- Auto-refresh
		/// <summary>
		/// Does nothing until a filter has been chosen, because RefreshData needs non-empty
		/// criteria.
		/// </summary>
		private void autoRefreshTimer_AutoRefreshTimerElapsed(object sender, EventArgs e) {
			RefreshData();
		}

		private void RefreshData() {
			if (_filterCriteria != null && _filterCriteria.Count > 0) {
				if (_query == null)
					_query = new SelectLogRecordsByFilterList();

				_query.Select(_filterCriteria);
			}
		}
		#endregion

		#region Event handlers -- grid
		/// <summary>
		/// The else branch resets both bold and color, so a reinitialized row that is no longer an
		/// alarm loses the red bold styling.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
			if (!_gridHasData) {
				_gridHasData = true;
				this.Invoke(new UpdateDisplay(EnableButtons));
			}

			if (((LogDisplayRecord)e.Row.ListObject).IsAlarm) {
				e.Row.Appearance.FontData.Bold = DefaultableBoolean.True;
				e.Row.Appearance.ForeColor = Color.Red;
			} else {
				e.Row.Appearance.FontData.Bold = DefaultableBoolean.False;
				e.Row.Appearance.ForeColor = SystemColors.ControlText;
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Widths are matched by index; columns beyond the saved count keep their width. SaveState
		/// ends the list with a delimiter, so three columns save as four entries with an empty last
		/// one, and the loop stops before reaching it.
		/// </summary>
		private void SetColumnWidths() {
			if (_gridColumnWidths != null) {
				for (int i = 0; i < grid.DisplayLayout.Bands[0].Columns.Count; i++)
					if (_gridColumnWidths.Length > i)
						grid.DisplayLayout.Bands[0].Columns[i].Width = System.Convert.ToInt32(_gridColumnWidths[i]);
			}
		}
		#endregion

		#region Event handlers -- Report commands
		// Button appearances
		private void Command_Focus(object sender, EventArgs e) {
			((UltraButton)sender).Appearance.FontData.Bold = DefaultableBoolean.True;
		}

		/// <summary>
		/// Together with Command_Focus, shows a command button's caption in bold only while it has
		/// focus.
		/// </summary>
		private void Command_Unfocus(object sender, EventArgs e) {
			((UltraButton)sender).Appearance.FontData.Bold = DefaultableBoolean.False;
		}

		// Command button event handlers
		private void btnShowSigma_Click(object sender, EventArgs e) {
			// The caption names the next action; the designer starts summaries off.
			if (grid.DisplayLayout.Override.AllowRowSummaries == AllowRowSummaries.True) {
				grid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.False;
				btnShowSigma.Text = "Show &Summary";
			} else {
				grid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
				btnShowSigma.Text = "Hide &Summary";
			}
		}

		private void btnShowGrouping_Click(object sender, EventArgs e) {
			// The group-by box starts hidden from the designer, so the first click shows it.
			if (grid.DisplayLayout.GroupByBox.Hidden == true) {
				grid.DisplayLayout.GroupByBox.Hidden = false;
				btnShowGrouping.Text = "Hide &Grouping";
			} else {
				grid.DisplayLayout.GroupByBox.Hidden = true;
				btnShowGrouping.Text = "Show &Grouping";
			}
		}

		/// <summary>
		/// The designer turns off CheckFileExists, so this open dialog accepts a new file name. The
		/// chosen FileName is later read by SaveState to remember the folder.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e) {
			try {
				if (openExportFile.ShowDialog() == DialogResult.OK)
					gridExport.Export(this.grid, openExportFile.FileName);
			} catch (Exception ex) {
				App.ShowError("Error encountered while exporting file. Export was not sucessful", ex);
			}
		}

		private void btnPrint_Click(object sender, EventArgs e) {
			try {
				gridPrint.Print();
			} catch (Exception ex) {
				App.ShowError("Error printing report.", ex);
			}
		}

		private void btnPageSetup_Click(object sender, EventArgs e) {
			try {
				pageSetup.ShowDialog();
			} catch (Exception ex) {
				App.ShowError("Error encountered during page setup.", ex);
			}
		}

		private void btnPrintPreview_Click(object sender, EventArgs e) {
			try {
				// gridPrint is also the pageSetup document, so page setup choices carry into
				// preview and print. The using block disposes the preview dialog after it closes.
				using (Lanvito.Reporting.dlgPrintPreview dlg = new dlgPrintPreview()) {
					dlg.Document = gridPrint;
					dlg.ShowDialog();
				}
			} catch (Exception ex) {
				App.ShowError("Error encountered previewing report.", ex);
			}
		}

		/// <summary>
		/// Called once, from the first grid_InitializeRow; every one of these buttons starts
		/// disabled in the designer.
		/// </summary>
		private void EnableButtons() {
			btnExport.Enabled = true;
			btnPageSetup.Enabled = true;
			btnPrint.Enabled = true;
			btnPrintPreview.Enabled = true;
			btnShowGrouping.Enabled = true;
			btnShowSigma.Enabled = true;
		}
		#endregion

		#region Settings
		/// <summary>
		/// An empty setting means none is stored and the designer default stays; a non-empty value
		/// that is not a valid bool or int makes Convert throw.
		/// </summary>
		protected override void LoadState() {
			base.LoadState();

			// Load report settings
			string value = string.Empty;
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Landscape"];
			if (!value.Equals(string.Empty))
				pageSetup.PageSettings.Landscape = System.Convert.ToBoolean(value);

			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Left"];
			if (!value.Equals(string.Empty))
				pageSetup.PageSettings.Margins.Left = System.Convert.ToInt32(value);
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Right"];
			if (!value.Equals(string.Empty))
				pageSetup.PageSettings.Margins.Right = System.Convert.ToInt32(value);
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Top"];
			if (!value.Equals(string.Empty))
				pageSetup.PageSettings.Margins.Top = System.Convert.ToInt32(value);
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Bottom"];
			if (!value.Equals(string.Empty))
				pageSetup.PageSettings.Margins.Bottom = System.Convert.ToInt32(value);

			// Load export default directory
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "InitialDirectory"];
			if (!value.Equals(string.Empty))
				openExportFile.InitialDirectory = value;

			// Load auto refresh setting
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "AutoRefresh"];
			if (!value.Equals(string.Empty))
				autoRefreshTimer.AutoRefreshEnabled = System.Convert.ToBoolean(value);

			// Column widths
			value = Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Columns"];
			if (value != string.Empty) {
				// Splits on the first character of the delimiter only.
				_gridColumnWidths = value.Split(Constants.ElementDelimiter.ToCharArray()[0]);
			}
		}

		/// <summary>
		/// Margins are stored as integers via ToString, matching the Convert.ToInt32 reads in
		/// LoadState.
		/// </summary>
		protected override void SaveState() {
			base.SaveState();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Landscape"] = pageSetup.PageSettings.Landscape.ToString();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Left"] = pageSetup.PageSettings.Margins.Left.ToString();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Top"] = pageSetup.PageSettings.Margins.Top.ToString();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Right"] = pageSetup.PageSettings.Margins.Right.ToString();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Margins.Bottom"] = pageSetup.PageSettings.Margins.Bottom.ToString();
			Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "AutoRefresh"] = autoRefreshTimer.AutoRefreshEnabled.ToString();

			// The folder is saved only after an export file has been chosen.
			if (openExportFile.FileName != null)
				if (openExportFile.FileName != string.Empty) {
					string value = System.IO.Path.GetDirectoryName(openExportFile.FileName);
					Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "InitialDirectory"] = value;
				}

			// Widths are saved only after the grid showed data, so closing without results keeps
			// earlier widths.
			if (_gridHasData) {
				string value = string.Empty;
				// Each width is followed by the delimiter, so widths 100 and 80 save as 100,
				// delimiter, 80, delimiter.
				foreach (UltraGridColumn col in grid.DisplayLayout.Bands[0].Columns)
					value = value + col.Width.ToString() + Constants.ElementDelimiter;

				if (value != string.Empty)
					Lanvito.Common.TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Misc, this.Name, "Columns"] = value;
			}
		}
		#endregion
	}
}
