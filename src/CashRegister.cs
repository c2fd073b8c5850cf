/*
 * Defines the register, register group, merchant account, tender setup and register hardware
 * records, all persisted through CashieringComponent's reflective row mapping. Columns names the
 * properties read from and written to the row, and the property named after the class plus Key is
 * the primary key. Fill reads the columns, then LoadChildren pulls the six tender setups and, for
 * a register, its hardware rows by owner key. Saving writes the owner row first so its new key can
 * go into each tender and hardware row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.User;

namespace Welririx.Cashiering
{
	public class CashRegister : CashieringComponent, ICashRegister
	{
		public CashRegister(WelririxUser user)
			: base(user)
		{
			// Clear must run here because Fill and Store reflect on the current instance of each
			// component-typed column and tender setup, so these must be non-null before any load
			// or save.
			Clear();
		}

		protected override string[] Columns
		{
			get
			{
				// Each name must match a property exactly, since Fill and Store look the property
				// up by it and use its upper-cased form as the column; AutoLoad, the hardware list
				// and the tender setups are not part of this row.
				return new[] { "RegisterID", "RegisterType", "EffectiveDate", "ExpireDate", "Location", "Comments", "HasCardReader",
					"HasMediaSlot", "ApplyExtraAsOverPayment", "IsUsingRegisterGroup", "RegisterGroupSetupKey" };
			}
		}

		#region Properties
		public int CashRegisterKey { get; set; }
		public string RegisterID { get; set; }
		public string RegisterType { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public string Location { get; set; }
		public string Comments { get; set; }
		public bool HasCardReader { get; set; }
		public bool HasMediaSlot { get; set; }
		public bool ApplyExtraAsOverPayment { get; set; }
		public bool IsUsingRegisterGroup { get; set; }
		public bool AutoLoad { get; set; }
		public IRegisterGroupSetup RegisterGroupSetupKey { get; set; }
		public ITenderTypeSetup CheckSetup { get; set; }
		public ITenderTypeSetup DebitSetup { get; set; }
		public ITenderTypeSetup CreditSetup { get; set; }
		public ITenderTypeSetup CashSetup { get; set; }
		public ITenderTypeSetup EscrowSetup { get; set; }
		public ITenderTypeSetup MiscSetup { get; set; }
		public IRegisterHardwareSetupCollection RegisterHardwareSetups { get; private set; }
		#endregion

		public override Result Clear()
		{
			// Set before base.Clear, which creates a new instance of each component column's
			// current type and so needs RegisterGroupSetupKey non-null.
			RegisterGroupSetupKey = new RegisterGroupSetup(m_User);
			RegisterHardwareSetups = new RegisterHardwareSetupCollection(m_User);
			return base.Clear();
		}

		protected override Result LoadChildren()
		{
			Result oResult = LoadTenders();
			RegisterHardwareSetupCollection oHardware = new RegisterHardwareSetupCollection(m_User);
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("Cashiering", "REGISTERHARDWARESETUP.CASHREGISTERKEY", ComparisonOperator.Equal, CashRegisterKey));
			Result oLoad = oHardware.Load(new DBOperativeCollection(), where);
			RegisterHardwareSetups = oHardware;
			// A register without hardware is not an error: the collection's NoDataFound is
			// dropped, while any other hardware result is added to the tender result.
			return oLoad.IsNoDataFound ? oResult : oResult + oLoad;
		}

		/// <summary>
		/// Stores the register with its tender setups and hardware and sets CashRegisterKey.
		/// </summary>
		public Result Add()
		{
			// A zero key makes Store insert and set CashRegisterKey from the new row; only the
			// register's own key is reset.
			CashRegisterKey = 0;
			return UpdateRegister();
		}

		/// <summary>
		/// Stores the register, its tender setups and its hardware.
		/// </summary>
		public Result UpdateRegister()
		{
			// The register row goes first so CashRegisterKey holds its key before the tender and
			// hardware rows below are written with it.
			Result oResult = Store(new Dictionary<string, object>());
			oResult += StoreTenders();
			foreach (RegisterHardwareSetup oSetup in RegisterHardwareSetups)
			{
				Dictionary<string, object> extra = new Dictionary<string, object>();
				// The owner key goes in CASHREGISTERKEY, the column LoadChildren filters on.
				extra["CASHREGISTERKEY"] = CashRegisterKey;
				oResult += oSetup.Store(extra);
			}
			return oResult;
		}

		/// <summary>
		/// Fills ds with the registers of that ID; NoDataFound, ds untouched, when there are none.
		/// </summary>
		public Result GetRegistersByRegisterID(DataProvider provider, string registerId, ref DataSet ds)
		{
			return SelectInto(provider, "REGISTERID", registerId, ref ds);
		}
	}

	public class CashRegisterCollection : CashieringCollection<CashRegister>, ICashRegisterCollection
	{
		public CashRegisterCollection(WelririxUser user)
			: base(user)
		{
		}

		public Result Add(ICashRegister register)
		{
			return AddItem(register);
		}
	}

	public class RegisterGroupSetup : CashieringComponent, IRegisterGroupSetup
	{
		public RegisterGroupSetup(WelririxUser user)
			: base(user)
		{
			Clear();
		}

		protected override string[] Columns
		{
			get { return new[] { "RegisterGroup", "AccessId" }; }
		}

		#region Properties
		public int RegisterGroupSetupKey { get; set; }
		public string RegisterGroup { get; set; }
		public string AccessId { get; set; }
		public ITenderTypeSetup CheckSetup { get; set; }
		public ITenderTypeSetup DebitSetup { get; set; }
		public ITenderTypeSetup CreditSetup { get; set; }
		public ITenderTypeSetup CashSetup { get; set; }
		public ITenderTypeSetup EscrowSetup { get; set; }
		public ITenderTypeSetup MiscSetup { get; set; }

		public AccessItem AccessItem
		{
			get { return new AccessItem { AccessId = AccessId }; }
		}
		#endregion

		protected override Result LoadChildren()
		{
			return LoadTenders();
		}

		/// <summary>
		/// Loads the group named RegisterGroup.
		/// </summary>
		public Result Load()
		{
			DataTable oTable = Select(m_User.GetProvider(), "REGISTERGROUP", RegisterGroup);
			// When several groups share the name, only the first row is filled.
			return oTable.Rows.Count > 0 ? Fill(oTable.Rows[0]) : Result.NoDataFound;
		}

		/// <summary>
		/// Fills ds with the group of that name, its key first; NoDataFound, ds null, when unknown.
		/// </summary>
		public Result GetRegisterGroupByName(WelririxUser user, string registerGroup, ref DataSet ds)
		{
			// Cleared first because SelectInto leaves ds untouched on no match, so an unknown name
			// yields null rather than an earlier DataSet.
			ds = null;
			return SelectInto(user.GetProvider(), "REGISTERGROUP", registerGroup, ref ds);
		}
	}

	public class RegisterGroupSetupCollection : CashieringCollection<RegisterGroupSetup>, IRegisterGroupSetupCollection
	{
		public RegisterGroupSetupCollection(WelririxUser user)
			: base(user)
		{
		}

		/// <summary>
		/// Loads every register group.
		/// </summary>
		public Result Load(bool all)
		{
			// Display names REGISTERGROUPSETUP and the where collection is empty, so every group
			// row is read; an empty table gives NoDataFound.
			return Load(Display, new DBOperativeCollection());
		}
	}

	public class MerchantAccount : CashieringComponent, IMerchantAccount
	{
		public MerchantAccount(WelririxUser user)
			: base(user)
		{
			Clear();
		}

		protected override string[] Columns
		{
			get { return new[] { "AccountName", "IsChecking", "IsDebit", "IsCredit" }; }
		}

		public int MerchantAccountKey { get; set; }
		public string AccountName { get; set; }
		public bool IsChecking { get; set; }
		public bool IsDebit { get; set; }
		public bool IsCredit { get; set; }
	}

	public class MerchantAccountCollection : CashieringCollection<MerchantAccount>, IMerchantAccountCollection
	{
		public MerchantAccountCollection(WelririxUser user)
			: base(user)
		{
		}

		public Result Load(DBOperativeCollection where)
		{
			return Load(Display, where);
		}
	}

	public class TenderTypeSetup : CashieringComponent, ITenderTypeSetup
	{
		public TenderTypeSetup(WelririxUser user)
			: base(user)
		{
			// Made here because this class does not call Clear, and Fill needs an instance to
			// learn which type to create for this column.
			MerchantAccountKey = new MerchantAccount(user);
		}

		protected override string[] Columns
		{
			// MerchantAccountKey is stored as the account's key, or null when that key is 0; the
			// owner key and TENDERTYPE come from StoreTenders.
			get { return new[] { "IsTenderAllowed", "IsOpendrawerOnTransaction", "MerchantAccountKey" }; }
		}

		public int TenderTypeSetupKey { get; set; }
		public bool IsTenderAllowed { get; set; }
		public bool IsOpendrawerOnTransaction { get; set; }
		public IMerchantAccount MerchantAccountKey { get; set; }
	}

	public class RegisterHardwareSetup : CashieringComponent, IRegisterHardwareSetup
	{
		public RegisterHardwareSetup(WelririxUser user)
			: base(user)
		{
			Clear();
		}

		protected override string[] Columns
		{
			get { return new[] { "MachineName", "MacID", "CPUSerial" }; }
		}

		public int RegisterHardwareSetupKey { get; set; }
		public string MachineName { get; set; }
		public string MacID { get; set; }
		public string CPUSerial { get; set; }
	}

	public class RegisterHardwareSetupCollection : CashieringCollection<RegisterHardwareSetup>, IRegisterHardwareSetupCollection
	{
		public RegisterHardwareSetupCollection(WelririxUser user)
			: base(user)
		{
		}

		public Result Add(IRegisterHardwareSetup setup)
		{
			// Appends only; the setup is written when the owning register's UpdateRegister runs.
			return AddItem(setup);
		}
	}
}
