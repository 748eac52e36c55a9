/*
 * Wraps received bytes and changed port settings as event data, and builds an ICommDevice from a
 * SupportedCommDevices value, either a real port or a software simulation, logging any
 * construction failure before throwing it again.
 */
using System;
using System.Windows.Forms;
using Sax.Communications.Community;

using Lanvito.Common;
using Lanvito.Common.Settings;

namespace Lanvito.Comm {
	//events
	public class DataArrivedEventArgs :EventArgs{
		private  byte[] mData;
		public DataArrivedEventArgs(byte[] Data){
			// Keeps the caller's array reference rather than a copy, so later writes to that array
			// show through Data.
			mData =   Data;
		}
		public  byte[] Data{
			get{return mData;}
			set{mData=value;}
		}
	}

	public class SettingsChangedEventArgs : EventArgs{
		private  CommPortSettings mSettings;
		public SettingsChangedEventArgs(CommPortSettings Settings){
			mSettings =   Settings;
		}
		public  CommPortSettings Settings{
			get{return mSettings;}
			set{mSettings=value;}
		}
	}

	public class CommDevices{
		public CommDevices(){}
		public static ICommDevice CommDevice(SupportedCommDevices Device){
			ICommDevice device=null;
			try{
				// Any other enum value matches no case and leaves device null, so the caller gets
				// null instead of an exception.
				switch(Device){
					case SupportedCommDevices.CommPort  :
						device  =  new CommPort();
						break;
                    case SupportedCommDevices.CommPortSoftwareSimulation:
						device=new CommPortSimulation();
						break;
				}
				return device;
			}
			catch(Exception exp){
				ErrorHandler.GetInstance().LogException("CommDevices.CommDevice", exp);
				throw exp;
			}
		}
	}
}
