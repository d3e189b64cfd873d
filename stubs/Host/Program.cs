// Example host: stands in for the HMI screen editor that loads the driver. It does the
// editor's part for one command and no more. Usage:
//   Host.exe <project file> <command> [args] [key=value ...]
// Commands:
//   name                      the driver's name and maker name
//   open <group>              the page for a group in a dialog (OK saves the project)
//   summary <key>             the summary text for "[node,summary]" or "[lan,summary]"
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Host
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: Host.exe <project file> <command> [args] [key=value ...]");
				return 2;
			}
			Project project = new Project(args[0]);
			List<string> rest = new List<string>();
			for (int i = 2; i < args.Length; i++)
			{
				if (args[i].Contains("=")) project.Set(args[i]); else rest.Add(args[i]);
			}
			switch (args[1])
			{
				case "name":
					Console.WriteLine(project.Property.GetPropertyName(Project.DriverID));
					Console.WriteLine(project.Property.GetPropertyMakerName(Project.DriverID));
					return 0;
				case "open":
					return Open(project, rest[0]);
				case "summary":
					Console.WriteLine(project.Property.GetPropertySummary(Project.DriverID, rest[0]));
					return 0;
			}
			Console.Error.WriteLine("unknown command: " + args[1]);
			return 2;
		}

		/// <summary>
		/// Shows the page the way the editor does: load on open, save on OK (the dialog stays
		/// while the page refuses), nothing on Cancel; the page may close the dialog itself.
		/// </summary>
		private static int Open(Project project, string group)
		{
			DriverControl page = (DriverControl)project.Property.NewGUI(Project.DriverID, group);
			if (page == null)
			{
				Console.Error.WriteLine("no page for group " + group);
				return 1;
			}
			Form dialog = new Form();
			dialog.Text = group;
			dialog.StartPosition = FormStartPosition.Manual;
			dialog.Location = new System.Drawing.Point(0, 0);
			dialog.AutoSize = true;
			dialog.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			page.Location = new System.Drawing.Point(0, 0);
			Button ok = new Button(), cancel = new Button();
			ok.Text = "OK";
			cancel.Text = "Cancel";
			ok.Name = "HostOK";
			cancel.Name = "HostCancel";
			ok.SetBounds(page.Width - 170, page.Height + 8, 80, 26);
			cancel.SetBounds(page.Width - 85, page.Height + 8, 80, 26);
			ok.Click += delegate
			{
				if (page.DoDataExchange(true) == 0) dialog.DialogResult = DialogResult.OK;
			};
			cancel.DialogResult = DialogResult.Cancel;
			dialog.CancelButton = cancel;
			page.Closed += delegate
			{
				if (dialog.Visible) dialog.DialogResult = DialogResult.OK;
			};
			dialog.Controls.Add(page);
			dialog.Controls.Add(ok);
			dialog.Controls.Add(cancel);
			page.DoDataExchange(false);
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				Console.WriteLine("cancelled");
				return 1;
			}
			project.Save();
			project.PrintProperties();
			return 0;
		}
	}
}
