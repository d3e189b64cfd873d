using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	/// <summary>
	/// Answers the modal dialogs that open while it lives, by caption: the answer is the text or
	/// name of the button to press, or an action on the dialog (false: close it). The last answer
	/// given for a caption serves every later dialog with that caption. Captions seen are kept.
	/// </summary>
	internal sealed class Dialogs : IDisposable, IEnumerable
	{
		public readonly List<string> Seen = new List<string>();
		/// <summary>The text of each message box seen (Mono's message box keeps it in msgbox_text).</summary>
		public readonly List<string> Messages = new List<string>();
		private readonly Dictionary<string, Queue<Func<Form, bool>>> m_Answers = new Dictionary<string, Queue<Func<Form, bool>>>();
		private readonly HashSet<Form> m_Known = new HashSet<Form>();
		private readonly Timer m_Timer = new Timer();

		public Dialogs()
		{
			foreach (Form form in Application.OpenForms) m_Known.Add(form);
			m_Timer.Interval = 50;
			m_Timer.Tick += delegate { Answer(); };
			m_Timer.Start();
		}

		public void Add(string caption, string button)
		{
			Add(caption, f => Ui.Click(f, button));
		}

		public void Add(string caption, Func<Form, bool> answer)
		{
			if (!m_Answers.ContainsKey(caption)) m_Answers[caption] = new Queue<Func<Form, bool>>();
			m_Answers[caption].Enqueue(answer);
		}

		private void Answer()
		{
			List<Form> forms = new List<Form>();
			foreach (Form form in Application.OpenForms) forms.Add(form);
			foreach (Form form in forms)
			{
				if (m_Known.Contains(form) || !form.Visible || !form.Modal) continue;
				m_Known.Add(form);
				Seen.Add(form.Text);
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null) Messages.Add((string)text.GetValue(form));
				Queue<Func<Form, bool>> answers;
				Func<Form, bool> answer = null;
				if (m_Answers.TryGetValue(form.Text, out answers))
					answer = answers.Count > 1 ? answers.Dequeue() : answers.Peek();
				// Answered from the dialog's own message loop, so that the dialogs it opens are
				// answered in turn.
				form.BeginInvoke((MethodInvoker)delegate { if (answer == null || !answer(form)) form.Close(); });
				return;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return Seen.GetEnumerator();
		}

		public void Dispose()
		{
			m_Timer.Dispose();
		}
	}

	internal static class Ui
	{
		public static T Get<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>Presses the button whose text or name is given; false when there is none.</summary>
		public static bool Click(Control parent, string button)
		{
			foreach (Control control in parent.Controls)
			{
				Button b = control as Button;
				if (b != null && (b.Text.Replace("&", string.Empty) == button || b.Name == button))
				{
					b.PerformClick();
					return true;
				}
				if (Click(control, button)) return true;
			}
			return false;
		}

		/// <summary>
		/// Types a path into a file dialog and presses its Open or Save button: first the folder,
		/// as Mono's dialog takes no full path while it shows a virtual folder such as the desktop
		/// (where it opens when the folder it last used is gone), then the file.
		/// </summary>
		public static bool ChooseFile(Form dialog, string path)
		{
			foreach (Control control in dialog.Controls)
			{
				if (control is ComboBox && ((ComboBox)control).DropDownStyle != ComboBoxStyle.DropDownList)
				{
					foreach (string text in new[] { System.IO.Path.GetDirectoryName(path), path })
					{
						control.Text = text;
						if (!Click(dialog, "Open") && !Click(dialog, "Save")) return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>Raises a control's protected On... event method, as the user's input would.</summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
				null, new Type[] { e.GetType() }, null).Invoke(control, new object[] { e });
		}

		/// <summary>Shows a control in a form, as the editor's dialog does.</summary>
		public static Form Show(Control control)
		{
			Form form = new Form();
			form.Controls.Add(control);
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static object Field(object target, string name)
		{
			Type type = target.GetType();
			FieldInfo field = null;
			for (; field == null && type != null; type = type.BaseType)
				field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return field.GetValue(target);
		}
	}
}
