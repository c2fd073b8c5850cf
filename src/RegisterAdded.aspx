<%@ Page Language="C#" Inherits="Welririx.Cashiering.RegisterAdded" %>
<html>
<head runat="server"><title>Register Setup Summary</title></head>
<body>
<form id="form1" runat="server">
<w:NavigationBar ID="NavigationBar1" runat="server">
	<w:Button ID="button2" runat="server" Text="New Register" Event="OnNewRegisterClicked" />
	<w:Button ID="button3" runat="server" Text="Open Register" Event="OnRegisterIDClicked" />
</w:NavigationBar>
<w:GroupBox ID="GroupBox1" runat="server" GroupingText="Summary">
	<w:Label ID="lblSummary" runat="server" Text="The register was stored." />
	<w:Label ID="lblRegisterNum" runat="server" />
	<w:TextTemplate ID="txtRegisterInfo" runat="server" />
	<w:SubProcessBox ID="spbSummary" runat="server" />
	<w:Label ID="Label1" runat="server" />
	<w:Label ID="lblNewDrawer" runat="server" Text="New Register starts another register." />
	<w:TextTemplate ID="txtNewRegister" runat="server" />
</w:GroupBox>
</form>
</body>
</html>
