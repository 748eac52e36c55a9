using System;
using System.Drawing;
using System.Windows.Forms;
using Lanvito.Data.Queries;

namespace Lanvito.Reporting {
	/// <summary>
	/// Administration, opened through the admin password: it changes that password and archives
	/// the records older than a chosen date.
	/// </summary>
	public class frmAdmin : frmBase {
		#region Fields
		private GroupBox grpPassword;
		private Label lblCurrent;
		private Label lblNew;
		private Label lblConfirm;
		private TextBox txtCurrent;
		private TextBox txtNew;
		private TextBox txtConfirm;
		private Button btnChangePassword;
		private Label lblPasswordStatus;
		private GroupBox grpArchive;
		private Label lblArchiveDate;
		private DateTimePicker dateArchive;
		private Button btnArchive;
		private Label lblArchiveStatus;
		#endregion

		#region Constructors
		public frmAdmin() {
			InitializeComponent();

			// Marks this form's own navigation button as current and disables it.
			btnAdmin.BackColor = Color.Black;
			btnAdmin.BackColorLight = Color.Green;
			btnAdmin.Enabled = false;
			textAdmin.Enabled = false;
		}

		/// <summary>
		/// All three boxes share the column at x 140, just right of the 125-wide captions that
		/// start at 12.
		/// </summary>
		private static TextBox PasswordBox(int Top) {
			TextBox box = new TextBox();
			box.UseSystemPasswordChar = true;
			box.SetBounds(140, Top, 150, 22);
			return box;
		}

		private static Label Caption(string Text, int Left, int Top, int Width) {
			Label label = new Label();
			label.Text = Text;
			label.SetBounds(Left, Top, Width, 20);
			return label;
		}

		private void InitializeComponent() {
			this.grpPassword = new GroupBox();
			this.lblCurrent = Caption("Current password:", 12, 28, 125);
			this.lblNew = Caption("New password:", 12, 58, 125);
			this.lblConfirm = Caption("Confirm password:", 12, 88, 125);
			this.txtCurrent = PasswordBox(26);
			this.txtNew = PasswordBox(56);
			this.txtConfirm = PasswordBox(86);
			this.btnChangePassword = new Button();
			this.lblPasswordStatus = Caption(string.Empty, 12, 122, 560);
			this.grpArchive = new GroupBox();
			this.lblArchiveDate = Caption("Archive records older than:", 12, 28, 180);
			this.dateArchive = new DateTimePicker();
			this.btnArchive = new Button();
			this.lblArchiveStatus = Caption(string.Empty, 12, 62, 560);
			this.SuspendLayout();
			this.grpPassword.Text = "Admin password";
			this.grpPassword.SetBounds(12, 84, this.ClientSize.Width - 24, 156);
			this.grpPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.btnChangePassword.Text = "&Change";
			this.btnChangePassword.SetBounds(310, 85, 90, 25);
			this.btnChangePassword.Click += new EventHandler(this.btnChangePassword_Click);
			this.grpPassword.Controls.AddRange(new Control[] { this.lblCurrent, this.lblNew, this.lblConfirm, this.txtCurrent, this.txtNew, this.txtConfirm, this.btnChangePassword, this.lblPasswordStatus });
			this.grpArchive.Text = "Archive";
			this.grpArchive.SetBounds(12, 252, this.ClientSize.Width - 24, 100);
			this.grpArchive.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dateArchive.Format = DateTimePickerFormat.Short;
			this.dateArchive.SetBounds(195, 26, 110, 22);
			this.dateArchive.Value = DateTime.Today.AddYears(-1);
			this.btnArchive.Text = "A&rchive";
			this.btnArchive.SetBounds(310, 25, 90, 25);
			this.btnArchive.Click += new EventHandler(this.btnArchive_Click);
			this.grpArchive.Controls.AddRange(new Control[] { this.lblArchiveDate, this.dateArchive, this.btnArchive, this.lblArchiveStatus });
			this.Controls.Add(this.grpPassword);
			this.Controls.Add(this.grpArchive);
			this.Name = "frmAdmin";
			this.Text = "Admin";
			this.ResumeLayout(false);
		}
		#endregion

		#region Overrides
		public override Enums.Forms FormType {
			get { return Enums.Forms.Admin; }
		}
		#endregion

		#region Event handlers
		private void btnChangePassword_Click(object sender, EventArgs e) {
			// The checks are run first to give the exact reason. Set repeats them but reports only
			// success or failure.
			switch (PasswordVerifier.ValidateChange(txtCurrent.Text, txtNew.Text, txtConfirm.Text)) {
				case PasswordVerifier.VerifyResult.Valid:
					// False here means the checks passed but the update reported no change, or
					// storing threw.
					if (PasswordVerifier.Set(txtCurrent.Text, txtNew.Text, txtConfirm.Text))
						lblPasswordStatus.Text = "The password is changed.";
					else
						lblPasswordStatus.Text = "The password could not be stored.";
					break;
				case PasswordVerifier.VerifyResult.Malformed:
					lblPasswordStatus.Text = "A password has 6 to 10 characters.";
					break;
				case PasswordVerifier.VerifyResult.InvalidConfirmation:
					lblPasswordStatus.Text = "The new password and its confirmation differ.";
					break;
				// This also covers a current password of the wrong length, because ValidateChange
				// reports that as Invalid.
				case PasswordVerifier.VerifyResult.Invalid:
					lblPasswordStatus.Text = "The current password is not correct.";
					break;
				default:
					lblPasswordStatus.Text = "The password could not be checked.";
					break;
			}
		}

		/// <summary>
		/// The link rows go first: they are found through the cycle reports that the next step
		/// moves.
		/// </summary>
		private void btnArchive_Click(object sender, EventArgs e) {
			try {
				// The time is dropped, so the cutoff is midnight at the start of the chosen day.
				DateTime date = dateArchive.Value.Date;
				int links = new ArchiveCycleReportLogRecords(date).Insert();
				int reports = new ArchiveCycleReports(date).Insert();
				int records = new ArchiveLogRecords(date).Insert();
				// The counts are listed in a different order from the one the steps ran in.
				lblArchiveStatus.Text = string.Format("Archived {0} cycle reports, {1} report links and {2} log records.", reports, links, records);
			} catch (Exception ex) {
				// If a later step throws, the counts from earlier steps are not shown.
				lblArchiveStatus.Text = "Archiving failed.";
				App.ShowError("Error encountered while archiving.", ex);
			}
		}
		#endregion
	}
}
