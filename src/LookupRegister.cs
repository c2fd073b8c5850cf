using System;
using System.Collections;
using System.Data;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Exceptions;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.User;

namespace Welririx.Cashiering
{
	/// <summary>
	/// LookupRegister search applet.
	/// </summary>
	
	public class LookupRegister : SearchApplet
	{
		/// <summary>
		/// State key for the client-id prefix of the search group box, which is kept between
		/// requests.
		/// </summary>
		private const string m_Decorator = "DecoratorID";
		private const string m_sAccessPath = "Cashiering/Register Groups/";

		/// <summary>
		/// Client-id prefix of the search group box. Returns an empty string when nothing is saved,
		/// so callers can join it to a control id without a null check.
		/// </summary>
		protected string DecoratorID
		{
			get { return GetStateValue(m_Decorator) != null ? (string)GetStateValue(m_Decorator) : ""; }
			set { SaveStateValue(m_Decorator, value); }
		}
		public LookupRegister() : base()
		{
		}

		public override Result InitView()
		{	//load the search applet
			// The current page is kept in state so that CleanUpStateSettings can clear it when the
			// search closes.
			SaveStateValue("CurrentPage", "RegisterLookup.ascx");
			return InitView(false, PagePath + "/RegisterLookup.ascx");
		}


		/// <summary>
		/// Runs the base load, records the control-id prefix, and then runs the first search with
		/// the access filter applied.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result = base.InitialLoad();

			if (result.IsSuccess)
			{
				// need to get the ID of the control to add the select button after the ID.
				GroupBox search = (GroupBox)FindControl("gbRegisterLookup");
				if (search != null)
				{
					// For example, a ClientID of "ctl00_main_gbRegisterLookup" gives an index of
					// 11 and a prefix of "ctl00_main_". An index of 0 or -1 leaves DecoratorID
					// unchanged.
					int iSearchGroup = search.ClientID.IndexOf("gbRegisterLookup");
					if (iSearchGroup > 0)
					{
						string id = search.ClientID.Substring(0, iSearchGroup);
						DecoratorID = id;
					}

				}
			}

			// Adds one NotEqual operative for each register group the user cannot access, so the
			// first result set leaves out those groups' registers. When the user can access every
			// group, ops stays empty and the search is unfiltered.
			if (result.IsSuccess)
			{	//get the register group setup records
				DBOperativeCollection ops = new DBOperativeCollection();
				IRegisterGroupSetupCollection registerGroupCollection =
					(IRegisterGroupSetupCollection)NewComponent("Welririx.Cashiering.RegisterGroupSetupCollection", CurrentUser);
				result += registerGroupCollection.Load(true);
				//go through each record gathering the access id's of those that the current user does
				//not have access to
				foreach (IRegisterGroupSetup iSetup in registerGroupCollection)
				{
					//if the user does not have access to this item
					if (!CurrentUser.HasAccess(iSetup.AccessItem.AccessId))
					{	//add this to the negative filtering
						ops.Add(new IDOperativeByCommonID("Cashiering",
							"CashRegister.RegisterGroupSetupKey.RegisterGroup", ComparisonOperator.NotEqual,
							iSetup.RegisterGroup));
					}
				}
				//make sure that any other commands are added
				result += PerformSearchAddingWhereOps(ops);
			}
			//return the result
			return result;
		}

		/// <summary>
		/// Returns the CashRegisterKey of the selected grid row, or 0 when no row is selected. The
		/// grid's state key carries a naming-container prefix, so the key is matched on its
		/// "gdSearch" ending.
		/// </summary>
		private int GetRegisterKey()
		{
			int iRegKey = 0;
			string sControlId = "";
			foreach (DictionaryEntry de in VContext.ControlValues)
			{
				if (de.Key.ToString().EndsWith("gdSearch"))
				{
					sControlId = de.Key.ToString();
					break;
				}
			}
			if (sControlId != null)
			{
				GridState OldState = GetControlValue(sControlId) as GridState;

				if (OldState != null && OldState.SelectedKey != null)
				{
					if (OldState.SelectedRows.Count > 0)
					{
						IEnumerator p = OldState.SelectedRows.GetEnumerator();
						while (p.MoveNext())
						{
							GridState.GridRow row = (GridState.GridRow)p.Current;
							foreach (GridState.GridCell item in row.Cells)
							{
								if (item.Column.ID != null &&
									item.Column.Bind.CompareTo("CashRegister.CashRegisterKey") == 0)
								{
									// int.Parse throws if the bound cell does not hold an integer.
									iRegKey = int.Parse(item.Value.ToString());

									break;
								}
							}
						}
					}
				}
				else
					OpenMessageBox("Select an item from the grid.");
			}
			return iRegKey;
		}

