// Stand-in for the Welririx applet framework: applets (controllers) live on a stack in the ASP.NET
// session; the top one owns the page shown. Written from the module's calls.
using System;
using System.Collections;
using System.Configuration;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.User;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	using Welririx.UI.Web.Events;

	/// <summary>
	/// The applet's values by control ClientID (a grid's value is its GridState) and its user.
	/// </summary>
	public class AppletContext
	{
		public IDictionary ControlValues = new Hashtable();
		public WelririxUser CurrentUser;
	}

	/// <summary>
	/// The applet's components by id.
	/// </summary>
	public class CompList
	{
		private readonly Hashtable m_Items = new Hashtable();
		private readonly VisualApplet m_Applet;

		public CompList(VisualApplet applet)
		{
			m_Applet = applet;
		}

		public void Add(object component, string id)
		{
			m_Items[id] = component;
		}

		public void Add(string typeName, string id)
		{
			Add(m_Applet.NewComponent(typeName), id);
		}

		public object GetByID(string id)
		{
			return m_Items[id];
		}

		public void Clear()
		{
			m_Items.Clear();
		}
	}

	/// <summary>
	/// A message to show on the next page; with an answer delegate it is a Yes/No question.
	/// </summary>
	public class Message
	{
		public string Text;
		public EventDelegate Answer;
	}

	/// <summary>
	/// The applets of one browser session, the messages to show and the value the last applet
	/// closed at the top returned.
	/// </summary>
	public class AppletSession
	{
		public readonly ArrayList Applets = new ArrayList();
		public readonly ArrayList Messages = new ArrayList();
		public object LastReturn;
		internal EventDelegate PendingAnswer;

		public static AppletSession Current
		{
			get
			{
				HttpSessionState oSession = HttpContext.Current.Session;
				if (oSession["Welririx.Applets"] == null)
					oSession["Welririx.Applets"] = new AppletSession();
				return (AppletSession)oSession["Welririx.Applets"];
			}
		}

		public VisualApplet Top
		{
			get { return Applets.Count > 0 ? (VisualApplet)Applets[Applets.Count - 1] : null; }
		}

		/// <summary>
		/// Empties the stack and starts the applet of that type with key, as Applet.axd does.
		/// </summary>
		public Result Start(string typeName, object key)
		{
			Applets.Clear();
			return Push(typeName, null, key);
		}

		internal Result Push(string typeName, EventDelegate onClose, object args)
		{
			VisualApplet oApplet = VisualApplet.CreateComponent(typeName, WelririxUser.Current) as VisualApplet;
			if (oApplet == null)
				return new Result(-1, ResultSeverity.Error, "No applet named " + typeName + ".");
			oApplet.Session = this;
			oApplet.OnClose = onClose;
			Result oResult = oApplet.SetDefaultValues();
			Applets.Add(oApplet);
			if (oResult.IsSuccess)
				oResult = args == null ? oApplet.InitView() : oApplet.InitView(args);
			return oResult;
		}

		internal Result Pop(VisualApplet applet, object[] values)
		{
			int nIndex = Applets.IndexOf(applet);
			if (nIndex < 0)
				return Result.Success;
			Applets.RemoveRange(nIndex, Applets.Count - nIndex);
			if (nIndex == 0)
			{
				LastReturn = values.Length > 0 ? values[0] : null;
				return Result.Success;
			}
			return applet.OnClose != null ? applet.OnClose(values) : Result.Success;
		}

		internal void Show(Result result)
		{
			if (!result.IsSuccess)
				Messages.Add(new Message { Text = result.Message });
		}

		internal string TakeMessagesHtml()
		{
			string sHtml = "";
			foreach (Message oMessage in Messages)
			{
				sHtml += "<div class=\"message\">" + HttpUtility.HtmlEncode(oMessage.Text);
				if (oMessage.Answer != null)
				{
					PendingAnswer = oMessage.Answer;
					sHtml += " <input type=\"submit\" name=\"__Answer\" value=\"Yes\"/> <input type=\"submit\" name=\"__Answer\" value=\"No\"/>";
				}
				sHtml += "</div>";
			}
			Messages.Clear();
			return sHtml;
		}
	}

	/// <summary>
	/// Applet.axd: ?name=type[&amp;key=k] starts an applet and sends the browser to its view; with no
	/// name it links the applets listed in Web.config and shows the last returned value.
	/// </summary>
	public class AppletHandler : IHttpHandler, IRequiresSessionState
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			AppletSession oSession = AppletSession.Current;
			string sName = context.Request["name"];
			string sBody = "";
			if (sName != null)
			{
				Result oResult = oSession.Start(sName, context.Request["key"]);
				VisualApplet oTop = oSession.Top;
				if (oResult.IsSuccess && oTop != null && oTop.ViewUrl != null)
				{
					context.Response.Redirect(oTop.ViewUrl, false);
					return;
				}
				oSession.Messages.Add(new Message { Text = oResult.Message.Length > 0 ? oResult.Message : sName + " opened no view." });
			}
			else
			{
				foreach (string sApplet in (ConfigurationManager.AppSettings["Welririx.Applets"] ?? "").Split(';'))
					sBody += string.Format("<li><a href=\"Applet.axd?name={0}\">{0}</a></li>", HttpUtility.HtmlEncode(sApplet));
				sBody = "<ul>" + sBody + "</ul>";
				if (oSession.LastReturn != null)
					sBody += "<p>Returned: <span id=\"returned\">" + HttpUtility.HtmlEncode(Converter.CastToString(oSession.LastReturn)) + "</span></p>";
			}
			context.Response.ContentType = "text/html";
			context.Response.Write("<html><head><title>Applets</title></head><body><h1>Applets</h1>"
				+ oSession.TakeMessagesHtml() + sBody + "</body></html>");
		}
	}

	/// <summary>
	/// An applet with a view: its components, state values, control values and the page it owns.
	/// </summary>
	public class VisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();
		// The values the applet set since the last render, by control id, in the order set.
		internal Hashtable ControlSets = new Hashtable();
		internal Hashtable Snapshot = new Hashtable();
		internal AppletSession Session = new AppletSession();
		internal EventDelegate OnClose;
		internal string ViewUrl;
		internal string ViewTitle;
		internal bool IsNewView;

		public VisualApplet()
		{
			CompList = new CompList(this);
			VContext = new AppletContext();
			VContext.CurrentUser = WelririxUser.Current;
		}

		public CompList CompList { get; private set; }
		public AppletContext VContext { get; private set; }
		public Welririx.UI.Web.Controls.Page Page { get; set; }

		public AppletContext Context
		{
			get { return VContext; }
		}

		public WelririxUser CurrentUser
		{
			get { return VContext.CurrentUser; }
		}

		public string PagePath
		{
			get { return ApplicationPath; }
		}

		internal static string ApplicationPath
		{
			get { return (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/'); }
		}

		#region State values
		public object GetStateValue(string key)
		{
			return m_State[key];
		}

		public void SaveStateValue(string key, object value)
		{
			m_State[key] = value;
		}

		public void ClearStateValue(string key)
		{
			m_State.Remove(key);
		}
		#endregion

		#region Components
		/// <summary>
		/// Makes the public type of that full name from the loaded assemblies, or from the assembly
		/// named by its namespace; null when there is none.
		/// </summary>
		public static object CreateComponent(string typeName, WelririxUser user)
		{
			Type oType = null;
			foreach (Assembly oAssembly in AppDomain.CurrentDomain.GetAssemblies())
				oType = oType ?? oAssembly.GetType(typeName, false);
			for (string sAssembly = typeName; oType == null && sAssembly.LastIndexOf('.') > 0; )
			{
				sAssembly = sAssembly.Substring(0, sAssembly.LastIndexOf('.'));
				oType = Type.GetType(typeName + ", " + sAssembly, false);
			}
			if (oType == null || !oType.IsPublic)
				return null;
			return oType.GetConstructor(new[] { typeof(WelririxUser) }) != null
				? Activator.CreateInstance(oType, user) : Activator.CreateInstance(oType);
		}

		public object NewComponent(string typeName)
		{
			return CreateComponent(typeName, CurrentUser);
		}

		public object NewComponent(string typeName, WelririxUser user)
		{
			return CreateComponent(typeName, user);
		}
		#endregion

		#region Life cycle
		protected internal virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public virtual Result InitView()
		{
			return Result.Success;
		}

		public virtual Result InitView(object key)
		{
			return InitView();
		}

		/// <summary>
		/// Runs on the first request of each view opened.
		/// </summary>
		protected internal virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected internal virtual void CleanUpStateSettings()
		{
		}

		public Result CleanUp()
		{
			CleanUpStateSettings();
			return Result.Success;
		}
		#endregion

		#region Views
		/// <summary>
		/// Opens url as this applet's view, afresh; the browser is sent there when the request ends.
		/// </summary>
		public Result SetViewPage(string url)
		{
			ViewUrl = url;
			IsNewView = true;
			VContext.ControlValues.Clear();
			ControlSets.Clear();
			Snapshot.Clear();
			return Result.Success;
		}

		public Result OpenWindow(string url, int width, int height)
		{
			return SetViewPage(url);
		}

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			ViewTitle = title;
			return SetViewPage(url);
		}

		public Result CallChildApplet(string typeName, EventDelegate onClose, object args)
		{
			return Session.Push(typeName, onClose, args);
		}

		public Result CloseView()
		{
			return Session.Pop(this, new object[0]);
		}

		public Result CloseModalView(bool ok, object value)
		{
			return Session.Pop(this, ok ? new[] { value } : new object[0]);
		}
		#endregion

		#region Messages
		public Result OpenMessageBox(string text)
		{
			Session.Messages.Add(new Message { Text = text });
			return Result.Success;
		}

		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, EventDelegate onAnswer, CmdShowMessageBox.MessageBoxButton defaultButton)
		{
			Session.Messages.Add(new Message { Text = text, Answer = type == CmdShowMessageBox.MessageBoxType.YesNo ? onAnswer : null });
			return Result.Success;
		}

		public void OpenErrorBox(Exception e)
		{
			OpenMessageBox(e.Message);
		}
		#endregion

		#region Controls
		/// <summary>
		/// The attached page's control with that ID or ClientID, at any depth; null without a page.
		/// </summary>
		public Control FindControl(string id)
		{
			if (Page != null)
				foreach (Control oControl in Page.AllControls())
					if (oControl.ID == id || oControl.ClientID == id)
						return oControl;
			return null;
		}

		public string GetDecoratedName(string name)
		{
			return name;
		}

		/// <summary>
		/// Sets the control's value now when the view is the page, else when the view next renders.
		/// </summary>
		public Result SetControlValue(string id, string value)
		{
			Control oControl = FindControl(id);
			if (!ControlSets.ContainsKey(id))
				ControlSets[id] = new ArrayList();
			((ArrayList)ControlSets[id]).Add(value);
			VContext.ControlValues[oControl != null ? oControl.ClientID : id] = value;
			if (oControl != null)
				Page.ApplyValue(oControl, value);
			return Result.Success;
		}

		public Result SetControlAttribute(string id, string attribute, bool value)
		{
			if (string.Compare(attribute, "checked", true) == 0)
				return SetControlValue(id, value ? "true" : "false");
			return Result.Success;
		}

		public object GetControlValue(string id)
		{
			return VContext.ControlValues[id] ?? "";
		}

		public object GetControlValueContaining(string part)
		{
			foreach (DictionaryEntry de in VContext.ControlValues)
				if (de.Key.ToString().IndexOf(part) >= 0)
					return de.Value;
			return "";
		}

		/// <summary>
		/// False, with a message naming the box, when a Required EditBox is empty or a box bound to
		/// a date does not parse.
		/// </summary>
		public bool ValidatePageControls()
		{
			if (Page == null)
				return true;
			foreach (Control oControl in Page.AllControls())
			{
				EditBox oBox = oControl as EditBox;
				if (oBox == null)
					continue;
				string sName = ControlBinder.Attr(oBox, "Label") ?? oBox.ID;
				if (ControlBinder.Attr(oBox, "Required") == "true" && oBox.Text.Trim().Length == 0)
				{
					OpenMessageBox(sName + " is required.");
					return false;
				}
				object oTarget;
				PropertyInfo oProperty;
				DateTime dtValue;
				if (oBox.Text.Trim().Length > 0 && ControlBinder.Resolve(this, ControlBinder.Attr(oBox, "Bind"), out oTarget, out oProperty)
					&& oProperty.PropertyType == typeof(DateTime) && !DateTime.TryParse(oBox.Text, out dtValue))
				{
					OpenMessageBox(sName + " is not a valid date.");
					return false;
				}
			}
			return true;
		}
		#endregion
	}

	/// <summary>
	/// An applet that shows one record of a component and moves to the next or previous by key.
	/// </summary>
	public class InfoViewerApplet : VisualApplet
	{
		protected virtual string PageUrl
		{
			get { return PagePath; }
		}

		public Result InitInfoViewer(object key, string compId)
		{
			SaveStateValue("InfoViewer.CompId", compId);
			return Result.Success;
		}

		private Result Move(bool next)
		{
			object oComp = CompList.GetByID((string)GetStateValue("InfoViewer.CompId") ?? "");
			if (oComp == null)
				return Result.NoDataFound;
			Type oType = oComp.GetType();
			PropertyInfo oKey = oType.GetProperty(oType.Name + "Key");
			int nKey = CurrentUser.GetProvider().AdjacentKey(oType.Name.ToUpper(), Converter.CastToInt(oKey.GetValue(oComp, null)), next);
			if (nKey == 0)
				return Result.NoDataFound;
			oKey.SetValue(oComp, nKey, null);
			return (Result)oType.GetMethod("LoadByKey", Type.EmptyTypes).Invoke(oComp, null);
		}

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			return Move(true);
		}

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			return Move(false);
		}

		public virtual Result DefaultUpdateRule()
		{
			return Result.Success;
		}

		public virtual Result DefaultSelectRule()
		{
			return Result.Success;
		}

		public virtual Result DefaultSearchRule()
		{
			return Result.Success;
		}

		public virtual Result DefaultClearRule()
		{
			return Result.Success;
		}
	}
}
