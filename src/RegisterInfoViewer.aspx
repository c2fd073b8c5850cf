<%@ Page Language="C#" Inherits="Welririx.Cashiering.RegisterInfoViewer" %>
<html>
<head runat="server"><title>Register Setup InfoViewer</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NBRegisterInfoViewer" runat="server">
	<w:Button ID="btnUpdate" runat="server" Text="Update" Event="OnUpdateRegister" />
	<w:Button ID="btnPrevious" runat="server" Text="Previous" Event="InfoPreviousButtonClicked" />
	<w:Button ID="btnNext" runat="server" Text="Next" Event="InfoNextButtonClicked" />
	<w:Button ID="btnClose" runat="server" Text="Close" Event="CloseView" />
</w:NavigationBar>
<w:GroupBox ID="GBRegister" runat="server" GroupingText="Register">
	<w:TextTemplate ID="txtRegisterInfo" runat="server" /><br />
	<w:EditBox ID="EBRegisterID" runat="server" Label="Register ID" Required="true" Bind="CashRegister.RegisterID" /><br />
	<w:EditBox ID="ebRegisterGroup" runat="server" Label="Register Group" Bind="CashRegister.RegisterGroupSetupKey.RegisterGroup" Event="OnRegisterGroupChange" />
	<w:Button ID="btnRegisterGroup" runat="server" Text="..." Event="OnRegisterGroupClicked" /><br />
	<w:EditBox ID="EBRegisterType" runat="server" Label="Register Type" Bind="CashRegister.RegisterType" /><br />
	<w:EditBox ID="EBEffectiveDate" runat="server" Label="Effective Date" Bind="CashRegister.EffectiveDate" /><br />
	<w:EditBox ID="EBExpireDate" runat="server" Label="Expire Date" Bind="CashRegister.ExpireDate" /><br />
	<w:EditBox ID="EBLocation" runat="server" Label="Location" Bind="CashRegister.Location" /><br />
	<w:CheckBox ID="CBHasCardReader" runat="server" Text="Has card reader" Bind="CashRegister.HasCardReader" />
	<w:CheckBox ID="CBHasMediaSlot" runat="server" Text="Has media slot" Bind="CashRegister.HasMediaSlot" />
	<w:CheckBox ID="cbOverpayments" runat="server" Text="Apply extra as overpayment" Bind="CashRegister.ApplyExtraAsOverPayment" /><br />
	<w:Label ID="lblComments" runat="server" Text="Comments" />
	<w:TextTemplate ID="txtComments" runat="server" />
	<w:HTMLComments ID="HTMLCComments" runat="server" Bind="CashRegister.Comments" />
</w:GroupBox>
<w:GroupBox ID="gbTenders" runat="server" GroupingText="Tender types">
	<w:CheckBox ID="cbIsCheckAllowed" runat="server" Text="Check allowed" Bind="CashRegister.CheckSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsCheckOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CheckSetup.IsOpendrawerOnTransaction" />
	<w:DropDownBox ID="ddbCheckMA" runat="server" /><br />
	<w:CheckBox ID="cbIsDebitAllowed" runat="server" Text="Debit allowed" Bind="CashRegister.DebitSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsDebitOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.DebitSetup.IsOpendrawerOnTransaction" />
	<w:DropDownBox ID="ddbDebitMA" runat="server" /><br />
	<w:CheckBox ID="cbIsCreditAllowed" runat="server" Text="Credit allowed" Bind="CashRegister.CreditSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsCreditOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CreditSetup.IsOpendrawerOnTransaction" />
	<w:DropDownBox ID="ddbCreditMA" runat="server" /><br />
	<w:CheckBox ID="cbIsCashAllowed" runat="server" Text="Cash allowed" Bind="CashRegister.CashSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsCashOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CashSetup.IsOpendrawerOnTransaction" /><br />
	<w:CheckBox ID="cbIsEscrowAllowed" runat="server" Text="Escrow allowed" Bind="CashRegister.EscrowSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsEscrowOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.EscrowSetup.IsOpendrawerOnTransaction" /><br />
	<w:CheckBox ID="cbIsMiscAllowed" runat="server" Text="Misc allowed" Bind="CashRegister.MiscSetup.IsTenderAllowed" />
	<w:CheckBox ID="cbIsMiscOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.MiscSetup.IsOpendrawerOnTransaction" />
</w:GroupBox>
<w:GroupBox ID="gbHardware" runat="server" GroupingText="POS hardware">
	<w:EditBox ID="ebMachineName" runat="server" Label="Machine name" />
	<w:EditBox ID="ebMacID" runat="server" Label="MAC ID" />
	<w:EditBox ID="ebCPUSeial" runat="server" Label="CPU serial" />
	<w:Grid ID="gdPOSHardware" runat="server" DataSource="CashRegister.RegisterHardwareSetups">
		<w:GridColumn ID="colMachineName" runat="server" Bind="RegisterHardwareSetup.MachineName" HeaderText="Machine name" />
		<w:GridColumn ID="colMacID" runat="server" Bind="RegisterHardwareSetup.MacID" HeaderText="MAC ID" />
		<w:GridColumn ID="colCPUSerial" runat="server" Bind="RegisterHardwareSetup.CPUSerial" HeaderText="CPU serial" />
	</w:Grid>
</w:GroupBox>
</form>
</body>
</html>
