// Stand-in for the Welririx signed-in user: sign-in is not rebuilt; the user's id, granted access ids
// and database come from Web.config appSettings.
using System;
using System.Configuration;
using System.Web.Hosting;
using Welririx.Core.Data;

namespace Welririx.User
{
	public class WelririxUser
	{
		private static WelririxUser s_Current;
		private readonly string[] m_AccessIds;
		private readonly string m_sDatabase;

		public WelririxUser(string userId, string accessIds, string database)
		{
			UserID = userId;
			m_AccessIds = (accessIds ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			m_sDatabase = database;
		}

		public string UserID { get; private set; }

		/// <summary>
		/// The user of this application, read from appSettings; the WELRIRIX_DATABASE environment
		/// variable, when set, names another database file.
		/// </summary>
		public static WelririxUser Current
		{
			get
			{
				if (s_Current == null)
				{
					string sDatabase = Environment.GetEnvironmentVariable("WELRIRIX_DATABASE")
						?? ConfigurationManager.AppSettings["Welririx.Database"];
					if (sDatabase != null && sDatabase.StartsWith("~") && HostingEnvironment.IsHosted)
						sDatabase = HostingEnvironment.MapPath(sDatabase);
					s_Current = new WelririxUser(ConfigurationManager.AppSettings["Welririx.User.Id"],
						ConfigurationManager.AppSettings["Welririx.User.Access"], sDatabase);
				}
				return s_Current;
			}
			set { s_Current = value; }
		}

		public bool HasAccess(string accessId)
		{
			return Array.IndexOf(m_AccessIds, accessId) >= 0;
		}

		public DataProvider GetProvider()
		{
			return new DataProvider(m_sDatabase);
		}
	}
}
