/*
 * Declares the contracts the Cashiering classes implement and that callers such as the register
 * group search applet cast to; the collection interfaces enumerate the loaded items. The tender
 * setup and its six named slots are shared by registers and register groups, each tender row
 * stored with the owner's key and a tender type.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.User;

namespace Welririx.Cashiering
{
	/// <summary>
	/// One tender's setup (Check, Debit, Credit, Cash, Escrow, Misc) of a register or a register group.
	/// </summary>
	public interface ITenderTypeSetup
	{
		bool IsTenderAllowed { get; set; }
		bool IsOpendrawerOnTransaction { get; set; }
		/// <summary>
		/// Holds the account record itself; saving writes its key, or null when that key is 0.
		/// </summary>
		IMerchantAccount MerchantAccountKey { get; set; }
	}

	/// <summary>
	/// The six tender setups of a register or a register group.
	/// </summary>
	public interface ITenderTypeSetups
	{
		ITenderTypeSetup CheckSetup { get; }
		ITenderTypeSetup DebitSetup { get; }
		ITenderTypeSetup CreditSetup { get; }
		ITenderTypeSetup CashSetup { get; }
		ITenderTypeSetup EscrowSetup { get; }
		ITenderTypeSetup MiscSetup { get; }
	}

	public interface IMerchantAccount
	{
		/// <summary>
		/// The record's primary key, read and written reflectively by the base class.
		/// </summary>
		int MerchantAccountKey { get; set; }
		string AccountName { get; set; }
		Result Clear();
		Result LoadByKey();
	}

	public interface IMerchantAccountCollection : IEnumerable
	{
		Result Load(DBOperativeCollection where);
	}

	public interface IRegisterGroupSetup : ITenderTypeSetups
	{
		int RegisterGroupSetupKey { get; set; }
		string RegisterGroup { get; set; }
		/// <summary>
		/// Built anew on each read from AccessId.
		/// </summary>
		AccessItem AccessItem { get; }
		Result LoadByKey();
		Result Load();
		Result GetRegisterGroupByName(WelririxUser user, string registerGroup, ref DataSet ds);
	}

	public interface IRegisterGroupSetupCollection : IEnumerable
	{
		/// <summary>
		/// RegisterGroupSetupCollection loads every group.
		/// </summary>
		Result Load(bool all);
		Result Load(DBOperativeCollection display, DBOperativeCollection where);
	}

	public interface IRegisterHardwareSetup
	{
		string MachineName { get; set; }
		string MacID { get; set; }
		string CPUSerial { get; set; }
	}

	public interface IRegisterHardwareSetupCollection : IEnumerable
	{
		Result Add(IRegisterHardwareSetup setup);
	}

	public interface ICashRegister : ITenderTypeSetups
	{
		int CashRegisterKey { get; set; }
		string RegisterID { get; set; }
		string RegisterType { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		string Location { get; set; }
		string Comments { get; set; }
		bool HasCardReader { get; set; }
		bool HasMediaSlot { get; set; }
		bool ApplyExtraAsOverPayment { get; set; }
		bool IsUsingRegisterGroup { get; set; }
		/// <summary>
		/// Not among CashRegister's columns, so it is neither stored nor loaded.
		/// </summary>
		bool AutoLoad { get; set; }
		IRegisterGroupSetup RegisterGroupSetupKey { get; set; }
		IRegisterHardwareSetupCollection RegisterHardwareSetups { get; }
		Result Clear();
		Result LoadByKey();
		/// <summary>
		/// Inserts a new row by zeroing the key, whereas UpdateRegister saves under the current
		/// key.
		/// </summary>
		Result Add();
		Result UpdateRegister();
		Result GetRegistersByRegisterID(DataProvider provider, string registerId, ref DataSet ds);
	}

	public interface ICashRegisterCollection : IEnumerable
	{
		Result Clear();
		Result Add(ICashRegister register);
		Result Load(DBOperativeCollection display, DBOperativeCollection where);
	}
}
