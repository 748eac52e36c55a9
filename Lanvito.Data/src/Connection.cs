/*
 * Hands out one shared connection per process, built and opened on the first GetInstance call from
 * the Database section's DataSource setting. Later calls return the same object, and its Open
 * closes a broken connection before reopening it.
 */
using System.Data;
using System.Data.OleDb;
using Lanvito.Common;
using System.Data.AccessClient;

namespace Lanvito.Data
{
	public class Connection : AccessConnection
	{
		private static Connection _instance = null;
		private static readonly object _lock = new object();

		private Connection()
		{
			base.ConnectionString = TextSettings.GetInstance()[Lanvito.Common.Enums.SettingTypes.Database, "DataSource"];
			base.Open();
		}

		public static Connection GetInstance()
		{
			lock (_lock)
				if(_instance == null)
					_instance = new Connection();
			
			return _instance;
		}

		// Override Microsoft's implementation to close broken connections before reopening them
		public override void Open()
		{
			if (this.State == ConnectionState.Broken)
			{
				this.Close();
			}
			base.Open();
		}
	}
}
