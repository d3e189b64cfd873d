using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// Lets the user tick the data types whose symbols the import shows. The list maps a type
	/// name to true (shown) or false (hidden).
	/// </summary>
	public class DataTypeSelection : System.Windows.Forms.Form
	{
		private SortedList m_DataTypesShowList = new SortedList();
		private CheckedListBox lstDataTypes;

		public DataTypeSelection()
		{
			Text = "Data Types";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(220, 330);

			lstDataTypes = new CheckedListBox();
			lstDataTypes.Name = "lstDataTypes";
			lstDataTypes.CheckOnClick = true;
			lstDataTypes.SetBounds(8, 8, 204, 280);
			Controls.Add(lstDataTypes);

			Button btOK = new Button();
			btOK.Name = "btOK";
			btOK.Text = "OK";
			btOK.DialogResult = DialogResult.OK;
			btOK.SetBounds(40, 296, 80, 26);
			Button btCancel = new Button();
			btCancel.Name = "btCancel";
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.SetBounds(132, 296, 80, 26);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			AcceptButton = btOK;
			CancelButton = btCancel;
		}

		/// <summary>
		/// Takes a copy, so the caller's list changes only through GetDataTypesShowList.
		/// </summary>
		public void SetDataTypesShowList(SortedList list)
		{
			m_DataTypesShowList = (SortedList)list.Clone();
		}

		public void UpdateDataTypeShowGrid()
		{
			lstDataTypes.Items.Clear();
			foreach (DictionaryEntry entry in m_DataTypesShowList)
			{
				lstDataTypes.Items.Add(entry.Key, (bool)entry.Value);
			}
		}

		public SortedList GetDataTypesShowList()
		{
			for (int i = 0; i < lstDataTypes.Items.Count; i++)
			{
				m_DataTypesShowList[lstDataTypes.Items[i]] = lstDataTypes.GetItemChecked(i);
			}
			return m_DataTypesShowList;
		}
	}
}
