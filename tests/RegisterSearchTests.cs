/*
 * Tests the register search applet twice: through the site's pages, and directly by calling
 * DefaultSearchRule. Both leave out registers of groups without access, even when the typed prefix
 * matches them.
 */
using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Cashiering.Tests
{
	public class RegisterSearchTests
	{
		private const string Start = "Applet.axd?name=Welririx.Cashiering.RegisterSearchApplet";

		[Fact]
		public void SearchListsAccessibleRegistersAndSelectReturnsTheKey()
		{
			Browser b = new Browser().Get(Start);
			Assert.Equal("Cash Register Search", b.Title);
			Assert.Contains("CF-01", b.Column(1));
			Assert.DoesNotContain("WH-01", b.Column(1));

			// POS-300 matches the prefix but belongs to a group the user cannot access.
			b.Post("btnSearch", "ebRegisterId", "POS");
			Assert.Equal(new[] { "POS-100", "POS-200" }, b.Column(1));
			// Select with no row picked stays on the search page.
			b.Post("btnSelect");
			Assert.Equal("Cash Register Search", b.Title);
			b.Post("grdCashRegisters=1").Post("btnSelect");
			// Row 1 is POS-200, whose key, 4, is what the page returns.
			Assert.Contains("<span id=\"returned\">4</span>", b.Html);

			b.Get(Start + "&key=3");
			// A key in the URL preloads that register alone and fills its ID box.
			Assert.Equal(new[] { "CF-01" }, b.Column(1));
			Assert.Equal("CF-01", b.Value("ebRegisterId"));
		}

		[Fact]
		public void DefaultSearchRuleLeavesOutRegistersOfGroupsWithoutAccess()
		{
			Fresh.Database();
			AppletSession oSession = new AppletSession();
			oSession.Start("Welririx.Cashiering.RegisterSearchApplet", null);
			RegisterSearchApplet oApplet = (RegisterSearchApplet)oSession.Top;
			oApplet.SetControlValue("ebRegisterId", "POS");
			Assert.True(oApplet.DefaultSearchRule().IsSuccess);
			// DefaultSearchRule leaves its results in the component list under
			// "CashRegisterCollection".
			ICashRegisterCollection oFound = (ICashRegisterCollection)oApplet.CompList.GetByID("CashRegisterCollection");
			Assert.Equal(new[] { "POS-100", "POS-200" }, oFound.Cast<ICashRegister>().Select(r => r.RegisterID));
		}
	}
}
