/*
 * Callback signature for record-received events, passing the raising device and its event
 * arguments.
 */
namespace Lanvito.SerialDevices
{
    public delegate void RecordReceivedEventHandler(ISerialDevice sender, RecordReceivedEventArgs e);
}
