<%@ Control Language="C#" Inherits="Welririx.Cashiering.RegisterLookup" %>
<w:NavigationBar ID="NavigationBar1" runat="server" />
<w:GroupBox ID="gbRegisterLookup" runat="server" GroupingText="Register Lookup">
	<w:SearchGridLayout ID="SearchEdit" runat="server">
		<w:EditBox ID="EBRegisterID" runat="server" Label="Register ID" Bind="CashRegister.RegisterID" /><br />
		<w:EditBox ID="EBRegisterType" runat="server" Label="Register Type" Bind="CashRegister.RegisterType" /><br />
		<w:EditBox ID="EBLocation" runat="server" Label="Location" Bind="CashRegister.Location" /><br />
		<w:EditBox ID="ebRegisterGroup" runat="server" Label="Register Group" Bind="CashRegister.RegisterGroupSetupKey.RegisterGroup" />
		<w:Button ID="btnRegisterGroup" runat="server" Text="..." Event="OnRegisterGoupClicked" />
	</w:SearchGridLayout>
</w:GroupBox>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:Grid ID="gdSearch" runat="server" KeyColumn="REGKEY">
		<w:GridColumn ID="REGKEY" runat="server" Bind="CashRegister.CashRegisterKey" HeaderText="Key" />
		<w:GridColumn ID="REGID" runat="server" Bind="CashRegister.RegisterID" HeaderText="Register ID" />
		<w:GridColumn ID="gridColumn7" runat="server" Bind="CashRegister.RegisterType" HeaderText="Type" />
		<w:GridColumn ID="gcSupervisor" runat="server" Bind="CashRegister.Location" HeaderText="Location" />
	</w:Grid>
</w:SearchGridLayout>
