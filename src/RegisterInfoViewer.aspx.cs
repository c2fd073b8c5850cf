namespace Welririx.Cashiering 
{
	using System;
	using System.Web.UI;
	using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.HTMLControls;


    /// <summary>
    /// Register  
    /// </summary>
    public class RegisterInfoViewer : Welririx.UI.Web.Controls.InfoViewerPage 
	{
		// All declaration
		protected Welririx.UI.Web.Controls.NavigationBar NBRegisterInfoViewer;
		/// <summary>
		/// These fields bind to the markup controls with the same IDs; renaming one here without
		/// the markup leaves it null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox EBRegisterID;
		protected Welririx.UI.Web.Controls.EditBox EBRegisterType;
		protected Welririx.UI.Web.Controls.EditBox EBEffectiveDate;
		protected Welririx.UI.Web.Controls.EditBox EBExpireDate;
		protected Welririx.UI.Web.Controls.EditBox EBLocation;
		protected Welririx.UI.Web.Controls.CheckBox CBHasCardReader;
		protected Welririx.UI.Web.Controls.CheckBox CBHasMediaSlot;		
		protected Welririx.UI.Web.Controls.GroupBox GBRegister;
		protected Welririx.UI.Web.Controls.CheckBox cbOverpayments;
        protected Welririx.UI.Web.Controls.TextTemplate txtRegisterInfo;
        protected Welririx.UI.Web.Controls.TextTemplate txtComments;
        protected Welririx.UI.Web.Controls.Label lblComments;
		protected EditBox ebRegisterGroup;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;


		/// <summary>
		/// No IsPostBack check, so the title is set again on every request, including postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

            // Title
            this.HeaderTitle = "Register Setup InfoViewer";

        }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();            
            // Runs after InitializeComponent, so the Load handler is already attached and the page
            // ID is set by the time base initialisation runs.
            base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

            // Content Pane Name
            this.ID = "RegisterInfoViewer";

        }
		#endregion
	}
}
