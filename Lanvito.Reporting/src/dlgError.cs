using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Lanvito.Reporting
{
	/// <summary>
	/// Tells of an error: its message, and its details below.
	/// </summary>
	public class dlgError : Form
	{
		private Label lblMessage = new Label();
		private TextBox txtDetails = new TextBox();
		private Button btnOK = new Button();

		public dlgError()
		{
			this.Text = "Lanvito Reporting Error";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new Size(480, 280);
			this.lblMessage.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
			this.lblMessage.SetBounds(12, 12, 456, 40);
			this.txtDetails.Multiline = true;
			this.txtDetails.ReadOnly = true;
			this.txtDetails.ScrollBars = ScrollBars.Both;
			this.txtDetails.SetBounds(12, 56, 456, 176);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.SetBounds(393, 242, 75, 26);
			this.AcceptButton = this.btnOK;
			this.Controls.AddRange(new Control[] { this.lblMessage, this.txtDetails, this.btnOK });
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set { lblMessage.Text = value; }
		}

		public string Details
		{
			get { return txtDetails.Text; }
			set { txtDetails.Text = value; }
		}
	}

	/// <summary>
	/// The app's message box.
	/// </summary>
	public class MsgBox
	{
		public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			return MessageBox.Show(Text, Caption, Buttons, Icon);
		}
	}

	/// <summary>
	/// Previews its Document.
	/// </summary>
	public class dlgPrintPreview : PrintPreviewDialog
	{
		public dlgPrintPreview()
		{
			this.Text = "Lanvito Reporting Print Preview";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(800, 600);
		}

		/// <summary>
		/// The preview leaves its own print controller on the Document; a standard one is given
		/// back, so that the document prints, and previews, again.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			this.Document.PrintController = new StandardPrintController();
			base.OnFormClosed(e);
		}
	}
}
