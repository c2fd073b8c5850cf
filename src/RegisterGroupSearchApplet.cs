using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Cashiering
{
	/// <summary>
	/// Modal list of the register groups the user may access, searched by name prefix; Select
	/// closes it returning the chosen group's RegisterGroupSetupKey.
	/// </summary>
	public class RegisterGroupSearchApplet : InfoViewerApplet
	{
		private const string m_sRegisterGroupColl = "RegisterGroupSetupCollection";

		public override Result InitView()
		{
			return OpenModalWindow(PagePath + "/RegisterGroupSearch.aspx", 500, 500, "Register Group Search");
		}

		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;
			oResult = base.SetDefaultValues();
			if (oResult.IsSuccess)
			{
				CompList.Add("Welririx.Cashiering.RegisterGroupSetupCollection", m_sRegisterGroupColl);
			}
			return oResult;
		}

		protected override Result InitialLoad()
		{
			return DefaultSearchRule();
		}

		/// <summary>
		/// Lists the accessible groups whose name starts with the name box's text.
		/// </summary>
		public override Result DefaultSearchRule()
		{
			Result oResult = Result.Success;
			IRegisterGroupSetupCollection oAllGroups = (IRegisterGroupSetupCollection)NewComponent("Welririx.Cashiering.RegisterGroupSetupCollection");
			IRegisterGroupSetupCollection oGroups = (IRegisterGroupSetupCollection)CompList.GetByID(m_sRegisterGroupColl);
			oResult = oAllGroups.Load(true);
			if (oResult.IsSuccess)
			{
				ArrayList lstAccessible = new ArrayList();
				foreach (IRegisterGroupSetup oGroup in oAllGroups)
				{
					if (CurrentUser.HasAccess(oGroup.AccessItem.AccessId))
						lstAccessible.Add(oGroup.RegisterGroupSetupKey);
				}
				DBOperativeCollection colOuter = new DBOperativeCollection();
				DBOperativeCollection colInner = new DBOperativeCollection();
				colOuter.Add(new IDOperativeByCommonID("Cashiering", "REGISTERGROUPSETUP"));
				colInner.Add(new IDOperativeByCommonID("Cashiering", "REGISTERGROUPSETUP.REGISTERGROUPSETUPKEY", ComparisonOperator.IN, lstAccessible));
				string sName = GetControlValue("ebRegisterGroup").ToString().Trim();
				if (sName.Length > 0)
					colInner.Add(new IDOperativeByCommonID("Cashiering", "REGISTERGROUPSETUP.REGISTERGROUP", ComparisonOperator.STARTSWITH, sName));
				oResult = oGroups.Load(colOuter, colInner);
			}
			return oResult;
		}

		public override Result DefaultClearRule()
		{
			return SetControlValue("ebRegisterGroup", "");
		}

		/// <summary>
		/// With a row chosen, closes returning SelectedValue; else the list stays.
		/// </summary>
		public override Result DefaultSelectRule()
		{
			Result oResult = Result.Success;
			GridState oGridState = GetControlValueContaining("grdRegisterGroups") as GridState;
			if (oGridState != null && oGridState.SelectedKey != null)
			{
				oResult = CloseModalView(true, SelectedValue(oGridState));
			}
			return oResult;
		}

		protected virtual object SelectedValue(GridState oGridState)
		{
			return oGridState.SelectedKey;
		}
	}

	/// <summary>
	/// The register group search whose Select returns the group's RegisterGroup name.
	/// </summary>
	public class LookupRegisterGroupApplet : RegisterGroupSearchApplet
	{
		protected override object SelectedValue(GridState oGridState)
		{
			foreach (GridState.GridCell oCell in ((GridState.GridRow)oGridState.SelectedRows[0]).Cells)
			{
				if (oCell.Column.Bind == "RegisterGroupSetup.RegisterGroup")
					return oCell.Value;
			}
			return null;
		}
	}
}
