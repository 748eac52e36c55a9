// Stand-in for the Infragistics grid (UltraGrid), its print document and its Excel exporter,
// which no registry serves: a small working replacement on a DataGridView, PrintDocument and
// NPOI's HSSF workbooks, with the members the reporting app uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No, Yes }
    public enum AllowRowSummaries { Default, False, True }
    public enum CellClickAction { Default, RowSelect }
    public enum HeaderClickAction { Default, SortMulti }
    public enum ScrollBounds { Default, ScrollToFill }
    public enum ScrollStyle { Default, Immediate }
    public enum ViewStyleBand { Default, OutlookGroupBy }

    public class UltraGridRow
    {
        private Appearance _appearance = new Appearance();

        internal UltraGridRow(object ListObject) { this.ListObject = ListObject; }

        public object ListObject { get; private set; }
        public Appearance Appearance { get { return _appearance; } }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        internal InitializeRowEventArgs(UltraGridRow Row) { this.Row = Row; }
        public UltraGridRow Row { get; private set; }
    }

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    public class UltraGridColumn
    {
        private DataGridViewColumn _column;

        internal UltraGridColumn(DataGridViewColumn Column) { _column = Column; }

        public string Format { get { return _column.DefaultCellStyle.Format; } set { _column.DefaultCellStyle.Format = value; } }
        public int Width { get { return _column.Width; } set { _column.Width = value; } }
    }

    public class ColumnsCollection : IEnumerable
    {
        private DataGridView _grid;

        internal ColumnsCollection(DataGridView Grid) { _grid = Grid; }

        public UltraGridColumn this[string Key] { get { return new UltraGridColumn(_grid.Columns[Key]); } }
        public UltraGridColumn this[int Index] { get { return new UltraGridColumn(_grid.Columns[Index]); } }
        public int Count { get { return _grid.Columns.Count; } }

        public IEnumerator GetEnumerator()
        {
            foreach (DataGridViewColumn column in _grid.Columns) yield return new UltraGridColumn(column);
        }
    }

    public class UltraGridBand
    {
        internal UltraGridBand(DataGridView Grid) { Columns = new ColumnsCollection(Grid); }
        public ColumnsCollection Columns { get; private set; }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
    }

    public class UltraGridOverride
    {
        public Appearance ActiveCellAppearance { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance CellAppearance { get; set; }
        public Appearance GroupByRowAppearance { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public int CellPadding { get; set; }
    }

    /// <summary>
    /// Apart from Bands, every setting of this layout, its GroupByBox and its UltraGridOverride is
    /// only stored; nothing in this stub reads it, whereas Infragistics applies these settings to
    /// how the grid looks and behaves.
    /// </summary>
    public class UltraGridLayout
    {
        private UltraGridBand[] _bands;

        internal UltraGridLayout(DataGridView Grid)
        {
            _bands = new UltraGridBand[] { new UltraGridBand(Grid) };
            GroupByBox = new GroupByBox();
            Override = new UltraGridOverride();
        }

        public UltraGridBand[] Bands { get { return _bands; } }
        public GroupByBox GroupByBox { get; private set; }
        public UltraGridOverride Override { get; private set; }
        public Appearance Appearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public bool UseFixedHeaders { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    /// <summary>
    /// A grid on a DataGridView: once it has bound its DataSource, it raises InitializeRow for each
    /// bound row and applies the row's appearance (bold and fore colour) to it.
    /// </summary>
    public class UltraGrid : DataGridView
    {
        private UltraGridLayout _layout;

        public event InitializeRowEventHandler InitializeRow;

        public UltraGrid()
        {
            _layout = new UltraGridLayout(this);
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public UltraGridLayout DisplayLayout { get { return _layout; } }

        /// <summary>
        /// Raised once the bound rows exist.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            InitializeRows();
        }

        /// <summary>
        /// Only a DataSource that is itself an IList raises InitializeRow here, and only when
        /// binding completes. A DataTable, which is an IListSource and not an IList, raises
        /// nothing. Infragistics raises the event for each row it initializes, whatever the source.
        /// </summary>
        private void InitializeRows()
        {
            IList list = base.DataSource as IList;
            if (list == null) return;
            for (int i = 0; i < Rows.Count && i < list.Count; i++)
            {
                UltraGridRow row = new UltraGridRow(list[i]);
                if (InitializeRow != null) InitializeRow(this, new InitializeRowEventArgs(row));
                // Only the font and fore colour of a row's appearance reach the grid; its back
                // colour and the rest are dropped, unlike Infragistics, which applies the whole
                // appearance.
                Rows[i].DefaultCellStyle.Font = row.Appearance.FontData.ToFont(Font);
                Rows[i].DefaultCellStyle.ForeColor = row.Appearance.ForeColor;
            }
        }
    }

    public class PrintSection
    {
        private Appearance _appearance = new Appearance();

        public Appearance Appearance { get { return _appearance; } set { _appearance = value; } }
        public string TextLeft { get; set; }
        public string TextCenter { get; set; }
        public string TextRight { get; set; }
    }

    /// <summary>
    /// Prints its Grid's columns and rows over as many pages as they take, with a header and a
    /// footer ("[Date Printed]" and "[Page #]" filled in).
    /// </summary>
    public class UltraGridPrintDocument : PrintDocument
    {
        private int _row;
        private int _page;

        public UltraGridPrintDocument() : this(null) { }

        public UltraGridPrintDocument(IContainer Container)
        {
            if (Container != null) Container.Add(this);
            Header = new PrintSection();
            Footer = new PrintSection();
            Page = new PrintSection();
        }

        public UltraGrid Grid { get; set; }
        public PrintSection Header { get; private set; }
        public PrintSection Footer { get; private set; }
        /// <summary>
        /// Page, SaveSettingsFormat and SettingsKey are only stored; this stub never prints or
        /// saves anything with them.
        /// </summary>
        public PrintSection Page { get; private set; }
        public SaveSettingsFormat SaveSettingsFormat { get; set; }
        public string SettingsKey { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            _row = 0;
            _page = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            _page++;
            Rectangle area = e.MarginBounds;
            Font baseFont = Grid != null ? Grid.Font : SystemFonts.DefaultFont;
            // Only the font of the header and footer appearances is used here; their text is
            // always drawn in black, and their colours and alignment are ignored, unlike
            // Infragistics.
            using (Font headerFont = Header.Appearance.FontData.ToFont(baseFont))
            using (Font footerFont = Footer.Appearance.FontData.ToFont(baseFont))
            using (Font boldFont = new Font(baseFont, FontStyle.Bold))
            {
                float y = area.Top;
                y += DrawSection(e.Graphics, Header, headerFont, area, y);

                List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
                int totalWidth = 0;
                if (Grid != null)
                    foreach (DataGridViewColumn column in Grid.Columns)
                        if (column.Visible) { columns.Add(column); totalWidth += column.Width; }
                float scale = totalWidth > area.Width ? (float)area.Width / totalWidth : 1f;
                float lineHeight = baseFont.GetHeight(e.Graphics) + 2;
                float footerTop = area.Bottom - footerFont.GetHeight(e.Graphics);

                DrawRow(e.Graphics, columns, scale, area.Left, y, lineHeight, boldFont, Brushes.Black, c => c.HeaderText);
                y += lineHeight;
                e.Graphics.DrawLine(Pens.Black, area.Left, y, area.Right, y);

                int rowCount = Grid != null ? Grid.Rows.Count : 0;
                while (_row < rowCount && y + lineHeight <= footerTop)
                {
                    DataGridViewRow row = Grid.Rows[_row];
                    using (Brush brush = new SolidBrush(row.DefaultCellStyle.ForeColor.IsEmpty ? Color.Black : row.DefaultCellStyle.ForeColor))
                        DrawRow(e.Graphics, columns, scale, area.Left, y, lineHeight, row.DefaultCellStyle.Font ?? baseFont, brush,
                            c => Convert.ToString(row.Cells[c.Index].FormattedValue));
                    y += lineHeight;
                    _row++;
                }

                DrawSection(e.Graphics, Footer, footerFont, area, footerTop);
                e.HasMorePages = _row < rowCount;
            }
        }

        // Text is drawn at points: Mono's printing drops text drawn into a layout rectangle.
        private float DrawSection(Graphics Graphics, PrintSection Section, Font Font, Rectangle Area, float Top)
        {
            string[] texts = { Section.TextLeft, Section.TextCenter, Section.TextRight };
            for (int i = 0; i < 3; i++)
            {
                if (string.IsNullOrEmpty(texts[i])) continue;
                string text = texts[i].Replace("[Date Printed]", DateTime.Now.ToShortDateString()).Replace("[Page #]", _page.ToString());
                float width = Graphics.MeasureString(text, Font).Width;
                float x = i == 0 ? Area.Left : i == 1 ? Area.Left + (Area.Width - width) / 2 : Area.Right - width;
                Graphics.DrawString(text, Font, Brushes.Black, x, Top);
            }
            return Font.GetHeight(Graphics) * 1.5f;
        }

        private static void DrawRow(Graphics Graphics, List<DataGridViewColumn> Columns, float Scale, float Left, float Top, float Height,
            Font Font, Brush Brush, Func<DataGridViewColumn, string> Text)
        {
            float x = Left;
            foreach (DataGridViewColumn column in Columns)
            {
                float width = column.Width * Scale;
                string text = Text(column);
                // Cut to the column's width, ending with an ellipsis.
                if (Graphics.MeasureString(text, Font).Width > width)
                {
                    while (text.Length > 0 && Graphics.MeasureString(text + "...", Font).Width > width) text = text.Substring(0, text.Length - 1);
                    text += "...";
                }
                Graphics.DrawString(text, Font, Brush, x, Top);
                x += width;
            }
        }
    }
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>
    /// Writes a grid to an .xls workbook: a header row, then a row per grid row.
    /// </summary>
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }

        public UltraGridExcelExporter(IContainer Container)
        {
            if (Container != null) Container.Add(this);
        }

        public void Export(UltraGrid Grid, string FileName)
        {
            NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("Sheet1");
            NPOI.SS.UserModel.IRow header = sheet.CreateRow(0);
            for (int c = 0; c < Grid.Columns.Count; c++) header.CreateCell(c).SetCellValue(Grid.Columns[c].HeaderText);
            // Every cell is written as its formatted text, so numbers and dates land in the
            // workbook as text cells, unlike the Infragistics exporter, which writes typed values.
            for (int r = 0; r < Grid.Rows.Count; r++)
            {
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < Grid.Columns.Count; c++)
                    row.CreateCell(c).SetCellValue(Convert.ToString(Grid.Rows[r].Cells[c].FormattedValue));
            }
            using (FileStream file = new FileStream(FileName, FileMode.Create, FileAccess.Write)) workbook.Write(file);
        }
    }
}
