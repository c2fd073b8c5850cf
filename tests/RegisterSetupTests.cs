/*
 * Tests the register setup applet through the served site. It covers the account lists, clearing
 * the form, picking a group, saving, validation messages and detected hardware. Each saved
 * register is then read back from the site's database with Stored. Saved IDs are built from the
 * clock because the site's database keeps rows between runs, and an existing ID is refused.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Xunit;

namespace Welririx.Cashiering.Tests
{
	public class RegisterSetupTests
	{
		private const string Start = "Applet.axd?name=Welririx.Cashiering.RegisterApplet";

		/// <summary>
		/// The register of that ID as the served site stored it.
		/// </summary>
		private static CashRegister Stored(string id)
		{
			DataSet ds = null;
			CashRegister oStored = new CashRegister(Browser.SiteUser);
			// The lookup must find the ID; its first row's CASHREGISTERKEY then drives a full
			// LoadByKey.
			Assert.True(oStored.GetRegistersByRegisterID(Browser.SiteUser.GetProvider(), id, ref ds).IsSuccess);
			oStored.CashRegisterKey = Converter.CastToInt(ds.Tables[0].Rows[0]["CASHREGISTERKEY"]);
			oStored.LoadByKey();
			return oStored;
		}

		[Fact]
		public void SetupPicksAGroupSavesTheRegisterAndShowsItsSummary()
		{
			Browser b = new Browser().Get(Start);
			Assert.Equal("Register Setup", b.Title);
			// Each list offers "none", then the accounts for its own tender, then account 5, which
			// appears in all three.
			Assert.Equal(new[] { "none", "2", "5" }, b.Options("ddbCheckMA"));
			Assert.Equal(new[] { "none", "3", "5" }, b.Options("ddbDebitMA"));
			Assert.Equal(new[] { "none", "4", "5" }, b.Options("ddbCreditMA"));

			// The typed text and ticked boxes are posted together with Clear, and the page comes
			// back blank and unticked.
			b.Post("btnClear", "EBLocation", "Hall", "cbOverpayments", "on", "cbIsMiscAllowed", "on");
			Assert.Equal("", b.Value("EBLocation"));
			Assert.Null(b.Value("cbOverpayments"));
			Assert.Null(b.Value("cbIsMiscAllowed"));

			b.Post("btnRegisterGroup");
			Assert.Equal(new[] { "Front Office", "Cafeteria" }, b.Column(1));
			// Row 0 is Front Office; Select copies its tender settings into the form, for example
			// credit account 4.
			b.Post("grdRegisterGroups=0").Post("btnSelect");
			Assert.Equal("Register Setup", b.Title);
			Assert.Equal("Front Office", b.Value("ebRegisterGroup"));
			Assert.Equal("on", b.Value("cbIsCheckOpenCashDrawer"));
			Assert.Null(b.Value("cbIsEscrowAllowed"));
			Assert.Equal("4", b.Value("ddbCreditMA"));

			// Ticks modulo 1000000 gives an ID such as HT-482913 that is unlikely to repeat in the
			// served database.
			string id = "HT-" + DateTime.Now.Ticks % 1000000;
			b.Post("btnSave", "EBRegisterID", id, "EBLocation", "Hall", "CBHasCardReader", "on", "ddbCheckMA", "5");
			Assert.Equal("Register Setup Summary", b.Title);
			Assert.Contains(id, b.Html);

			CashRegister oStored = Stored(id);
			Assert.Equal("Front Office", oStored.RegisterGroupSetupKey.RegisterGroup);
			Assert.True(oStored.HasCardReader && oStored.CheckSetup.IsOpendrawerOnTransaction && !oStored.EscrowSetup.IsTenderAllowed);
			Assert.Equal(5, oStored.CheckSetup.MerchantAccountKey.MerchantAccountKey);
			// The credit account still holds the value Front Office filled in, because only the
			// check account was overridden.
			Assert.Equal(4, oStored.CreditSetup.MerchantAccountKey.MerchantAccountKey);
			Assert.True(oStored.IsUsingRegisterGroup);

			// button3 opens the saved register in the InfoViewer, and Close returns to the
			// summary; button2 starts a new, blank setup.
			b.Post("button3");
			Assert.Equal("Register Setup InfoViewer", b.Title);
			Assert.Equal(id, b.Value("EBRegisterID"));
			b.Post("btnClose");
			Assert.Equal("Register Setup Summary", b.Title);
			b.Post("button2");
			Assert.Equal("Register Setup", b.Title);
			Assert.Equal("", b.Value("EBRegisterID"));
			b.Post("btnClose");
			Assert.EndsWith("Applet.axd", b.Url.AbsolutePath);
		}

		[Fact]
		public void SaveRefusesAnEmptyIDAnExistingIDAndAnUnknownGroup()
		{
			Browser b = new Browser().Get(Start).Post("btnSave");
			Assert.Equal("Register ID is required.", b.Messages);
			// "fo-01" collides with FO-01, so the existing-ID check ignores case.
			b.Post("btnSave", "EBRegisterID", "fo-01", "ebRegisterGroup", "Cafeteria");
			Assert.Equal("Found Existing Register", b.Messages);
			// The group is checked by name; a name with no match stops the save on the setup page.
			b.Post("btnSave", "EBRegisterID", "ZZ-UNKNOWN", "ebRegisterGroup", "Nowhere");
			Assert.Equal("Register Group entered is invalid", b.Messages);
			Assert.Equal("Register Setup", b.Title);
		}

		[Fact]
		public void DetectedHardwareFillsTheGridAndIsStoredWithTheUpperCasedRegister()
		{
			Browser b = new Browser().Get(Start);
			b.Post("DetectRegHardware", "ebMachineName", "TILL-7", "ebMacID", "00:11:22:33:44:55", "ebCPUSeial", "CPU-7");
			Assert.Equal(new[] { "TILL-7" }, b.Column(0));
			// The CPU serial is still in the form from the first detect, so TILL-8 is stored with
			// CPU-7 too.
			b.Post("DetectRegHardware", "ebMachineName", "TILL-8");
			Assert.Equal(new[] { "TILL-7", "TILL-8" }, b.Column(0));

			string id = "hw-" + DateTime.Now.Ticks % 1000000;
			// The ID goes in lowercase and comes back upper-cased in the summary and in the
			// database.
			b.Post("btnSave", "EBRegisterID", id, "ebRegisterGroup", "Front Office");
			Assert.Equal("Register Setup Summary", b.Title);
			Assert.Contains(id.ToUpper(), b.Html);
			Assert.Equal(new[] { "TILL-7:CPU-7", "TILL-8:CPU-7" }, Stored(id.ToUpper()).RegisterHardwareSetups.Cast<IRegisterHardwareSetup>()
				.Select(h => h.MachineName + ":" + h.CPUSerial));
		}
	}
}
