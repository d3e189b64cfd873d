// Stands in for the host editor's SDK (BradeVel.BaseClasses.EditDriver), which cannot be had.
// The base of a driver's setting page: it moves values between the page's controls and the
// property bag (DDX_*), and collects the page's summary.
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	public class DriverControl : UserControl, IDriverControl
	{
		protected IDriverAPIs m_api;
		/// <summary>Key → title shown in the summary.</summary>
		protected Dictionary<string, string> m_TitleTbl = new Dictionary<string, string>();
		protected ResourceManager m_rmString;
		protected bool m_IsSummary;
		protected string m_strSummary = string.Empty;
		private readonly List<string> m_SummaryKeys = new List<string>();
		private string m_Group;

		/// <summary>Raised when the page asks the editor to close its dialog.</summary>
		public event EventHandler Closed;

		public IDriverAPIs DriverAPIs
		{
			get { return m_api; }
			set { m_api = value; }
		}

		public virtual string Group
		{
			get { return m_Group; }
			set { m_Group = value; }
		}

		public virtual uint DoDataExchange(bool bSave) { return 0; }

		public uint UpdateData(bool bSave) { return DoDataExchange(bSave); }

		public Control ControlGet(string name)
		{
			Control[] found = Controls.Find(name, true);
			return found.Length > 0 ? found[0] : null;
		}

		public void PerformClosed(object sender, EventArgs e)
		{
			if (Closed != null) Closed(sender, e);
		}

		/// <summary>Whether the page wants the addresses that screens use (NotifyUsingAddressName).</summary>
		public virtual bool NeedObtainAddressName() { return false; }

		public virtual uint NotifyUsingAddressName(string plcName, AddressInformation[] informations) { return 0; }

		/// <summary>The editor's default values for the page's keys, set by the host.</summary>
		public static readonly Dictionary<string, string> DefaultValues = new Dictionary<string, string>();

		/// <summary>Puts the default values into the property bag and loads the page from it.</summary>
		public uint SetDefaultValue(bool bLoad)
		{
			foreach (KeyValuePair<string, string> value in DefaultValues) m_api[value.Key] = value.Value;
			return bLoad ? DoDataExchange(false) : 0;
		}

		/// <summary>Runs the page's exchange in summary mode and returns the text it built.</summary>
		public object GetSummary()
		{
			m_IsSummary = true;
			m_strSummary = string.Empty;
			m_SummaryKeys.Clear();
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_IsSummary = false;
			}
			return m_strSummary;
		}

		/// <summary>In summary mode, adds "title: text" once per key; the title comes from m_TitleTbl.</summary>
		protected void AddSummary(string key, string text)
		{
			if (!m_IsSummary || m_SummaryKeys.Contains(key))
			{
				return;
			}
			m_SummaryKeys.Add(key);
			string title;
			if (!m_TitleTbl.TryGetValue(key, out title)) title = key;
			m_strSummary += (m_strSummary.Length > 0 ? Environment.NewLine : string.Empty) + title + ": " + text;
		}

		protected void DDX_Text(bool bSave, Control ctl, string key)
		{
			NumericUpDown ud = ctl as NumericUpDown;
			if (bSave)
			{
				m_api[key] = ud != null ? ud.Value.ToString() : ctl.Text;
				return;
			}
			string value = (string)m_api[key];
			decimal number;
			if (ud != null && decimal.TryParse(value, out number))
			{
				ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, number));
			}
			else if (ud == null && value != null)
			{
				ctl.Text = value;
			}
			AddSummary(key, ud != null ? ud.Value.ToString() : ctl.Text);
		}

		/// <summary>The combo's position n stands for values[n].</summary>
		protected void DDX_Combo(bool bSave, ComboBox cb, string key, params string[] values)
		{
			if (bSave)
			{
				if (cb.SelectedIndex >= 0 && cb.SelectedIndex < values.Length)
				{
					m_api[key] = values[cb.SelectedIndex];
				}
				return;
			}
			int index = Array.IndexOf(values, (string)m_api[key]);
			if (index >= 0 && index < cb.Items.Count)
			{
				cb.SelectedIndex = index;
			}
			if (cb.SelectedIndex >= 0)
			{
				AddSummary(key, cb.GetItemText(cb.SelectedItem));
			}
		}

		protected void DDX_Radio(bool bSave, RadioButton rb, string key, string value)
		{
			if (bSave)
			{
				if (rb.Checked) m_api[key] = value;
				return;
			}
			rb.Checked = (string)m_api[key] == value;
			if (rb.Checked)
			{
				AddSummary(key, rb.Text);
			}
		}
	}

	/// <summary>The editor's IP address box.</summary>
	public class IPControl : TextBox
	{
	}
}
