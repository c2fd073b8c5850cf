using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.User;
using Welririx.Configuration;
namespace Welririx.Cashiering
{
	/// <summary>
	/// Summary description for RegisterAdd.
	/// </summary>
	public class RegisterAdd : Page
	{
		protected NavigationBar NBRegisterAdd;
		protected EditBox EBRegisterID;
		protected EditBox EBRegisterType;
		protected EditBox EBEffectiveDate;
		protected EditBox EBExpireDate;
		protected EditBox EBLocation;
		protected CheckBox CBHasCardReader;
		protected CheckBox CBHasMediaSlot;
		protected GroupBox GroupBox1;
		protected HTMLComments HTMLComments1;
		protected TextTemplate txtRegisterInfo;
		protected TextTemplate txtComments;
		protected Label lblRegisterInfo;
		protected Label lblComments;
		protected EditBox ebRegisterGroup;
		protected CheckBox cbOverpayments;
		/// <summary>
		/// The header title is set on every load, including postbacks, since nothing here checks
		/// IsPostBack.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//set the header title
			HeaderTitle = "Register Setup";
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
