using System;
using System.Windows.Forms;
using System.IO.Ports;

using Sax.Communications.Community;

namespace Lanvito.Comm
{
  /// <summary>
  /// The supported communications device types.
  /// </summary>
  public enum SupportedCommDevices
  {
    /// <summary>
    /// The hardware comm port.
    /// </summary>
    CommPort,

    /// <summary>
    /// The comm port software emulator.
    /// </summary>
    CommPortSoftwareSimulation
  }

  /// <summary>
  /// A delegate called when the underlying comm driver received or sent some data.
  /// </summary>
  /// <param name="sender">The comm device sending the event.</param>
  /// <param name="e">The event parameters.</param>
  public delegate void DataArrivedEventHandler(object sender, DataArrivedEventArgs e);

  /// <summary>
  /// A delegate called when the comm driver reports and error.
  /// </summary>
  /// <param name="sender">The comm device sending the event.</param>
  /// <param name="e">The event parameters.</param>
  public delegate void CommErrorEventHandler(object sender, CommErrorEventArgs e);

  /// <summary>
  /// A delegate called when a setting changes for the comm port.
  /// </summary>
  /// <param name="sender">The comm device sending the event.</param>
  /// <param name="e">The event parameters.</param>
  public delegate void SettingsChangedEventHandler(object sender, SettingsChangedEventArgs e);

  /// <summary>
  /// Events relating to the comm port being created.
  /// </summary>
  public enum CommEvent
  {
    /// <summary>
    /// An input break detected by driver.
    /// </summary>
    Break = 0,

    /// <summary>
    /// A framing error detected by driver.
    /// </summary>
    Frame = 1,

    /// <summary>
    /// An I/O error detected by driver.
    /// </summary>
    IOE = 2,

    /// <summary>
    /// A mode change detected by driver.
    /// </summary>
    Mode = 3,

    /// <summary>
    /// A buffer overrun detected by driver.
    /// </summary>
    Overrun = 4,

    /// <summary>
    /// Receive buffer overflow from comm socket.
    /// </summary>
    RxOver = 5,

    /// <summary>
    /// A parity error detected by driver.
    /// </summary>
    RxParity = 6,

    /// <summary>
    /// A transmit buffer is full.
    /// </summary>
    TxFull = 7,

    /// <summary>
    /// A timeout waiting for data.
    /// </summary>
    Timeout = 8,

    /// <summary>
    /// An unrecognized event was given.
    /// </summary>
    Unknown = 9
  };

  /// <summary>
  /// Base comm class return value.
  /// All communications that use the clComm base library should
  /// return this as an interface that can be passed around to others.
  /// </summary>
  public interface ICommDevice : IDisposable
  {
    /// <summary>
    /// True if comm opened, false otherwise.
    /// </summary>
    bool IsOpen {get;}

    /// <summary>
    /// The device this class represents.
    /// </summary>
    SupportedCommDevices Device
    {
      // Device has only a getter, so a caller cannot turn a hardware port into the simulator, or
      // the reverse, through this interface. Switching between them means working with a different
      // ICommDevice instance.
      get;
    }

    /// <summary>
    /// The current settings for this comm port.
    /// </summary>
    Lanvito.Common.Settings.CommPortSettings Settings
    {
      // The full namespace is written out because this file does not import
      // Lanvito.Common.Settings. Callers can read the current settings here without knowing
      // whether the device is hardware or simulated.
      get;
      // The setter is part of the contract, so every device, hardware or simulated, must accept
      // new settings through this property. The contract does not say whether assigning here
      // raises SettingsChanged; subscribers should not rely on that event firing for changes made
      // through this setter.
      set;
    }

    /// <summary>
    /// The port used to open this communications device that is currently configured.
    /// </summary>
    Lanvito.Common.Enums.CommPorts Port
    {
      // The full namespace is written out because this file does not import Lanvito.Common.Enums.
      get;
      // The port is kept apart from Settings, so a caller can change which port is used without
      // replacing the whole settings object. Because this is the port used to open the device, set
      // it before calling OpenCommPort.
      set;
    }

    /// <summary>
    /// Called to open an existing comm port.
    /// </summary>
    void OpenCommPort();

    /// <summary>
    /// Called to close an opened comm port.
    /// </summary>
    void CloseCommPort();

    /// <summary>
    /// Called to write a byte out the interface.
    /// </summary>
    /// <param name="Value">The byte to write.</param>
    void WriteByte(byte Value);

    /// <summary>
    /// Called to write a string out the interface.
    /// </summary>
    /// <param name="Value">The string to write.</param>
    void WriteString(string Value);

    /// <summary>
    /// Called to display a dialog that configures the comm port.
    /// </summary>
    /// <returns>The result of the configuration dialog.</returns>
    DialogResult ShowControlDialog();

    /// <summary>
    /// Triggered when the comm driver received some data.
    /// </summary>
    event DataArrivedEventHandler DataArrived;

    /// <summary>
    /// Triggered when the comm driver encounters an unknown event.
    /// </summary>
    event CommErrorEventHandler CommError;

    /// <summary>
    /// Triggered when the comm driver has changed a setting in real time.
    /// </summary>
    event SettingsChangedEventHandler SettingsChanged;
  }
}
