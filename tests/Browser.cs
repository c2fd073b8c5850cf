using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Welririx.User;

namespace Welririx.Cashiering.Tests
{
	/// <summary>
	/// Drives the site served by ./test (CASHIERING_URL) as a browser does: GET, form POST with the
	/// page's fields and the pressed button, the session cookie.
	/// </summary>
	public class Browser
	{
		private static readonly string s_Site = Environment.GetEnvironmentVariable("CASHIERING_URL") ?? "http://127.0.0.1:8080";
		private readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

		public Uri Url { get; private set; }
		public string Html { get; private set; }

		/// <summary>
		/// The user of the served site's database, to read what a job stored.
		/// </summary>
		public static WelririxUser SiteUser
		{
			get { return new WelririxUser("test", "", Environment.GetEnvironmentVariable("WELRIRIX_DATABASE")); }
		}

		public Browser Get(string path)
		{
			return Load(m_Client.GetAsync(s_Site + "/" + path).Result);
		}

		/// <summary>
		/// Posts the form with button pressed; fields are name, value pairs, a null value unchecks.
		/// </summary>
		public Browser Post(string button, params string[] fields)
		{
			Dictionary<string, string> form = Fields();
			for (int i = 0; i < fields.Length; i += 2)
			{
				if (fields[i + 1] == null)
					form.Remove(fields[i]);
				else
					form[fields[i]] = fields[i + 1];
			}
			string[] pressed = button.Split('=');
			form[pressed[0]] = pressed.Length > 1 ? pressed[1] : "x";
			string action = HttpUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Load(m_Client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
		}

		private Browser Load(HttpResponseMessage response)
		{
			Url = response.RequestMessage.RequestUri;
			Html = response.Content.ReadAsStringAsync().Result;
			return this;
		}

		private static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		/// <summary>
		/// What the form would post: text and hidden inputs, checked boxes, chosen options, text areas (less
		/// the one newline a browser drops after the tag).
		/// </summary>
		public Dictionary<string, string> Fields()
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
			{
				string type = Attribute(m.Value, "type");
				if (type == "text" || type == "hidden")
					fields[Attribute(m.Value, "name")] = Attribute(m.Value, "value") ?? "";
				else if (type == "checkbox" && m.Value.Contains("checked=\"checked\""))
					fields[Attribute(m.Value, "name")] = "on";
			}
			foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				string[] options = Options(m.Groups[1].Value);
				Match selected = Regex.Match(m.Groups[2].Value, "selected=\"selected\" value=\"([^\"]*)\"");
				fields[m.Groups[1].Value] = selected.Success ? selected.Groups[1].Value : options.FirstOrDefault();
			}
			foreach (Match m in Regex.Matches(Html, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
				fields[m.Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "^\r?\n", ""));
			return fields;
		}

		public string Value(string name)
		{
			string value;
			return Fields().TryGetValue(name, out value) ? value : null;
		}

		public string[] Options(string select)
		{
			Match list = Regex.Match(Html, "<select name=\"" + Regex.Escape(select) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
			return Regex.Matches(list.Groups[1].Value, "value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		/// <summary>
		/// The grid's rows, each its cells after the select button.
		/// </summary>
		public List<string[]> Rows()
		{
			return Regex.Matches(Html, "<tr[^>]*><td><button.*?</tr>").Cast<Match>()
				.Select(row => Regex.Matches(row.Value, "<td>([^<]*)</td>").Cast<Match>().Select(c => HttpUtility.HtmlDecode(c.Groups[1].Value)).ToArray())
				.ToList();
		}

		public List<string> Column(int index)
		{
			return Rows().Select(r => r[index]).ToList();
		}

		public string Title
		{
			get { return Regex.Match(Html, "<h1>(.*?)</h1>").Groups[1].Value; }
		}

		public string Messages
		{
			get { return string.Join(" | ", Regex.Matches(Html, "<div class=\"message\">(.*?)</div>").Cast<Match>().Select(m => m.Groups[1].Value)); }
		}
	}
}
