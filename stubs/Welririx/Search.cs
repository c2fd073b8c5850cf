// Stand-in for the Welririx search applet and its search page, which hosts the applet's .ascx
// control above Search, Clear and Quit buttons. Written from the module's calls.
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	public class SearchApplet : VisualApplet
	{
		internal string ControlPath
		{
			get { return (string)GetStateValue("Search.ControlPath"); }
		}

		/// <summary>
		/// Opens the search page hosting the control at controlPath.
		/// </summary>
		public Result InitView(bool modal, string controlPath)
		{
			SaveStateValue("Search.ControlPath", controlPath);
			return SetViewPage(PagePath + "/Search.axd");
		}

		/// <summary>
		/// Fills the control's grid from its table: a STARTSWITH op for each non-empty EditBox whose
		/// Bind is a common ID, plus ops.
		/// </summary>
		public Result PerformSearchAddingWhereOps(DBOperativeCollection ops)
		{
			Grid oGrid = Page == null ? null : Page.AllControls().OfType<Grid>().FirstOrDefault();
			if (oGrid == null)
				return Result.Success;
			DBOperativeCollection display = new DBOperativeCollection();
			DBOperativeCollection where = new DBOperativeCollection();
			GridState oState = oGrid.State;
			display.Add(new IDOperativeByCommonID("", oState.Columns[0].Bind.Split('.')[0]));
			foreach (EditBox oBox in Page.AllControls().OfType<EditBox>())
				if (oBox.Text.Trim().Length > 0 && (ControlBinder.Attr(oBox, "Bind") ?? "").Contains("."))
					where.Add(new IDOperativeByCommonID("", ControlBinder.Attr(oBox, "Bind"), ComparisonOperator.STARTSWITH, oBox.Text.Trim()));
			where.AddRange(ops);
			oState.SearchRows = CurrentUser.GetProvider().Select(display, where);
			return oState.Refresh(true);
		}

		public virtual Result PerformSearch()
		{
			return PerformSearchAddingWhereOps(new DBOperativeCollection());
		}

		public virtual Result ClearForm()
		{
			Result oResult = Result.Success;
			if (Page != null)
				foreach (EditBox oBox in Page.AllControls().OfType<EditBox>())
					oResult += SetControlValue(oBox.ClientID, "");
			return oResult;
		}

		public virtual Result QuitSearch()
		{
			return CloseView();
		}
	}

	/// <summary>
	/// Search.axd: the search applet's view.
	/// </summary>
	public class SearchPage : Welririx.UI.Web.Controls.Page
	{
		protected override void OnInit(EventArgs e)
		{
			SearchApplet oApplet = AppletSession.Current.Top as SearchApplet;
			Controls.Add(new LiteralControl("<html><head><title>Search</title></head><body>"));
			HtmlForm oForm = new HtmlForm();
			oForm.ID = "SearchForm";
			Controls.Add(oForm);
			if (oApplet != null && oApplet.ControlPath != null)
			{
				Control oControl = LoadControl(oApplet.ControlPath);
				oControl.ID = "Search";
				oForm.Controls.Add(oControl);
			}
			string[][] buttons = { new[] { "Search", "PerformSearch" }, new[] { "Clear", "ClearForm" }, new[] { "Quit", "QuitSearch" } };
			foreach (string[] oButton in buttons)
			{
				Button oSearchButton = new Button();
				oSearchButton.ID = "btn" + oButton[0];
				oSearchButton.Text = oButton[0];
				oSearchButton.Attributes["Event"] = oButton[1];
				oForm.Controls.Add(oSearchButton);
			}
			Controls.Add(new LiteralControl("</body></html>"));
			HeaderTitle = "Search";
			base.OnInit(e);
		}
	}
}
