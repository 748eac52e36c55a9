/*
 * Builds a borderless WinForms base window that draws its own title bar. Three picture boxes act
 * as a drag handle: pressing, moving and releasing the mouse moves the form, and a double-click
 * toggles maximize. Icon buttons minimize, maximize/restore and close the window. Three
 * rounded-rectangle commands open the Logs, Cycles and Admin forms through App.OpenForm, and
 * Alt+A, Alt+C and Alt+L do the same. Window bounds and state are kept in TextSettings under the
 * form's Name: LoadState reads them on Load, and SaveState writes them on closing and in the
 * public Dispose. Closing asks CheckForDirty first, and subclasses override FormType, Save,
 * LoadState and SaveState.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Lanvito.Common;

namespace Lanvito.Reporting
{
	/// <summary>
	/// Summary description for frmBase.
	/// </summary>
	public class frmBase : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox imgMenuBackLeft;
		private System.Windows.Forms.PictureBox imgMenuBackRight;
		private System.Windows.Forms.PictureBox imgMenuBackStretch;
		private Hanna.Controls.IconButton btnMin;
		private Hanna.Controls.IconButton btnMax;
		private Hanna.Controls.IconButton btnClose;
		protected Hanna.Controls.RoundedRectangle btnLogs;
		protected Hanna.Controls.RoundedRectangle btnCycles;
		protected Hanna.Controls.RoundedRectangle btnAdmin;
		protected Hanna.Controls.TextShape textLogs;
		protected Hanna.Controls.TextShape textCycles;
		protected Hanna.Controls.TextShape textAdmin;
		private Hanna.Controls.TextShape textShape1;
		private Hanna.Controls.TextShape textShape2;
		protected Hanna.Controls.TextShape textshapeLogUnderline;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Drag state shared by the three menu handlers: set on MouseDown, read on MouseMove,
		/// cleared on MouseUp.
		/// </summary>
		private bool _mouseDown = false;
		private Point _mouseDownPt = new Point(0, 0);
		/// <summary>
		/// Subclasses set this when settings change; Save clears it, and while it is true, closing
		/// prompts the user to save.
		/// </summary>
		protected bool _dirty = false;

		public frmBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Saves the window state before base.Dispose(), which goes on to the protected
		/// Dispose(true) above.
		/// </summary>
		public virtual void Dispose()
		{
			SaveState();
			base.Dispose();
		}

		/// <summary>
		/// Subclasses override this to identify themselves; the value is passed to App.CloseForm
		/// when the form closes.
		/// </summary>
		public virtual Enums.Forms FormType
		{
			get
			{
				return Enums.Forms.None;
			}
		}

		private void btnMin_Load(object sender, System.EventArgs e)
		{
			btnMin.IconShape.Icon = Hanna.Controls.IconShapes.Sizer;		// Use sizer grip icon.
			btnMin.IconShape.Height = 10;
			btnMin.IconShape.Top += 6;
		}

		private void btnMax_Load(object sender, System.EventArgs e)
		{
			btnMax.IconShape.Icon  = Hanna.Controls.IconShapes.Maximize;	// Use inward arrows icon.
		}

		/// <summary>
		/// Keeps the icon in step with the actual state, including changes made by double-click or
		/// by LoadState, not only by btnMax.
		/// </summary>
		private void frmBase_Resize(object sender, System.EventArgs e)
		{
			if ( WindowState == FormWindowState.Maximized )
				btnMax.IconShape.Icon  = Hanna.Controls.IconShapes.Restore;		// Use outward arrows icon.
			else
				btnMax.IconShape.Icon  = Hanna.Controls.IconShapes.Maximize;	// Use inward arrows icon.
		}

		private void btnMax_Click(object sender, System.EventArgs e)
		{
			if ( WindowState == FormWindowState.Maximized )
				WindowState = FormWindowState.Normal;
			else
				WindowState = FormWindowState.Maximized;
		}

		private void btnMin_Click(object sender, System.EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}

		private void menu_DoubleClick(object sender, System.EventArgs e)
		{
			// Maximize the window.
			btnMax_Click(null, null);
		}

		private void menu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Get the mouse down point on the form.
			_mouseDown = true;
			// The point is in the coordinates of the picture box that raised the event; the box
			// moves with the form, so the grab offset stays fixed during a drag.
			_mouseDownPt = e.Location;
		}

		private void menu_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// As long as the mouse button is down, move according to the mouse movement...
			if ( _mouseDown )
			{
				// Example: pressed at (100,10), then the pointer moves to (105,12); the form
				// shifts 5 right and 2 down, which puts the pointer back at (100,10) relative to
				// the box.
				Left += e.X - _mouseDownPt.X;
				Top  += e.Y - _mouseDownPt.Y;
			}
		}

		private void menu_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_mouseDown = false;
		}

		protected virtual void form_Load(object sender, System.EventArgs e)
		{
			LoadState();
		}

		protected virtual void form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// A true result means keep the form open; only a false result saves state and tells
			// App that this FormType has closed.
			if ( !CheckForDirty() )
			{
				SaveState();
				App.CloseForm( FormType );
			}
			else
				e.Cancel = true;
		}

		protected virtual void form_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so the form sees these keys before the focused control. Focusing
			// the button first triggers command_Enter, which highlights its caption, and the click
			// handlers ignore their null arguments.
			if ( e.Alt )
			{
				// Trap hotkey commands.
				switch ( e.KeyCode )
				{
					case Keys.A:
						btnAdmin.Focus();
						btnAdmin_Click(null, null);
						e.Handled = true;
						break;

					case Keys.C:
						btnCycles.Focus();
						btnCycles_Click(null, null);
						e.Handled = true;
						break;

					case Keys.L:
						btnLogs.Focus();
						btnLogs_Click(null, null);
						e.Handled = true;
						break;
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();		// The close will catch the dirty settings so we can ask the user if the want to save them or not.
		}

		protected virtual bool CheckForDirty()
		{
			// Returns true to abort the close. Yes aborts only if Save fails, No discards the
			// changes, and Cancel aborts.
			bool status = false;

			if ( _dirty )
			{
				switch ( MsgBox.Show("Save Changes before closing?", "Settings Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) )
				{
					case DialogResult.Yes:
						status = !Save();
						break;

					case DialogResult.No:
						break;

					case DialogResult.Cancel:
						status = true;
						break;
				}
			}

			return status;
		}

		protected virtual bool Save()
		{
			// The base version only clears the flag and reports success; overrides should return
			// false when saving fails so that closing is cancelled.
			_dirty = false;

			return true;
		}

		/// <summary>
		/// Gives the pressed look. The Glass fill is restored on MouseUp and also on MouseLeave, so
		/// a shape never stays sunken after the pointer is dragged off it.
		/// </summary>
		private void command_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((Hanna.Controls.Shape)sender).FillStyle = Hanna.Controls.Shape.FillStyles.Sunken;
		}

		private void command_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((Hanna.Controls.Shape)sender).FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
		}

		private void command_MouseLeave(object sender, System.EventArgs e)
		{
			((Hanna.Controls.Shape)sender).FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
		}

		/// <summary>
		/// Matches sender to each button by reference, so the caption highlight follows keyboard
		/// focus; command_Leave sets it back to white.
		/// </summary>
		private void command_Enter(object sender, System.EventArgs e)
		{
			// Hightlight the text.
			if ( sender.Equals ( btnAdmin ) )		textAdmin.BackColor  = Color.Lime;
			if ( sender.Equals ( btnCycles ) )		textCycles.BackColor = Color.Lime;
			if ( sender.Equals ( btnLogs ) )		textLogs.BackColor   = Color.Lime;
		}

		private void command_Leave(object sender, System.EventArgs e)
		{
			// Unhightlight the text
			if ( sender.Equals ( btnAdmin ) )		textAdmin.BackColor = Color.White;
			if ( sender.Equals ( btnCycles ) )		textCycles.BackColor = Color.White;
			if ( sender.Equals ( btnLogs ) )		textLogs.BackColor = Color.White;
		}

		private void btnLogs_Click(object sender, System.EventArgs e)
		{
			App.OpenForm ( Enums.Forms.Logs );
		}

		private void btnCycles_Click(object sender, System.EventArgs e)
		{
			App.OpenForm ( Enums.Forms.Cycles );
		}

		private void btnAdmin_Click(object sender, System.EventArgs e)
		{
			App.OpenForm ( Enums.Forms.Admin );
		}

		// Save
		protected virtual void SaveState()
		{
			// In the Normal state all bounds are saved. In the Maximized state only WindowState is
			// written, so the last normal bounds remain for a later restore. In the Minimized
			// state nothing is written.
			if ( WindowState == FormWindowState.Normal )
			{
				// Save current location and size.
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Left"] = Left.ToString();
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Top"] = Top.ToString();
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Height"] = Height.ToString();
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Width"] = Width.ToString();
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "WindowState"] = WindowState.ToString();
			}
			else
				if ( WindowState == FormWindowState.Maximized )
				TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "WindowState"] = WindowState.ToString();
		}

		// Load
		protected virtual void LoadState()
		{
			string strVal = string.Empty;

			// Empty settings leave the designer values unchanged. Convert.ToInt32 throws on
			// non-numeric text, and Enum.Parse throws on an unknown state name.
			strVal = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Left"];
			if ( !strVal.Equals(string.Empty) )
				Left = Convert.ToInt32(strVal);

			strVal = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Width"];
			if ( !strVal.Equals(string.Empty) )
				Width = Convert.ToInt32(strVal);

			strVal = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Top"];
			if ( !strVal.Equals(string.Empty) )
				Top = Convert.ToInt32(strVal);

			strVal = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "Height"];
			if ( !strVal.Equals(string.Empty) )
				Height = Convert.ToInt32(strVal);

			// The state is applied last, so the bounds above become the normal bounds before any
			// maximize takes effect.
			strVal = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Apps, Name, "WindowState"];
			if ( !strVal.Equals(string.Empty) )
				WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), strVal);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBase));
			this.imgMenuBackLeft = new System.Windows.Forms.PictureBox();
			this.imgMenuBackRight = new System.Windows.Forms.PictureBox();
			this.imgMenuBackStretch = new System.Windows.Forms.PictureBox();
			this.textshapeLogUnderline = new Hanna.Controls.TextShape();
			this.textShape2 = new Hanna.Controls.TextShape();
			this.textShape1 = new Hanna.Controls.TextShape();
			this.textAdmin = new Hanna.Controls.TextShape();
			this.btnAdmin = new Hanna.Controls.RoundedRectangle();
			this.textCycles = new Hanna.Controls.TextShape();
			this.btnCycles = new Hanna.Controls.RoundedRectangle();
			this.textLogs = new Hanna.Controls.TextShape();
			this.btnLogs = new Hanna.Controls.RoundedRectangle();
			this.btnClose = new Hanna.Controls.IconButton();
			this.btnMax = new Hanna.Controls.IconButton();
			this.btnMin = new Hanna.Controls.IconButton();
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackStretch)).BeginInit();
			this.SuspendLayout();
			// 
			// imgMenuBackLeft
			// 
			this.imgMenuBackLeft.Image = global::Lanvito.Reporting.Properties.Resources.Bar_Left;
			this.imgMenuBackLeft.Location = new System.Drawing.Point(0, 0);
			this.imgMenuBackLeft.Name = "imgMenuBackLeft";
			this.imgMenuBackLeft.Size = new System.Drawing.Size(217, 72);
			this.imgMenuBackLeft.TabIndex = 0;
			this.imgMenuBackLeft.TabStop = false;
			this.imgMenuBackLeft.DoubleClick += new System.EventHandler(this.menu_DoubleClick);
			this.imgMenuBackLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.imgMenuBackLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.menu_MouseMove);
			this.imgMenuBackLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// imgMenuBackRight
			// 
			this.imgMenuBackRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imgMenuBackRight.Image = global::Lanvito.Reporting.Properties.Resources.Bar_Right;
			this.imgMenuBackRight.Location = new System.Drawing.Point(191, 0);
			this.imgMenuBackRight.Name = "imgMenuBackRight";
			this.imgMenuBackRight.Size = new System.Drawing.Size(444, 72);
			this.imgMenuBackRight.TabIndex = 1;
			this.imgMenuBackRight.TabStop = false;
			this.imgMenuBackRight.DoubleClick += new System.EventHandler(this.menu_DoubleClick);
			this.imgMenuBackRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.imgMenuBackRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.menu_MouseMove);
			this.imgMenuBackRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// imgMenuBackStretch
			// 
			this.imgMenuBackStretch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.imgMenuBackStretch.Image = global::Lanvito.Reporting.Properties.Resources.Bar_Stretch;
			this.imgMenuBackStretch.Location = new System.Drawing.Point(0, 0);
			this.imgMenuBackStretch.Name = "imgMenuBackStretch";
			this.imgMenuBackStretch.Size = new System.Drawing.Size(635, 72);
			this.imgMenuBackStretch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgMenuBackStretch.TabIndex = 2;
			this.imgMenuBackStretch.TabStop = false;
			this.imgMenuBackStretch.DoubleClick += new System.EventHandler(this.menu_DoubleClick);
			this.imgMenuBackStretch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menu_MouseDown);
			this.imgMenuBackStretch.MouseMove += new System.Windows.Forms.MouseEventHandler(this.menu_MouseMove);
			this.imgMenuBackStretch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menu_MouseUp);
			// 
			// textshapeLogUnderline
			// 
			this.textshapeLogUnderline.BackColor = System.Drawing.Color.White;
			this.textshapeLogUnderline.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textshapeLogUnderline.BorderColorDark = System.Drawing.Color.Black;
			this.textshapeLogUnderline.BorderColorLight = System.Drawing.Color.White;
			this.textshapeLogUnderline.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textshapeLogUnderline.BorderWidth = 1;
			this.textshapeLogUnderline.Caption = "_";
			this.textshapeLogUnderline.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textshapeLogUnderline.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textshapeLogUnderline.Location = new System.Drawing.Point(137, 45);
			this.textshapeLogUnderline.Name = "textshapeLogUnderline";
			this.textshapeLogUnderline.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textshapeLogUnderline.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textshapeLogUnderline.Size = new System.Drawing.Size(14, 23);
			this.textshapeLogUnderline.TabIndex = 16;
			this.textshapeLogUnderline.TabStop = false;
			// 
			// textShape2
			// 
			this.textShape2.BackColor = System.Drawing.Color.White;
			this.textShape2.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textShape2.BorderColorDark = System.Drawing.Color.Black;
			this.textShape2.BorderColorLight = System.Drawing.Color.White;
			this.textShape2.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textShape2.BorderWidth = 1;
			this.textShape2.Caption = "_";
			this.textShape2.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textShape2.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textShape2.Location = new System.Drawing.Point(15, 44);
			this.textShape2.Name = "textShape2";
			this.textShape2.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textShape2.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textShape2.Size = new System.Drawing.Size(16, 23);
			this.textShape2.TabIndex = 15;
			this.textShape2.TabStop = false;
			// 
			// textShape1
			// 
			this.textShape1.BackColor = System.Drawing.Color.White;
			this.textShape1.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textShape1.BorderColorDark = System.Drawing.Color.Black;
			this.textShape1.BorderColorLight = System.Drawing.Color.White;
			this.textShape1.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textShape1.BorderWidth = 1;
			this.textShape1.Caption = "_";
			this.textShape1.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textShape1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textShape1.Location = new System.Drawing.Point(74, 45);
			this.textShape1.Name = "textShape1";
			this.textShape1.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textShape1.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textShape1.Size = new System.Drawing.Size(19, 23);
			this.textShape1.TabIndex = 14;
			this.textShape1.TabStop = false;
			// 
			// textAdmin
			// 
			this.textAdmin.BackColor = System.Drawing.Color.White;
			this.textAdmin.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textAdmin.BorderColorDark = System.Drawing.Color.Black;
			this.textAdmin.BorderColorLight = System.Drawing.Color.White;
			this.textAdmin.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textAdmin.BorderWidth = 1;
			this.textAdmin.Caption = "Admin";
			this.textAdmin.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textAdmin.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textAdmin.Location = new System.Drawing.Point(74, 44);
			this.textAdmin.Name = "textAdmin";
			this.textAdmin.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textAdmin.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textAdmin.Size = new System.Drawing.Size(53, 24);
			this.textAdmin.TabIndex = 13;
			this.textAdmin.TabStop = false;
			// 
			// btnAdmin
			// 
			this.btnAdmin.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.btnAdmin.BackColorLight = System.Drawing.Color.LightSeaGreen;
			this.btnAdmin.BorderColorDark = System.Drawing.Color.Black;
			this.btnAdmin.BorderColorLight = System.Drawing.Color.White;
			this.btnAdmin.BorderStyle = Hanna.Controls.Shape.BorderStyles.Highlighted;
			this.btnAdmin.BorderWidth = 1;
			this.btnAdmin.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnAdmin.Location = new System.Drawing.Point(71, 18);
			this.btnAdmin.Name = "btnAdmin";
			this.btnAdmin.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.btnAdmin.RoundingCornerRadius = 18;
			this.btnAdmin.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.btnAdmin.Size = new System.Drawing.Size(53, 26);
			this.btnAdmin.TabIndex = 3;
			this.btnAdmin.Enter += new System.EventHandler(this.command_Enter);
			this.btnAdmin.Click += new System.EventHandler(this.btnAdmin_Click);
			this.btnAdmin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.command_MouseDown);
			this.btnAdmin.Leave += new System.EventHandler(this.command_Leave);
			this.btnAdmin.MouseLeave += new System.EventHandler(this.command_MouseLeave);
			this.btnAdmin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.command_MouseUp);
			// 
			// textCycles
			// 
			this.textCycles.BackColor = System.Drawing.Color.White;
			this.textCycles.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textCycles.BorderColorDark = System.Drawing.Color.Black;
			this.textCycles.BorderColorLight = System.Drawing.Color.White;
			this.textCycles.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textCycles.BorderWidth = 1;
			this.textCycles.Caption = "Cycles";
			this.textCycles.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textCycles.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textCycles.Location = new System.Drawing.Point(15, 44);
			this.textCycles.Name = "textCycles";
			this.textCycles.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textCycles.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textCycles.Size = new System.Drawing.Size(53, 24);
			this.textCycles.TabIndex = 11;
			this.textCycles.TabStop = false;
			// 
			// btnCycles
			// 
			this.btnCycles.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.btnCycles.BackColorLight = System.Drawing.Color.LightSeaGreen;
			this.btnCycles.BorderColorDark = System.Drawing.Color.Black;
			this.btnCycles.BorderColorLight = System.Drawing.Color.White;
			this.btnCycles.BorderStyle = Hanna.Controls.Shape.BorderStyles.Highlighted;
			this.btnCycles.BorderWidth = 1;
			this.btnCycles.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnCycles.Location = new System.Drawing.Point(12, 18);
			this.btnCycles.Name = "btnCycles";
			this.btnCycles.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.btnCycles.RoundingCornerRadius = 18;
			this.btnCycles.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.btnCycles.Size = new System.Drawing.Size(53, 26);
			this.btnCycles.TabIndex = 2;
			this.btnCycles.Enter += new System.EventHandler(this.command_Enter);
			this.btnCycles.Click += new System.EventHandler(this.btnCycles_Click);
			this.btnCycles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.command_MouseDown);
			this.btnCycles.Leave += new System.EventHandler(this.command_Leave);
			this.btnCycles.MouseLeave += new System.EventHandler(this.command_MouseLeave);
			this.btnCycles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.command_MouseUp);
			// 
			// textLogs
			// 
			this.textLogs.BackColor = System.Drawing.Color.White;
			this.textLogs.BackColorLight = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.textLogs.BorderColorDark = System.Drawing.Color.Black;
			this.textLogs.BorderColorLight = System.Drawing.Color.White;
			this.textLogs.BorderStyle = Hanna.Controls.Shape.BorderStyles.Raised;
			this.textLogs.BorderWidth = 1;
			this.textLogs.Caption = "Logs";
			this.textLogs.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.textLogs.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textLogs.Location = new System.Drawing.Point(137, 44);
			this.textLogs.Name = "textLogs";
			this.textLogs.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.textLogs.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.textLogs.Size = new System.Drawing.Size(42, 24);
			this.textLogs.TabIndex = 9;
			this.textLogs.TabStop = false;
			// 
			// btnLogs
			// 
			this.btnLogs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
			this.btnLogs.BackColorLight = System.Drawing.Color.LightSeaGreen;
			this.btnLogs.BorderColorDark = System.Drawing.Color.Black;
			this.btnLogs.BorderColorLight = System.Drawing.Color.White;
			this.btnLogs.BorderStyle = Hanna.Controls.Shape.BorderStyles.Highlighted;
			this.btnLogs.BorderWidth = 1;
			this.btnLogs.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnLogs.Location = new System.Drawing.Point(130, 18);
			this.btnLogs.Name = "btnLogs";
			this.btnLogs.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Rectangle;
			this.btnLogs.RoundingCornerRadius = 18;
			this.btnLogs.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.btnLogs.Size = new System.Drawing.Size(53, 26);
			this.btnLogs.TabIndex = 1;
			this.btnLogs.Enter += new System.EventHandler(this.command_Enter);
			this.btnLogs.Click += new System.EventHandler(this.btnLogs_Click);
			this.btnLogs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.command_MouseDown);
			this.btnLogs.Leave += new System.EventHandler(this.command_Leave);
			this.btnLogs.MouseLeave += new System.EventHandler(this.command_MouseLeave);
			this.btnLogs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.command_MouseUp);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.BackColor = System.Drawing.Color.Navy;
			this.btnClose.BackColorLight = System.Drawing.Color.LightSteelBlue;
			this.btnClose.BorderColorDark = System.Drawing.Color.Black;
			this.btnClose.BorderColorLight = System.Drawing.Color.White;
			this.btnClose.BorderStyle = Hanna.Controls.Shape.BorderStyles.Flat;
			this.btnClose.BorderWidth = 1;
			this.btnClose.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnClose.Location = new System.Drawing.Point(590, 18);
			this.btnClose.Name = "btnClose";
			this.btnClose.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Ellipse;
			this.btnClose.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.btnClose.Size = new System.Drawing.Size(33, 33);
			this.btnClose.TabIndex = 5;
			this.btnClose.TabStop = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnMax
			// 
			this.btnMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMax.BackColor = System.Drawing.Color.Navy;
			this.btnMax.BackColorLight = System.Drawing.Color.LightSteelBlue;
			this.btnMax.BorderColorDark = System.Drawing.Color.Black;
			this.btnMax.BorderColorLight = System.Drawing.Color.White;
			this.btnMax.BorderStyle = Hanna.Controls.Shape.BorderStyles.Flat;
			this.btnMax.BorderWidth = 1;
			this.btnMax.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnMax.Location = new System.Drawing.Point(551, 18);
			this.btnMax.Name = "btnMax";
			this.btnMax.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Ellipse;
			this.btnMax.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.btnMax.Size = new System.Drawing.Size(33, 33);
			this.btnMax.TabIndex = 4;
			this.btnMax.TabStop = false;
			this.btnMax.Load += new System.EventHandler(this.btnMax_Load);
			this.btnMax.Click += new System.EventHandler(this.btnMax_Click);
			// 
			// btnMin
			// 
			this.btnMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMin.BackColor = System.Drawing.Color.Navy;
			this.btnMin.BackColorLight = System.Drawing.Color.LightSteelBlue;
			this.btnMin.BorderColorDark = System.Drawing.Color.Black;
			this.btnMin.BorderColorLight = System.Drawing.Color.White;
			this.btnMin.BorderStyle = Hanna.Controls.Shape.BorderStyles.Flat;
			this.btnMin.BorderWidth = 1;
			this.btnMin.FillStyle = Hanna.Controls.Shape.FillStyles.Glass;
			this.btnMin.Location = new System.Drawing.Point(512, 18);
			this.btnMin.Name = "btnMin";
			this.btnMin.PrimitiveShape = Hanna.Controls.Shape.PrimitiveShapes.Ellipse;
			this.btnMin.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.btnMin.Size = new System.Drawing.Size(33, 33);
			this.btnMin.TabIndex = 3;
			this.btnMin.TabStop = false;
			this.btnMin.Load += new System.EventHandler(this.btnMin_Load);
			this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
			// 
			// frmBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(635, 492);
			this.ControlBox = false;
			this.Controls.Add(this.textshapeLogUnderline);
			this.Controls.Add(this.textShape2);
			this.Controls.Add(this.textShape1);
			this.Controls.Add(this.textAdmin);
			this.Controls.Add(this.btnAdmin);
			this.Controls.Add(this.textCycles);
			this.Controls.Add(this.btnCycles);
			this.Controls.Add(this.textLogs);
			this.Controls.Add(this.btnLogs);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnMax);
			this.Controls.Add(this.btnMin);
			this.Controls.Add(this.imgMenuBackRight);
			this.Controls.Add(this.imgMenuBackLeft);
			this.Controls.Add(this.imgMenuBackStretch);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(643, 300);
			this.Name = "frmBase";
			this.Resize += new System.EventHandler(this.frmBase_Resize);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_FormClosing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.form_KeyUp);
			this.Load += new System.EventHandler(this.form_Load);
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgMenuBackStretch)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
