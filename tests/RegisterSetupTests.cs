using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Cashiering.Tests
{
	public class RegisterSetupTests
	{
		private const string Start = "Applet.axd?name=Welririx.Cashiering.RegisterApplet";

		[Fact]
		public void SetupPicksAGroupSavesTheRegisterAndShowsItsSummary()
		{
			Browser b = new Browser().Get(Start);
			Assert.Equal("Register Setup", b.Title);
			Assert.Equal(new[] { "none", "2", "5" }, b.Options("ddbCheckMA"));
			Assert.Equal(new[] { "none", "3", "5" }, b.Options("ddbDebitMA"));
			Assert.Equal(new[] { "none", "4", "5" }, b.Options("ddbCreditMA"));

			b.Post("btnClear", "EBLocation", "Hall", "cbOverpayments", "on", "cbIsMiscAllowed", "on");
			Assert.Equal("", b.Value("EBLocation"));
			Assert.Null(b.Value("cbOverpayments"));
			Assert.Null(b.Value("cbIsMiscAllowed"));

			b.Post("btnRegisterGroup");
			Assert.Equal(new[] { "Front Office", "Cafeteria" }, b.Column(1));
			b.Post("grdRegisterGroups=0").Post("btnSelect");
			Assert.Equal("Register Setup", b.Title);
			Assert.Equal("Front Office", b.Value("ebRegisterGroup"));
			Assert.Equal("on", b.Value("cbIsCheckOpenCashDrawer"));
			Assert.Null(b.Value("cbIsEscrowAllowed"));
			Assert.Equal("4", b.Value("ddbCreditMA"));

			string id = "HT-" + DateTime.Now.Ticks % 1000000;
			b.Post("btnSave", "EBRegisterID", id, "EBLocation", "Hall", "CBHasCardReader", "on", "ddbCheckMA", "5");
			Assert.Equal("Register Setup Summary", b.Title);
			Assert.Contains(id, b.Html);

			DataSet ds = null;
			CashRegister oStored = new CashRegister(Browser.SiteUser);
			Assert.True(oStored.GetRegistersByRegisterID(Browser.SiteUser.GetProvider(), id, ref ds).IsSuccess);
			oStored.CashRegisterKey = Converter.CastToInt(ds.Tables[0].Rows[0]["CASHREGISTERKEY"]);
			oStored.LoadByKey();
			Assert.Equal("Front Office", oStored.RegisterGroupSetupKey.RegisterGroup);
			Assert.True(oStored.HasCardReader && oStored.CheckSetup.IsOpendrawerOnTransaction && !oStored.EscrowSetup.IsTenderAllowed);
			Assert.Equal(5, oStored.CheckSetup.MerchantAccountKey.MerchantAccountKey);
			Assert.Equal(4, oStored.CreditSetup.MerchantAccountKey.MerchantAccountKey);
			Assert.True(oStored.IsUsingRegisterGroup);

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
			b.Post("btnSave", "EBRegisterID", "FO-01", "ebRegisterGroup", "Cafeteria");
			Assert.Equal("Found Existing Register", b.Messages);
			b.Post("btnSave", "EBRegisterID", "ZZ-UNKNOWN", "ebRegisterGroup", "Nowhere");
			Assert.Equal("Register Group entered is invalid", b.Messages);
			Assert.Equal("Register Setup", b.Title);
		}

		[Fact]
		public void DetectedHardwareIsAddedToTheRegisterAndStoredWithIt()
		{
			Welririx.User.WelririxUser oUser = Fresh.Database();
			AppletSession oSession = new AppletSession();
			Assert.True(oSession.Start("Welririx.Cashiering.RegisterApplet", null).IsSuccess);
			RegisterApplet oApplet = (RegisterApplet)oSession.Top;
			RegisterHardwareSetupCollection oDetected = new RegisterHardwareSetupCollection(oUser);
			RegisterHardwareSetup oHardware = new RegisterHardwareSetup(oUser);
			oHardware.MachineName = "TILL-7";
			oDetected.Add(oHardware);
			Assert.True(oApplet.OnReturnDetectRegHardware(oDetected).IsSuccess);

			ICashRegister oRegister = (ICashRegister)oApplet.CompList.GetByID("CashRegister");
			oRegister.RegisterID = "HW-1";
			Assert.True(oRegister.Add().IsSuccess);
			CashRegister oStored = new CashRegister(oUser);
			oStored.CashRegisterKey = oRegister.CashRegisterKey;
			oStored.LoadByKey();
			Assert.Equal(new[] { "TILL-7" }, oStored.RegisterHardwareSetups.Cast<IRegisterHardwareSetup>().Select(h => h.MachineName));
		}
	}
}
