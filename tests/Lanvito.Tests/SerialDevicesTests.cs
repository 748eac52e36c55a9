/*
 * Runs the serial device code against the shared TxQueue and TextSettings singletons. Bytes enter
 * either through a socat pseudo-terminal pair or through a software-simulated comm port, and a
 * DSD201 frames them into records. The tests check that each record arrives whole and in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using Lanvito.Comm;
using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using Lanvito.SerialDevices;
using Xunit;

namespace Lanvito.Tests
{
    public class SerialDevicesTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one; draining the
        /// shared queue keeps transmissions left over from an earlier test out of Take.
        /// </summary>
        public SerialDevicesTests()
        {
            Work.Enter();
            while (TxQueue.GetInstance().Count > 0) TxQueue.GetInstance().Dequeue();
        }

        /// <summary>
        /// Polls the queue for up to 100 rounds and sleeps 50 ms on each empty round, so it gives
        /// up after about 5 s of waiting and can return fewer than Count items; callers assert the
        /// count.
        /// </summary>
        private static List<SerialDeviceTransmission> Take(int Count)
        {
            List<SerialDeviceTransmission> taken = new List<SerialDeviceTransmission>();
            for (int i = 0; i < 100 && taken.Count < Count; i++)
            {
                if (TxQueue.GetInstance().Count > 0) taken.Add(TxQueue.GetInstance().Dequeue());
                else Thread.Sleep(50);
            }
            return taken;
        }

        [Fact]
        public void RecordsArriveOverThePtyAsTransmissions()
        {
            byte[] first = Records.Event(0x56, 1234, 352, 'A', "CYCLE START", 3, "05MAR141517");
            byte[] second = Records.Header(0xE8, 1234, 297, 'A', "OPERATOR", "1001");
            // socat links the COM1 pty to FEED in the work folder, so whatever Feed writes reaches
            // the port that the collection opens.
            Process socat = Work.Socat(Work.Folder);
            TextSettings.GetInstance()[SettingTypes.COM, "ActiveCommPorts"] = "COM1, COM2";
            TextSettings.GetInstance()[SettingTypes.COM, "COMSettings"] = "9600,N,8,1";
            SerialDeviceCollection devices = new SerialDeviceCollection(null);
            try
            {
                // COM2 does not exist: it is added, for the retry timer, but not counted.
                Assert.Equal(1, devices.LoadDevices());
                Assert.Equal(2, devices.Count);
                Assert.True(devices[0].CommPort.IsOpen);
                Assert.False(devices[1].CommPort.IsOpen);

                // Three bytes before the record and only its first 20 bytes, followed by a 300 ms
                // pause, check that the device skips what precedes a record and holds a partial
                // record until the rest arrives.
                Work.Feed(Work.Folder, new byte[] { 0x55, 0x00, 0x0D }.Concat(first.Take(20)).ToArray());
                Thread.Sleep(300);
                Work.Feed(Work.Folder, first.Skip(20).Concat(second).ToArray());

                List<SerialDeviceTransmission> taken = Take(2);
                Assert.Equal(2, taken.Count);
                // Both records come out byte for byte and in feed order, although the second one
                // shared a write with the tail of the first.
                Assert.Equal(first, taken[0].Data);
                Assert.Equal(second, taken[1].Data);
                Assert.Equal(SupportedSerialDevices.DSD201, taken[0].SourceDevice);

                // With RollCall/CommCaptureFile set, each transmission is captured, CR LF after it.
                byte[] capture = File.ReadAllBytes(Work.AppFolder + "Capture.txt");
                string captured = Utilities.ByteArrayToString(capture);
                Assert.Contains(Utilities.ByteArrayToString(first) + "\r\n" + Utilities.ByteArrayToString(second) + "\r\n", captured);
            }
            finally
            {
                // The devices are disposed before socat is killed.
                devices.Dispose();
                Work.Stop(socat);
            }
        }

        [Fact]
        public void DeviceOnTheSimulatedPortFramesWhatIsWritten()
        {
            byte[] record = Records.Event(0x12, 1234, 363, 'A', "LOW PRESSURE", 3, "05MAR142017");
            List<byte[]> received = new List<byte[]>();
            using (DSD201 device = new DSD201())
            {
                device.Log = Log.GetInstance();
                device.CommPort = CommDevices.CommDevice(SupportedCommDevices.CommPortSoftwareSimulation);
                device.RecordReceived += (s, e) => received.Add(e.Record);
                device.CommPort.OpenCommPort();
                Assert.True(device.CommPort.IsOpen);

                // Text before the record plus a 30-byte prefix raises no event; only the second
                // write, with the remaining bytes, completes exactly one record.
                device.CommPort.WriteString("noise" + Utilities.ByteArrayToString(record.Take(30).ToArray()));
                Assert.Empty(received);
                device.CommPort.WriteString(Utilities.ByteArrayToString(record.Skip(30).ToArray()));
                Assert.Equal(record, Assert.Single(received));

                device.CommPort.CloseCommPort();
                Assert.False(device.CommPort.IsOpen);
            }

            // The simulation stopped before it was ever started stays stopped.
            using (DSD201Simulation simulation = new DSD201Simulation()) simulation.StopTimer();
        }
    }
}
