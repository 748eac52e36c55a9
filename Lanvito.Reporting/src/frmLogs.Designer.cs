namespace Lanvito.Reporting {
	partial class frmLogs {
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.gridPrint = new Infragistics.Win.UltraWinGrid.UltraGridPrintDocument(this.components);
			this.gridExport = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			this.btnExport = new Infragistics.Win.Misc.UltraButton();
			this.btnPrint = new Infragistics.Win.Misc.UltraButton();
			this.btnPrintPreview = new Infragistics.Win.Misc.UltraButton();
			this.btnPageSetup = new Infragistics.Win.Misc.UltraButton();
			this.btnShowSigma = new Infragistics.Win.Misc.UltraButton();
			this.btnShowGrouping = new Infragistics.Win.Misc.UltraButton();
			this.pageSetup = new System.Windows.Forms.PageSetupDialog();
			this.openExportFile = new System.Windows.Forms.OpenFileDialog();
			this.filterSelector = new Lanvito.Reporting.ucSelector();
			this.autoRefreshTimer = new Lanvito.Reporting.ucAutoRefresh();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.ClientSize = new System.Drawing.Size(642, 512);
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance12.BackColor = System.Drawing.Color.White;
			appearance12.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(190)))), ((int)(((byte)(240)))));
			appearance12.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance12.FontData.Name = "Tahoma";
			appearance12.FontData.SizeInPoints = 10F;
			this.grid.DisplayLayout.Appearance = appearance12;
			this.grid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance13.BackColor = System.Drawing.Color.White;
			appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance13.BorderColor = System.Drawing.Color.Transparent;
			this.grid.DisplayLayout.GroupByBox.Appearance = appearance13;
			appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
			this.grid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance14;
			this.grid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grid.DisplayLayout.GroupByBox.Hidden = true;
			appearance15.BackColor = System.Drawing.Color.Transparent;
			appearance15.BackColor2 = System.Drawing.SystemColors.Control;
			appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance15.FontData.Name = "Tahoma";
			appearance15.FontData.SizeInPoints = 10F;
			appearance15.ForeColor = System.Drawing.Color.Navy;
			this.grid.DisplayLayout.GroupByBox.PromptAppearance = appearance15;
			this.grid.DisplayLayout.MaxColScrollRegions = 1;
			this.grid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance16.BackColor = System.Drawing.SystemColors.Window;
			appearance16.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grid.DisplayLayout.Override.ActiveCellAppearance = appearance16;
			this.grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.grid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this.grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
			this.grid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance17.BackColor = System.Drawing.SystemColors.Window;
			this.grid.DisplayLayout.Override.CardAreaAppearance = appearance17;
			appearance18.BorderColor = System.Drawing.Color.LightGray;
			appearance18.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.grid.DisplayLayout.Override.CellAppearance = appearance18;
			this.grid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.grid.DisplayLayout.Override.CellPadding = 0;
			appearance1.BackColor = System.Drawing.SystemColors.Control;
			appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance1.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance1.BorderColor = System.Drawing.SystemColors.Window;
			this.grid.DisplayLayout.Override.GroupByRowAppearance = appearance1;
			appearance19.BackColor = System.Drawing.Color.White;
			appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(190)))), ((int)(((byte)(255)))));
			appearance19.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance19.FontData.BoldAsString = "False";
			appearance19.FontData.Name = "Tahoma";
			appearance19.FontData.SizeInPoints = 10F;
			appearance19.ForeColor = System.Drawing.Color.Black;
			appearance19.TextHAlign = Infragistics.Win.HAlign.Left;
			this.grid.DisplayLayout.Override.HeaderAppearance = appearance19;
			this.grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance20.BackColor = System.Drawing.SystemColors.Window;
			appearance20.BorderColor = System.Drawing.Color.Silver;
			this.grid.DisplayLayout.Override.RowAppearance = appearance20;
			this.grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance21.BackColor = System.Drawing.SystemColors.ControlLight;
			this.grid.DisplayLayout.Override.TemplateAddRowAppearance = appearance21;
			this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.grid.DisplayLayout.UseFixedHeaders = true;
			this.grid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.grid.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grid.Location = new System.Drawing.Point(190, 139);
			this.grid.MinimumSize = new System.Drawing.Size(448, 365);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(448, 365);
			this.grid.TabIndex = 35;
			this.grid.TabStop = false;
			this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			// 
			// gridPrint
			// 
			this.gridPrint.DocumentName = "Lanvito.Reporting Device Logs";
			appearance22.FontData.BoldAsString = "True";
			appearance22.FontData.ItalicAsString = "True";
			appearance22.FontData.Name = "Tahoma";
			appearance22.FontData.SizeInPoints = 8F;
			this.gridPrint.Footer.Appearance = appearance22;
			this.gridPrint.Footer.TextCenter = "";
			this.gridPrint.Footer.TextLeft = "Printed: [Date Printed]";
			this.gridPrint.Footer.TextRight = "Page [Page #]";
			this.gridPrint.Grid = this.grid;
			appearance23.FontData.BoldAsString = "True";
			appearance23.FontData.Name = "Tahoma";
			appearance23.FontData.SizeInPoints = 16F;
			this.gridPrint.Header.Appearance = appearance23;
			this.gridPrint.Header.TextCenter = "Lanvito Reporting: Device Logs";
			appearance24.FontData.Name = "Tahoma";
			appearance24.FontData.SizeInPoints = 10F;
			this.gridPrint.Page.Appearance = appearance24;
			this.gridPrint.SaveSettingsFormat = Infragistics.Win.SaveSettingsFormat.XmlFormat;
			this.gridPrint.SettingsKey = "frmLogs.gridPrint";
			// 
			// btnExport
			// 
			appearance25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance25.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance25.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance25.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance25.FontData.BoldAsString = "True";
			appearance25.FontData.Name = "Tahoma";
			appearance25.FontData.SizeInPoints = 8F;
			appearance25.ForeColor = System.Drawing.Color.Black;
			appearance25.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance25.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnExport.Appearance = appearance25;
			this.btnExport.Enabled = false;
			this.btnExport.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnExport.Location = new System.Drawing.Point(340, 110);
			this.btnExport.Name = "btnExport";
			appearance26.BackColor = System.Drawing.Color.Navy;
			appearance26.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance26.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnExport.PressedAppearance = appearance26;
			this.btnExport.ShowFocusRect = false;
			this.btnExport.Size = new System.Drawing.Size(73, 22);
			this.btnExport.TabIndex = 9;
			this.btnExport.Text = "&Export";
			this.btnExport.Enter += new System.EventHandler(this.Command_Focus);
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			this.btnExport.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// btnPrint
			// 
			appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance2.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance2.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance2.FontData.BoldAsString = "True";
			appearance2.FontData.Name = "Tahoma";
			appearance2.FontData.SizeInPoints = 8F;
			appearance2.ForeColor = System.Drawing.Color.Black;
			appearance2.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnPrint.Appearance = appearance2;
			this.btnPrint.Enabled = false;
			this.btnPrint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPrint.Location = new System.Drawing.Point(565, 110);
			this.btnPrint.Name = "btnPrint";
			appearance4.BackColor = System.Drawing.Color.Navy;
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance4.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnPrint.PressedAppearance = appearance4;
			this.btnPrint.ShowFocusRect = false;
			this.btnPrint.Size = new System.Drawing.Size(73, 22);
			this.btnPrint.TabIndex = 8;
			this.btnPrint.Text = "&Print";
			this.btnPrint.Enter += new System.EventHandler(this.Command_Focus);
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			this.btnPrint.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// btnPrintPreview
			// 
			appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance3.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance3.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance3.FontData.BoldAsString = "True";
			appearance3.FontData.Name = "Tahoma";
			appearance3.FontData.SizeInPoints = 8F;
			appearance3.ForeColor = System.Drawing.Color.Black;
			appearance3.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnPrintPreview.Appearance = appearance3;
			this.btnPrintPreview.Enabled = false;
			this.btnPrintPreview.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPrintPreview.Location = new System.Drawing.Point(415, 110);
			this.btnPrintPreview.Name = "btnPrintPreview";
			appearance5.BackColor = System.Drawing.Color.Navy;
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance5.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnPrintPreview.PressedAppearance = appearance5;
			this.btnPrintPreview.ShowFocusRect = false;
			this.btnPrintPreview.Size = new System.Drawing.Size(73, 22);
			this.btnPrintPreview.TabIndex = 6;
			this.btnPrintPreview.Text = "Pre&view";
			this.btnPrintPreview.Enter += new System.EventHandler(this.Command_Focus);
			this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
			this.btnPrintPreview.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// btnPageSetup
			// 
			appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance6.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance6.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance6.FontData.BoldAsString = "True";
			appearance6.FontData.Name = "Tahoma";
			appearance6.FontData.SizeInPoints = 8F;
			appearance6.ForeColor = System.Drawing.Color.Black;
			appearance6.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance6.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnPageSetup.Appearance = appearance6;
			this.btnPageSetup.Enabled = false;
			this.btnPageSetup.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPageSetup.Location = new System.Drawing.Point(490, 110);
			this.btnPageSetup.Name = "btnPageSetup";
			appearance7.BackColor = System.Drawing.Color.Navy;
			appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnPageSetup.PressedAppearance = appearance7;
			this.btnPageSetup.ShowFocusRect = false;
			this.btnPageSetup.Size = new System.Drawing.Size(73, 22);
			this.btnPageSetup.TabIndex = 7;
			this.btnPageSetup.Text = "Page Set&up";
			this.btnPageSetup.Enter += new System.EventHandler(this.Command_Focus);
			this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
			this.btnPageSetup.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// btnShowSigma
			// 
			appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance8.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance8.FontData.BoldAsString = "True";
			appearance8.FontData.Name = "Tahoma";
			appearance8.FontData.SizeInPoints = 8F;
			appearance8.ForeColor = System.Drawing.Color.Black;
			appearance8.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance8.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnShowSigma.Appearance = appearance8;
			this.btnShowSigma.Enabled = false;
			this.btnShowSigma.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnShowSigma.Location = new System.Drawing.Point(265, 110);
			this.btnShowSigma.Name = "btnShowSigma";
			appearance9.BackColor = System.Drawing.Color.Navy;
			appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnShowSigma.PressedAppearance = appearance9;
			this.btnShowSigma.ShowFocusRect = false;
			this.btnShowSigma.Size = new System.Drawing.Size(73, 22);
			this.btnShowSigma.TabIndex = 5;
			this.btnShowSigma.Text = "&Summary";
			this.btnShowSigma.Enter += new System.EventHandler(this.Command_Focus);
			this.btnShowSigma.Click += new System.EventHandler(this.btnShowSigma_Click);
			this.btnShowSigma.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// btnShowGrouping
			// 
			appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance10.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance10.FontData.BoldAsString = "True";
			appearance10.FontData.Name = "Tahoma";
			appearance10.FontData.SizeInPoints = 8F;
			appearance10.ForeColor = System.Drawing.Color.Black;
			appearance10.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance10.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.btnShowGrouping.Appearance = appearance10;
			this.btnShowGrouping.Enabled = false;
			this.btnShowGrouping.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnShowGrouping.Location = new System.Drawing.Point(190, 110);
			this.btnShowGrouping.Name = "btnShowGrouping";
			appearance11.BackColor = System.Drawing.Color.Navy;
			appearance11.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			this.btnShowGrouping.PressedAppearance = appearance11;
			this.btnShowGrouping.ShowFocusRect = false;
			this.btnShowGrouping.Size = new System.Drawing.Size(73, 22);
			this.btnShowGrouping.TabIndex = 4;
			this.btnShowGrouping.Text = "&Grouping";
			this.btnShowGrouping.Enter += new System.EventHandler(this.Command_Focus);
			this.btnShowGrouping.Click += new System.EventHandler(this.btnShowGrouping_Click);
			this.btnShowGrouping.Leave += new System.EventHandler(this.Command_Unfocus);
			// 
			// pageSetup
			// 
			this.pageSetup.Document = this.gridPrint;
			// 
			// openExportFile
			// 
			this.openExportFile.CheckFileExists = false;
			this.openExportFile.DefaultExt = "xls";
			this.openExportFile.Filter = "Excel files|*.xls|All files|*.* ";
			this.openExportFile.Title = "Export Device Logs to File";
			// 
			// filterSelector
			// 
			this.filterSelector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.filterSelector.Font = new System.Drawing.Font("Tahoma", 10F);
			this.filterSelector.Location = new System.Drawing.Point(8, 79);
			this.filterSelector.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.filterSelector.MinimumSize = new System.Drawing.Size(175, 419);
			this.filterSelector.Name = "filterSelector";
			this.filterSelector.Size = new System.Drawing.Size(176, 425);
			this.filterSelector.TabIndex = 36;
			this.filterSelector.FilterCriteriaChanged += new Lanvito.Reporting.ucSelector.FilterCriteriaChangedEventHandler(this.filterSelector_FilterCriteriaChanged);
			// 
			// autoRefreshTimer
			// 
			this.autoRefreshTimer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.autoRefreshTimer.AutoRefreshEnabled = false;
			this.autoRefreshTimer.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.autoRefreshTimer.BackColorLight = System.Drawing.Color.White;
			this.autoRefreshTimer.BorderColorDark = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(184)))), ((int)(((byte)(243)))));
			this.autoRefreshTimer.BorderColorLight = System.Drawing.Color.AliceBlue;
			this.autoRefreshTimer.BorderStyle = Hanna.Controls.Shape.BorderStyles.InsetSDiagonalR;
			this.autoRefreshTimer.BorderWidth = 1;
			this.autoRefreshTimer.FillStyle = Hanna.Controls.Shape.FillStyles.Solid;
			this.autoRefreshTimer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.autoRefreshTimer.Location = new System.Drawing.Point(190, 78);
			this.autoRefreshTimer.Name = "autoRefreshTimer";
			this.autoRefreshTimer.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.autoRefreshTimer.RefreshInterval = 120;
			this.autoRefreshTimer.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.autoRefreshTimer.Size = new System.Drawing.Size(448, 26);
			this.autoRefreshTimer.TabIndex = 37;
			this.autoRefreshTimer.AutoRefreshTimerElapsed += new Lanvito.Reporting.ucAutoRefresh.AutoRefreshTimerElapsedEventHandler(this.autoRefreshTimer_AutoRefreshTimerElapsed);
			// 
			// frmLogs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.autoRefreshTimer);
			this.Controls.Add(this.filterSelector);
			this.Controls.Add(this.btnShowGrouping);
			this.Controls.Add(this.btnShowSigma);
			this.Controls.Add(this.btnPageSetup);
			this.Controls.Add(this.btnPrintPreview);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.grid);
			this.MinimumSize = new System.Drawing.Size(650, 539);
			this.Name = "frmLogs";
			this.Text = "Device Logs";
			this.Load += new System.EventHandler(this.frmLogs_Load);
			this.Controls.SetChildIndex(this.btnLogs, 0);
			this.Controls.SetChildIndex(this.textLogs, 0);
			this.Controls.SetChildIndex(this.btnCycles, 0);
			this.Controls.SetChildIndex(this.textCycles, 0);
			this.Controls.SetChildIndex(this.btnAdmin, 0);
			this.Controls.SetChildIndex(this.textAdmin, 0);
			this.Controls.SetChildIndex(this.grid, 0);
			this.Controls.SetChildIndex(this.btnExport, 0);
			this.Controls.SetChildIndex(this.btnPrint, 0);
			this.Controls.SetChildIndex(this.btnPrintPreview, 0);
			this.Controls.SetChildIndex(this.btnPageSetup, 0);
			this.Controls.SetChildIndex(this.btnShowSigma, 0);
			this.Controls.SetChildIndex(this.btnShowGrouping, 0);
			this.Controls.SetChildIndex(this.filterSelector, 0);
			this.Controls.SetChildIndex(this.autoRefreshTimer, 0);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Infragistics.Win.UltraWinGrid.UltraGrid grid;
		private Infragistics.Win.UltraWinGrid.UltraGridPrintDocument gridPrint;
		private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter gridExport;
		private Infragistics.Win.Misc.UltraButton btnExport;
		private Infragistics.Win.Misc.UltraButton btnPrint;
		private Infragistics.Win.Misc.UltraButton btnPrintPreview;
		private Infragistics.Win.Misc.UltraButton btnPageSetup;
		private Infragistics.Win.Misc.UltraButton btnShowSigma;
		private Infragistics.Win.Misc.UltraButton btnShowGrouping;
		private System.Windows.Forms.PageSetupDialog pageSetup;
		private System.Windows.Forms.OpenFileDialog openExportFile;
		private ucSelector filterSelector;
		private ucAutoRefresh autoRefreshTimer;
	}
}
