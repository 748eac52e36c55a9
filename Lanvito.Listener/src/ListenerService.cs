using System.ComponentModel;
using System.ServiceProcess;

using Lanvito.Common;
using Lanvito.Common.Logging;
using Lanvito.SerialDevices;
using Lanvito.Parser;


namespace Lanvito.Listener
{
	/// <summary>
	/// Thin shell over ListenerServiceHelper. The log providers and device collection are held here
	/// and passed by ref so the helper can create them and later release them.
	/// </summary>
	public class ListenerService : ServiceBase
	{
		private IContainer components = null;
		private ILogProvider _primaryLog = null;
        private ILogProvider _secondaryLog = null;
		private SerialDeviceCollection _devices = null;
		private ListenerServiceHelper _helper = new ListenerServiceHelper();
		
		#region Construction
		public ListenerService()
		{
			// This call is required by the Windows.Forms Component Designer.
			InitializeComponent();
		}
		
		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.CanPauseAndContinue = true;
			this.CanShutdown = true;
			// 
			// ListenerService
			// 
			this.ServiceName = "Lanvito.Listener";
		}	
		#endregion
		#endregion
		
		#region Service Methods
		protected override void OnStart(string[] args)
		{
		    // Logs are created only while these fields are null. Devices is always replaced.
		    _helper.Start(ref _primaryLog, ref _secondaryLog, ref _devices);
		}
		protected override void OnPause()
		{
			_helper.Pause();
			base.OnPause();
		}
		
		protected override void OnContinue()
		{
		    _helper.Continue();
			base.OnContinue();
		}
		
		protected override void OnStop()
		{
		    _helper.Stop(ref _devices);
			base.OnStop();
		}
		/// <summary>
		/// CanShutdown is set, so Windows calls this instead of OnStop when the machine shuts down.
		/// Both paths must release the devices.
		/// </summary>
		protected override void OnShutdown()
		{
		    _helper.Shutdown(ref _devices);
			base.OnShutdown();
		}
		#endregion
	}
}
