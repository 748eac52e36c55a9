/*
 * Factory that turns a SupportedSerialDevices value into a new ISerialDevice; LoadDevices calls it
 * once per configured port.
 */
using System;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Static class to emit ISerialDevice implementations based 
    /// upon the device parameter provided
    /// </summary>
    public class SerialDevices
    {
        public static ISerialDevice SerialDevice(SupportedSerialDevices Device)
        {
            ISerialDevice device = null;

            try
            {
                // A value with no case falls through and null is returned; the simulation case
                // builds a device whose constructor shows its control dialog.
                switch (Device)
                {
                    case SupportedSerialDevices.DSD201:
                        device = new DSD201();
                        break;
                    case SupportedSerialDevices.DSD201SoftwareSimulation:
                        device = new DSD201Simulation();
                        break;
                }

                return device;
            }
            catch (Exception ex)
            {
                // A construction failure is logged, then thrown again to the caller.
                Lanvito.Common.ErrorHandler.GetInstance().
                    LogException("SerialDevices.SerialDevice", ex);
                throw ex;
            }
        }
    }
}
