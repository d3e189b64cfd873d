/*
 * A WinForms user control that edits one node's LAN connection settings for an ADS driver: IP
 * address, AMS Net ID, ADS port and router port. It also offers a choice between a non-tag model
 * and a tag model, the latter backed by a numbered table kept in m_EXTFile. DoDataExchange copies
 * values between the controls and the m_api store in both directions, exchanging the model and
 * table first and the communication settings second. The series combo, the table combo and the
 * New/Edit buttons keep m_CurModel, the model references in m_EXTFile and the ADS port combo in
 * step. Choosing non-tag moves the port to 800, and choosing tag moves a port of 800 to 801.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// Keys written into m_api have the form "[node],name", and m_TitleTbl maps each key to the
	/// label text shown for it.
	/// </summary>
	public class MachineLANControl : DriverControl
	{
		#region Designer Editable Protected Members
		protected System.Windows.Forms.Label lbDestADSPortNo;
		protected System.Windows.Forms.Label lbNetIDAddress;
		protected System.Windows.Forms.Label lbDestRouterPortNo;
		protected System.Windows.Forms.NumericUpDown udADSRouterPort;
		protected System.Windows.Forms.Button btTPYFileNew;
		protected System.Windows.Forms.Button btTPYFileEdit;			
		protected System.Windows.Forms.ComboBox cbPlcSeries;
		protected IPControl ipControl;
		protected System.Windows.Forms.Label lbIPAddress;
		protected System.Windows.Forms.Label lbTPYFile;
		protected System.Windows.Forms.ComboBox cbTPYFile;
		protected System.Windows.Forms.Label lbPLCSeries;
		protected GroupBox grpTPY;
		/// <summary>
		/// Its five items must stay in the order of ADS_Choices, because indexes are mapped to port
		/// numbers by position.
		/// </summary>
		protected ComboBox cbADSPort;
		protected AMS_NETID_Control AMS_NETID_Control;
		#endregion

		#region Components
		/// <summary> 
		/// マシン設定定義
		/// </summary>
		protected enum ADS_Choices:int
		{
			/// <summary>
			/// Each value is an index into cbADSPort. ChangeADSPort and ADSPortChanged map them to
			/// 800, 801, 811, 821 and 831, and DDX_Combo stores them as "00800" to "00831".
			/// </summary>
			PORT800 = 0,
			PORT801 = 1, 
			PORT811 = 2, 
			PORT821 = 3, 
			PORT831 = 4,
		};

		protected enum MODEL_INDEX:int
		{
			/// <summary>
			/// Index 0 of cbPlcSeries is the non-tag model. The code treats any index from 1 up as
			/// a tag model.
			/// </summary>
			NON_TAG_MODEL_INDEX	= 0,
			TAG_MODEL_INDEX		= 1,	
		};

		private System.ComponentModel.IContainer components;
		#endregion
		#region Protected Members

		/// <summary>
		/// セーブエリアで使用する変数。
		/// 最後に設定したモデル番号
		/// </summary>
		protected int m_LastSelectedModelIndex = (int) MODEL_INDEX.NON_TAG_MODEL_INDEX;	

		/// <summary>
		/// ADS Port Number
		/// </summary>
		protected ushort m_ADSPortNumber;

		/// <summary>
		/// Model number read at load. Saving compares it with m_CurModel to choose the marker
		/// written to the model key; it stays -1 if the load parse fails.
		/// </summary>
		protected int m_InitModel = -1;

		/// <summary>
		/// Number of the table model in use: 0 for non-tag, a table number from 1 for tag, and -1
		/// before loading. It is cast to ushort for the reference calls on m_EXTFile.
		/// </summary>
		protected int m_CurModel = -1;

		/// <summary>
		/// Set by SetExtEdit. When false, saving skips the model part entirely and the series combo
		/// and New button stay disabled.
		/// </summary>
		protected bool m_bEnableEdit = true;

		/// <summary>
		/// Holds the table models that the table combo, the editor dialog and the save path all
		/// read and change.
		/// </summary>
		protected EXTFile m_EXTFile;

		/// <summary>
		/// Lets the Paint handler apply its read-only adjustment only once.
		/// </summary>
		protected bool m_bShowedMessage = false;

		protected bool m_ChangedByUser = false;	
		#endregion

		/// <summary>
		/// A derived driver can override this to return true, so that CorrectValidPortNoForGUI
		/// accepts ports 851–899 for tag models.
		/// </summary>
		protected virtual bool TwinCAT3Supported
		{
			get { return false; }
		}

		///<summary>
		///コンストラクタ
		///</summary>
		public MachineLANControl()
		{
			InitializeComponent();

			// The overridden setter reloads the table list and edit state only when m_api is
			// already set.
			Group = "guimachinelan";

			// 設定ファイルのセクション名とUIコントロールテキストを取得して名前マップを作成
			m_TitleTbl[string.Format("[node],{0}", "model")] = lbPLCSeries.Text;
			m_TitleTbl[string.Format("[node],{0}", "IPAddress")] = lbIPAddress.Text;
            m_TitleTbl[string.Format("[node],{0}", "AMSNetID_1_4")] = lbNetIDAddress.Text;
            m_TitleTbl[string.Format("[node],{0}", "AMSNetID_5")] = lbNetIDAddress.Text;
            m_TitleTbl[string.Format("[node],{0}", "AMSNetID_6")] = lbNetIDAddress.Text;
			m_TitleTbl[string.Format("[node],{0}", "ADSPort")] = lbDestADSPortNo.Text;
			m_TitleTbl[string.Format("[node],{0}", "port")] = lbDestRouterPortNo.Text;
			m_TitleTbl[string.Format("[node],{0}", "IOIFile")] = lbTPYFile.Text;


			// Starts on port 800, which matches the default non-tag model.
			cbADSPort.SelectedIndex = (int)ADS_Choices.PORT800;
			
			// ResourceManager初期化
			string resurceName = string.Format("{0}.String", this.GetType().Namespace);
			// Message and title strings come from the "<namespace>.String" resource of this
			// assembly.
			m_rmString = new System.Resources.ResourceManager(resurceName, System.Reflection.Assembly.GetExecutingAssembly());

			// フィールド初期化
			m_EXTFile = new EXTFile();
		}
		
		///<summary>
		///デストラクタ
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// PerformClosed runs after base disposal, on both the disposing and the non-disposing
			// path.
			base.Dispose( disposing );

            // 2018/02/17 #23 BEC-ADS Communication Hang-up of and PC Hang-up by specific port NO. of using and EXT file deletion.
            base.PerformClosed(this, new EventArgs());
		}

		/// <summary>
		/// ビジュアル要素初期化メソッド
		/// </summary>
		protected void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControl));
            this.lbDestADSPortNo = new System.Windows.Forms.Label();
            this.lbNetIDAddress = new System.Windows.Forms.Label();
            this.udADSRouterPort = new System.Windows.Forms.NumericUpDown();
            this.lbDestRouterPortNo = new System.Windows.Forms.Label();
            this.cbPlcSeries = new System.Windows.Forms.ComboBox();
            this.lbPLCSeries = new System.Windows.Forms.Label();
            this.lbTPYFile = new System.Windows.Forms.Label();
            this.cbTPYFile = new System.Windows.Forms.ComboBox();
            this.btTPYFileNew = new System.Windows.Forms.Button();
            this.btTPYFileEdit = new System.Windows.Forms.Button();
            this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
            this.lbIPAddress = new System.Windows.Forms.Label();
            this.grpTPY = new System.Windows.Forms.GroupBox();
            this.cbADSPort = new System.Windows.Forms.ComboBox();
            this.AMS_NETID_Control = new BradeVel.Drivers.BEC_ADS.AMS_NETID_Control();
            ((System.ComponentModel.ISupportInitialize)(this.udADSRouterPort)).BeginInit();
            this.grpTPY.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbDestADSPortNo
            // 
            resources.ApplyResources(this.lbDestADSPortNo, "lbDestADSPortNo");
            this.lbDestADSPortNo.Name = "lbDestADSPortNo";
            // 
            // lbNetIDAddress
            // 
            resources.ApplyResources(this.lbNetIDAddress, "lbNetIDAddress");
            this.lbNetIDAddress.Name = "lbNetIDAddress";
            // 
            // udADSRouterPort
            // 
            resources.ApplyResources(this.udADSRouterPort, "udADSRouterPort");
            this.udADSRouterPort.Maximum = new decimal(new int[] {
            48898,
            0,
            0,
            0});
            this.udADSRouterPort.Minimum = new decimal(new int[] {
            48898,
            0,
            0,
            0});
            this.udADSRouterPort.Name = "udADSRouterPort";
            this.udADSRouterPort.ReadOnly = true;
            this.udADSRouterPort.Value = new decimal(new int[] {
            48898,
            0,
            0,
            0});
            // 
            // lbDestRouterPortNo
            // 
            resources.ApplyResources(this.lbDestRouterPortNo, "lbDestRouterPortNo");
            this.lbDestRouterPortNo.Name = "lbDestRouterPortNo";
            // 
            // cbPlcSeries
            // 
            this.cbPlcSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPlcSeries, "cbPlcSeries");
            this.cbPlcSeries.Items.AddRange(new object[] {
            resources.GetString("cbPlcSeries.Items"),
            resources.GetString("cbPlcSeries.Items1")});
            this.cbPlcSeries.Name = "cbPlcSeries";
            this.cbPlcSeries.SelectionChangeCommitted += new System.EventHandler(this.cbPlcSeries_SelectionChangeCommitted);
            this.cbPlcSeries.SelectedIndexChanged += new System.EventHandler(this.cbPlcSeries_SelectedIndexChanged);
            // 
            // lbPLCSeries
            // 
            resources.ApplyResources(this.lbPLCSeries, "lbPLCSeries");
            this.lbPLCSeries.Name = "lbPLCSeries";
            // 
            // lbTPYFile
            // 
            resources.ApplyResources(this.lbTPYFile, "lbTPYFile");
            this.lbTPYFile.Name = "lbTPYFile";
            // 
            // cbTPYFile
            // 
            this.cbTPYFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTPYFile, "cbTPYFile");
            this.cbTPYFile.Name = "cbTPYFile";
            this.cbTPYFile.SelectedValueChanged += new System.EventHandler(this.cbTPYFile_SelectedValueChanged);
            // 
            // btTPYFileNew
            // 
            resources.ApplyResources(this.btTPYFileNew, "btTPYFileNew");
            this.btTPYFileNew.Name = "btTPYFileNew";
            this.btTPYFileNew.Click += new System.EventHandler(this.btTPYFileNew_Click);
            // 
            // btTPYFileEdit
            // 
            resources.ApplyResources(this.btTPYFileEdit, "btTPYFileEdit");
            this.btTPYFileEdit.Name = "btTPYFileEdit";
            this.btTPYFileEdit.Click += new System.EventHandler(this.btTPYFileEdit_Click);
            // 
            // ipControl
            // 
            resources.ApplyResources(this.ipControl, "ipControl");
            this.ipControl.Name = "ipControl";
            // 
            // lbIPAddress
            // 
            resources.ApplyResources(this.lbIPAddress, "lbIPAddress");
            this.lbIPAddress.Name = "lbIPAddress";
            // 
            // grpTPY
            // 
            this.grpTPY.Controls.Add(this.lbTPYFile);
            this.grpTPY.Controls.Add(this.cbTPYFile);
            this.grpTPY.Controls.Add(this.btTPYFileNew);
            this.grpTPY.Controls.Add(this.btTPYFileEdit);
            resources.ApplyResources(this.grpTPY, "grpTPY");
            this.grpTPY.Name = "grpTPY";
            this.grpTPY.TabStop = false;
            // 
            // cbADSPort
            // 
            this.cbADSPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbADSPort.Items.AddRange(new object[] {
            resources.GetString("cbADSPort.Items"),
            resources.GetString("cbADSPort.Items1"),
            resources.GetString("cbADSPort.Items2"),
            resources.GetString("cbADSPort.Items3"),
            resources.GetString("cbADSPort.Items4")});
            resources.ApplyResources(this.cbADSPort, "cbADSPort");
            this.cbADSPort.Name = "cbADSPort";
            this.cbADSPort.SelectionChangeCommitted += new System.EventHandler(this.cbADSPort_SelectionChangeCommitted);
            // 
            // AMS_NETID_Control
            // 
            resources.ApplyResources(this.AMS_NETID_Control, "AMS_NETID_Control");
            this.AMS_NETID_Control.Name = "AMS_NETID_Control";
            this.AMS_NETID_Control.strIPV4 = "000.000.000.000";
            this.AMS_NETID_Control.strIPV5 = "001";
            this.AMS_NETID_Control.strIPV6 = "001";
            // 
            // MachineLANControl
            // 
            this.Controls.Add(this.lbPLCSeries);
            this.Controls.Add(this.grpTPY);

            this.Controls.Add(this.cbADSPort);
            this.Controls.Add(this.lbNetIDAddress);

            this.Controls.Add(this.cbPlcSeries);
            this.Controls.Add(this.lbDestADSPortNo);
            this.Controls.Add(this.AMS_NETID_Control);
            this.Controls.Add(this.udADSRouterPort);
            this.Controls.Add(this.lbIPAddress);

            this.Controls.Add(this.ipControl);
            this.Controls.Add(this.lbDestRouterPortNo);
            this.Name = "MachineLANControl";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MachineLANControl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.udADSRouterPort)).EndInit();
            this.grpTPY.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#region Properties
		/// <summary>
		/// Device name to be processed under the group control.<br>
		/// Group Overrides GROUP_CONTROL_BASE.
		/// </summary>
		public override string Group
		{
			get{return base.Group;}
			set
			{
				// Without m_api there is no EXT data or edit flag to read, so the list refresh is
				// skipped.
				if(m_api != null)
				{
					LoadTPYFileList();
					SetExtEdit();
				}
				base.Group = value;
			}
		}

		public override uint DoDataExchange( bool bSave)
		{			
			// A nonzero result from the model exchange aborts the whole exchange, so a refused or
			// incomplete save writes no communication settings.
			uint topResult;
			

			//Device_id
			topResult = DoDataExchangeSoftPLC(bSave);
			if(topResult != 0)
			{
				return topResult;
			}
			//communication settings
			DoDataExchangeCommSettings(bSave);

			return 0;
		}
		#endregion
		#region Protected Functions
		/// <summary>
		/// Saving deletes confirmed orphan tables, writes the model or table choice and then saves
		/// the EXT file. Loading reads the EXT file and model number and fills the combos. It
		/// returns 0xffffffff when the user cancels or no table is chosen.
		/// </summary>
		protected uint DoDataExchangeSoftPLC(bool bSave)
		{
			string tblName;
			int tblNumber;
			string msg;
			bool chg;

			if(bSave)
			{
				//ウィンドウ開いていた最初は編集不可のためフレーム登録のみを行う
				if(!m_bEnableEdit)
				{
					return 0;
				}			
				// Models 1–31 are checked. A table that still has a name but a table number below
				// 1 is offered for deletion.
				for (int i=1; i<32; i++)
				{
					//選択なしや削除の都合で1~31を監視する
					m_EXTFile.GetEXTModelInfo(i,out tblName, out tblNumber);
					if((tblName != null) && (tblName.Length > 0) && (tblNumber < 1))
					{
						msg = string.Format(m_rmString.GetString("MSG_TPY_DELETE_FILE"), tblName);
						// Answering No returns at once, and any tables already deleted in this
						// loop stay deleted in m_EXTFile.
						if(MessageBox.Show(msg, 
							m_rmString.GetString("TITLE_TPY_DELETE_FILE"), 
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) 
							== DialogResult.No)
						{
							// 変更は破棄されなければならない
							return 0xffffffff;
						}
						m_EXTFile.DeleteModel((ushort)i);
						
						// The list is rebuilt after each deletion, and the current model's name is
						// looked up again so it can be reselected.
						LoadTPYFileList();

						//削除したモデル以外が選択されている場合
						if(m_CurModel != i)
						{
							m_EXTFile.GetEXTModelInfo(m_CurModel,out tblName, out tblNumber);
						}

						cbTPYFile.SelectedItem = tblName;
					}
				}
				//Modelが非選択の場合
				if(cbPlcSeries.SelectedIndex < (int)MODEL_INDEX.TAG_MODEL_INDEX)
				{
					// The combo exchange with the single value "0" records the non-tag model, and
					// the table file key is cleared.
					DDX_Combo(bSave, cbPlcSeries, string.Format("[node],{0}", "model"), "0");	
					m_api[string.Format("[node],{0}", "IOIFile")] = string.Empty;
				}
				else
				{
					// A save with an empty list or no table selected stops here after
					// DDX_TPYFileList shows its message.
					if(DDX_TPYFileList(bSave) != 0)
					{
						return 0xffffffff;//エラー通知
					}

					//初回起動後データ変更なしで起動した場合
					if(m_InitModel == m_CurModel)
					{
						chg = false;
						for(int c = 1; c < 32; c++)
						{
							if(m_EXTFile.m_ExtFileInfo[c].m_bChanged == true)
							{
								chg = true;
							}
						}
						if(chg == true)
						{
							m_api[string.Format("[node],{0}", "model")]	= -3;
						}
						else
						{
							m_api[string.Format("[node],{0}", "model")]	= -1;
						}
					}
					else
					{
						m_InitModel = m_CurModel;
					}
					DDX_Text(bSave, cbTPYFile, string.Format("[node],{0}", "IOIFile"));	
				}
				// Reached by both the non-tag and the tag branch, but not when editing is disabled
				// or the save was aborted.
				m_EXTFile.SaveEXTFile();
			}
			else
			{
				// The EXT data has to be loaded before the model lookups below can find any table
				// names.
				m_EXTFile.LoadEXTFile(m_api , 32);

				// If the parse fails, m_CurModel keeps its previous value (-1 on first load), so
				// the else branch treats it as a tag model.
				string strModel = (string)m_api[string.Format("[node],{0}", "model")];
				try
				{
					m_CurModel = Int32.Parse(strModel);
					m_InitModel = m_CurModel;
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, m_rmString.GetString("Name"), 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}	
				if(m_CurModel == 0)
				{
					DDX_Combo(bSave, cbPlcSeries, string.Format("[node],{0}", "model"), "0");	
					cbTPYFile.SelectedIndex = -1;
				}
				else
				{
					//フルパス、TBLナンバー
					DDX_TPYFileList(bSave);
				}
			}
			return 0;
		}

		/// <summary>
		/// Exchanges the IP address, Net ID, ADS port and router port. On load it repairs an
		/// invalid stored ADS port before filling the port combo.
		/// </summary>
		protected virtual void DoDataExchangeCommSettings(bool bSave)
		{
			//IP address settings
			DDX_Text(bSave, ipControl, string.Format("[node],{0}", "IPAddress"));
			bool portValid = false;

			ushort adsPortNumber;

			if (bSave)
			{
				//NetID settings
				m_api[string.Format("[node],{0}", "AMSNetID_1_4")]	= this.AMS_NETID_Control.strIPV4;
				m_api[string.Format("[node],{0}", "AMSNetID_5")]	= this.AMS_NETID_Control.strIPV5;
				m_api[string.Format("[node],{0}", "AMSNetID_6")]	= this.AMS_NETID_Control.strIPV6;				
			}
			else
			{
				//NetID settings
				this.AMS_NETID_Control.strIPV4	= (string)m_api[string.Format("[node],{0}", "AMSNetID_1_4")];
				this.AMS_NETID_Control.strIPV5	= (string)m_api[string.Format("[node],{0}", "AMSNetID_5")];
				this.AMS_NETID_Control.strIPV6	= (string)m_api[string.Format("[node],{0}", "AMSNetID_6")];

				// The summary shows the Net ID as the control's combined text under the first Net
				// ID key.
				AddSummary(string.Format("[node],{0}", "AMSNetID_1_4"),	this.AMS_NETID_Control.Text);

				// The port is checked and corrected before the cbADSPort exchange below, so the
				// combo shows the value that was written back. When portValid is false, ChangeADSPort
				// moves the combo to the fallback port.
				adsPortNumber = CorrectValidPortNoForGUI(out portValid);

				if (false == portValid)
				{
					ChangeADSPort(adsPortNumber);
				}
			}
			
			//ADSPOrt
			ComboBox cbADSPort = (ComboBox)ControlGet("cbADSPort");
			// Combo index 0–4 maps to these five stored strings in ADS_Choices order. For example,
			// index 1 saves "00801".
			DDX_Combo(bSave, cbADSPort, string.Format("[node],{0}", "ADSPort"),"00800","00801","00811","00821","00831");
		
			bool showError = true;
			NumericUpDown udADSRouterPort = (NumericUpDown)ControlGet("udADSRouterPort");
			// With the designer's Minimum and Maximum both at 48898, this range check passes
			// unless those limits change. An out-of-range value is simply not saved.
			if ((bSave) &&
				(udADSRouterPort.Value < 1024 || udADSRouterPort.Value > 65535)
				)
			{
				showError = false;
			}
			if(showError)
			{
				DDX_Text(bSave, udADSRouterPort, string.Format("[node],{0}", "port"));	
			}
			// Summary mode lists the router port only while loading.
			if (m_IsSummary && !bSave)
			{
				AddSummary(string.Format("[node],{0}", "port"),	this.udADSRouterPort.Value.ToString());
			}
		}

		/// <summary>
		/// Add a new table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void btTPYFileNew_Click(object sender, EventArgs e)
		{
			NewTagData(false);
		}
		/// <summary>
		/// Edit a tag table
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void btTPYFileEdit_Click(object sender, EventArgs e)
		{
			EditTagData(false);	 							
		}
		/// <summary>
		/// Import
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btTPYImport_Click(object sender, EventArgs e)
		{
			//選択なしの場合
			if(cbTPYFile.SelectedIndex == -1)
			{
				// With no table selected an import creates a new table; otherwise it imports into
				// the selected one.
				NewTagData(true);
			}
			else
			{
				EditTagData(true);
			}
		}

		/// <summary>
		/// Get the tag list
		/// </summary>
		/// <param name="bSave"></param>
		/// <returns>0:OK  0xffffffff:no table selected</returns>
		public uint DDX_TPYFileList(bool bSave)
		{
			// Exchanges the table choice through the model key: on save it writes the model number
			// of the selected table, and on load it selects the table for the stored number. It
			// returns 0xffffffff when a save has no table.
			int tblNumber = 0;
			string tblName;
			int index = 0;

			// Forcing the tag index raises SelectedIndexChanged if the index changes, and that
			// handler reloads the table list.
			cbPlcSeries.SelectedIndex = (int)MODEL_INDEX.TAG_MODEL_INDEX;

			int countItem = cbTPYFile.Items.Count;
			if (bSave)
			{
				if ((countItem == 0) || (cbTPYFile.SelectedIndex == -1))
				{
					MessageBox.Show(m_rmString.GetString("MSG_NO_SYMBOLNAMES"),
						m_rmString.GetString("TITLE_NO_SYMBOLNAMES"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
					return 0xffffffff;	//保存しない
				}
			}
			//EXTファイルに表示されているモデル数を数える
			string[] strTbl = new string[countItem];
			for (int modelNo=1; modelNo<=32; modelNo++)
			{
				if(m_EXTFile.GetEXTModelInfo(modelNo, out tblName, out tblNumber))
				{
					strTbl[index++] = modelNo.ToString();
				}
				//表示したモデル分を抜ける
				if(index == countItem)
				{
					break;
				}
			}
			if(m_IsSummary)
			{
				//UIコンポーネントCombo(cbPlcSeries)作り直し
				string model = m_api[string.Format("[node],{0}", "model")].ToString();

				// The model key is set to "1" only so that the series combo exchange shows the tag
				// entry. The original value is restored right after.
				m_api[string.Format("[node],{0}", "model")] = ((int)MODEL_INDEX.TAG_MODEL_INDEX).ToString();
			
				DDX_Combo(bSave, cbPlcSeries, string.Format("[node],{0}", "model"),
					((int)MODEL_INDEX.NON_TAG_MODEL_INDEX).ToString(),
					((int)MODEL_INDEX.TAG_MODEL_INDEX).ToString());

				m_api[string.Format("[node],{0}", "model")] = model;
				
				AddSummary(lbTPYFile.Text, cbTPYFile.Text);
			}
			else
			{
				DDX_Combo(bSave, cbTPYFile, string.Format("[node],{0}", "model"), strTbl
					);
			}
			return 0;

		}
		/// <summary>
		/// Load the tag list
		/// </summary>
		protected virtual void LoadTPYFileList()
		{
			int tblNumber = 0;
			string tblName;
			// The old index is read before Clear, because clearing resets the selection.
			int selIndex = cbTPYFile.SelectedIndex;

			// Clearing and setting SelectedIndex raise SelectedValueChanged, so
			// cbTPYFile_SelectedValueChanged may update m_CurModel during this rebuild.
			cbTPYFile.Items.Clear();

			for (int i = 1; i < 32; i++)
			{
				//ファイル数の確定と表示
				m_EXTFile.GetEXTModelInfo(i, out tblName, out tblNumber);
				if (tblName != null && tblName.Length > 0)
				{
					cbTPYFile.Items.Add(tblName);
				}
			}
			// An empty list leaves the combo disabled.
			cbTPYFile.Enabled = cbTPYFile.Items.Count == 0 ? false : true;

			// A selected model is found in the list by its name, so gaps in the model numbers do
			// not matter. Otherwise the previous selection is kept if it is still within range.
			if(m_CurModel > 0)
			{
				m_EXTFile.GetEXTModelInfo(m_CurModel, out tblName, out tblNumber);
				selIndex = (tblName == null) ? -1 : cbTPYFile.Items.IndexOf(tblName);
			}

			// An index of -1 clears the selection, and an index beyond the rebuilt list is
			// ignored.
			if (selIndex < cbTPYFile.Items.Count)
			{
				cbTPYFile.SelectedIndex = selIndex;
			}
		}

		/// <summary>
		/// Start the tag list editor
		/// </summary>
		/// <param name="bImport"></param>
		private void EditTagData(bool bImport)
		{
			using TPYEntryList listCtrl = new TPYEntryList();
			string tblName;
			int tblNumber = 0;

			// Nothing opens unless there is a current table model whose info can be read.
			if (m_CurModel < 0)
			{
				return;
			}
			if( false == m_EXTFile.GetEXTModelInfo(m_CurModel, out tblName, out tblNumber))
			{
				return;
			}
			
			//いずれかが失敗ならリストへ制御を戻す
			INIT_RET_VALUE result = listCtrl.Initialize(m_EXTFile, (ushort)m_CurModel, tblName, bImport, m_bEnableEdit) ;
			if(result != INIT_RET_VALUE.DLG_INIT_FAILED)
			{
				if(result == INIT_RET_VALUE.DLG_INIT_VALID_NO_DLG || listCtrl.ShowDialog() == DialogResult.OK)
				{
					//ここに来るのはモデルの場合
					m_EXTFile.GetEXTModelInfo(m_CurModel, out tblName, out tblNumber);

					//再読み込み
					LoadTPYFileList();

					cbTPYFile.SelectedItem = tblName;
					// Offers to take the Net ID and ADS port found in the table file.
					SetNetIdPortNoFromTPY(listCtrl.GetTPYNetID(), listCtrl.GetTPYPort());
				}
			}
		}
		/// <summary>
		/// Register a new table
		/// </summary>
		protected void NewTagData(bool bImport)
		{
			// InitNew reserves a new model in m_EXTFile, and store.Model and store.Name identify
			// it for the dialog.
			DriverStorage store = new DriverStorage();
			store.InitNew(this.m_EXTFile);

			using TPYEntryList listCtrl = new TPYEntryList();

			INIT_RET_VALUE result = listCtrl.Initialize(m_EXTFile, store.Model, store.Name, 
				bImport, true ) ;
			if(result != INIT_RET_VALUE.DLG_INIT_FAILED)
			{
				if(result == INIT_RET_VALUE.DLG_INIT_VALID_NO_DLG || listCtrl.ShowDialog() == DialogResult.OK)
				{
					//再読み込み
					LoadTPYFileList();

					// Selecting the new name makes cbTPYFile_SelectedValueChanged switch
					// m_CurModel to the new model.
					cbTPYFile.SelectedItem = m_EXTFile.GetModelName(store.Model);
					SetNetIdPortNoFromTPY(listCtrl.GetTPYNetID(), listCtrl.GetTPYPort());
					return;
				}
			}
			//何もせず確定前に閉じた場合はmodelを解放しておく
			m_EXTFile.DeleteModel(store.Model);
		}

		/// <summary>
		/// Finds the model whose name matches the selection (0 if none) and moves the reference
		/// from the old model to it. For example, with m_CurModel 2 and model 5 chosen,
		/// ReleaseModel(2) must return true before AddRefModel(5) and m_CurModel = 5.
		/// </summary>
		protected virtual void cbTPYFile_SelectedValueChanged(object sender, System.EventArgs e)
		{
			int tblNumber = 0;
			string tblName;
			int curModel = 0;
			
			for (int modelNo=1; modelNo<32; modelNo++)
			{
				m_EXTFile.GetEXTModelInfo(modelNo, out tblName, out tblNumber);
				if((tblName == (string)cbTPYFile.SelectedItem)&&(tblName != null))
				{
					curModel = modelNo;
					break;
				}
			}
			if(m_CurModel != curModel)
			{
				if(m_EXTFile.ReleaseModel((ushort)m_CurModel) == true)
				{
					//他テーブルの場合のみ
					m_EXTFile.AddRefModel((ushort)curModel);
					m_CurModel = curModel;
				}
			}
			// Edit is available only while a table is selected.
			if (cbTPYFile.SelectedIndex == -1)
			{
				btTPYFileEdit.Enabled = false;
			}
			else
			{
				btTPYFileEdit.Enabled = true;
			}
		}

		/// <summary>
		/// Detects a change between non-tag and tag by comparing with m_LastSelectedModelIndex,
		/// adjusts the port combo, and returns true. For example, going from 1 to 0 forces port
		/// 800, and going from 0 to 1 turns 800 into 801 and leaves other ports unchanged.
		/// </summary>
		protected virtual bool PLC_SeriesChanged()
		{
			if ( ( (int)MODEL_INDEX.NON_TAG_MODEL_INDEX == cbPlcSeries.SelectedIndex ) &&
				( (int)MODEL_INDEX.NON_TAG_MODEL_INDEX != m_LastSelectedModelIndex ) )
			{
				if ((int)ADS_Choices.PORT800 != cbADSPort.SelectedIndex)
				{
					// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
					// m_ADSPortNumber is not updated by this.
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT800;
				}

				return true;
			}

			if ( ( (int)MODEL_INDEX.NON_TAG_MODEL_INDEX != cbPlcSeries.SelectedIndex ) &&
				( (int)MODEL_INDEX.NON_TAG_MODEL_INDEX == m_LastSelectedModelIndex ) )
			{
				if ((int)ADS_Choices.PORT800 == cbADSPort.SelectedIndex)
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT801;
				}

				return true;
			}

			return false;
		}

		protected virtual void cbPlcSeries_SelectedIndexChanged(object sender, EventArgs e)
		{


			// Switching to non-tag drops this control's reference on the current table model.
			if((int)MODEL_INDEX.NON_TAG_MODEL_INDEX == cbPlcSeries.SelectedIndex)
			{
				if(m_CurModel >= 1)
				{	
					m_EXTFile.ReleaseModel((ushort)m_CurModel);
				}
			}
			//新規作成後などで非選択を表示しているとtab1->tab2->tab1で表示されると不整合が発生
			if ( (!m_bEnableEdit)
				&& ((int)MODEL_INDEX.TAG_MODEL_INDEX <= cbPlcSeries.SelectedIndex) 
				&& (m_CurModel == 0))
			{
				cbPlcSeries.SelectedIndex = m_CurModel;//コンボボックス表示を直す
				m_LastSelectedModelIndex = cbPlcSeries.SelectedIndex;
				return;
			}

			if ( (int)MODEL_INDEX.NON_TAG_MODEL_INDEX == cbPlcSeries.SelectedIndex )
			{
				//IOI File
				lbTPYFile.Enabled = false;
				cbTPYFile.Enabled = false;
				grpTPY.Enabled = false;

				btTPYFileNew.Enabled = false;	
				btTPYFileEdit.Enabled = false;

				m_CurModel = 0;
			} 
			else if ( ((int)MODEL_INDEX.TAG_MODEL_INDEX <= cbPlcSeries.SelectedIndex)
				&& (32 >= cbPlcSeries.SelectedIndex ))
			{	
				//IOI File
				lbTPYFile.Enabled = true;
				cbTPYFile.Enabled = true;
				btTPYFileNew.Enabled = true;	
				btTPYFileEdit.Enabled = true;

				// Visible追加
				lbTPYFile.Visible = true;
				cbTPYFile.Visible = true;
				btTPYFileNew.Visible = true;	
				btTPYFileEdit.Visible = true;

				grpTPY.Enabled = true;

				// In read-only mode the series combo and New stay disabled, but Edit stays enabled
				// so the table can still be viewed.
				cbPlcSeries.Enabled = m_bEnableEdit;

				btTPYFileNew.Enabled = m_bEnableEdit;

				btTPYFileEdit.Enabled = true;	//モデル状態の表示を行うので有効状態

				LoadTPYFileList();
				
				//Tagモデルへ変更時 文字コードしていなくてもモデルが存在する場合がある
				if(cbTPYFile.Items.Count == 0)
				{	
					btTPYFileEdit.Enabled = false;
				}
				else if (m_CurModel < 1)
				{
					cbTPYFile.SelectedIndex = -1;
					btTPYFileEdit.Enabled = false;
				}

			} 
			else 
			{
				// Reached with index -1, meaning no series is selected.
				lbTPYFile.Enabled = false;
				cbTPYFile.Enabled = false;
				grpTPY.Enabled = false;
				btTPYFileNew.Enabled = false;
				btTPYFileEdit.Enabled = true;	//モデル状態の表示を行うので有効状態
			}
			// Where the index changes before SelectionChangeCommitted is raised (or without it),
			// the port follows the series here; a second call for the same change does nothing.
			PLC_SeriesChanged();
			// This is updated only after PLC_SeriesChanged, so that method compares against the
			// previous index.
			m_LastSelectedModelIndex = cbPlcSeries.SelectedIndex;
		}

		protected virtual void SetExtEdit()
		{
			// Edit state comes from the driver property for the current m_api. In read-only mode
			// the Edit button becomes a view button.
			m_bEnableEdit = DriverProperty.IsEditableExtFile(m_api);

			if (!m_bEnableEdit)
			{				
				cbPlcSeries.Enabled = false;
				btTPYFileNew.Enabled = false;
				btTPYFileEdit.Text = m_rmString.GetString("TPY_EDIT_VIEW");
				cbTPYFile.DropDownStyle = ComboBoxStyle.DropDownList;
			}
		}		
		#endregion

		#region Event Handlers

		/// <summary>
		/// On the first paint in read-only, non-summary tag mode, this reapplies the disabled state
		/// that the selection handler may have undone by enabling the table combo.
		/// </summary>
		protected void MachineLANControl_Paint(object sender, PaintEventArgs e)
		{
			//先頭のタグを利用するモデルを確定した時の表示
			if (!m_bShowedMessage && (!m_bEnableEdit) && (!m_IsSummary)
				&& ((int)MODEL_INDEX.TAG_MODEL_INDEX <= cbPlcSeries.SelectedIndex)
				&& (32 >= cbPlcSeries.SelectedIndex))
			{
				m_bShowedMessage = true;
				cbPlcSeries.Enabled = m_bEnableEdit;
				cbTPYFile.Enabled = m_bEnableEdit;
				btTPYFileNew.Enabled = m_bEnableEdit;
			}
		}


		/// <summary>
		/// New DriverConfiguration automatically display
		/// </summary>
		/// <param name="strNetID"></param>
		/// <param name="strPortNo"></param>
		protected void SetNetIdPortNoFromTPY(string strNetID, string strPortNo)
		{
			if(strNetID == null || strPortNo == null)
			{
				return;
			}

			if ((strNetID == string.Empty)	|| (string.Empty == strPortNo) )
			{
				return;
			}
			//IPアドレス取得
			ushort adsPortNumber;
			//一つのTpyFile内でIPアドレスを変更するとIPアドレス情報を比較してダイアログを出す
			//他Tpyでアドレスを読んでからのIPアドレス変更情報は送出しない(編集前のIPと異なっていても)
			Regex regex = new Regex(@"[^0\.\s]");		//IPアドレス文字列の確認「０.」以外の数値と０文字以外の空白を検索
			// The pattern matches any character other than '0', '.' or whitespace, so a Net ID
			// such as "0.0.0.0.0.0" skips the loop. Every pass ends in break or return, so the
			// body runs at most once.
			for (Match matCheck = regex.Match(strNetID) ;
				matCheck.Success  ;
				matCheck = regex.Match(strNetID))		//条件ループ
			{				
				//IPアドレスや NetID を比較してダイアログを出す
				AMS_NETID_Control AmsNetID = new AMS_NETID_Control();
				AmsNetID.Text = strNetID;

				//該当環境にTPYファイルと同じIPを設定してある場合アドレスを変更しない
				try
				{
					adsPortNumber = ushort.Parse(strPortNo);
				}
				catch
				{
					break;
				}

				// Spaces are removed from both texts before comparing, so padding differences do
				// not count as a change.
				if(string.Compare(AmsNetID.Text.Replace(" ", string.Empty), this.AMS_NETID_Control.Text.Replace(" ", string.Empty)) == 0)
				{
					break;
				}
				//Port番号などを比較
				if(m_ADSPortNumber == adsPortNumber)
				{
					return;
				}
				if (System.Windows.Forms.DialogResult.No ==
					MessageBox.Show(m_rmString.GetString("CONF_MSG_ROUTING_INFO_UPDATE"),
					m_rmString.GetString("TitleAMSNetID"), 
					MessageBoxButtons.YesNo))
				{
					return;
				}

				//SetNetIdPortFrom
				AMS_NETID_Control.Text	= strNetID;
				m_ADSPortNumber			= adsPortNumber;
				// A port outside the five choices leaves the combo selection as it is.
				ChangeADSPort(adsPortNumber);

				return;
			}
			return;

		}
		#endregion

		protected virtual void ChangeADSPort(ushort adsPortNumber)
		{
			// Maps a port number to its combo index. Any other number, such as 851, leaves the
			// selection unchanged.
			switch(adsPortNumber)
			{
				case 800:
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT800;
					break;
				}
				case 801:
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT801;
					break;
				}
				case 811:
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT811;
					break;
				}
				case 821:
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT821;
					break;
				}
				case 831:
				{
					cbADSPort.SelectedIndex = (int)ADS_Choices.PORT831;
					break;
				}
				default:
				{
					break;
				}
			}	
		}

		private void ADSPortChanged()
		{
			// Inverse of ChangeADSPort. An index of -1 leaves m_ADSPortNumber unchanged.
			switch (cbADSPort.SelectedIndex)
			{
				case (int)ADS_Choices.PORT800:
				{
					m_ADSPortNumber = 800;
					break;
				}
				case (int)ADS_Choices.PORT801:
				{
					m_ADSPortNumber = 801;
					break;
				}
				case (int)ADS_Choices.PORT811:
				{
					m_ADSPortNumber = 811;
					break;
				}
				case (int)ADS_Choices.PORT821:
				{
					m_ADSPortNumber = 821;
					break;
				}
				case (int)ADS_Choices.PORT831:
				{
					m_ADSPortNumber = 831;
					break;
				}
				default:
				{
					break;
				}
			}
		}

		private void cbPlcSeries_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// This runs before m_LastSelectedModelIndex is updated by SelectedIndexChanged.
			PLC_SeriesChanged();
		}

		private void cbADSPort_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Only a user's pick reaches here, keeping m_ADSPortNumber equal to the chosen port.
			ADSPortChanged();
		}

		/// <summary>
		/// Validates the stored ADS port and returns it. An invalid port is replaced in m_api and
		/// portValid is set false so the caller moves the combo.
		/// </summary>
		protected ushort CorrectValidPortNoForGUI(out bool portValid)
		{
			string adsPortStr	= (string)m_api[string.Format("[node],{0}", "ADSPort")];
			ushort adsPortNo	= 0;
			try
			{
				// A missing, non-numeric or out-of-range value (over 65535) makes the parse throw,
				// and the port is then invalid and falls back below. A stored "00801" parses to 801.
				adsPortNo = ushort.Parse(adsPortStr);
			}
			catch
			{
				adsPortNo = 0;
			}

			//PORT800 / 801 / 811 / 821 / 831 ならばポート番号は手動で変更した変な値でないと保証される.
			if ((800 == adsPortNo) || 
				(801 == adsPortNo) ||
				(811 == adsPortNo) ||
				(821 == adsPortNo) ||
				(831 == adsPortNo))
			{
				portValid	= true;
			}
			//PORT851 ~ 899 なら手動変更したユニークなポートかもしれない
			else if (TwinCAT3Supported && (adsPortNo >= 851 && adsPortNo <= 899))
			{
                // For the non-tag model, a port in 851–899 is treated as invalid and replaced.
                if (m_CurModel == 0)
					//Non Tag Model and user already modified port number
					// Validate its port number as it must be an unusual number.
				{
					portValid = false;
				}                
                else
                {
                    portValid = true;
                }
			}
			//オーバーしていたら無効
			else
			{
				portValid	= false;
			}

			//その他の(ユニークでない)値で通信するのは危険なため初期値を設定する
			if(false == portValid)
			{
                // The fallback is 800 for non-tag and 801 otherwise. It is stored with a "00"
                // prefix, so 801 becomes "00801" and matches the DDX_Combo value list.
                adsPortNo = (ushort)(m_CurModel == 0 ? 800 : 801);
				m_api[string.Format("[node],{0}", "ADSPort")]			= adsPortNo.ToString().Insert(0,"00");

				//CorrectValidPortNoForGUI内でポート番号DDXが発生しているので
				//ポート番号コンボボックスはポート番号DDXが実行された後で描画しないといけない
			}

			// The caller passes this to ChangeADSPort when portValid is false.
			return adsPortNo;
		}

		/// <summary> 
		/// SoftPLC初期化
		/// </summary>
		protected void InitialSoftPLC()
		{
			//Softplc初期化が含まれる
			m_EXTFile.LoadEXTFile(m_api , 32);
		}

	}
}
