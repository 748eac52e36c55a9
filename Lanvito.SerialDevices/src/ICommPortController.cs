/*
 * Contract for objects that hold a comm device and a log to write to.
 */
using Lanvito.Comm;
using Lanvito.Common.Logging;

namespace Lanvito.SerialDevices
{
    public interface ICommPortController 
    {
        ICommDevice CommPort
        {
            get;
            set;
        }

        Log Log
        {
            get;
            set;
        }
    }
}
