/*
 * Runs a cash register search in a modal window and returns the chosen register's key.
 * SetDefaultValues puts a register collection and a single register into CompList under the two
 * constant IDs. InitView(key) and InitialLoad use them to show either one register or every
 * register the user may see. DefaultSearchRule filters by register ID prefix and then by the
 * current user's access to each register's group. The grid "grdCashRegisters" shows the
 * collection, and DefaultSelectRule closes the window with the selected key.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Authentication;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.LogException;
using Welririx.Core.LogMessage;
using Welririx.Core.MessageManagement;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Cashiering;

namespace Welririx.Cashiering
{
    public class RegisterSearchApplet : InfoViewerApplet
    {
        /// <summary>
        /// Nothing here reads this access path; access checks go through each group's
        /// AccessItem instead.
        /// </summary>
        const string m_sAccessPath = @"Cashiering/Register Groups/";
        /// <summary>
        /// These two IDs name the CompList entries and also the state values removed in
        /// CleanUpStateSettings, so both uses must keep the same strings.
        /// </summary>
        const string m_sCashRegisterColl = "CashRegisterCollection";
        const string m_sCashRegister = "CashRegister";

        public RegisterSearchApplet()
        {
        }

        protected override string PageUrl
        {
            // Resolves to the page under the base PagePath; InitView opens this URL.
            get { return base.PagePath + "/RegisterSearch.aspx"; }
        }


        public override Result InitView()
        {
            Result res = Result.Success;
            
            // Opens a 600 by 600 modal window; the window's result replaces the initial success
            // value.
            res = base.OpenModalWindow(this.PageUrl, 600, 600, "Cash Register Search");
            
            return res;
        }

        /// <summary>
        /// Sets the key on the register held in CompList, loads it, then opens the window. Results
        /// are joined with +=, so a failed load is still reported. If no register is in CompList,
        /// the key is ignored and the window just opens.
        /// </summary>
        public override Result InitView(object key)
        {
            Result res = Result.Success;

            ICashRegister oCashRegister = (ICashRegister)base.CompList.GetByID(m_sCashRegister);

            if (oCashRegister != null)
            {
                oCashRegister.CashRegisterKey = Converter.CastToInt(key);
                res += oCashRegister.LoadByKey();
            }

            res += this.InitView();
            return res;
        }

        /// <summary>
        /// Empties the collection first so no old rows show. A register key above zero shows just
        /// that register; zero or a negative key lists all registers the user can access.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            ICashRegisterCollection oCashRegisterColl = (ICashRegisterCollection)base.CompList.GetByID(m_sCashRegisterColl);
            ICashRegister oCashRegister = (ICashRegister)base.CompList.GetByID(m_sCashRegister);

            if (oCashRegisterColl != null && oCashRegister != null)
            {
                res = oCashRegisterColl.Clear();
                if (oCashRegister.CashRegisterKey > 0)
                {
                    // res already holds the Clear result, so a failed Clear also stops the
                    // register from being shown.
                    res += oCashRegister.LoadByKey();
                    if (res.IsSuccess)
                    {
                        // Puts the loaded RegisterID into the search box so the box matches the
                        // single row added next.
                        res = base.SetControlValue("ebRegisterId", oCashRegister.RegisterID);
                        res += oCashRegisterColl.Add(oCashRegister);
                    }
                }
                else		// Search and return all registers
                {
                    res = this.GetAllRegisters();
                }
            }
            return res;
        }

        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            // The base defaults must succeed before this applet's components are set up.
            res = base.SetDefaultValues();
            if (res.IsSuccess)
            {

                if (base.CompList != null)
                {
                    base.CompList.Clear();
                }

                if (base.CompList.GetByID(m_sCashRegisterColl) == null)
                {
                    ICashRegisterCollection oCashRegisterColl = (ICashRegisterCollection)base.NewComponent("Welririx.Cashiering.CashRegisterCollection", base.CurrentUser);
                    if (oCashRegisterColl != null)
                    {
                        base.CompList.Add(oCashRegisterColl, m_sCashRegisterColl);
                    }
                }
                // The single register is added by its type name rather than as an instance created
                // here.
                base.CompList.Add("Welririx.Cashiering.CashRegister", m_sCashRegister);
            }
            return res;
        }

        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, then this applet's two state values are cleared.
            base.CleanUpStateSettings();

            this.ClearStateValue(m_sCashRegisterColl);
            this.ClearStateValue(m_sCashRegister);
        }

        public override Result DefaultSelectRule()
        {
            Result res = Result.Success;
            
            // Only a grid row that is actually selected closes the window. With no grid state or
            // no selection, success is returned and the window stays open.
            GridState oGridState = this.FindGridState("grdCashRegisters");

            if (oGridState != null)
            {
                object oSelectedID = oGridState.SelectedKey;
                
                if (oSelectedID != null)
                {
                    return base.CloseModalView(true, oSelectedID);
                }
            }
            return res;
        }

        public override Result DefaultSearchRule()
        {
            Result res = Result.Success;
            string sKey = this.GetControlValue("ebRegisterId").ToString();
            ArrayList lstRegGrpSetup = new ArrayList();
            
            // An empty or all-whitespace entry, or a lone "%", lists every accessible register
            // instead of searching.
            if (sKey.Trim().Length == 0 || sKey.Equals("%"))	// Search and return all registers
            {
                res = this.GetAllRegisters();
            }
            else // Perform search
            {
                ICashRegisterCollection oCashRegisterColl = (ICashRegisterCollection)base.CompList.GetByID(m_sCashRegisterColl);
                ICashRegisterCollection oSearchCashRegisterColl = (ICashRegisterCollection)this.NewComponent("Welririx.Cashiering.CashRegisterCollection", this.CurrentUser);
                IRegisterGroupSetupCollection oRegGrpSetupColl = (IRegisterGroupSetupCollection)this.NewComponent("Welririx.Cashiering.RegisterGroupSetupCollection", this.CurrentUser);
                if (oCashRegisterColl != null && oSearchCashRegisterColl != null && oRegGrpSetupColl != null)
                {
                    // The shown collection is emptied before searching, so the old rows go away
                    // even when the search then fails or finds nothing.
                    res = oCashRegisterColl.Clear();

                    DBOperativeCollection colOuter = new DBOperativeCollection();
                    DBOperativeCollection colInner = new DBOperativeCollection();

                    colOuter.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER"));
                    // Prefix match on the register ID: for "R1", "R1" and "R10" match but "XR1"
                    // does not.
                    colInner.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER.REGISTERID", ComparisonOperator.STARTSWITH, sKey));

                    res = oSearchCashRegisterColl.Load(colOuter, colInner);
                    if (res.IsSuccess)
                    {
                        foreach (ICashRegister oSearchCashRegister in oSearchCashRegisterColl)
                        {
                            // Collects each found register's group setup key; registers in the
                            // same group add the same key more than once.
                            lstRegGrpSetup.Add(oSearchCashRegister.RegisterGroupSetupKey.RegisterGroupSetupKey);
                        }
                        if (lstRegGrpSetup.Count > 0)
                        {
                            colOuter.Clear();
                            colInner.Clear();

                            colOuter.Add(new IDOperativeByCommonID("Cashiering", "REGISTERGROUPSETUP"));
                            // Loads only the group setups that the found registers belong to.
                            colInner.Add(new IDOperativeByCommonID("Cashiering", "REGISTERGROUPSETUP.REGISTERGROUPSETUPKEY", ComparisonOperator.IN, lstRegGrpSetup));

                            res = oRegGrpSetupColl.Load(colOuter, colInner);

                            if (res.IsSuccess)
                            {
                                // The list is reused: after this it holds only the keys of groups
                                // the current user may access.
                                lstRegGrpSetup.Clear();
                                foreach (IRegisterGroupSetup oRegGroupSetup in oRegGrpSetupColl)
                                {
                                    if (this.CurrentUser.HasAccess(oRegGroupSetup.AccessItem.AccessId))
                                    {
                                        lstRegGrpSetup.Add(oRegGroupSetup.RegisterGroupSetupKey);
                                    }
                                }
                                if (lstRegGrpSetup.Count > 0)
                                {
                                    // Keeps only registers whose group is accessible. For example,
                                    // if register A is in group 5 and B is in group 7 and the user
                                    // can access only group 5, only A is added.
                                    foreach (ICashRegister oSearchCashRegister in oSearchCashRegisterColl)
                                    {
                                        if (lstRegGrpSetup.Contains(oSearchCashRegister.RegisterGroupSetupKey.RegisterGroupSetupKey))
                                        {
                                            res += oCashRegisterColl.Add(oSearchCashRegister);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            GridState oGridState = this.FindGridState("grdCashRegisters");
            if (oGridState != null)
            {
                // Refresh runs on every path, so an empty or failed search shows an empty grid.
                // Its result is added to any earlier res, so a failure is kept.
                res += oGridState.Refresh(true);
            }

            return res;


        }

        /// <summary>
        /// Only empties the search box; the collection and the grid keep their rows until the next
        /// search.
        /// </summary>
        public override Result DefaultClearRule()
        {
            Result res = Result.Success;
            
            res = base.SetControlValue("ebRegisterId", "");
            
            return res;
        }

        /// <summary>
        /// Loads every group setup, keeps those whose AccessItem the user can access, then loads
        /// the registers belonging to those groups. If no group is accessible, the collection stays
        /// empty after the Clear. This method does not refresh the grid itself; DefaultSearchRule
        /// refreshes it afterwards.
        /// </summary>
        private Result GetAllRegisters()
        {
            Result res = Result.Success;

            ArrayList lstRegGrpSetup = new ArrayList();
            ICashRegisterCollection oCashRegisterColl = (ICashRegisterCollection)base.CompList.GetByID(m_sCashRegisterColl);
            IRegisterGroupSetupCollection oRegGrpSetupColl = (IRegisterGroupSetupCollection)this.NewComponent("Welririx.Cashiering.RegisterGroupSetupCollection", this.CurrentUser);
            if (oRegGrpSetupColl != null && oCashRegisterColl != null)
            {
                res = oCashRegisterColl.Clear();
                res += oRegGrpSetupColl.Load(true);

                if (res.IsSuccess)
                {
                    foreach (IRegisterGroupSetup oRegGroupSetup in oRegGrpSetupColl)
                    {
                        if (this.CurrentUser.HasAccess(oRegGroupSetup.AccessItem.AccessId))
                        {
                            lstRegGrpSetup.Add(oRegGroupSetup.RegisterGroupSetupKey);
                        }
                    }
                    if (lstRegGrpSetup.Count > 0)
                    {
                        DBOperativeCollection colOuter = new DBOperativeCollection();
                        DBOperativeCollection colInner = new DBOperativeCollection();

                        colOuter.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER"));
                        colInner.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER.REGISTERGROUPSETUPKEY", ComparisonOperator.IN, lstRegGrpSetup));

                        // This assignment replaces the earlier combined result, so only the
                        // register load decides success here.
                        res = oCashRegisterColl.Load(colOuter, colInner);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// FindGridState will find the grid state for the passed in gridid (string).  The grid ID's are typically
        /// Grid1, Grid2, Grid3 etc.  The return value is the grid state for the grid specified.
        /// </summary>
        /// <param name="sGridID">The user specified a single grid ID as a string(ex. "Grid1").</param>
        /// <returns>GridState</returns>
        private GridState FindGridState(string sGridID)
        {
            // The correct grid state match has either:
            //		1) gridIDHere_gridStateID = KEY and value Type = GridState	or
            // 		2) gridStateID = KEY and value Type = GridState
            string sEndsWith = "_" + sGridID;
            // Scans every stored control value. A key matches if it equals the grid ID or contains
            // "_" plus the ID anywhere. For example, "grdCashRegisters" matches
            // "x_grdCashRegisters".
            IDictionaryEnumerator oEnumerator = this.VContext.ControlValues.GetEnumerator();
            while (oEnumerator.MoveNext())
            {
                if (oEnumerator.Key.ToString() == sGridID || oEnumerator.Key.ToString().IndexOf(sEndsWith) != -1)
                {
                    // We have the correct ID and the correct grid id type
                    if (oEnumerator.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                    {
                        // The first matching entry whose type name is exactly GridState is
                        // returned. Entries are checked in the dictionary's enumeration order, and
                        // null is returned when nothing matches.
                        return (GridState)oEnumerator.Value;
                    }
                }
            }

            // No Match was found - return null
            return null;
        }
    }
}
