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
    /// Summary description for Search.
    /// </summary>
    public class RegisterSearch : InfoViewerPage
    {
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Grid grdCashRegisters;
        protected Welririx.UI.Web.Controls.EditBox ebRegisterId;
        protected Welririx.UI.Web.Controls.GroupBox gbRegisterSearch;

		#region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
        /// page's load phase.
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
        /// Empty handler; the search, clear and select behaviour lives in RegisterSearchApplet,
        /// which this page is opened from.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Constructors
        /// <summary>
        /// Parameterless constructor, which ASP.NET needs in order to create the page.
        /// </summary>
        public RegisterSearch()
            : base()
        {

        }
        #endregion
    }
}
