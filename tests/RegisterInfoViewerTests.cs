/*
 * Drives RegisterInfoViewerApplet in two ways: through the served site with Browser, and directly
 * through an AppletSession on a fresh database. The browser tests change the site's own database,
 * and those changes outlive each test, so the second test puts register 1 back in its seeded
 * group. Tests run one at a time, as set in Fresh.cs. The session tests call the applet's handlers
 * directly and inspect control values and queued messages.
 */
using Welririx.UI.Web;
using Welririx.User;
using Xunit;

namespace Welririx.Cashiering.Tests
{
	public class RegisterInfoViewerTests
	{
		/// <summary>
		/// Each test appends a register key; "x" is not a usable key.
		/// </summary>
		private const string Start = "Applet.axd?name=Welririx.Cashiering.RegisterInfoViewerApplet&key=";

		[Fact]
		public void ViewerUpdatesTheRegisterAndMovesToTheNext()
		{
			Browser b = new Browser().Get(Start + "x");
			// The error message ends with the raw key text as passed.
			Assert.Equal("Could not load cash register with the value provided:x", b.Messages);

			b.Get(Start + "2");
			Assert.Equal("Register Setup InfoViewer", b.Title);
			Assert.Equal("POS-100", b.Value("EBRegisterID"));
			Assert.Equal("Front Office", b.Value("ebRegisterGroup"));
			// Merchant account lists post the account key, and "none" stands for no account.
			Assert.Equal("2", b.Value("ddbCheckMA"));
			// The named fields override what the page currently holds before btnUpdate is posted.
			b.Post("btnUpdate", "EBLocation", "Patio", "ddbCheckMA", "5");
			Assert.Equal("Record updated.", b.Messages);

			b.Get(Start + "2");
			Assert.Equal("Patio", b.Value("EBLocation"));
			Assert.Equal("5", b.Value("ddbCheckMA"));
			CashRegister oStored = new CashRegister(Browser.SiteUser);
			oStored.CashRegisterKey = 2;
			oStored.LoadByKey();
			// With its check account moved from 2 to 5, the stored register no longer counts as
			// using its group.
			Assert.False(oStored.IsUsingRegisterGroup);

			b.Post("btnNext");
			Assert.Equal("CF-01", b.Value("EBRegisterID"));
			// Next moves to CF-01, whose page shows no check account and debit account 5.
			Assert.Equal("none", b.Value("ddbCheckMA"));
			Assert.Equal("5", b.Value("ddbDebitMA"));
		}

		[Fact]
		public void AGroupPickedWithoutACheckAccountBlanksTheListAndCommentsSurviveUpdate()
		{
			Browser b = new Browser().Get(Start + "1");
			Assert.Equal("2", b.Value("ddbCheckMA"));
			// Row 1 of the group grid is Cafeteria; Select returns to the viewer with that group's
			// settings applied.
			b.Post("btnRegisterGroup").Post("grdRegisterGroups=1").Post("btnSelect");
			Assert.Equal("Cafeteria", b.Value("ebRegisterGroup"));
			Assert.Equal("none", b.Value("ddbCheckMA"));
			b.Post("btnUpdate");
			Assert.Equal("Record updated.", b.Messages);

			CashRegister oStored = new CashRegister(Browser.SiteUser);
			oStored.CashRegisterKey = 1;
			oStored.LoadByKey();
			Assert.Equal(2, oStored.RegisterGroupSetupKey.RegisterGroupSetupKey);
			// The "none" choice is stored as account key 0.
			Assert.Equal(0, oStored.CheckSetup.MerchantAccountKey.MerchantAccountKey);
			Assert.True(oStored.IsUsingRegisterGroup);
			// Comments have no field on this page, yet updating keeps the stored text.
			Assert.Equal("Main counter", oStored.Comments);

			// Back to Front Office, as seeded, for the lookup test's Cafeteria list.
			b.Post("btnRegisterGroup").Post("grdRegisterGroups=0").Post("btnSelect").Post("btnUpdate");
			Assert.Equal("Record updated.", b.Messages);
		}

		[Fact]
		public void CheckIfUsingTemplateComparesTendersAndMerchantAccounts()
		{
			// A fresh database for this test only, separate from the one the site serves.
			WelririxUser oUser = Fresh.Database();
			CashRegister oRegister = new CashRegister(oUser);
			oRegister.CashRegisterKey = 1;
			oRegister.LoadByKey();
			RegisterInfoViewerApplet oApplet = new RegisterInfoViewerApplet();
			// As seeded, register 1 matches its group; changing only the credit account to 5 is
			// enough to break the match.
			Assert.True(oApplet.CheckIfUsingTemplate(oRegister));
			oRegister.CreditSetup.MerchantAccountKey.MerchantAccountKey = 5;
			Assert.False(oApplet.CheckIfUsingTemplate(oRegister));
		}

		private static RegisterInfoViewerApplet Open(AppletSession oSession, int key)
		{
			oSession.Start("Welririx.Cashiering.RegisterInfoViewerApplet", key);
			// Top is the applet that Start has just opened.
			return (RegisterInfoViewerApplet)oSession.Top;
		}

		[Fact]
		public void ANewGroupAsksBeforeReplacingARegistersOwnSettings()
		{
			Fresh.Database();
			AppletSession oSession = new AppletSession();
			RegisterInfoViewerApplet oApplet = Open(oSession, 1);
			// Register 1 matches its group, so picking group 2 applies that group's settings at
			// once, without a question.
			oApplet.OnRegisterGroupClosed(2);
			Assert.Empty(oSession.Messages);
			Assert.Equal("false", oApplet.GetControlValue("cbIsCheckAllowed"));
			Assert.Equal("5", oApplet.GetControlValue("ddbDebitMA"));

			oApplet = Open(oSession, 4);
			oApplet.OnRegisterGroupClosed(1);
			// Register 4 does not match, so a question is queued instead. The group name is shown
			// before any answer.
			Message oQuestion = (Message)oSession.Messages[0];
			Assert.Equal("Front Office", oApplet.GetControlValue("ebRegisterGroup"));
			// "No" leaves the debit list blank, and "Yes" on the same message then copies Front
			// Office's settings.
			oQuestion.Answer("No");
			Assert.Equal("", oApplet.GetControlValue("ddbDebitMA"));
			oQuestion.Answer("Yes");
			Assert.Equal("3", oApplet.GetControlValue("ddbDebitMA"));
			Assert.Equal("true", oApplet.GetControlValue("cbIsCheckOpenCashDrawer"));
		}
	}
}
