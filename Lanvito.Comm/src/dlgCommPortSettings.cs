using System;
using System.Windows.Forms;

using Lanvito.Common.Enums;
using Lanvito.Common.Settings;

namespace Lanvito.Comm
{
	/// <summary>
	/// Edits a comm device's port and line settings; OK applies them and raises SettingsChanged.
	/// </summary>
	public class dlgCommPortSettings : Form
	{
		private ComboBox cboPort = new ComboBox();
		private TextBox txtSettings = new TextBox();
		private Button cmdOK = new Button();
		private Button cmdCancel = new Button();

		public dlgCommPortSettings()
		{
			this.Text = "Comm Port Settings";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ClientSize = new System.Drawing.Size(260, 100);
			this.cboPort.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboPort.SetBounds(10, 10, 110, 21);
			foreach (CommPorts port in Enum.GetValues(typeof(CommPorts))) this.cboPort.Items.Add(port);
			this.txtSettings.SetBounds(130, 10, 120, 21);
			this.cmdOK.Text = "OK";
			this.cmdOK.DialogResult = DialogResult.OK;
			this.cmdOK.SetBounds(90, 60, 75, 23);
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.SetBounds(175, 60, 75, 23);
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.Controls.AddRange(new Control[] { this.cboPort, this.txtSettings, this.cmdOK, this.cmdCancel });
		}

		internal static DialogResult Show(ICommDevice Device, SettingsChangedEventHandler SettingsChanged)
		{
			using (dlgCommPortSettings dlg = new dlgCommPortSettings())
			{
				dlg.cboPort.SelectedItem = Device.Port;
				dlg.txtSettings.Text = Device.Settings.ToString();
				DialogResult result = dlg.ShowDialog();
				if (result == DialogResult.OK)
				{
					Device.Port = (CommPorts)dlg.cboPort.SelectedItem;
					Device.Settings = new CommPortSettings().FromString(dlg.txtSettings.Text);
					if (SettingsChanged != null) SettingsChanged(Device, new SettingsChangedEventArgs(Device.Settings));
				}
				return result;
			}
		}
	}
}
