// Stand-in for the register's hardware-detection device. No device is attached here: pressed, it
// reports the machine name, MAC ID and CPU serial typed in the page's boxes as the hardware read.
using System;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A Detect button; its Event handler gets a register hardware collection holding the one read.
	/// </summary>
	public class HardwareDetector : System.Web.UI.WebControls.Button
	{
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Page oPage = (Page)Page;
			if (oPage.Applet == null)
				return;
			object oSetup = oPage.Applet.NewComponent("Welririx.Cashiering.RegisterHardwareSetup");
			object oSetups = oPage.Applet.NewComponent("Welririx.Cashiering.RegisterHardwareSetupCollection");
			string[,] read = { { "MachineName", "ebMachineName" }, { "MacID", "ebMacID" }, { "CPUSerial", "ebCPUSeial" } };
			for (int i = 0; i < read.GetLength(0); i++)
				oSetup.GetType().GetProperty(read[i, 0]).SetValue(oSetup, ((ITextControl)oPage.Applet.FindControl(read[i, 1])).Text, null);
			oSetups.GetType().GetMethod("Add").Invoke(oSetups, new[] { oSetup });
			oPage.RaiseAppletEvent(ControlBinder.Attr(this, "Event"), oSetups);
		}
	}
}
