// Example host: stands in for the HMI screen editor that loads the driver. It does the
// editor's part for one command and no more. Usage:
//   Host.exe <project file> <command> [args] [key=value ...]
// Commands:
//   name                      the driver's name and maker name
//   open <group>              the page for a group in a dialog (OK saves the project)
//   summary <key>             the summary text for "[node,summary]" or "[lan,summary]"
//   node-added <model>        a node using the model was added or copied
//   node-deleted <model>      a node using the model was deleted
//   copy <model> <file> <address...>  the tags named by the addresses, with their types, into a file
//   paste <model> <file>      the tags and types of a copy file into the model
//   tag-address <model>       the tree of a tag file's tags; prints the tag picked
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode;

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
				case "node-added":
					project.Property.NodeAdded(Project.DriverID, ushort.Parse(rest[0]));
					project.Save();
					project.PrintProperties();
					return 0;
				case "node-deleted":
					project.Property.NodeDeleted(Project.DriverID, ushort.Parse(rest[0]));
					project.Save();
					project.PrintProperties();
					return 0;
				case "copy":
					return Copy(project, ushort.Parse(rest[0]), rest[1], rest.GetRange(2, rest.Count - 2).ToArray());
				case "tag-address":
					return TagAddress(project, ushort.Parse(rest[0]));
				case "paste":
					uint result = project.Property.MergeExtraSoftPLCInfo(Project.DriverID, ushort.Parse(rest[0]), new string[0], File.ReadAllBytes(rest[1]));
					Console.WriteLine("merge result: " + result);
					if (result == 1) project.Save();
					return result == 100 ? 1 : 0;
			}
			Console.Error.WriteLine("unknown command: " + args[1]);
			return 2;
		}

		/// <summary>Shows a tag file's tags as the editor does when a part is bound to a tag.</summary>
		private static int TagAddress(Project project, ushort model)
		{
			TagFile file = project.Property.NewDriverTagDataHelper().GetTagFile(model);
			if (file == null)
			{
				Console.Error.WriteLine("no tag file with model " + model);
				return 1;
			}
			BEC_ADS_TagAddressControl tree = new BEC_ADS_TagAddressControl(Project.DriverID);
			Form dialog = new Form();
			dialog.Text = file.Name;
			dialog.ClientSize = new System.Drawing.Size(tree.Width, tree.Height + 40);
			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(tree.Width - 90, tree.Height + 8, 80, 26);
			ok.DialogResult = DialogResult.OK;
			tree.TagPicked += delegate { dialog.DialogResult = DialogResult.OK; };
			dialog.Controls.Add(tree);
			dialog.Controls.Add(ok);
			tree.SetTagFile(file);
			if (dialog.ShowDialog() != DialogResult.OK || tree.SelectedTagName == null)
			{
				Console.WriteLine("no tag picked");
				return 1;
			}
			Console.WriteLine(tree.SelectedTagName);
			return 0;
		}

		/// <summary>Copies the tags named by the editor's address strings, e.g. "[PLC1]MAIN.stValue.x".</summary>
		private static int Copy(Project project, ushort model, string file, string[] addresses)
		{
			byte[] data = null;
			if (project.Property.NeedExtraSoftPLCInfo(Project.DriverID, model))
			{
				project.Property.ObtainExtraSoftPLCInfo(Project.DriverID, model, addresses, out data);
			}
			if (data == null)
			{
				Console.Error.WriteLine("nothing to copy");
				return 1;
			}
			File.WriteAllBytes(file, data);
			Console.WriteLine(data.Length + " bytes");
			return 0;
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
			if (page.NeedObtainAddressName())
			{
				page.NotifyUsingAddressName("PLC1", project.UsedAddresses());
			}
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
