using System.ServiceProcess;

using Lanvito.Common.Logging;
using Lanvito.SerialDevices;

namespace Lanvito.Listener
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Started with /simulate, the same helper runs in the foreground on the simulated
            // DSD201, with a message loop for its window.
            if (args.Length > 0 && args[0].ToLower() == "/simulate")
            {
                ILogProvider primaryLog = null, secondaryLog = null;
                SerialDeviceCollection devices = null;
                ListenerServiceHelper helper = new ListenerServiceHelper();
                helper.Simulate = true;
                helper.Start(ref primaryLog, ref secondaryLog, ref devices);
                System.Windows.Forms.Application.Run();
                helper.Stop(ref devices);
                return;
            }

            // ServiceBase.Run blocks until the service stops. The Service Control Manager must
            // start this executable.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new ListenerService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
