// Stand-in for the Welririx page glue: a view's page attached to the top applet, its posted values,
// bindings, events, messages and commands, and its controls kept in the session between visits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control whose value is kept for the next visit of the same view.
	/// </summary>
	internal interface IViewControl
	{
		/// <summary>
		/// Attaches each page to the session's top applet and moves values both ways between its
		/// controls and that applet. OnInit restores IViewControl state from the applet's Snapshot
		/// by ClientID. On a postback, OnLoad stores the posted values in ControlValues, writes
		/// them through Bind paths resolved by reflection in ControlBinder, and passes a posted
		/// __Answer to the session's PendingAnswer. RaiseAppletEvent invokes an applet method by
		/// name and shows its Result or error. OnPreRender either picks a redirect or fills bound
		/// controls, runs queued commands and replays ControlSets. Render saves the Snapshot, then
		/// renders or redirects.
		/// </summary>
		object SaveView();
		void RestoreView(object state);
	}

	/// <summary>
	/// Resolves Bind paths "CompId.Prop[.Prop]" against an applet's CompList.
	/// </summary>
	internal static class ControlBinder
	{
		public static object Walk(object target, string[] parts, int first, int last)
		{
			for (int i = first; i < last && target != null; i++)
			{
				PropertyInfo oProperty = target.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				target = oProperty != null ? oProperty.GetValue(target, null) : null;
			}
			return target;
		}

		public static bool Resolve(VisualApplet applet, string bind, out object target, out PropertyInfo property)
		{
			string[] parts = (bind ?? "").Split('.');
			target = parts.Length > 1 ? Walk(applet.CompList.GetByID(parts[0]), parts, 1, parts.Length - 1) : null;
			property = target != null ? target.GetType().GetProperty(parts[parts.Length - 1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) : null;
			return property != null;
		}

		public static string Attr(Control control, string name)
		{
			return control is IAttributeAccessor ? ((IAttributeAccessor)control).GetAttribute(name) : null;
		}

		/// <summary>
		/// Calls the applet method named by the control's Event attribute.
		/// </summary>
		public static void Raise(Control control)
		{
			Page oPage = control.Page as Page;
			if (Attr(control, "Event") != null && oPage != null)
				oPage.RaiseAppletEvent(Attr(control, "Event"));
		}

		public static string Format(object value)
		{
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToString("yyyy-MM-dd");
			return Converter.CastToString(value);
		}

		public static void Write(VisualApplet applet, string bind, string text)
		{
			object oTarget;
			PropertyInfo oProperty;
			DateTime dtValue;
			if (!Resolve(applet, bind, out oTarget, out oProperty) || !oProperty.CanWrite)
				return;
			if (oProperty.PropertyType == typeof(int))
				oProperty.SetValue(oTarget, Converter.CastToInt(text), null);
			else if (oProperty.PropertyType == typeof(bool))
				oProperty.SetValue(oTarget, text == "true", null);
			else if (oProperty.PropertyType == typeof(DateTime) && text.Trim().Length == 0)
				oProperty.SetValue(oTarget, DateTime.MinValue, null);
			else if (oProperty.PropertyType == typeof(DateTime) && DateTime.TryParse(text, out dtValue))
				oProperty.SetValue(oTarget, dtValue, null);
			else if (oProperty.PropertyType == typeof(string))
				oProperty.SetValue(oTarget, text, null);
		}
	}

	public abstract class Command
	{
		internal abstract void Execute(Page page);
	}

	public class CmdSetDropDownBoxSelectedValue : Command
	{
		private readonly string m_sId;
		private readonly string m_sValue;

		public CmdSetDropDownBoxSelectedValue(string id, string value)
		{
			m_sId = id;
			m_sValue = value;
		}

		internal override void Execute(Page page)
		{
			page.Applet.SetControlValue(m_sId, m_sValue);
		}
	}

	public class CmdUpdateRecordSuccess : Command
	{
		internal override void Execute(Page page)
		{
			page.Applet.OpenMessageBox("Record updated.");
		}
	}

	public static class CmdShowMessageBox
	{
		public enum MessageBoxType
		{
			OK,
			YesNo
		}

		public enum MessageBoxButton
		{
			OK,
			Yes,
			No
		}
	}

	/// <summary>
	/// A view's page. Attached to the top applet on load: a postback puts the posted values into
	/// the applet's ControlValues and bound components, then raises the control's Event.
	/// </summary>
	public class Page : System.Web.UI.Page, IRequiresSessionState
	{
		private readonly ArrayList m_Commands = new ArrayList();
		private string m_sRedirect;

		public string HeaderTitle { get; set; }
		internal VisualApplet Applet { get; private set; }

		public Result AddCommand(Command command)
		{
			m_Commands.Add(command);
			return Result.Success;
		}

		internal IEnumerable<Control> AllControls()
		{
			Stack<Control> stack = new Stack<Control>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				Control oControl = stack.Pop();
				yield return oControl;
				for (int i = oControl.Controls.Count - 1; i >= 0; i--)
					stack.Push(oControl.Controls[i]);
			}
		}

		internal void ApplyValue(Control control, string value)
		{
			if (control is System.Web.UI.WebControls.CheckBox)
				((System.Web.UI.WebControls.CheckBox)control).Checked = string.Compare(value, "true", true) == 0;
			else if (control is DropDownBox)
				((DropDownBox)control).Select(value);
			else if (control is ITextControl)
				((ITextControl)control).Text = value;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Applet = AppletSession.Current.Top;
			if (Applet != null)
				foreach (Control oControl in AllControls())
					if (oControl is IViewControl && Applet.Snapshot.ContainsKey(oControl.ClientID))
						((IViewControl)oControl).RestoreView(Applet.Snapshot[oControl.ClientID]);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (Applet == null)
				return;
			Applet.Page = this;
			if (!IsPostBack)
			{
				if (Applet.IsNewView)
				{
					Applet.IsNewView = false;
					Applet.Session.Show(Applet.InitialLoad());
				}
				return;
			}
			foreach (Control oControl in AllControls())
			{
				string sValue = null;
				if (oControl is Grid)
				{
					Grid oGrid = (Grid)oControl;
					if (Request.Form[oGrid.UniqueID] != null)
						oGrid.State.Select(Converter.CastToInt(Request.Form[oGrid.UniqueID]));
					Applet.VContext.ControlValues[oGrid.ClientID] = oGrid.State;
				}
				else if (oControl is System.Web.UI.WebControls.CheckBox)
					sValue = ((System.Web.UI.WebControls.CheckBox)oControl).Checked ? "true" : "false";
				else if (oControl is DropDownBox)
					sValue = ((DropDownBox)oControl).SelectedValue;
				else if (oControl is EditBox)
					sValue = ((EditBox)oControl).Text;
				if (sValue != null)
				{
					Applet.VContext.ControlValues[oControl.ClientID] = sValue;
					ControlBinder.Write(Applet, ControlBinder.Attr(oControl, "Bind"), sValue);
				}
			}
			string sAnswer = Request.Form["__Answer"];
			EventDelegate oAnswer = Applet.Session.PendingAnswer;
			if (sAnswer != null && oAnswer != null)
			{
				Applet.Session.PendingAnswer = null;
				Applet.Session.Show(oAnswer(sAnswer));
			}
		}

		/// <summary>
		/// Calls the attached applet's public method of that name; parameters get defaults, a params
		/// parameter gets values.
		/// </summary>
		internal void RaiseAppletEvent(string method, params object[] values)
		{
			MethodInfo oMethod = Applet == null ? null : Applet.GetType().GetMethods().FirstOrDefault(m => m.Name == method);
			if (oMethod == null)
				return;
			object[] args = oMethod.GetParameters().Select(p => p.IsDefined(typeof(ParamArrayAttribute), false)
				? (values.Length > 0 ? values : Array.CreateInstance(p.ParameterType.GetElementType(), 0))
				: p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
			try
			{
				Applet.Session.Show(oMethod.Invoke(Applet, args) as Result ?? Result.Success);
			}
			catch (TargetInvocationException ex)
			{
				Applet.OpenErrorBox(ex.InnerException);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			AppletSession oSession = AppletSession.Current;
			VisualApplet oTop = oSession.Top;
			if (oTop == null || oTop.ViewUrl == null)
				m_sRedirect = VisualApplet.ApplicationPath + "/Applet.axd";
			else if (oTop != Applet || oTop.IsNewView)
				m_sRedirect = oTop.ViewUrl;
			if (m_sRedirect != null)
				return;
			// Bound controls show their component's value unless the applet set them since the last render.
			foreach (Control oControl in AllControls())
			{
				object oTarget;
				PropertyInfo oProperty;
				if (!Applet.ControlSets.ContainsKey(oControl.ID ?? "") && !Applet.ControlSets.ContainsKey(oControl.ClientID)
					&& ControlBinder.Resolve(Applet, ControlBinder.Attr(oControl, "Bind"), out oTarget, out oProperty))
					ApplyValue(oControl, ControlBinder.Format(oProperty.GetValue(oTarget, null)));
			}
			foreach (Command oCommand in m_Commands)
				oCommand.Execute(this);
			// Each set again, in order: a DropDownBox keeps the last value it holds.
			Hashtable oSets = Applet.ControlSets;
			Applet.ControlSets = new Hashtable();
			foreach (DictionaryEntry de in oSets)
				foreach (string sValue in (ArrayList)de.Value)
					Applet.SetControlValue((string)de.Key, sValue);
			Applet.ControlSets.Clear();
			HeaderTitle = HeaderTitle ?? Applet.ViewTitle;
			if (Header != null)
				Header.Title = HeaderTitle;
			if (Form == null)
				return;
			Form.Controls.AddAt(0, new LiteralControl("<h1>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h1>" + oSession.TakeMessagesHtml()));
			// The applet checks Required boxes (ValidatePageControls); the browser must not hold the form back.
			Form.Attributes["novalidate"] = "novalidate";
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Applet != null && !Applet.IsNewView && Applet.Session.Applets.Contains(Applet))
			{
				Applet.Snapshot.Clear();
				foreach (Control oControl in AllControls())
					if (oControl is IViewControl)
						Applet.Snapshot[oControl.ClientID] = ((IViewControl)oControl).SaveView();
			}
			if (m_sRedirect != null)
				Response.Redirect(m_sRedirect, false);
			else
				base.Render(writer);
		}

		protected override void OnUnload(EventArgs e)
		{
			if (Applet != null && Applet.Page == this)
				Applet.Page = null;
			base.OnUnload(e);
		}
	}

	public class InfoViewerPage : Page
	{
	}
}
