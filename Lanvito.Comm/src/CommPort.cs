using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Sax.Communications.Community;

using Lanvito.Common.Enums;
using Lanvito.Common.Settings;

namespace Lanvito.Comm
{
	/// <summary>
	/// The hardware comm port: a SerialPort on the name of Port with the line settings of
	/// Settings. What arrives is raised as DataArrived from a reading thread of its own.
	/// </summary>
	public class CommPort : ICommDevice
	{
		private SerialPort _port = null;
		private Thread _reader = null;
		private CommPortSettings _settings = new CommPortSettings();
		private CommPorts _portName = CommPorts.COM1;

		public event DataArrivedEventHandler DataArrived;
		public event CommErrorEventHandler CommError;
		public event SettingsChangedEventHandler SettingsChanged;

		public bool IsOpen
		{
			get { return _port != null && _port.IsOpen; }
		}

		public SupportedCommDevices Device
		{
			get { return SupportedCommDevices.CommPort; }
		}

		public CommPortSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public CommPorts Port
		{
			get { return _portName; }
			set { _portName = value; }
		}

		/// <summary>
		/// A port that cannot open is reported through CommError and stays closed.
		/// </summary>
		public void OpenCommPort()
		{
			CloseCommPort();
			try
			{
				SerialPort port = new SerialPort(_portName.ToString(), _settings.BaudRate, _settings.Parity, _settings.DataBits, _settings.StopBits);
				port.ReadTimeout = 200;
				port.Open();
				_port = port;
				_reader = new Thread(new ParameterizedThreadStart(Read));
				_reader.IsBackground = true;
				_reader.Start(port);
			}
			catch (Exception ex)
			{
				if (CommError != null) CommError(this, new CommErrorEventArgs("CommPort " + _portName + " failed to open: " + ex.Message));
			}
		}

		public void CloseCommPort()
		{
			SerialPort port = _port;
			_port = null;
			if (port != null) port.Close();
		}

		public void WriteByte(byte Value)
		{
			_port.Write(new byte[] { Value }, 0, 1);
		}

		public void WriteString(string Value)
		{
			byte[] data = Lanvito.Common.Utilities.StringToByteArray(Value);
			_port.Write(data, 0, data.Length);
		}

		public DialogResult ShowControlDialog()
		{
			return dlgCommPortSettings.Show(this, SettingsChanged);
		}

		public void Dispose()
		{
			CloseCommPort();
		}

		private void Read(object Port)
		{
			SerialPort port = (SerialPort)Port;
			byte[] buffer = new byte[4096];
			while (port == _port)
			{
				try
				{
					int count = port.Read(buffer, 0, buffer.Length);
					if (count > 0 && DataArrived != null)
					{
						byte[] data = new byte[count];
						Array.Copy(buffer, data, count);
						DataArrived(this, new DataArrivedEventArgs(data));
					}
				}
				catch (System.TimeoutException) { }
				catch (Exception ex)
				{
					if (port == _port && CommError != null) CommError(this, new CommErrorEventArgs("CommPort " + _portName + " read error: " + ex.Message));
					break;
				}
			}
		}
	}

	/// <summary>
	/// The comm port emulator: it opens without hardware, and what is written to it comes back as
	/// DataArrived, as over a loopback plug.
	/// </summary>
	public class CommPortSimulation : ICommDevice
	{
		private bool _open = false;
		private CommPortSettings _settings = new CommPortSettings();
		private CommPorts _portName = CommPorts.COM1;

		public event DataArrivedEventHandler DataArrived;
		public event CommErrorEventHandler CommError;
		public event SettingsChangedEventHandler SettingsChanged;

		public bool IsOpen
		{
			get { return _open; }
		}

		public SupportedCommDevices Device
		{
			get { return SupportedCommDevices.CommPortSoftwareSimulation; }
		}

		public CommPortSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public CommPorts Port
		{
			get { return _portName; }
			set { _portName = value; }
		}

		public void OpenCommPort()
		{
			_open = true;
		}

		public void CloseCommPort()
		{
			_open = false;
		}

		public void WriteByte(byte Value)
		{
			if (DataArrived != null) DataArrived(this, new DataArrivedEventArgs(new byte[] { Value }));
		}

		public void WriteString(string Value)
		{
			if (DataArrived != null) DataArrived(this, new DataArrivedEventArgs(Lanvito.Common.Utilities.StringToByteArray(Value)));
		}

		public DialogResult ShowControlDialog()
		{
			return dlgCommPortSettings.Show(this, SettingsChanged);
		}

		public void Dispose()
		{
			CloseCommPort();
		}
	}
}
