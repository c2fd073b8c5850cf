using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.User;
namespace Welririx.Cashiering
{
	/// <summary>
	/// Summary description for RegisterAdded.
	/// </summary>
	public class RegisterAdded : Page
	{
		protected Label lblSummary;
		protected Label lblNewDrawer;
		protected SubProcessBox spbSummary;
		protected NavigationBar NavigationBar1;
		protected Button button2;
		protected Button button3;
		protected Label Label1;
		protected TextTemplate txtRegisterInfo;
		protected TextTemplate txtNewRegister;
		protected Label lblRegisterNum;
		protected GroupBox GroupBox1;
		/// <summary>
		/// The header title is set on every load, including postbacks, to mark the summary step of
		/// register setup.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//set the header title
			HeaderTitle = "Register Setup Summary";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
