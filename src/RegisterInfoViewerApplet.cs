/*
 * Runs a web screen that views and edits one cash register record and its per-tender merchant
 * account choices. The register component lives in CompList under the m_Register ID.
 * SetDefaultValues creates it, InitView loads it by an integer key and opens the page, and
 * InitialLoad fills the check, debit and credit merchant account dropdowns. On save,
 * OnUpdateRegister copies the dropdown choices into the register, sets its IsUsingRegisterGroup
 * flag by comparing it with its register group, and then updates it. Picking a register group goes
 * through a child search applet and callbacks that may overwrite the tender settings on screen
 * with the group's settings.
 */
using System;
using System.Linq;
using Welririx.Core.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Cashiering
{
	#region RegisterInfoViewerApplet

	public class RegisterInfoViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// ID under which the cash register component is added to CompList in SetDefaultValues.
		/// Every other method fetches the register with GetByID using this same ID, so the two must
		/// stay equal.
		/// </summary>
		private const string m_Register = "CashRegister";

		#region Constructors

		public RegisterInfoViewerApplet()
			: base()
		{ }

		/// <summary>
		/// The merchant account dropdowns are filled before the base initial load runs. If filling
		/// them fails, the base load is skipped and that failure is returned.
		/// </summary>
		protected override Result InitialLoad()
		{
            Result result = Result.Success;

            // AddMerchantAccountDropdown returns Success and adds nothing when CompList does not
            // yet hold the register.
            result = AddMerchantAccountDropdown();
            if (result.IsSuccess)
            {
                result = base.InitialLoad();
            }

            return result;
		}

		/// <summary>
		/// Replaces whatever components CompList held with one new cash register created for the
		/// current user.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				// The base result is kept. The component setup below does not change it, so base
				// errors still reach the caller.
				result = base.SetDefaultValues();

				if (CompList != null)
					CompList.Clear();

				CompList.Add(NewComponent("Welririx.Cashiering.CashRegister", Context.CurrentUser),
							m_Register);
			}
			catch (Exception ex)
			{
				// Exceptions are shown to the user and not rethrown. The method then returns the
				// base result, or Success if the base call itself threw.
				OpenErrorBox(ex);
			}

			return result;
		}

		public override Result InitView(object objKey)
		{
            Result result = Result.Success;

            int nKey;
            // objKey must parse as an int. Otherwise an error result is returned and no window
            // opens.
            if ((objKey != null) && int.TryParse(objKey.ToString(), out nKey))
			{
                // Binds the viewer to this record key and component ID before the register itself
                // is loaded.
                result += InitInfoViewer(nKey, m_Register);
				ICashRegister oCashRegister = (ICashRegister)CompList.GetByID(m_Register);
                oCashRegister.CashRegisterKey = nKey;
				// The load's result is added to InitInfoViewer's, so an earlier error is kept. The
				// window opens only when both succeed.
				result += oCashRegister.LoadByKey();
                if (result.IsSuccess)
                {
                    // The RegisterInfoViewer page is opened with the sizes 700 and 836, as
                    // OpenWindow expects them.
                    result += OpenWindow(
                        PagePath + "/RegisterInfoViewer.aspx",
                        700, 836
                        );
                }
            }
            else
            {
                // The message echoes the rejected value, or the word null. For example, an objKey
                // of "abc" produces a message ending in ":abc".
                result += new Result(-1, ResultSeverity.Error, string.Format("Could not load cash register with the value provided:{0}", objKey != null ? objKey.ToString() : "null"));
            }

			return result;
		}
		#endregion

        /// <summary>
        /// After the base class moves to the next record, the dropdowns are set again from the
        /// newly current register. This runs only if the move succeeded.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            result = base.InfoNextButtonClicked(val, windowClosed);

            if (result.IsSuccess)
                result = RefreshMerchantAccount();

            return result;
        }

        /// <summary>
        /// Same as InfoNextButtonClicked, but for the previous record. The dropdowns are re-synced
        /// only when the base step succeeds.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            result = base.InfoPreviousButtonClicked(val, windowClosed);

            if (result.IsSuccess)
                result = RefreshMerchantAccount();

            return result;
        }

        /// <summary>
        /// Queues one client command per dropdown to select the register's current merchant
        /// account. It returns Success every time, and queues nothing if the register is not in
        /// CompList.
        /// </summary>
        public Result RefreshMerchantAccount()
        {

            Result result = Result.Success;
            ICashRegister oRegister = (ICashRegister)CompList.GetByID(m_Register);

            if(oRegister != null)
            {
                // Only keys above 1 are shown as a selection. Keys 0 and 1 both select "none". For
                // example, key 5 selects value "5", and key 1 selects "none".
                if (oRegister.CheckSetup.MerchantAccountKey.MerchantAccountKey > 1)
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbCheckMA", oRegister.CheckSetup.MerchantAccountKey.MerchantAccountKey.ToString()));
                }
                else
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbCheckMA", "none"));
                }

                if (oRegister.DebitSetup.MerchantAccountKey.MerchantAccountKey > 1)
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbDebitMA", oRegister.DebitSetup.MerchantAccountKey.MerchantAccountKey.ToString()));
                }
                else
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbDebitMA", "none"));
                }

                if (oRegister.CreditSetup.MerchantAccountKey.MerchantAccountKey > 1)
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbCreditMA", oRegister.CreditSetup.MerchantAccountKey.MerchantAccountKey.ToString()));
                }
                else
                {
                    Page.AddCommand(
                        new CmdSetDropDownBoxSelectedValue("ddbCreditMA", "none"));
                }

            }

            return result;
        }

        /// <summary>
        /// Returns true only when every compared setting of the register equals the same setting in
        /// its register group. Check, debit and credit compare the allowed flag, the open drawer
        /// flag and the merchant account key. Cash, escrow and misc compare only the two flags. For
        /// example, if everything matches except debit accounts 4 and 7, the result is false. The
        /// register, its group and every setup object must be non-null.
        /// </summary>
        public bool CheckIfUsingTemplate(ICashRegister oCashRegister)
        {
            bool IsUsingRegisterGroup = true;

            if (oCashRegister.CheckSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CheckSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.CheckSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CheckSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;

            if (oCashRegister.CheckSetup.MerchantAccountKey.MerchantAccountKey != oCashRegister.RegisterGroupSetupKey.CheckSetup.MerchantAccountKey.MerchantAccountKey)
                IsUsingRegisterGroup = false;



            if (oCashRegister.DebitSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.DebitSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.DebitSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.DebitSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;

            if (oCashRegister.DebitSetup.MerchantAccountKey.MerchantAccountKey != oCashRegister.RegisterGroupSetupKey.DebitSetup.MerchantAccountKey.MerchantAccountKey)
                IsUsingRegisterGroup = false;



            if (oCashRegister.CreditSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CreditSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.CreditSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CreditSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;

            if (oCashRegister.CreditSetup.MerchantAccountKey.MerchantAccountKey != oCashRegister.RegisterGroupSetupKey.CreditSetup.MerchantAccountKey.MerchantAccountKey)
                IsUsingRegisterGroup = false;



            if (oCashRegister.CashSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.CashSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.CashSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.CashSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;



            if (oCashRegister.EscrowSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.EscrowSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.EscrowSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.EscrowSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;



            if (oCashRegister.MiscSetup.IsTenderAllowed != oCashRegister.RegisterGroupSetupKey.MiscSetup.IsTenderAllowed)
                IsUsingRegisterGroup = false;

            if (oCashRegister.MiscSetup.IsOpendrawerOnTransaction != oCashRegister.RegisterGroupSetupKey.MiscSetup.IsOpendrawerOnTransaction)
                IsUsingRegisterGroup = false;


            return IsUsingRegisterGroup;
        }

        public Result SetMerchantAccount(ICashRegister oReg)
        {
            Result result = Result.Success;

            // The three dropdown values are read as strings. A value of "none" or blank means no
            // merchant account for that tender.
            string strMAValueCheck = (string)GetControlValueContaining("ddbCheckMA");
            string strMAValueCredit = (string)GetControlValueContaining("ddbCreditMA");
            string strMAValueDebit = (string)GetControlValueContaining("ddbDebitMA");

            // One MerchantAccount component is reused for all three lookups. It is cleared before
            // each key is set, so no field carries over from the previous tender. If it cannot be
            // created, nothing changes and Success is returned.
            IMerchantAccount oMA = (IMerchantAccount)NewComponent("Welririx.Cashiering.MerchantAccount");

            if (oMA != null)
            {
                #region Set Check Merchant Account
                // A value such as "5" is converted to key 5 and checked by loading that merchant
                // account. Any value containing "none" goes to the clear branch instead.
                if (strMAValueCheck.Trim() != "" && strMAValueCheck.IndexOf("none") == -1)
                {
                    oMA.Clear();
                    oMA.MerchantAccountKey = Converter.CastToInt(strMAValueCheck);
                    result = oMA.LoadByKey();

                    // The register's check account is changed only when the account was found. On
                    // no data, the register keeps its old account, and the lookup's result is what
                    // the method carries forward.
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        oReg.CheckSetup.MerchantAccountKey.MerchantAccountKey = oMA.MerchantAccountKey;
                        result = oReg.CheckSetup.MerchantAccountKey.LoadByKey();
                    }
                }
                else
                {
                    // This result replaces the running result, since check is the first step. The
                    // credit and debit clears add to it instead.
                    result = oReg.CheckSetup.MerchantAccountKey.Clear();
                }
                #endregion

                #region Set Credit Merchant Account
                // The Credit and Debit lookups run only when the previous step succeeded. A
                // failure in an earlier step is kept and returned. The clear branches run whatever
                // the previous result was and add their result to it.
                if (strMAValueCredit.Trim() != "" && strMAValueCredit.IndexOf("none") == -1)
                {
                    // Credit lookup, skipped when the check step did not succeed. Its own result
                    // then replaces the running result.
                    if (result.IsSuccess)
                    {
                        oMA.Clear();
                        oMA.MerchantAccountKey = Converter.CastToInt(strMAValueCredit);
                        result = oMA.LoadByKey();

                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            oReg.CreditSetup.MerchantAccountKey.MerchantAccountKey = oMA.MerchantAccountKey;
                            result = oReg.CreditSetup.MerchantAccountKey.LoadByKey();
                        }
                    }
                }
                else
                {
                    result += oReg.CreditSetup.MerchantAccountKey.Clear();
                }
                #endregion

                #region Set Debit Merchant Account
                if (strMAValueDebit.Trim() != "" && strMAValueDebit.IndexOf("none") == -1)
                {
                    // Debit lookup, with the same gating and replacement as the credit step above.
                    if (result.IsSuccess)
                    {
                        oMA.Clear();
                        oMA.MerchantAccountKey = Converter.CastToInt(strMAValueDebit);
                        result = oMA.LoadByKey();

                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            oReg.DebitSetup.MerchantAccountKey.MerchantAccountKey = oMA.MerchantAccountKey;
                            result = oReg.DebitSetup.MerchantAccountKey.LoadByKey();
                        }
                    }
                }
                else
                {
                    result += oReg.DebitSetup.MerchantAccountKey.Clear();
                }
                #endregion
            }

            // The result reflects the last step that assigned to it, plus any clear results that
            // were added.
            return result;
        }

        /// <summary>
        /// Fills the check, debit and credit dropdowns with merchant accounts whose IsChecking,
        /// IsDebit or IsCredit field equals "Y". Each list starts with a blank item whose value is
        /// "none", followed by one item per account. Debit is filled only if the check load
        /// succeeded, and credit only if the debit load succeeded.
        /// </summary>
        public Result AddMerchantAccountDropdown()
        {
            Result result = Result.Success;

            ICashRegister oRegInfo = (ICashRegister)CompList.GetByID(m_Register);

            if (oRegInfo != null)
            {
                DropDownBox oCheckDDB = (DropDownBox)FindControl(GetDecoratedName("ddbCheckMA"));
                DropDownBox oDebitDDB = (DropDownBox)FindControl(GetDecoratedName("ddbDebitMA"));
                DropDownBox oCreditDDB = (DropDownBox)FindControl(GetDecoratedName("ddbCreditMA"));

                // All three controls must be found, or no dropdown is filled and Success is
                // returned.
                if (oCheckDDB != null && oDebitDDB != null && oCreditDDB != null)
                {
                    // A single collection component is loaded three times, each time with a
                    // different filter.
                    IMerchantAccountCollection oMACollection = (IMerchantAccountCollection)NewComponent("Welririx.Cashiering.MerchantAccountCollection", base.CurrentUser);

                    if (oMACollection != null)
                    {
                        // Check
                        DBOperativeCollection col = new DBOperativeCollection();
                        col.Add(new IDOperativeByCommonID("Cashiering", "MerchantAccount.IsChecking", ComparisonOperator.Equal, "Y"));
                        result = oMACollection.Load(col);

                        // When no account matches, no items are added at all, not even the blank
                        // "none" item.
                        if (!result.IsNoDataFound)
                        {
                            DropDownItem item = new DropDownItem();
                            item.ID = "ddiCheckNone";
                            item.Text = " ";
                            item.Image = "";
                            item.Value = "none";
                            oCheckDDB.AddItem(item);

                            foreach (IMerchantAccount oMA in oMACollection)
                            {
                                string value = oMA.MerchantAccountKey.ToString();
                                // Item IDs are the tender prefix followed by the key. For example,
                                // key 12 gives "ddiCheckMA12" with value "12".
                                string name = "ddiCheckMA" + oMA.MerchantAccountKey.ToString();
                                string descr = oMA.AccountName;

                                item = new DropDownItem();
                                item.ID = name;
                                item.Text = descr;
                                item.Image = "";
                                item.Value = value;

                                oCheckDDB.AddItem(item);

                                // This runs once per item, but it writes the same value each time.
                                // Only keys above 1 become the default. Otherwise both the default
                                // and the selection are "none", which matches
                                // RefreshMerchantAccount.
                                if (oRegInfo.CheckSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                {
                                    oCheckDDB.DefaultValue = oRegInfo.CheckSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                }
                                else
                                {
                                    oCheckDDB.DefaultValue = "none";
                                    oCheckDDB.SelectedValue = "none";
                                }
                            }
                        }
                    }

                    // Debit
                    if (result.IsSuccess)
                    {
                        DBOperativeCollection col1 = new DBOperativeCollection();
                        col1.Add(new IDOperativeByCommonID("Cashiering", "MerchantAccount.IsDebit", ComparisonOperator.Equal, "Y"));
                        // The debit filter is applied to the same collection object, and the loop
                        // below lists what this load returns.
                        result = oMACollection.Load(col1);

                        if (!result.IsNoDataFound)
                        {
                            DropDownItem item = new DropDownItem();
                            item.ID = "ddiDebitNone";
                            item.Text = " ";
                            item.Image = "";
                            item.Value = "none";
                            oDebitDDB.AddItem(item);

                            foreach (IMerchantAccount oMA in oMACollection)
                            {
                                string value = oMA.MerchantAccountKey.ToString();
                                string name = "ddiDebitMA" + oMA.MerchantAccountKey.ToString();
                                string descr = oMA.AccountName;

                                item = new DropDownItem();
                                item.ID = name;
                                item.Text = descr;
                                item.Image = "";
                                item.Value = value;

                                oDebitDDB.AddItem(item);

                                if (oRegInfo.DebitSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                {
                                    oDebitDDB.DefaultValue = oRegInfo.DebitSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                }
                                else
                                {
                                    oDebitDDB.DefaultValue = "none";
                                    oDebitDDB.SelectedValue = "none";
                                }

                            }
                                
                        }
                    }

                    // Credit
                    if (result.IsSuccess)
                    {
                        DBOperativeCollection col2 = new DBOperativeCollection();
                        col2.Add(new IDOperativeByCommonID("Cashiering", "MerchantAccount.IsCredit", ComparisonOperator.Equal, "Y"));
                        // The credit filter follows the same pattern. The result of this load
                        // becomes the method's return value when this step runs.
                        result = oMACollection.Load(col2);

                        if (!result.IsNoDataFound)
                        {
                            DropDownItem item = new DropDownItem();
                            item.ID = "ddiCreditNone";
                            item.Text = " ";
                            item.Image = "";
                            item.Value = "none";
                            oCreditDDB.AddItem(item);

                            foreach (IMerchantAccount oMA in oMACollection)
                            {
                                string value = oMA.MerchantAccountKey.ToString();
                                string name = "ddiCreditMA" + oMA.MerchantAccountKey.ToString();
                                string descr = oMA.AccountName;

                                item = new DropDownItem();
                                item.ID = name;
                                item.Text = descr;
                                item.Image = "";
                                item.Value = value;

                                oCreditDDB.AddItem(item);

                                if (oRegInfo.CreditSetup.MerchantAccountKey.MerchantAccountKey > 1)
                                {
                                    oCreditDDB.DefaultValue = oRegInfo.CreditSetup.MerchantAccountKey.MerchantAccountKey.ToString();
                                }
                                else
                                {
                                    oCreditDDB.DefaultValue = "none";
                                    oCreditDDB.SelectedValue = "none";
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Resets the tender checkboxes to "false", the three dropdowns to "none", and the machine
        /// name, MAC and CPU boxes to empty. This is needed because PopulateTemplateTenderType only
        /// ever sets checkboxes to checked, so without this reset a box checked for the old group
        /// would stay checked.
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
        /// Copies the register group's tender settings onto the screen controls only. The register
        /// object's own setups are not changed here, and it returns Success every time.
        /// </summary>
        private Result PopulateTemplateTenderType()
        {
            Result result = Result.Success;

            ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);

            if (oReg != null)
            {
                #region Check
                // Only true flags are written, as a checked attribute. False flags depend on
                // ClearTenderTypeSetup having unchecked the box first.
                if (oReg.RegisterGroupSetupKey.CheckSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsCheckAllowed", "checked", true);

                }

                if (oReg.RegisterGroupSetupKey.CheckSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsCheckOpenCashDrawer", "checked", true);
                }
                #endregion

                #region Debit
                if (oReg.RegisterGroupSetupKey.DebitSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsDebitAllowed", "checked", true);
                }

                if (oReg.RegisterGroupSetupKey.DebitSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsDebitOpenCashDrawer", "checked", true);
                }
                #endregion

                #region Credit
                if (oReg.RegisterGroupSetupKey.CreditSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsCreditAllowed", "checked", true);
                }

                if (oReg.RegisterGroupSetupKey.CreditSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsCreditOpenCashDrawer", "checked", true);
                }
                #endregion

                #region Cash
                if (oReg.RegisterGroupSetupKey.CashSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsCashAllowed", "checked", true);
                }

                if (oReg.RegisterGroupSetupKey.CashSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsCashOpenCashDrawer", "checked", true);
                }
                #endregion

                #region Escrow
                if (oReg.RegisterGroupSetupKey.EscrowSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsEscrowAllowed", "checked", true);
                }

                if (oReg.RegisterGroupSetupKey.EscrowSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsEscrowOpenCashDrawer", "checked", true);
                }
                #endregion

                #region Misc
                if (oReg.RegisterGroupSetupKey.MiscSetup.IsTenderAllowed)
                {
                    SetControlAttribute("cbIsMiscAllowed", "checked", true);
                }

                if (oReg.RegisterGroupSetupKey.MiscSetup.IsOpendrawerOnTransaction)
                {
                    SetControlAttribute("cbIsMiscOpenCashDrawer", "checked", true);
                }
                #endregion


                // The group's merchant account keys are written to the dropdowns as decimal
                // strings, for example key 3 becomes "3".
                SetControlValue("ddbCheckMA", oReg.RegisterGroupSetupKey.CheckSetup.MerchantAccountKey.MerchantAccountKey.ToString());
                SetControlValue("ddbCreditMA", oReg.RegisterGroupSetupKey.CreditSetup.MerchantAccountKey.MerchantAccountKey.ToString());
                SetControlValue("ddbDebitMA", oReg.RegisterGroupSetupKey.DebitSetup.MerchantAccountKey.MerchantAccountKey.ToString());
            }

            return result;

        }

        /// <summary>
        /// Adds nothing to the base update rule. The save path used here is OnUpdateRegister.
        /// </summary>
        public override Result DefaultUpdateRule()
        {
            return base.DefaultUpdateRule();
        }
        /// <summary>
        /// Save handler. It copies the dropdown choices into the register, records whether the
        /// register still matches its group, and writes the register. On success it queues a
        /// success command for the page.
        /// </summary>
        public Result OnUpdateRegister()
        {
            Result result = Result.Success;
            ICashRegister oRegInfo = (ICashRegister)CompList.GetByID(m_Register);

            if (oRegInfo == null)
            {
                // A missing register in CompList is reported as an expired session, with a
                // critical severity and code 3437011.
                result = new Result(3437011, ResultSeverity.Critical, "Session has expired.");
            }
            else
            {
                result = SetMerchantAccount(oRegInfo);
                // The flag is computed after SetMerchantAccount reads the dropdowns into the
                // register, so the comparison uses the accounts just picked on screen.
                oRegInfo.IsUsingRegisterGroup = CheckIfUsingTemplate(oRegInfo);

                // IsUsingRegisterGroup has already been set at this point, even when the merchant
                // account step failed and no update is made.
                if (result.IsSuccess)
                {
                    result = oRegInfo.UpdateRegister();
                    if (result.IsSuccess)
                    {
                        // The page's success command is queued only after UpdateRegister succeeds,
                        // and its result becomes the return value.
                        result = Page.AddCommand(new CmdUpdateRecordSuccess());
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Opens the register group search applet. OnRegisterGroupClosed receives the chosen group
        /// when it closes. The result of CallChildApplet is not used, so this returns Success.
        /// </summary>
        public Result OnRegisterGroupClicked()
        {
            Result result = Result.Success;

            CallChildApplet("Welririx.Cashiering.RegisterGroupSearchApplet", new EventDelegate(OnRegisterGroupClosed), null);

            return result;
        }

        /// <summary>
        /// Callback from the group search. The first element of key is the chosen group's key, and
        /// an empty array means nothing was chosen, so nothing changes.
        /// </summary>
        public Result OnRegisterGroupClosed(params object[] key)
        {
            Result result = Result.Success;

            if (key.Length > 0)
            {
                ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
                IRegisterGroupSetup oRegGroup = (IRegisterGroupSetup)NewComponent("Welririx.Cashiering.RegisterGroupSetup", base.CurrentUser);

                if (oRegGroup != null && oReg != null)
                {
                    // Converts the returned key to an int and loads that group. Only a group that
                    // is found is assigned below.
                    int nKey = Welririx.Core.Converter.CastToInt(key[0]);
                    oRegGroup.RegisterGroupSetupKey = nKey;
                    result = oRegGroup.LoadByKey();

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        // The register now points at the new group before the user answers the
                        // prompt below. Declining the prompt does not undo this.
                        oReg.RegisterGroupSetupKey = oRegGroup;
                        SetControlValue("ebRegisterGroup", oRegGroup.RegisterGroup);

                        // When the register followed its old group, the screen is reset and filled
                        // from the new group without asking. Otherwise the user is asked first,
                        // and the answer goes to OnUseRegisterGroupConfirm.
                        if (oReg.IsUsingRegisterGroup)
                        {
                            // If the screen is using the template and selecting another register group, then need to clear old value
                            ClearTenderTypeSetup();
                            result = this.PopulateTemplateTenderType();
                        }
                        else
                        {
                            string msg = "The tender type setting for this register are different from those for its group. Do you want to update the register with the group settings?";
                            // The message box result is added to the load result. The choice
                            // itself is handled in the callback, not here.
                            result += OpenMessageBox(
                                msg,
                                CmdShowMessageBox.MessageBoxType.YesNo,
                                new EventDelegate(OnUseRegisterGroupConfirm),
                                CmdShowMessageBox.MessageBoxButton.OK);
                        }
                        
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Message box callback. Only a first argument that converts to exactly "Yes" resets the
        /// tender settings and fills them from the register's current group. Any other answer, or
        /// no argument, leaves the screen as it is.
        /// </summary>
        public Result OnUseRegisterGroupConfirm(params object[] obj)
        {
            Result result = Result.Success;

            if (obj.Length > 0 && Welririx.Core.Converter.CastToString(obj[0]).Equals("Yes"))
            {
                ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);

                if (oReg != null)
                {
                    // Clearing must come before populating, because populating only checks boxes
                    // and never unchecks them.
                    ClearTenderTypeSetup();
                    result = this.PopulateTemplateTenderType();

                }
            }

            return result;
        }

        /// <summary>
        /// Reloads the register's group into a fresh component, setting only the group's
        /// RegisterGroup value taken from the register's current group. When the load finds data,
        /// the register's group reference is replaced. Screen controls are not touched. The
        /// register's group must be non-null.
        /// </summary>
        public Result OnRegisterGroupChange()
        {
            Result result = Result.Success;
            ICashRegister oReg = (ICashRegister)CompList.GetByID(m_Register);
            IRegisterGroupSetup oRegGroup = (IRegisterGroupSetup)NewComponent("Welririx.Cashiering.RegisterGroupSetup", base.CurrentUser);

            if (oReg != null && oRegGroup != null)
            {
                oRegGroup.RegisterGroup = oReg.RegisterGroupSetupKey.RegisterGroup;

                result = oRegGroup.Load();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    oReg.RegisterGroupSetupKey = oRegGroup;
                }
            }

            return result;
        }
	}

	#endregion

}
