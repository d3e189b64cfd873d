// Stands in for the host editor's SDK (BradeVel.BaseClasses.EditDriver), which cannot be had.
// The editor's generic LAN port page (group "guiportlan"): the local IP address.
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	public class PortLANControl : DriverControl
	{
		private readonly Label lbIPAddress = new Label();
		private readonly IPControl ipControl = new IPControl();

		public PortLANControl()
		{
			lbIPAddress.Text = "Local IP address";
			lbIPAddress.SetBounds(8, 12, 110, 20);
			ipControl.SetBounds(120, 8, 130, 20);
			Controls.Add(lbIPAddress);
			Controls.Add(ipControl);
			Size = new Size(260, 40);
			m_TitleTbl["[lan],IPAddress"] = lbIPAddress.Text;
		}

		public override uint DoDataExchange(bool bSave)
		{
			DDX_Text(bSave, ipControl, "[lan],IPAddress");
			return 0;
		}
	}
}
