/*
 * Drives the screen for adding one cash register, moving between an add page and a result page.
 * InitView opens the add page. InitialLoad then fills the merchant-account dropdowns on the add
 * page, or shows an HTML summary on any other page. The register being edited is a component kept
 * in CompList under m_Register, and every handler fetches it from there, so SetDefaultValues must
 * have run first. CurrentPage and IsUsingTemplate live in applet state across postbacks. Picking a
 * register group through a child applet copies that group's tender settings into the form, but
 * only while IsUsingTemplate is true.
 */
using System;
using System.Data;
using System.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Cashiering
{
	public class RegisterApplet: VisualApplet
	{
		#region AppCode

		/// <summary>
		/// CompList ID of the shared register component, also cleared from state in
		/// CleanUpStateSettings.
		/// </summary>
		private const string m_Register = "CashRegister";
		/// <summary>
		/// Page shown after a successful add; InitialLoad renders the summary for any page other
		/// than m_sAddPage.
		/// </summary>
		private const string m_sResultPage = "RegisterAdded.aspx";
		private const string m_sAddPage = "RegisterAdd.aspx";

		#region AppCodeVariable
        /// <summary>
        /// An unset state value reads as false because of the null check. The add page and
        /// OnClearClicked set it to true, and SetNotUsingTemplate sets it to false.
        /// OnRegisterGroupClosed reads it to decide whether to overwrite the tender checkboxes with
        /// the group's values.
        /// </summary>
        protected bool IsUsingTemplate 
        {
            get
            {
                return GetStateValue("IsUsingTemplate") != null && (bool)GetStateValue("IsUsingTemplate");
            }
            set
            {
                SaveStateValue("IsUsingTemplate", value);
            }
        }

		/// <summary>
		/// Holds m_sAddPage or m_sResultPage; InitialLoad branches on it, and an unset (null) value
		/// is not equal to m_sAddPage, so it takes the summary branch.
		/// </summary>
		protected string CurrentPage
		{
			get
			{
				return (string)GetStateValue("CurrentPage");
			}
			set
			{
				SaveStateValue("CurrentPage", value);
			}
		}

		protected string CurrentProcess
		{
			get
			{
				return (string)GetStateValue("CurrentProcess");
			}
			set
			{
				SaveStateValue("CurrentProcess", value);
			}
		}


		#endregion

		
		#region AppletConstructor
		public RegisterApplet()
		{
		}
		#endregion

		/// <summary>
		/// Only the flags of the returned Result matter; the looked-up DataSet is thrown away.
		/// OnRegisterSetupSave treats a success that is not IsNoDataFound as meaning the register
		/// ID already exists.
		/// </summary>
		protected Result DoesRegisterExist(string szRegisterID)
		{
			Result oResult = Result.Success;
			DataSet dsCashRegister = null;
			
			ICashRegister oCashRegister = (ICashRegister)NewComponent("Welririx.Cashiering.CashRegister");
			if(oCashRegister != null)
			{
				oResult += oCashRegister.GetRegistersByRegisterID(CurrentUser.GetProvider(), szRegisterID, ref dsCashRegister);
			}

			return oResult;
		}

		/// <summary>
		/// Records CurrentPage after switching the view so that the following InitialLoad takes the
		/// add-page branch. On an exception the error box is shown and the result keeps the value
		/// it had before the throw.
		/// </summary>
		public override Result InitView( )
		{
			Result oResult = Result.Success;
			try
			{   
				oResult = SetViewPage(PagePath + "/" + m_sAddPage);
				CurrentPage = m_sAddPage;
			}    
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return oResult;
		}

		/// <summary>
		/// Runs the base defaults first and adds the register component only when they succeed.
		/// AutoLoad is turned off so the component starts empty. It is stored under m_Register,
		/// where every handler below looks it up.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;
			oResult = base.SetDefaultValues();
			if(oResult.IsSuccess)
			{
				ICashRegister oReg = (ICashRegister)NewComponent("Welririx.Cashiering.CashRegister");
				oReg.AutoLoad = false;
				CompList.Add(oReg,m_Register);
			}
			return oResult;
		}

		/// <summary>
		/// Removes the page, register and template-mode entries so the next use of the applet
		/// starts on fresh state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
            ClearStateValue("CurrentPage");
            ClearStateValue(m_Register);
            ClearStateValue("IsUsingTemplate");
		}
		
		/// <summary>
		/// Callback from hardware detection. Nothing happens and Success is returned unless args[0]
		/// is a hardware setup collection and the register is in CompList. Each setup is appended,
		/// so a second callback adds to the first call's setups rather than replacing them.
		/// </summary>
		public Result OnReturnDetectRegHardware(params object[] args)
		{
			Result oResult = Result.Success;

			if(args != null && args.Length > 0 && args[0] is IRegisterHardwareSetupCollection)
			{
				ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);

				if(oReg != null)
				{
					IRegisterHardwareSetupCollection oColl = (IRegisterHardwareSetupCollection)args[0];

					foreach(IRegisterHardwareSetup oSetup in oColl)
					{
						oReg.RegisterHardwareSetups.Add(oSetup);
					}

					if(oResult.IsSuccess)
					{
						// The grid is found by a partial control name and refreshed so the newly
						// appended setups show up.
						GridState gs = GetControlValueContaining("gdPOSHardware") as GridState;

						if(gs != null)
						{
							oResult += gs.Refresh(true);
						}
					}
				}
			}
			return oResult;
		}
		
		/// <summary>
		/// Does nothing and returns Success when page validation fails. Otherwise it checks for a
		/// duplicate ID, resolves the group name to its key, marks template use, copies the
		/// merchant-account choices and adds the register. It then switches to the result page.
		/// </summary>
		public Result OnRegisterSetupSave()
		{
			Result oResult = Result.Success;
			if(ValidatePageControls())
			{
				try
				{
					ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
					// Upper-casing before both the duplicate check and Add means, for example,
					// "reg01" and "REG01" are stored and compared as "REG01".
					oReg.RegisterID = oReg.RegisterID.ToUpper();
					oResult = DoesRegisterExist(oReg.RegisterID);
					if(oResult.IsSuccess && !oResult.IsNoDataFound)
					{
						// Resetting to Success keeps the found-register case from reporting an
						// error; only the message box is shown and the view stays on the add page.
						oResult = Result.Success;
						OpenMessageBox("Found Existing Register");
					}
					else
					{
                        
						// The user types a group name, so it has to be turned into the numeric key
						// by a lookup before the register can be saved.
						IRegisterGroupSetup oRegisterGroupSetup = (IRegisterGroupSetup)NewComponent("Welririx.Cashiering.RegisterGroupSetup");
						DataSet ds = null;
						if(oRegisterGroupSetup != null)
						{
							oResult += oRegisterGroupSetup.GetRegisterGroupByName(CurrentUser, oReg.RegisterGroupSetupKey.RegisterGroup, ref ds);
							
							if(oResult.IsSuccess && ds != null)
							{
								// An empty result table falls through without saving and without a
								// message.
								if(ds.Tables[0].Rows.Count > 0)
								{
                                    // The first column of the first matching row is taken as the
                                    // group's key.
                                    oReg.RegisterGroupSetupKey.RegisterGroupSetupKey = Converter.CastToInt(ds.Tables[0].Rows[0][0]);
                                    // Compares the register's tender flags against those of the
                                    // group now referenced, so the flag reflects what is actually
                                    // saved.
                                    oReg.IsUsingRegisterGroup = CheckIfUsingTemplate(oReg);
									// The dropdown choices must be copied onto the register before
									// Add so they are stored with it; a failure here skips the
									// add.
									oResult = SetMerchantAccount(oReg);
									if(oResult.IsSuccess)
									{
										oResult += oReg.Add();
										if(oResult.IsSuccess)
										{
											// After the add succeeds, CurrentPage switches to the
											// result page, so the next InitialLoad draws the
											// summary instead of the form.
											CurrentPage = m_sResultPage;
											oResult = SetViewPage(PagePath + "/" + m_sResultPage);
										}
									}
								}
							}
							else
							{
								// Shown when the group lookup fails or returns no DataSet.
								OpenMessageBox("Register Group entered is invalid");
							}
						}
					}
				}
				catch (Exception e)
				{
					OpenErrorBox(e);
				}
			}
			return oResult;
		}

		/// <summary>
		/// On the add page it turns template mode on and fills the merchant-account dropdowns. On
		/// any other page it writes the register summary into the spbSummary box; the cast assumes
		/// that control exists.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;
            if (CurrentPage != m_sAddPage)
            {
                ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
                if(oReg != null)
                {
                    string szSummString = CreateSummaryString(oReg);
                    SubProcessBox oSPB = (SubProcessBox)FindControl("spbSummary");
                    oSPB.Inner = szSummString;
                }
            }
            else
            {
                IsUsingTemplate = true;
                oResult = AddMerchantAccountDropdown();
            }

			return oResult;
		}

        /// <summary>
        /// After this call, later group selections leave the tender checkboxes alone until a new
        /// add-page load or OnClearClicked sets the flag back to true.
        /// </summary>
        public Result SetNotUsingTemplate()
        {
            Result oResult = Result.Success;
            IsUsingTemplate = false;

            return oResult;
        }

        /// <summary>
        /// Returns true only when all twelve flags match the group's setup: tender-allowed and
        /// open-drawer for each of check, debit, credit, cash, escrow and misc. Any single mismatch
        /// gives false; for example, a group that allows cash on a register that does not gives
        /// false. Merchant accounts are not compared.
        /// </summary>
        public bool CheckIfUsingTemplate(ICashRegister oCashRegister)
        {
            bool bUsingTemplate = true;

            //No Check if Check is Allowed
            if(oCashRegister.CheckSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CheckSetup.IsTenderAllowed)
                bUsingTemplate = false;

            if (oCashRegister.CheckSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CheckSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;

            //No Check if Debit Allowed
            if (oCashRegister.DebitSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.DebitSetup.IsTenderAllowed )
                bUsingTemplate = false;

            if (oCashRegister.DebitSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.DebitSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;

            //No Check if Credit Allowed
            if (oCashRegister.CreditSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CreditSetup.IsTenderAllowed)
                bUsingTemplate = false;
            
            if (oCashRegister.CreditSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CreditSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;

            //No Check if Cash Allowed
            if(oCashRegister.CashSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CashSetup.IsTenderAllowed)
                bUsingTemplate = false;
            
            if (oCashRegister.CashSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CashSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;

            //No Check if Escrow Allowed
            if (oCashRegister.EscrowSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.EscrowSetup.IsTenderAllowed)
                bUsingTemplate = false;
            
            if (oCashRegister.EscrowSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.EscrowSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;


            //No Check if Misc Allowed
            if (oCashRegister.MiscSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.MiscSetup.IsTenderAllowed)
                bUsingTemplate = false;

            if (oCashRegister.MiscSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.MiscSetup.IsOpendrawerOnTransaction)
                bUsingTemplate = false;

            return bUsingTemplate;
        }

        /// <summary>
        /// Fills the check, debit and credit dropdowns in that order, reusing one collection loaded
        /// with a different Y-flag filter each time. Each later load runs only if the result so far
        /// is a success. Nothing is added, and Success is returned, unless all three controls
        /// exist.
        /// </summary>
        public Result AddMerchantAccountDropdown()
        {
            Result oResult = Result.Success;
            ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);

            if(oReg != null)
            { 
                // Control IDs are decorated before lookup, so the plain names are passed through
                // GetDecoratedName.
                DropDownBox oDDBCheckMA = (DropDownBox)FindControl(GetDecoratedName("ddbCheckMA"));
                DropDownBox oDDBDebitMA = (DropDownBox)FindControl(GetDecoratedName("ddbDebitMA"));
                DropDownBox oDDBCreditMA = (DropDownBox)FindControl(GetDecoratedName("ddbCreditMA"));

                if( oDDBCheckMA != null && oDDBDebitMA != null && oDDBCreditMA != null)
                {
                    IMerchantAccountCollection oMACollIn = (IMerchantAccountCollection)NewComponent("Welririx.Cashiering.MerchantAccountCollection", CurrentUser);
                    if(oMACollIn != null)
                    {
                        DBOperativeCollection oCheckOper = new DBOperativeCollection();
                        oCheckOper.Add(new IDOperativeByCommonID("Cashiering","MerchantAccount.IsChecking",ComparisonOperator.Equal,"Y"));
                        oResult = oMACollIn.Load(oCheckOper);
                        
                        // A blank item with value "none" goes first so the user can choose no
                        // account; it is added only when the load found data.
                        if(!oResult.IsNoDataFound)
                        {
                            DropDownItem oDDI = new DropDownItem();
                            oDDI.ID = "ddiCheckNone";
                            oDDI.Text = " ";
                            oDDI.Image = "";
                            oDDI.Value = "none";
                            oDDBCheckMA.AddItem(oDDI);
                            foreach(IMerchantAccount oAcct in oMACollIn)
                            {
                                string MAKey = oAcct.MerchantAccountKey.ToString();
                                string DDIID = "ddiCheckMA" + oAcct.MerchantAccountKey.ToString();
                                string DDIName = oAcct.AccountName;
                                oDDI = new DropDownItem();
                                oDDI.ID = DDIID;
                                oDDI.Text = DDIName;
                                oDDI.Image = "";
                                oDDI.Value = MAKey;
                                oDDBCheckMA.AddItem(oDDI);
                                // Keys above 1 become the default; for example, a key of 5 makes
                                // the default "5", while 0 or 1 select "none". The same assignment
                                // repeats for every account in the loop.
                                if(oReg.CheckSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                {
                                    oDDBCheckMA.DefaultValue = oReg.CheckSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                }
                                else
                                {
                                    oDDBCheckMA.DefaultValue = "none";
                                    oDDBCheckMA.SelectedValue = "none";
                                }
                            }
                        }
                        if(oResult.IsSuccess)
                        {
                            DBOperativeCollection oDebitOper = new DBOperativeCollection();
                            oDebitOper.Add(new IDOperativeByCommonID("Cashiering","MerchantAccount.IsDebit",ComparisonOperator.Equal,"Y"));
                            oResult = oMACollIn.Load(oDebitOper);
                        
                            if(!oResult.IsNoDataFound)
                            {
                                DropDownItem oDDI = new DropDownItem();
                                oDDI.ID = "ddiDebitNone";
                                oDDI.Text = " ";
                                oDDI.Image = "";
                                oDDI.Value = "none";
                                oDDBDebitMA.AddItem(oDDI);
                                foreach(IMerchantAccount oAcct in oMACollIn)
                                {
                                    string MAKey = oAcct.MerchantAccountKey.ToString();
                                    string DDIID = "ddiDebitMA" + oAcct.MerchantAccountKey.ToString();
                                    string DDIName = oAcct.AccountName;
                                    oDDI = new DropDownItem();
                                    oDDI.ID = DDIID;
                                    oDDI.Text = DDIName;
                                    oDDI.Image = "";
                                    oDDI.Value = MAKey;
                                    oDDBDebitMA.AddItem(oDDI);
                                    // Same default rule as the check dropdown, applied to the
                                    // register's debit account key.
                                    if(oReg.DebitSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                    {
                                        oDDBDebitMA.DefaultValue = oReg.DebitSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                    }
                                    else
                                    {
                                        oDDBDebitMA.DefaultValue = "none";
                                        oDDBDebitMA.SelectedValue = "none";
                                    }
                                }
                            }
                        }
                        if(oResult.IsSuccess)
                        {
                            DBOperativeCollection oCreditOper = new DBOperativeCollection();
                            oCreditOper.Add(new IDOperativeByCommonID("Cashiering","MerchantAccount.IsCredit",ComparisonOperator.Equal,"Y"));
                            oResult = oMACollIn.Load(oCreditOper);
                        
                            if(!oResult.IsNoDataFound)
                            {
                                DropDownItem oDDI = new DropDownItem();
                                oDDI.ID = "ddiCreditNone";
                                oDDI.Text = " ";
                                oDDI.Image = "";
                                oDDI.Value = "none";
                                oDDBCreditMA.AddItem(oDDI);
                                foreach(IMerchantAccount oAcct in oMACollIn)
                                {
                                    string MAKey = oAcct.MerchantAccountKey.ToString();
                                    string DDIID = "ddiCreditMA" + oAcct.MerchantAccountKey.ToString();
                                    string DDIName = oAcct.AccountName;
                                    oDDI = new DropDownItem();
                                    oDDI.ID = DDIID;
                                    oDDI.Text = DDIName;
                                    oDDI.Image = "";
                                    oDDI.Value = MAKey;
                                    oDDBCreditMA.AddItem(oDDI);
                                    // Same default rule as the check dropdown, applied to the
                                    // register's credit account key.
                                    if(oReg.CreditSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                    {
                                        oDDBCreditMA.DefaultValue = oReg.CreditSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                    }
                                    else
                                    {
                                        oDDBCreditMA.DefaultValue = "none";
                                        oDDBCreditMA.SelectedValue = "none";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return oResult;
        }
		/// <summary>
		/// Only ever checks boxes, so ClearTenderTypeSetup has to run before it for flags the group
		/// does not set to end up unchecked. The three dropdowns are then set to the group's
		/// account keys as strings.
		/// </summary>
		private Result PopulateTemplateTenderType()
		{
			Result oResult = Result.Success;
			ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
			
			if(oReg != null)
			{
                if(oReg.RegisterGroupSetupKey.CheckSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsCheckAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.CheckSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsCheckOpenCashDrawer","checked",true);

                if(oReg.RegisterGroupSetupKey.DebitSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsDebitAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.DebitSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsDebitOpenCashDrawer","checked",true);

                if(oReg.RegisterGroupSetupKey.CreditSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsCreditAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.CreditSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsCreditOpenCashDrawer","checked",true);

                if(oReg.RegisterGroupSetupKey.CashSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsCashAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.CashSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsCashOpenCashDrawer","checked",true);

                if(oReg.RegisterGroupSetupKey.EscrowSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsEscrowAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.EscrowSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsEscrowOpenCashDrawer","checked",true);

                if(oReg.RegisterGroupSetupKey.MiscSetup.IsTenderAllowed)
                    SetControlAttribute("cbIsMiscAllowed","checked",true);
                if(oReg.RegisterGroupSetupKey.MiscSetup.IsOpendrawerOnTransaction)
                    SetControlAttribute("cbIsMiscOpenCashDrawer","checked",true);

                SetControlValue("ddbCheckMA", oReg.RegisterGroupSetupKey.CheckSetup.MerchantAccountKey.MerchantAccountKey.ToString());
                SetControlValue("ddbCreditMA", oReg.RegisterGroupSetupKey.CreditSetup.MerchantAccountKey.MerchantAccountKey.ToString());
                SetControlValue("ddbDebitMA", oReg.RegisterGroupSetupKey.DebitSetup.MerchantAccountKey.MerchantAccountKey.ToString());
			}

			return oResult;
		}
        /// <summary>
        /// Reads the dropdown values by partial control name. A blank value, or one containing
        /// "none", clears that tender's account. Otherwise the account is loaded by key to confirm
        /// it exists, for example "12" becomes 12, and then the register's own key is set and
        /// loaded. Credit and debit are loaded only while the result is still a success.
        /// </summary>
        public Result SetMerchantAccount(ICashRegister oReg)
        {
            Result oResult = Result.Success;

            string strCheckAccount = (string)GetControlValueContaining("ddbCheckMA");
            string strCreditAccount = (string)GetControlValueContaining("ddbCreditMA");
            string strDebitAccount = (string)GetControlValueContaining("ddbDebitMA");

            IMerchantAccount oAcct = (IMerchantAccount)NewComponent("Welririx.Cashiering.MerchantAccount");
            if(oAcct != null)
            {
                //Check
                if(strCheckAccount.Trim() != ""  && strCheckAccount.IndexOf("none") == -1)
                {
                    // One account object is reused for all three tenders, so it is cleared before
                    // each key is set.
                    oAcct.Clear();
                    oAcct.MerchantAccountKey = Converter.CastToInt(strCheckAccount);
                    oResult = oAcct.LoadByKey();
                    if(oResult.IsSuccess && !oResult.IsNoDataFound)
                    {
                        oReg.CheckSetup.MerchantAccountKey.MerchantAccountKey = oAcct.MerchantAccountKey;
                        oResult = oReg.CheckSetup.MerchantAccountKey.LoadByKey();
                    }
                }
                else
                {
                    // This result is assigned outright, while the credit and debit clear results
                    // below are added to the running result.
                    oResult = oReg.CheckSetup.MerchantAccountKey.Clear();
                }

                //Credit
                if(strCreditAccount.Trim() != "" && strCreditAccount.IndexOf("none") == -1)
                {
                    if(oResult.IsSuccess)
                    {
                        oAcct.Clear();
                        oAcct.MerchantAccountKey = Converter.CastToInt(strCreditAccount);
                        oResult = oAcct.LoadByKey();
                        if(oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            oReg.CreditSetup.MerchantAccountKey.MerchantAccountKey = oAcct.MerchantAccountKey;
                            oResult = oReg.CreditSetup.MerchantAccountKey.LoadByKey();
                        }
                    }
                }
                else
                {
                    oResult += oReg.CreditSetup.MerchantAccountKey.Clear();
                }

                //Debit
                if(strDebitAccount.Trim() != "" && strDebitAccount.IndexOf("none") == -1)
                {
                    if(oResult.IsSuccess)
                    {
                        oAcct.Clear();
                        oAcct.MerchantAccountKey = Converter.CastToInt(strDebitAccount);
                        oResult = oAcct.LoadByKey();
                        if(oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            oReg.DebitSetup.MerchantAccountKey.MerchantAccountKey = oAcct.MerchantAccountKey;
                            oResult = oReg.DebitSetup.MerchantAccountKey.LoadByKey();
                        }
                    }
                }
                else
                {
                    oResult += oReg.DebitSetup.MerchantAccountKey.Clear();
                }
                
            }
            return oResult;
        }

		/// <summary>
		/// Opens the register viewer for the current register's key, with no callback.
		/// </summary>
		public Result OnRegisterIDClicked()
		{
			Result oResult = Result.Success;

			ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);

			if(oReg != null)
			{
                oResult = CallChildApplet("Welririx.Cashiering.RegisterInfoViewerApplet", null, oReg.CashRegisterKey);
			}
			
			return oResult;
		}

		/// <summary>
		/// Empties the shared register and returns to the add page. The Clear result is replaced by
		/// the SetViewPage result.
		/// </summary>
		public Result OnNewRegisterClicked()
		{
			Result oResult = Result.Success;

			ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
			
			oResult+=oReg.Clear();
			CurrentPage = m_sAddPage;
			oResult = SetViewPage(PagePath + "/" + m_sAddPage);
			return oResult;
		}

		/// <summary>
		/// Returns an empty string for a null register. Otherwise it builds the HTML summary shown
		/// on the result page, with the field values HTML-encoded.
		/// </summary>
		private string CreateSummaryString(ICashRegister cashRegister)
		{
			string oString = "";
			if(cashRegister != null)
			{
				// DateTime(1,1,1) equals DateTime.MinValue, the value of an unset date, so an
				// unset effective or expire date shows as blank rather than as 1/1/0001.
				DateTime initialDate = new DateTime(1, 1, 1);
				string sEffectiveDate = string.Empty;
				if (cashRegister.EffectiveDate.CompareTo(initialDate) != 0)
				{
					sEffectiveDate = cashRegister.EffectiveDate.ToString();
				}
				string sExpireDate = string.Empty;
				if (cashRegister.ExpireDate.CompareTo(initialDate) != 0)
				{
					sExpireDate = cashRegister.ExpireDate.ToString();
				}
				
				string strFormat =  "<B>Register ID: </B> {0}<BR>" +
					"<B>Register Group: </B> {1}<BR>" + 
					"<B>Register Type: </B> {2}<BR>" + 
					"<B>Effective Date: </B> {3}<BR>" + 
					"<B>Expire Date: </B> {4}<br>" + 
					"<B>Location: </B> {5}<BR>" +
					"<br><B>Comments: </B> {6}<BR>";

				oString = string.Format(strFormat,
					HttpUtility.HtmlEncode(cashRegister.RegisterID),
					HttpUtility.HtmlEncode(cashRegister.RegisterGroupSetupKey.RegisterGroup),
					HttpUtility.HtmlEncode(cashRegister.RegisterType),
					HttpUtility.HtmlEncode(sEffectiveDate),
					HttpUtility.HtmlEncode(sExpireDate),
					HttpUtility.HtmlEncode(cashRegister.Location)	,
					cashRegister.Comments);
			}

			return oString;
		}

		public void Close()
		{
            CloseView();
		}

		/// <summary>
		/// Blanks the edit fields, unchecks overpayments, resets tender and hardware fields, and
		/// restores template mode. Only the results of the first eight control writes are combined
		/// into the returned Result.
		/// </summary>
		public Result OnClearClicked()
		{
			Result oResult = Result.Success;
			oResult = SetControlValue("EBRegisterID", "");
			oResult+=SetControlValue("ebRegisterGroup", "");
			oResult+=SetControlValue("EBRegisterType", "");
			oResult+=SetControlValue("EBEffectiveDate", "");
			oResult+=SetControlValue("EBExpireDate", "");
			oResult+=SetControlValue("EBLocation", "");
            oResult+=SetControlValue("HTMLComments1", "");
			oResult+=SetControlAttribute("cbOverpayments","Checked",false);
            ClearTenderTypeSetup();

            IsUsingTemplate = true;
			return oResult;
		}

        /// <summary>
        /// Sets all twelve tender checkboxes to "false", all three dropdowns to "none" and the
        /// three hardware boxes to empty; the result of each call is discarded.
        /// </summary>
        private void ClearTenderTypeSetup()
        {
            SetControlValue("cbIsCheckAllowed", "false");
            SetControlValue("cbIsCheckOpenCashDrawer", "false");
            SetControlValue("cbIsDebitAllowed", "false");
            SetControlValue("cbIsDebitOpenCashDrawer", "false");
            SetControlValue("cbIsCreditAllowed", "false");
            SetControlValue("cbIsCreditOpenCashDrawer", "false");
            SetControlValue("cbIsCashAllowed", "false");
            SetControlValue("cbIsCashOpenCashDrawer", "false");
            SetControlValue("cbIsEscrowAllowed", "false");
            SetControlValue("cbIsEscrowOpenCashDrawer", "false");
            SetControlValue("cbIsMiscAllowed", "false");
            SetControlValue("cbIsMiscOpenCashDrawer", "false");

            SetControlValue("ddbCheckMA", "none");
            SetControlValue("ddbCreditMA", "none");
            SetControlValue("ddbDebitMA", "none");

            SetControlValue("ebMachineName", "");
            SetControlValue("ebMacID", "");
            SetControlValue("ebCPUSeial", "");
        }

		/// <summary>
		/// Opens the group search with OnRegisterGroupClosed as its callback and returns Success
		/// whatever the call returns.
		/// </summary>
		public Result OnRegisterGoupClicked()
		{
			Result oResult = Result.Success;

			CallChildApplet("Welririx.Cashiering.RegisterGroupSearchApplet",new EventDelegate(OnRegisterGroupClosed), null );

			return oResult;
		}

		/// <summary>
		/// An empty key array returns Success unchanged. Otherwise key[0] is read as the group key
		/// and the group is loaded, and the loaded group object then replaces the register's group.
		/// While template mode is on, the tender fields are cleared first and then filled from the
		/// group, so flags the group lacks end up unchecked.
		/// </summary>
		public Result OnRegisterGroupClosed(params object[] key)
		{
			Result oResult = Result.Success;

			if(key.Length > 0)
			{
				ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
				IRegisterGroupSetup oRGS = (IRegisterGroupSetup)NewComponent("Welririx.Cashiering.RegisterGroupSetup", CurrentUser);
				if(oRGS != null && oReg != null)
				{
					int nKey = Converter.CastToInt(key[0]);
					oRGS.RegisterGroupSetupKey = nKey;
					oResult = oRGS.LoadByKey();
					if(oResult.IsSuccess)
					{	
                        oReg.RegisterGroupSetupKey = oRGS;
                        if (IsUsingTemplate)
                        {
                            ClearTenderTypeSetup();
                            oResult = PopulateTemplateTenderType();
                        }
					}
				}
			}

			return oResult;
		}

		/// <summary>
		/// Maps true to "Success" and false to "Failure".
		/// </summary>
		private string booltostringconverter(bool oVal)
		{
			if(oVal)
			{
				return "Success";
			}
			else
			{
				return "Failure";
			}
		}


	#endregion
	}
}
