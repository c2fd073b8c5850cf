/*
 * Runs the register lookup through the served site. Its first grid hides registers in groups the
 * user cannot access. Picking Cafeteria narrows a search to CF-01 and POS-200, then Clear empties
 * the box and Quit closes the applet.
 */
using Xunit;

namespace Welririx.Cashiering.Tests
{
	public class RegisterLookupTests
	{
		[Fact]
		public void LookupHidesInaccessibleGroupsAndSearchesByAPickedGroup()
		{
			Browser b = new Browser().Get("Applet.axd?name=Welririx.Cashiering.LookupRegister");
			Assert.Contains("FO-01", b.Column(1));
			Assert.DoesNotContain("WH-01", b.Column(1));
			Assert.DoesNotContain("POS-300", b.Column(1));

			// Names carry the search control's "Search" ID and the inner control's ID as prefixes.
			b.Post("Search$SearchEdit$btnRegisterGroup");
			Assert.Equal("Register Group Search", b.Title);
			b.Post("grdRegisterGroups=1").Post("btnSelect");
			Assert.Equal("Cafeteria", b.Value("Search$SearchEdit$ebRegisterGroup"));
			b.Post("btnSearch");
			Assert.Equal(new[] { "CF-01", "POS-200" }, b.Column(1));

			b.Post("btnClear");
			Assert.Equal("", b.Value("Search$SearchEdit$ebRegisterGroup"));
			b.Post("btnQuit");
			Assert.EndsWith("Applet.axd", b.Url.AbsolutePath);
		}
	}
}
