<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.InfoViewerPage" %>
<html>
<head runat="server"><title>Register Group Search</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server">
	<w:Button ID="btnSearch" runat="server" Text="Search" Event="DefaultSearchRule" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Event="DefaultClearRule" />
	<w:Button ID="btnSelect" runat="server" Text="Select" Event="DefaultSelectRule" />
	<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="CloseView" />
</w:NavigationBar>
<w:EditBox ID="ebRegisterGroup" runat="server" Label="Register Group" />
<w:Grid ID="grdRegisterGroups" runat="server" DataSource="RegisterGroupSetupCollection" KeyColumn="colKey">
	<w:GridColumn ID="colKey" runat="server" Bind="RegisterGroupSetup.RegisterGroupSetupKey" HeaderText="Key" />
	<w:GridColumn ID="colRegisterGroup" runat="server" Bind="RegisterGroupSetup.RegisterGroup" HeaderText="Register Group" />
</w:Grid>
</form>
</body>
</html>
