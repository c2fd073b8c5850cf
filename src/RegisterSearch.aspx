<%@ Page Language="C#" Inherits="Welririx.Cashiering.RegisterSearch" %>
<html>
<head runat="server"><title>Cash Register Search</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server">
	<w:Button ID="btnSearch" runat="server" Text="Search" Event="DefaultSearchRule" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Event="DefaultClearRule" />
	<w:Button ID="btnSelect" runat="server" Text="Select" Event="DefaultSelectRule" />
</w:NavigationBar>
<w:GroupBox ID="gbRegisterSearch" runat="server" GroupingText="Search">
	<w:EditBox ID="ebRegisterId" runat="server" Label="Register ID" />
</w:GroupBox>
<w:Grid ID="grdCashRegisters" runat="server" DataSource="CashRegisterCollection" KeyColumn="colKey">
	<w:GridColumn ID="colKey" runat="server" Bind="CashRegister.CashRegisterKey" HeaderText="Key" />
	<w:GridColumn ID="colRegisterID" runat="server" Bind="CashRegister.RegisterID" HeaderText="Register ID" />
	<w:GridColumn ID="colRegisterGroup" runat="server" Bind="CashRegister.RegisterGroupSetupKey.RegisterGroup" HeaderText="Register Group" />
	<w:GridColumn ID="colRegisterType" runat="server" Bind="CashRegister.RegisterType" HeaderText="Type" />
	<w:GridColumn ID="colLocation" runat="server" Bind="CashRegister.Location" HeaderText="Location" />
</w:Grid>
</form>
</body>
</html>
