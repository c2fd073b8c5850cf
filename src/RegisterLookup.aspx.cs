/*
 * Declares a lookup user control that holds fields for an edit box for each of register ID,
 * register type, location and register group, a search grid with its layout and columns, a group
 * box and a navigation bar, which ASP.NET binds to the controls of the same ID in the markup. The
 * only wiring done in code is in OnInit, which attaches Page_Load to the Load event before the
 * base initialization runs.
 */
using System;
using System.Web;

using Welririx;
using Welririx.Core; 
using Welririx.Core.AccessControl;
using Welririx.Core.Authentication; 
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Globalization;
using Welririx.Core.LogException;
using Welririx.Core.LogMessage;
using Welririx.Core.MessageManagement; 
using Welririx.UI.Web.Controls;  

using Welririx.Cashiering;



namespace Welririx.Cashiering
{
    /// <summary>
    /// Summary description for Lookup.
    /// </summary>
    public abstract class RegisterLookup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Each field is filled by ASP.NET from the markup control with the same ID, so renaming a
        /// field without its control leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox EBRegisterID;
        protected Welririx.UI.Web.Controls.EditBox EBRegisterType;
        protected Welririx.UI.Web.Controls.EditBox EBLocation; 
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        protected Welririx.UI.Web.Controls.GridColumn gcSupervisor;
        protected Welririx.UI.Web.Controls.GroupBox gbRegisterLookup;
        protected Welririx.UI.Web.Controls.EditBox ebRegisterGroup;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn7;
        
        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load handler is already attached when
        /// the base class continues initialization and when Load later fires.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Runs on every Load through the handler attached in InitializeComponent; its body is
        /// empty, so the control adds no load-time logic of its own.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        
        
        private void EBRegisterType_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
