/*
 * Lists the serial device kinds a transmission can name as its source.
 */
namespace Lanvito.SerialDevices
{
    public enum SupportedSerialDevices
    {
        DSD201 = 0,
        /// <summary>
        /// Implicitly valued 1.
        /// </summary>
        DSD201SoftwareSimulation,
    }
}
