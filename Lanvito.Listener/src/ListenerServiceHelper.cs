/*
 * Brings the listener up and down for both the Windows service and the foreground simulation run.
 * Start creates any missing log providers, points the shared Log and ErrorHandler at them, loads
 * and logs the text settings, loads the serial devices and then starts the CacheManager and
 * ParseDispatcher singletons. Pause and Continue only stop and restart those two singletons and
 * leave the devices open. Stop and Shutdown dispose the devices and stop both singletons. State
 * lives in the caller's ref variables and in process-wide singletons.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;

using Lanvito.Common;
using Lanvito.Common.Enums;
using Lanvito.Common.Logging;
using Lanvito.SerialDevices;
using Lanvito.Parser;

namespace Lanvito.Listener
{
	public class ListenerServiceHelper
	{
		/// <summary>
		/// True runs the software-simulated DSD201 on the simulated comm port.
		/// </summary>
		public bool Simulate = false;

		/// <summary>
		/// Log providers are set up before the try so that any failure inside it can still be
		/// reported through ErrorHandler. Such failures are logged and swallowed, so the service
		/// still starts, with Devices possibly null or partly loaded.
		/// </summary>
		public void Start(ref ILogProvider PrimaryLog, ref ILogProvider SecondaryLog, ref SerialDeviceCollection Devices)
		{
		    InitLogProviders(ref PrimaryLog, ref SecondaryLog);
		    Log.GetInstance().Provider = PrimaryLog; // Handles all of the logging from now on
            ErrorHandler.GetInstance().Initialize(PrimaryLog, SecondaryLog);
            Log.GetInstance().WriteLog("ListenerService reports Logs and ErrorHandler initialized", EventLogEntryType.Information);
			
			try
			{
		        TextSettings.GetInstance().Load("C:\\Program Files\\Lanvito", "Lanvito");
				LogSettingNamesAndValues();
				Devices = new SerialDeviceCollection(PrimaryLog);
				// Simulate selects the simulated DSD201 and, only in that case, the simulated comm
				// port. Otherwise CommDeviceType keeps the collection's own value.
				Devices.SerialDeviceType = Simulate ? SupportedSerialDevices.DSD201SoftwareSimulation : SupportedSerialDevices.DSD201;
				if (Simulate) Devices.CommDeviceType = Lanvito.Comm.SupportedCommDevices.CommPortSoftwareSimulation;
                int DevicesLoaded = Devices.LoadDevices();
				Log.GetInstance().WriteLog(String.Format("ListenerService reports {0} devices loaded", DevicesLoaded), EventLogEntryType.Information);
				// Both singletons start only after the devices have loaded. If loading throws,
				// neither of them is started.
				CacheManager.GetInstance().Start();
				ParseDispatcher.GetInstance().Start();
			}
			catch (Exception ex)
			{
				ErrorHandler.GetInstance().LogException("ListenerService.OnStart:", ex);
			}
			finally
			{
				// This always runs; the loaded settings stay readable after it, as TxQueue reads
				// its capture setting on the first record.
				TextSettings.GetInstance().Dispose();
			}
		}
		
		public void Continue()
		{
			try
			{
				Log.GetInstance().WriteLog(LogEntryType.Error, "ListenerService Continued", EventLogEntryType.Information);
				CacheManager.GetInstance().Start();
				ParseDispatcher.GetInstance().Start();
			}
			catch (Exception ex)
			{
				ErrorHandler.GetInstance().LogException("ListenerService.OnContinue error:", ex);
			}
		}
		
		public void Pause()
		{
			try
			{
				Log.GetInstance().WriteLog(LogEntryType.Error, "ListenerService Paused", EventLogEntryType.Information);
				CacheManager.GetInstance().Stop();
				ParseDispatcher.GetInstance().Stop();
			}
			catch (Exception ex)
			{
				ErrorHandler.GetInstance().LogException("ListenerService.OnPause error:", ex);
			}
		}
		
		public void Stop(ref SerialDeviceCollection Devices)
		{
			Log.GetInstance().WriteLog(LogEntryType.Error, "ListenerService Stopped", EventLogEntryType.Information);
			// Stop does the same teardown as Shutdown and differs only in the extra log message.
			Shutdown(ref Devices);
		}

		public void Shutdown(ref SerialDeviceCollection Devices)
		{
			Log.GetInstance().WriteLog(LogEntryType.Error, "ListenerService Shutting down", EventLogEntryType.Information);
			// Devices is still null here if Start failed before creating the collection.
			if (Devices != null)
			{
				Devices.Dispose();
			}
			CacheManager.GetInstance().Stop();
			ParseDispatcher.GetInstance().Stop();
		}		
		
        private void InitLogProviders(ref ILogProvider PrimaryLog, ref ILogProvider SecondaryLog)
        {
            // Providers that already exist are kept, so a repeated Start reuses the same logs.
            if (PrimaryLog == null)
            {
                PrimaryLog = new ApplicationLog();
                PrimaryLog.Initialize();
            }
            if (SecondaryLog == null)
            {
                // The path is built from the registry's application folder, a logs subfolder and
                // the application name with a .log extension.
                SecondaryLog = new TextLog(Utilities.PathSlash(Registry.GetInstance().ApplicationFolder) + Utilities.PathSlash("logs") +
                                           Utilities.GetAppName() + ".log");
                SecondaryLog.Initialize();
            }
        }
		
		private void LogSettingNamesAndValues()
		{
			string NamesAndValues = String.Empty;
			StringCollection Sections = TextSettings.GetInstance().GetSectionNames(SettingTypes.AppSettings);
			// Every AppSettings key in every section adds one "Setting name Value value" line, so
			// the whole loaded configuration appears in a single log entry.
			foreach (string Section in Sections)
			{
				NameValueCollection Settings = TextSettings.GetInstance().GetSettings(SettingTypes.AppSettings, Section);
				foreach (string Setting in Settings.AllKeys)
				{
					NamesAndValues += String.Format("Setting {0} Value {1}\r\n", Setting, Settings[Setting]);
				}
			}
			Log.GetInstance().WriteLog(LogEntryType.Error, "ListenerService Application Settings: \r\n" + NamesAndValues, EventLogEntryType.Information);
		}
	}
}
