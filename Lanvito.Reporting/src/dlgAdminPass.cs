using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanvito.Reporting
{
	/// <summary>
	/// Asks for the admin password. Its result is OK only for a valid password; otherwise it says
	/// why, so that the user can try again or cancel.
	/// </summary>
	public class dlgAdminPass : Form
	{
		private Label lblPrompt = new Label();
		private TextBox txtPassword = new TextBox();
		private Label lblStatus = new Label();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public dlgAdminPass()
		{
			this.Text = "Administrator";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new Size(300, 130);
			this.lblPrompt.Text = "Admin password:";
			this.lblPrompt.SetBounds(12, 14, 276, 18);
			this.txtPassword.UseSystemPasswordChar = true;
			this.txtPassword.SetBounds(12, 36, 276, 22);
			this.lblStatus.ForeColor = Color.Red;
			this.lblStatus.SetBounds(12, 64, 276, 18);
			// OK has no DialogResult, so a wrong password leaves the dialog open for another try.
			this.btnOK.Text = "OK";
			this.btnOK.SetBounds(132, 92, 75, 26);
			this.btnOK.Click += new EventHandler(btnOK_Click);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.SetBounds(213, 92, 75, 26);
			// Enter runs the same check as clicking OK, and Escape cancels.
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.Controls.AddRange(new Control[] { this.lblPrompt, this.txtPassword, this.lblStatus, this.btnOK, this.btnCancel });
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Verify does not throw. InvalidConfirmation and Exception both fall to the default
			// message.
			switch (PasswordVerifier.Verify(txtPassword.Text))
			{
				case PasswordVerifier.VerifyResult.Valid:
					this.DialogResult = DialogResult.OK;
					Close();
					return;
				case PasswordVerifier.VerifyResult.Malformed:
					lblStatus.Text = "A password has 6 to 10 characters.";
					break;
				case PasswordVerifier.VerifyResult.Invalid:
					lblStatus.Text = "The password is not correct.";
					break;
				default:
					lblStatus.Text = "The password could not be checked.";
					break;
			}
			// The text is selected so the next attempt replaces it rather than appending to it.
			txtPassword.SelectAll();
			txtPassword.Focus();
		}
	}
}
