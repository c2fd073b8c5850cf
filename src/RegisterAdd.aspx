<%@ Page Language="C#" Inherits="Welririx.Cashiering.RegisterAdd" %>
<html>
<head runat="server"><title>Register Setup</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NBRegisterAdd" runat="server">
	<w:Button ID="btnSave" runat="server" Text="Save" Event="OnRegisterSetupSave" />
	<w:Button ID="btnClear" runat="server" Text="Clear" Event="OnClearClicked" />
	<w:Button ID="btnClose" runat="server" Text="Close" Event="Close" />
</w:NavigationBar>
<w:GroupBox ID="GroupBox1" runat="server" GroupingText="Register">
	<w:Label ID="lblRegisterInfo" runat="server" Text="Register information" />
	<w:TextTemplate ID="txtRegisterInfo" runat="server" /><br />
	<w:EditBox ID="EBRegisterID" runat="server" Label="Register ID" Required="true" Bind="CashRegister.RegisterID" /><br />
	<w:EditBox ID="ebRegisterGroup" runat="server" Label="Register Group" Bind="CashRegister.RegisterGroupSetupKey.RegisterGroup" />
	<w:Button ID="btnRegisterGroup" runat="server" Text="..." Event="OnRegisterGoupClicked" /><br />
	<w:EditBox ID="EBRegisterType" runat="server" Label="Register Type" Bind="CashRegister.RegisterType" /><br />
	<w:EditBox ID="EBEffectiveDate" runat="server" Label="Effective Date" Bind="CashRegister.EffectiveDate" /><br />
	<w:EditBox ID="EBExpireDate" runat="server" Label="Expire Date" Bind="CashRegister.ExpireDate" /><br />
	<w:EditBox ID="EBLocation" runat="server" Label="Location" Bind="CashRegister.Location" /><br />
	<w:CheckBox ID="CBHasCardReader" runat="server" Text="Has card reader" Bind="CashRegister.HasCardReader" />
	<w:CheckBox ID="CBHasMediaSlot" runat="server" Text="Has media slot" Bind="CashRegister.HasMediaSlot" />
	<w:CheckBox ID="cbOverpayments" runat="server" Text="Apply extra as overpayment" Bind="CashRegister.ApplyExtraAsOverPayment" /><br />
	<w:Label ID="lblComments" runat="server" Text="Comments" />
	<w:TextTemplate ID="txtComments" runat="server" />
	<w:HTMLComments ID="HTMLComments1" runat="server" Bind="CashRegister.Comments" />
</w:GroupBox>
<w:GroupBox ID="gbTenders" runat="server" GroupingText="Tender types">
	<w:CheckBox ID="cbIsCheckAllowed" runat="server" Text="Check allowed" Bind="CashRegister.CheckSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsCheckOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CheckSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" />
	<w:DropDownBox ID="ddbCheckMA" runat="server" /><br />
	<w:CheckBox ID="cbIsDebitAllowed" runat="server" Text="Debit allowed" Bind="CashRegister.DebitSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsDebitOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.DebitSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" />
	<w:DropDownBox ID="ddbDebitMA" runat="server" /><br />
	<w:CheckBox ID="cbIsCreditAllowed" runat="server" Text="Credit allowed" Bind="CashRegister.CreditSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsCreditOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CreditSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" />
	<w:DropDownBox ID="ddbCreditMA" runat="server" /><br />
	<w:CheckBox ID="cbIsCashAllowed" runat="server" Text="Cash allowed" Bind="CashRegister.CashSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsCashOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.CashSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" /><br />
	<w:CheckBox ID="cbIsEscrowAllowed" runat="server" Text="Escrow allowed" Bind="CashRegister.EscrowSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsEscrowOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.EscrowSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" /><br />
	<w:CheckBox ID="cbIsMiscAllowed" runat="server" Text="Misc allowed" Bind="CashRegister.MiscSetup.IsTenderAllowed" Event="SetNotUsingTemplate" />
	<w:CheckBox ID="cbIsMiscOpenCashDrawer" runat="server" Text="open drawer" Bind="CashRegister.MiscSetup.IsOpendrawerOnTransaction" Event="SetNotUsingTemplate" />
</w:GroupBox>
<w:GroupBox ID="gbHardware" runat="server" GroupingText="POS hardware">
	<w:EditBox ID="ebMachineName" runat="server" Label="Machine name" />
	<w:EditBox ID="ebMacID" runat="server" Label="MAC ID" />
	<w:EditBox ID="ebCPUSeial" runat="server" Label="CPU serial" />
	<w:HardwareDetector ID="DetectRegHardware" runat="server" Text="Detect" Event="OnReturnDetectRegHardware" />
	<w:Grid ID="gdPOSHardware" runat="server" DataSource="CashRegister.RegisterHardwareSetups">
		<w:GridColumn ID="colMachineName" runat="server" Bind="RegisterHardwareSetup.MachineName" HeaderText="Machine name" />
		<w:GridColumn ID="colMacID" runat="server" Bind="RegisterHardwareSetup.MacID" HeaderText="MAC ID" />
		<w:GridColumn ID="colCPUSerial" runat="server" Bind="RegisterHardwareSetup.CPUSerial" HeaderText="CPU serial" />
	</w:Grid>
</w:GroupBox>
</form>
</body>
</html>
