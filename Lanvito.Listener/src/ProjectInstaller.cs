/*
 * Lets installation tools register the listener as a Windows service. The service runs under the
 * LocalSystem account and starts automatically, and its service name matches the one that
 * ListenerService sets.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Lanvito.Listener
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components = null;
        private ServiceProcessInstaller ListenerProcessInstaller;
        private ServiceInstaller ListenerInstaller;

        public ProjectInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        // Required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.ListenerProcessInstaller = new ServiceProcessInstaller();
            this.ListenerInstaller = new ServiceInstaller();

            // ListenerProcessInstaller
            this.ListenerProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.ListenerProcessInstaller.Password = null;
            this.ListenerProcessInstaller.Username = null;

            // ListenerInstaller
            this.ListenerInstaller.Description = "Responds to Lanvito Device communications and stores them in the Lanvito.Reporting database";
            this.ListenerInstaller.DisplayName = "Lanvito.Listener";
            this.ListenerInstaller.ServiceName = "Lanvito.Listener";
            this.ListenerInstaller.StartType = ServiceStartMode.Automatic;
            this.Installers.AddRange(new Installer[] { this.ListenerProcessInstaller, this.ListenerInstaller });
        }
        #endregion
    }
}
