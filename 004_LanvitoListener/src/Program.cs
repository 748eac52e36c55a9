using System.ServiceProcess;

namespace Lanvito.Listener
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // ServiceBase.Run blocks until the service stops. The Service Control Manager must
            // start this executable.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new ListenerService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
