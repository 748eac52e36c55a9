using System;
using System.IO;
using Lanvito.Common;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Class to capture the incoming bytes from the serial device and write them
    /// to a file. The path to that file and the file can be configured. The captured
    /// bytes are also appended with 0x0d (CR) and 0x0A (LF). If the file is to be appended
    /// rather than overridden then the configuration should set that value
    /// </summary>
    internal class SerialDeviceCaptureFile
    {
        private string _folderName = String.Empty;
        private string _fileName = String.Empty;
        private bool _appendData = false;

        public SerialDeviceCaptureFile(string CaptureFileFolder, string CaptureFileName)
        {
            _fileName = CaptureFileName;
            _folderName = CaptureFileFolder;
            _appendData = false;
        }

        /// <summary>
        /// Captures the TX provided to a file
        /// </summary>
        /// <param name="TX">SerialDeviceTransmission object transmitted from a 
        /// SerialDevice class</param>
        public void Capture(SerialDeviceTransmission TX)
        {
            try
            {
                // Checked on every call, so an empty folder or file name is logged each time a
                // capture is attempted.
                if (_folderName.Equals(String.Empty) || _fileName.Equals(String.Empty))
                    throw new ArgumentException(
                        "Must provide Serial Device Capture file name and folder name");

                string fullPath = Utilities.PathSlash(_folderName) + _fileName;
                FileStream fObj = null;

                // 'Touch' the file
                if (_appendData)
                    fObj = new FileStream(fullPath, FileMode.Append);
                else
                    fObj = new FileStream(fullPath, FileMode.Create);

                // Each capture is written as the raw bytes followed by CR and LF, one line per
                // transmission.
                fObj.Write(TX.Data, 0, TX.Data.Length);

                // Append CR/LF
                fObj.WriteByte(0x0D);
                fObj.WriteByte(0x0A);

                fObj.Flush();
                fObj.Close();

                // Set only after a successful write, so a failed first capture truncates again on
                // the next call.
                _appendData = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so capture failures never interrupt the caller.
                ErrorHandler.GetInstance().LogException(
                    "SerialDeviceCaptureFile.Capture reports error: ", ex);
            }
        }
    }
}
