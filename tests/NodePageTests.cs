/*
 * Drives the node page that holds a node's IP address, AMS Net ID and ADS port, and checks what it
 * stores, shows again and summarises. Open requires the load to return 0 before showing the page;
 * SymbolTableTests reuses it. Further tests cover the port fallback on load, the PLC series switch
 * and the Net ID box's own keyboard handling.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class NodePageTests
	{
		/// <summary>The node page as the editor opens it: loaded, in its dialog.</summary>
		internal static MachineLANControl Open(DriverProperty property)
		{
			MachineLANControl page = (MachineLANControl)property.NewGUI(1, "guimachinelan");
			Assert.Equal(0u, page.DoDataExchange(false));
			Ui.Show(page);
			return page;
		}

		[Fact]
		public void NodePageStoresTheLinkShowsItAgainAndSummarisesIt()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["[node],model"] = "0";
			MachineLANControl page = Open(property);
			page.ControlGet("ipControl").Text = "192.168.1.10";
			// The Net ID is typed as six dotted fields. ADS port index 1 reads back as 801.
			page.ControlGet("AMS_NETID_Control").Text = "5.12.34.56.1.1";
			((ComboBox)page.ControlGet("cbADSPort")).SelectedIndex = 1;

			Assert.Equal(0u, page.DoDataExchange(true));
			Assert.Equal("192.168.1.10", api["[node],IPAddress"]);
			Assert.Equal("005.012.034.056", api["[node],AMSNetID_1_4"]);
			Assert.Equal("001", api["[node],AMSNetID_5"]);
			Assert.Equal("001", api["[node],AMSNetID_6"]);
			Assert.Equal("00801", api["[node],ADSPort"]);
			Assert.Equal("48898", api["[node],port"]);
			Assert.Equal("0", api["[node],model"]);

			MachineLANControl again = Open(property);
			Assert.Equal("192.168.1.10", again.ControlGet("ipControl").Text);
			Assert.Equal("005.012.034.056.001.001", again.ControlGet("AMS_NETID_Control").Text);
			// The port combo shows the value without its padding.
			Assert.Equal("801", ((ComboBox)again.ControlGet("cbADSPort")).Text);

			// The summary quotes the padded Net ID and the unpadded port.
			string summary = (string)property.GetPropertySummary(1, "[node,summary]");
			Assert.Contains("IP address: 192.168.1.10", summary);
			Assert.Contains("AMS Net ID: 005.012.034.056.001.001", summary);
			Assert.Contains("ADS port: 801", summary);
		}

		[Fact]
		public void InvalidStoredPortFallsBackToTheSeriesDefault()
		{
			DriverProperty property = new DriverProperty();
			IDriverAPIs api = property.DriverAPIs(1);
			api["[node],model"] = "0";
			// Loading alone rewrites a port the series does not offer: 00851 under model 0 becomes
			// 00800, and 12345 under model 1 becomes 00801.
			api["[node],ADSPort"] = "00851";
			Open(property);
			Assert.Equal("00800", api["[node],ADSPort"]);

			api["[node],model"] = "1";
			api["[node],ADSPort"] = "12345";
			Open(property);
			Assert.Equal("00801", api["[node],ADSPort"]);
		}

		[Fact]
		public void PlcSeriesSwitchesTheSymbolFileControlsAndThePort()
		{
			DriverProperty property = new DriverProperty();
			property.DriverAPIs(1)["[node],model"] = "0";
			MachineLANControl page = Open(property);
			ComboBox series = (ComboBox)page.ControlGet("cbPlcSeries");
			ComboBox port = (ComboBox)page.ControlGet("cbADSPort");
			// Series index 0 keeps the symbol file buttons off. Index 1 enables them and picks
			// port 801; going back disables grpTPY and picks 800.
			Assert.False(page.ControlGet("btTPYFileNew").Enabled);

			series.SelectedIndex = 1;
			Assert.True(page.ControlGet("btTPYFileNew").Enabled);
			Assert.Equal("801", port.Text);

			series.SelectedIndex = 0;
			Assert.False(page.ControlGet("grpTPY").Enabled);
			Assert.Equal("800", port.Text);
		}

		[Fact]
		public void NetIdBoxTakesDigitsMovesBetweenFieldsAndRefusesOver255()
		{
			AMS_NETID_Control box = new AMS_NETID_Control();
			using (Form form = Ui.Show(box))
			{
				TextBox a = Ui.Get<TextBox>(box, "textIpA"), b = Ui.Get<TextBox>(box, "textIpB");
				// OnKeyPress is raised directly on the field. The letter comes back marked
				// handled, so it is dropped, while the digit is left unhandled.
				KeyPressEventArgs letter = new KeyPressEventArgs('x'), digit = new KeyPressEventArgs('7');
				Ui.Raise(a, "OnKeyPress", letter);
				Ui.Raise(a, "OnKeyPress", digit);
				Assert.True(letter.Handled);
				Assert.False(digit.Handled);

				a.Focus();
				// A dot moves focus to the next field. The active control is read from the box or
				// from the form, depending on which one the form reports as active.
				Ui.Raise(a, "OnKeyPress", new KeyPressEventArgs('.'));
				Assert.Same(b, form.ActiveControl == box ? box.ActiveControl : form.ActiveControl);
				// Left at the start of field B returns to A, and Right at the end of A goes
				// forward to B.
				b.Select(0, 0);
				Ui.Raise(b, "OnKeyDown", new KeyEventArgs(Keys.Left));
				Assert.Same(a, box.ActiveControl);
				a.Select(a.Text.Length, 0);
				Ui.Raise(a, "OnKeyDown", new KeyEventArgs(Keys.Right));
				Assert.Same(b, box.ActiveControl);

				using (Dialogs dialogs = new Dialogs { { "AMS Net ID", "OK" } })
				{
					// A value over 255 raises the AMS Net ID prompt, answered OK, and the field is
					// set to 255.
					b.Text = "300";
					Assert.Equal(new[] { "AMS Net ID" }, dialogs.Seen);
				}
				Assert.Equal("255", b.Text);
			}
		}
	}
}
