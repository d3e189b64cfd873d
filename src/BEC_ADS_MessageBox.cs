/*
 * Asks a four-way question in a modal dialog and returns the pressed button as a user option. Show
 * builds the box through the private constructor, which lays out the icon, the text and four
 * buttons; the dialog result is cast to the option, and the box is disposed on return.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// A question with the answers Yes, Yes to all, No and No to all. Closing the box counts as
	/// No to all.
	/// </summary>
	public class BEC_ADS_MessageBox : System.Windows.Forms.Form
	{
		private BEC_ADS_MessageBox(string text, string caption, MessageBoxIcon icon)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 120);

			PictureBox picture = new PictureBox();
			picture.SetBounds(12, 16, 32, 32);
			picture.Image = GetIcon(icon).ToBitmap();
			Label label = new Label();
			label.SetBounds(56, 16, 352, 56);
			label.Text = text;
			Controls.Add(picture);
			Controls.Add(label);

			// Buttons start 102 pixels apart (90 wide plus a 12 gap), so the last ends at 408,
			// leaving a 12 pixel right margin.
			AddButton("Yes", DialogResult.Yes, 12);
			AddButton("Yes to all", DialogResult.OK, 114);
			AddButton("No", DialogResult.No, 216);
			// Making this the CancelButton means the Escape key also answers No to all.
			CancelButton = AddButton("No to all", DialogResult.Cancel, 318);
		}

		private Button AddButton(string text, DialogResult result, int x)
		{
			Button button = new Button();
			button.SetBounds(x, 84, 90, 26);
			button.Text = text;
			// The name comes from the result, so Yes to all is named btOK.
			button.Name = "bt" + result;
			button.DialogResult = result;
			Controls.Add(button);
			return button;
		}

		private static Icon GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Question:
					return SystemIcons.Question;
				case MessageBoxIcon.Warning:
					return SystemIcons.Warning;
				case MessageBoxIcon.Error:
					return SystemIcons.Error;
			}
			// None and any other icon value show the Information icon.
			return SystemIcons.Information;
		}

		/// <summary>
		/// The answers map onto eBEC_ADS_UserOptions: Yes, YesToAll (OK), No, NoToAll (Cancel).
		/// </summary>
		public static eBEC_ADS_UserOptions Show(string text, string caption, MessageBoxIcon icon)
		{
			using (BEC_ADS_MessageBox box = new BEC_ADS_MessageBox(text, caption, icon))
			{
				return (eBEC_ADS_UserOptions)box.ShowDialog();
			}
		}
	}
}
