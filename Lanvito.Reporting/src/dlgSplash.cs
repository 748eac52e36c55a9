using System.Drawing;
using System.Windows.Forms;

namespace Lanvito.Reporting
{
	/// <summary>
	/// Shown while the app loads.
	/// </summary>
	public class dlgSplash : Form
	{
		private Label lblTitle = new Label();
		private Label lblLoading = new Label();

		public dlgSplash()
		{
			// Without a border the form has no title bar and cannot be moved or closed by the
			// user.
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			// It stays out of the taskbar while loading.
			this.ShowInTaskbar = false;
			this.BackColor = Color.Navy;
			this.ClientSize = new Size(360, 140);
			this.lblTitle.Text = "Lanvito Reporting";
			this.lblTitle.Font = new Font("Tahoma", 18F, FontStyle.Bold);
			this.lblTitle.ForeColor = Color.White;
			this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
			this.lblTitle.SetBounds(0, 30, 360, 40);
			this.lblLoading.Text = "Loading...";
			this.lblLoading.Font = new Font("Tahoma", 9.75F);
			this.lblLoading.ForeColor = Color.LightSteelBlue;
			this.lblLoading.TextAlign = ContentAlignment.MiddleCenter;
			this.lblLoading.SetBounds(0, 85, 360, 24);
			this.Controls.AddRange(new Control[] { this.lblTitle, this.lblLoading });
		}
	}
}