		/// <summary>
		/// Base cleanup runs first, then the two state keys this applet adds are cleared.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			ClearStateValue("CurrentPage");
            ClearStateValue(m_Decorator);
		}

		/// <summary>
		/// Builds the same access filter as InitialLoad. Both must stay in step, or a later search
		/// would show registers that the first search hid.
		/// </summary>
		public override Result PerformSearch()
		{
			Result result = Result.Success;
			DBOperativeCollection ops = new DBOperativeCollection();
			IRegisterGroupSetupCollection registerGroupCollection =
				(IRegisterGroupSetupCollection)NewComponent("Welririx.Cashiering.RegisterGroupSetupCollection", CurrentUser);
			result += registerGroupCollection.Load(true);
			//go through each record gathering the access id's of those that the current user does
			//not have access to
			foreach (IRegisterGroupSetup iSetup in registerGroupCollection)
			{
				//if the user does not have access to this item
				if (!CurrentUser.HasAccess(iSetup.AccessItem.AccessId))
				{	//add this to the negative filtering
				ops.Add(new IDOperativeByCommonID("Cashiering",
					"CashRegister.RegisterGroupSetupKey.RegisterGroup", ComparisonOperator.NotEqual,
					iSetup.RegisterGroup));
				}
			}
			//make sure that any other commands are added
			result += PerformSearchAddingWhereOps(ops);
			
			return result;
		}
		
		public override Result ClearForm()
		{
			return base.ClearForm ();
		}
		
		/// <summary>
		/// Quitting also runs CleanUp, so the applet's saved state does not carry over to the next
		/// time it is opened.
		/// </summary>
		public override Result QuitSearch()
		{	Result result = Result.Success;
			result = base.QuitSearch ();
			result += CleanUp ();
			return result; 
		}

		public Result OnRegisterGoupClicked()
		{
			Result result = Result.Success;

			// Opens the register group lookup as a child. Its return values arrive in
			// OnRegisterGroupClosed.
			result  = CallChildApplet("Welririx.Cashiering.LookupRegisterGroupApplet", new EventDelegate(OnRegisterGroupClosed), null);

			return result;
			
		}

		public Result OnRegisterGroupClosed(params object[] args)
		{
			Result result = Result.Success;

			// The first returned value goes into the register group edit box. The control id is
			// built from the DecoratorID prefix so that it matches the box's client id inside the
			// group box. With no arguments, the box is left as it was.
			if (args.Length > 0)
			{
				string strRegisterGroup = args[0].ToString();
				SetControlValue(DecoratorID + "SearchEdit_ebRegisterGroup", strRegisterGroup);
			}

			return result;
		}


		/// <summary>
		/// Removes from the search grid every row whose REGID matches a register in the given
		/// group. It uses the saved grid state when one exists, and otherwise the grid control's
		/// own data source.
		/// </summary>
		private Result RemoveNonAccessRegisters(int registerGroupSetupKey)
		{
			Result result = Result.Success;
			//get the state object of our grid with the search results
			string sGridId = "gdSearch";
			GridState state = FindGridState(sGridId);
			if (state != null)
			{	//get some cash registers
				ICashRegisterCollection cashRegisterCollection =
					(ICashRegisterCollection)NewComponent("Welririx.Cashiering.CashRegisterCollection", CurrentUser);
				if (cashRegisterCollection != null)
				{	//create some criteria for the load
					DBOperativeCollection display = new DBOperativeCollection();
					DBOperativeCollection whereClause = new DBOperativeCollection();
					display.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER"));
					whereClause.Add(new IDOperativeByCommonID("Cashiering",
						"CASHREGISTER.REGISTERGROUPSETUPKEY", ComparisonOperator.Equal,
						registerGroupSetupKey));
					
					//load the registers for this group
					result = cashRegisterCollection.Load(display, whereClause);
					if (result.IsSuccess)
					{
						foreach (ICashRegister iReg in cashRegisterCollection)
						{	//get a collection of the rows in the grid
							DataRowCollection grdRows = state.Data.Table.Rows;
							//go through each row in the grid
							for (int i=0; i < grdRows.Count; i++)
							{	//if we find this match
								// Rows already marked Deleted are skipped, because reading a field
								// of a deleted DataRow throws.
								if (grdRows[i]["REGID"].ToString() == iReg.RegisterID &&
									grdRows[i].RowState != DataRowState.Deleted)
								{	//remove the row
									grdRows.RemoveAt(i);
									//lets try this again, but for the entire collection this time
									//since it is possible we have more than one item to remove.
									i = -1;
								}
							}
						}
					}
				}
			}
			else
			{
				Grid grdSearch = (Grid)FindControl(sGridId);
				if (grdSearch != null)
				{	//get some cash registers
					ICashRegisterCollection cashRegisterCollection =
						(ICashRegisterCollection)NewComponent("Welririx.Cashiering.CashRegisterCollection", CurrentUser);
					if (cashRegisterCollection != null)
					{	//create some criteria for the load
						DBOperativeCollection display = new DBOperativeCollection();
						DBOperativeCollection whereClause = new DBOperativeCollection();
						display.Add(new IDOperativeByCommonID("Cashiering", "CASHREGISTER"));
						whereClause.Add(new IDOperativeByCommonID("Cashiering",
							"CASHREGISTER.REGISTERGROUPSETUPKEY", ComparisonOperator.Equal,
							registerGroupSetupKey));
					
						//load the registers for this group
						result = cashRegisterCollection.Load(display, whereClause);
						if (result.IsSuccess)
						{
							foreach (ICashRegister iReg in cashRegisterCollection)
							{	//get a collection of the rows in the grid
								DataRowCollection grdRows = grdSearch.State.DataSource.Table.Rows;
								//go through each row in the grid
								for (int i=0; i < grdRows.Count; i++)
								{	//if we find this match
									if (grdRows[i]["REGID"].ToString() == iReg.RegisterID &&
										grdRows[i].RowState != DataRowState.Deleted)
									{	//remove the row
										grdRows.RemoveAt(i);
										//lets try this again, but for the entire collection this time
										//since it is possible we have more than one item to remove.
										i = -1;
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A key matches when it equals the grid id or contains "_" plus the id, which covers ids
		/// prefixed by naming containers. The value's type is checked by full name before the cast.
		/// Returns null when there is no match.
		/// </summary>
		private GridState FindGridState(string sGridID)
		{
			string id = "_" + sGridID;
			IDictionaryEnumerator iEnum = VContext.ControlValues.GetEnumerator();
			while (iEnum.MoveNext())
			{
				if (iEnum.Key.ToString() == sGridID || iEnum.Key.ToString().IndexOf(id) != -1)
					if (iEnum.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
						return (GridState)iEnum.Value;
			}
			// we did not find one.
			return null;
		}
	}
}
