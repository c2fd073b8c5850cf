// Stand-in for the Welririx web controls, built on ASP.NET's own. Bind="CompId.Prop[.Prop]" and
// Event="AppletMethod" are plain attributes; a control with an Event posts back when used.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A text box; Label="..." captions it and names it in messages, Required="true" makes it required.
	/// </summary>
	public class EditBox : TextBox, IViewControl
	{
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			AutoPostBack = ControlBinder.Attr(this, "Event") != null;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			ControlBinder.Raise(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (ControlBinder.Attr(this, "Label") != null)
				writer.Write("<label for=\"{0}\">{1}</label> ", ClientID, HttpUtility.HtmlEncode(ControlBinder.Attr(this, "Label")));
			base.Render(writer);
		}

		object IViewControl.SaveView()
		{
			return Text;
		}

		void IViewControl.RestoreView(object state)
		{
			Text = (string)state;
		}
	}

	public class HTMLComments : EditBox
	{
		public HTMLComments()
		{
			TextMode = TextBoxMode.MultiLine;
		}

		/// <summary>
		/// The text exactly, after the one newline a browser drops, so that it posts back what is stored
		/// (ASP.NET's own indents it).
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			RenderBeginTag(writer);
			writer.Write("\r\n" + HttpUtility.HtmlEncode(Text));
			RenderEndTag(writer);
		}
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox, IViewControl
	{
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			AutoPostBack = ControlBinder.Attr(this, "Event") != null;
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			ControlBinder.Raise(this);
		}

		object IViewControl.SaveView()
		{
			return Checked;
		}

		void IViewControl.RestoreView(object state)
		{
			Checked = (bool)state;
		}
	}

	public class Button : System.Web.UI.WebControls.Button
	{
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ControlBinder.Raise(this);
		}
	}

	public class DropDownItem
	{
		public string ID;
		public string Text;
		public string Image;
		public string Value;
	}

	/// <summary>
	/// A drop-down list; DefaultValue is selected when nothing else is.
	/// </summary>
	public class DropDownBox : DropDownList, IViewControl
	{
		public string DefaultValue { get; set; }

		public void AddItem(DropDownItem item)
		{
			Items.Add(new ListItem(item.Text, item.Value));
		}

		/// <summary>
		/// Selects the item of that value; a value it doesn't hold leaves the choice as it is.
		/// </summary>
		internal void Select(string value)
		{
			ListItem oItem = Items.FindByValue(value);
			if (oItem == null)
				return;
			ClearSelection();
			oItem.Selected = true;
		}

		private ListItem Chosen
		{
			get { return Items.Cast<ListItem>().FirstOrDefault(i => i.Selected); }
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (Chosen == null && DefaultValue != null)
				Select(DefaultValue);
			base.OnPreRender(e);
		}

		object IViewControl.SaveView()
		{
			return new object[] { Items.Cast<ListItem>().Select(i => new[] { i.Text, i.Value }).ToArray(), Chosen != null ? Chosen.Value : null, DefaultValue };
		}

		void IViewControl.RestoreView(object state)
		{
			object[] oState = (object[])state;
			Items.Clear();
			foreach (string[] oItem in (string[][])oState[0])
				Items.Add(new ListItem(oItem[0], oItem[1]));
			if (oState[1] != null)
				Select((string)oState[1]);
			DefaultValue = (string)oState[2];
		}
	}

	public class Label : System.Web.UI.WebControls.Label, IViewControl
	{
		object IViewControl.SaveView()
		{
			return Text;
		}

		void IViewControl.RestoreView(object state)
		{
			Text = (string)state;
		}
	}

	public class TextTemplate : Label
	{
	}

	/// <summary>
	/// Shows Inner as HTML.
	/// </summary>
	public class SubProcessBox : Label
	{
		public string Inner
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	public class GroupBox : Panel
	{
	}

	public class NavigationBar : Panel
	{
	}

	/// <summary>
	/// A layout panel that prefixes the ClientIDs of the controls in it with its own ID.
	/// </summary>
	public class SearchGridLayout : Panel, INamingContainer
	{
	}

	public class GridColumn : Control
	{
		public string Bind { get; set; }
		public string HeaderText { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
		}
	}

	/// <summary>
	/// A grid of GridColumn children; its rows come from DataSource (a CompList id or CompId.Prop
	/// path giving the items) or from a search. Each row has a select button.
	/// </summary>
	public class Grid : Panel
	{
		public string DataSource { get; set; }
		public string KeyColumn { get; set; }

		public GridState State
		{
			get
			{
				VisualApplet oApplet = ((Page)Page).Applet;
				GridState oState = oApplet.VContext.ControlValues[ClientID] as GridState;
				if (oState == null)
				{
					oState = new GridState();
					oApplet.VContext.ControlValues[ClientID] = oState;
				}
				oState.Applet = oApplet;
				oState.Source = DataSource;
				oState.Key = KeyColumn;
				oState.Columns = Controls.OfType<GridColumn>().ToList();
				return oState;
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (((Page)Page).Applet == null)
				return;
			GridState oState = State;
			oState.Refresh(false);
			writer.Write("<table border=\"1\"><tr><th></th>");
			foreach (GridColumn oColumn in oState.Columns)
				writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(oColumn.HeaderText));
			writer.Write("</tr>");
			for (int i = 0; i < oState.Data.Count; i++)
			{
				writer.Write("<tr{0}><td><button type=\"submit\" name=\"{1}\" value=\"{2}\">Select</button></td>",
					i == oState.SelectedIndex ? " class=\"selected\" style=\"background:#ddf\"" : "", UniqueID, i);
				foreach (GridColumn oColumn in oState.Columns)
					writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(oState.Data[i][oColumn.ID]));
				writer.Write("</tr>");
			}
			writer.Write("</table>");
		}
	}

	/// <summary>
	/// A grid's rows and selection, kept in the applet's ControlValues under the grid's ClientID.
	/// </summary>
	public class GridState
	{
		internal VisualApplet Applet;
		internal string Source;
		internal string Key;
		internal List<GridColumn> Columns = new List<GridColumn>();
		internal DataTable SearchRows;
		internal int SelectedIndex = -1;

		public object SelectedKey;
		public ArrayList SelectedRows = new ArrayList();
		public DataView Data { get; private set; }

		public DataView DataSource
		{
			get { return Data; }
		}

		public class GridRow
		{
			public ArrayList Cells = new ArrayList();
		}

		public class GridCell
		{
			public GridColumn Column;
			public object Value;
		}

		/// <summary>
		/// Rebuilds the rows from the data source; true also clears the selection.
		/// </summary>
		public Result Refresh(bool clearSelection)
		{
			if (clearSelection)
			{
				SelectedKey = null;
				SelectedRows.Clear();
				SelectedIndex = -1;
			}
			DataTable oTable = new DataTable();
			foreach (GridColumn oColumn in Columns)
				oTable.Columns.Add(oColumn.ID);
			string[] parts = (Source ?? "").Split('.');
			IEnumerable oItems = SearchRows != null ? SearchRows.Rows
				: Source != null ? ControlBinder.Walk(Applet.CompList.GetByID(parts[0]), parts, 1, parts.Length) as IEnumerable : null;
			foreach (object oItem in oItems ?? new object[0])
			{
				DataRow oRow = oTable.NewRow();
				foreach (GridColumn oColumn in Columns)
				{
					string[] bind = oColumn.Bind.Split('.');
					DataRow oSearchRow = oItem as DataRow;
					oRow[oColumn.ID] = ControlBinder.Format(oSearchRow == null ? ControlBinder.Walk(oItem, bind, 1, bind.Length)
						: oSearchRow.Table.Columns.Contains(bind[bind.Length - 1]) ? oSearchRow[bind[bind.Length - 1]] : null);
				}
				oTable.Rows.Add(oRow);
			}
			Data = new DataView(oTable);
			return Result.Success;
		}

		internal void Select(int row)
		{
			if (Data == null || row < 0 || row >= Data.Count)
				return;
			GridRow oRow = new GridRow();
			foreach (GridColumn oColumn in Columns)
				oRow.Cells.Add(new GridCell { Column = oColumn, Value = Data[row][oColumn.ID] });
			SelectedRows.Clear();
			SelectedRows.Add(oRow);
			SelectedIndex = row;
			SelectedKey = Key != null ? Data[row][Key] : row;
		}
	}
}
