using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	/// <summary>
	/// Answers the modal dialogs that open while it lives: each new dialog gets the next answer
	/// (the text or name of the button to press); its caption is kept in Seen.
	/// </summary>
	internal sealed class Dialogs : IDisposable
	{
		public readonly List<string> Seen = new List<string>();
		private readonly Queue<Func<Form, bool>> m_Answers = new Queue<Func<Form, bool>>();
		private readonly HashSet<Form> m_Known = new HashSet<Form>();
		private readonly Timer m_Timer = new Timer();

		public Dialogs(params object[] answers)
		{
			foreach (object answer in answers)
			{
				Func<Form, bool> act = answer as Func<Form, bool>;
				string button = answer as string;
				m_Answers.Enqueue(act ?? (f => Ui.Click(f, button)));
			}
			foreach (Form form in Application.OpenForms) m_Known.Add(form);
			m_Timer.Interval = 50;
			m_Timer.Tick += delegate { Answer(); };
			m_Timer.Start();
		}

		private void Answer()
		{
			foreach (Form form in new List<Form>(EnumerateForms()))
			{
				if (m_Known.Contains(form) || !form.Visible || !form.Modal) continue;
				m_Known.Add(form);
				Seen.Add(form.Text);
				if (m_Answers.Count == 0 || !m_Answers.Dequeue()(form)) form.Close();
				return;
			}
		}

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form form in Application.OpenForms) yield return form;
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
