using System;
using System.Diagnostics;
using System.IO;
using Welririx.User;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Cashiering.Tests
{
	/// <summary>
	/// A fresh database from App_Data/Cashiering.sql, made the current user's, as the sample user of
	/// Web.config (granted Front Office and Cafeteria, not Warehouse).
	/// </summary>
	public static class Fresh
	{
		public static WelririxUser Database()
		{
			string sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/App_Data/Cashiering.sql");
			string db = Path.Combine(Path.GetTempPath(), "cashiering-test-" + Guid.NewGuid().ToString("N") + ".db");
			Process sqlite = Process.Start(new ProcessStartInfo("sqlite3", "\"" + db + "\"")
			{
				RedirectStandardInput = true,
				UseShellExecute = false
			});
			sqlite.StandardInput.Write(File.ReadAllText(sql));
			sqlite.StandardInput.Close();
			sqlite.WaitForExit();
			WelririxUser.Current = new WelririxUser("test", "Cashiering/Register Groups/Front Office;Cashiering/Register Groups/Cafeteria", db);
			return WelririxUser.Current;
		}
	}
}
