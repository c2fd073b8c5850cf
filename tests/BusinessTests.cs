/*
 * Tests the cash register business components directly, with no site involved. xUnit builds a new
 * instance for each Fact, so the field initializer gives every test its own seeded database, and
 * makes that database's user the current one. Queries are built from the same display and where
 * operatives the applets pass. Expected lists are compared in order, so they also pin down the
 * order in which the collection loads rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.User;
using Xunit;

namespace Welririx.Cashiering.Tests
{
	/// <summary>
	/// The business components on a fresh database, with the operatives the applets pass.
	/// </summary>
	public class BusinessTests
	{
		/// <summary>
		/// Fresh.Database also sets WelririxUser.Current, so components that read the current user
		/// see this same database file.
		/// </summary>
		private readonly WelririxUser m_User = Fresh.Database();

		/// <summary>
		/// Loads CASHREGISTER rows filtered by the given operatives and returns their RegisterIDs
		/// in load order; with no operatives every row is loaded.
		/// </summary>
		private List<string> RegisterIDs(params IDOperativeByCommonID[] ops)
		{
			CashRegisterCollection oRegisters = new CashRegisterCollection(m_User);
			DBOperativeCollection display = new DBOperativeCollection { new IDOperativeByCommonID("Cashiering", "CASHREGISTER") };
			DBOperativeCollection where = new DBOperativeCollection();
			where.AddRange(ops);
			oRegisters.Load(display, where);
			return oRegisters.Cast<ICashRegister>().Select(r => r.RegisterID).ToList();
		}

		[Fact]
		public void CollectionLoadAppliesEachOperatorAndAndsThem()
		{
			// The NotEqual on the joined group name leaves out WH-01 and POS-300, even though the
			// next case shows that POS-300 exists.
			Assert.Equal(new[] { "FO-01", "POS-100", "CF-01", "POS-200" }, RegisterIDs(
				new IDOperativeByCommonID("Cashiering", "CashRegister.RegisterGroupSetupKey.RegisterGroup", ComparisonOperator.NotEqual, "Warehouse")));
			// The lowercase "pos" still matches POS-100, POS-200 and POS-300, so STARTSWITH is
			// expected to ignore case here.
			Assert.Equal(new[] { "POS-100", "POS-200", "POS-300" }, RegisterIDs(
				new IDOperativeByCommonID("Cashiering", "CASHREGISTER.REGISTERID", ComparisonOperator.STARTSWITH, "pos")));
			// The operatives are ANDed. STARTSWITH POS gives 100, 200 and 300, and IN {1, 3} then
			// drops POS-200, whose group is Cafeteria, key 2.
			Assert.Equal(new[] { "POS-100", "POS-300" }, RegisterIDs(
				new IDOperativeByCommonID("Cashiering", "CASHREGISTER.REGISTERID", ComparisonOperator.STARTSWITH, "POS"),
				new IDOperativeByCommonID("Cashiering", "CASHREGISTER.REGISTERGROUPSETUPKEY", ComparisonOperator.IN, new ArrayList { 1, 3 })));

			MerchantAccountCollection oAccounts = new MerchantAccountCollection(m_User);
			// A query that matches no rows still counts as success, with IsNoDataFound set, rather
			// than as a failure.
			Result oResult = oAccounts.Load(new DBOperativeCollection { new IDOperativeByCommonID("Cashiering", "MerchantAccount.AccountName", ComparisonOperator.Equal, "nobody") });
			Assert.True(oResult.IsSuccess && oResult.IsNoDataFound);
		}

		[Fact]
		public void AddThenLoadByKeyKeepsTendersAccountsAndHardware()
		{
			CashRegister oRegister = new CashRegister(m_User);
			oRegister.RegisterID = "T-1";
			oRegister.RegisterGroupSetupKey.RegisterGroupSetupKey = 2;
			oRegister.CheckSetup.IsTenderAllowed = true;
			oRegister.CheckSetup.MerchantAccountKey.MerchantAccountKey = 2;
			oRegister.EscrowSetup.IsOpendrawerOnTransaction = true;
			RegisterHardwareSetup oHardware = new RegisterHardwareSetup(m_User);
			oHardware.MachineName = "PC-9";
			oRegister.RegisterHardwareSetups.Add(oHardware);
			Assert.True(oRegister.Add().IsSuccess);
			// Add writes the new row's key back onto the object; the test expects it to be above
			// 6.
			Assert.True(oRegister.CashRegisterKey > 6);

			// A second object loaded by key only, so every value asserted below comes from the
			// database, not from oRegister in memory.
			CashRegister oLoaded = new CashRegister(m_User);
			oLoaded.CashRegisterKey = oRegister.CashRegisterKey;
			Assert.True(oLoaded.LoadByKey().IsSuccess);
			Assert.Equal("T-1", oLoaded.RegisterID);
			// Only key 2 was set, so LoadByKey must resolve the group's name as well, here
			// Cafeteria.
			Assert.Equal("Cafeteria", oLoaded.RegisterGroupSetupKey.RegisterGroup);
			Assert.True(oLoaded.CheckSetup.IsTenderAllowed);
			Assert.Equal("City Bank Checks", oLoaded.CheckSetup.MerchantAccountKey.AccountName);
			Assert.True(oLoaded.EscrowSetup.IsOpendrawerOnTransaction);
			// A tender never switched on reads back as not allowed.
			Assert.False(oLoaded.DebitSetup.IsTenderAllowed);
			Assert.Equal(new[] { "PC-9" }, oLoaded.RegisterHardwareSetups.Cast<IRegisterHardwareSetup>().Select(h => h.MachineName));
		}

		[Fact]
		public void GroupAndRegisterLookupsByNameAndID()
		{
			RegisterGroupSetup oGroup = new RegisterGroupSetup(m_User);
			DataSet ds = null;
			Assert.False(oGroup.GetRegisterGroupByName(m_User, "Cafeteria", ref ds).IsNoDataFound);
			Assert.Equal(2, Converter.CastToInt(ds.Tables[0].Rows[0][0]));
			// ds still holds the Cafeteria result, and a miss both reports NoDataFound and sets it
			// back to null.
			Assert.True(oGroup.GetRegisterGroupByName(m_User, "Nowhere", ref ds).IsNoDataFound);
			Assert.Null(ds);

			CashRegister oRegister = new CashRegister(m_User);
			DataSet dsRegisters = null;
			Assert.True(oRegister.GetRegistersByRegisterID(m_User.GetProvider(), "CF-01", ref dsRegisters).IsSuccess);
			Assert.Equal(1, dsRegisters.Tables[0].Rows.Count);
			dsRegisters = null;
			Assert.True(oRegister.GetRegistersByRegisterID(m_User.GetProvider(), "CF-99", ref dsRegisters).IsNoDataFound);
			Assert.Null(dsRegisters);
		}
	}
}
