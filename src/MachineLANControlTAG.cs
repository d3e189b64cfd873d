/*
 * Runs a network settings page for an ADS connection that works in one of two modes: tag files
 * managed by a BEC_ADS_SelectTagControl, or software PLC tables handled by the base class.
 * DoDataExchange picks the mode on load through CheckSoftPLC and then sends data through
 * DDX_SelectedTag or DoDataExchangeSoftPLC. Only if that step succeeds does it exchange the shared
 * address, AMS Net ID, ADS port, router port and import type. The ADS port is shown either as a
 * fixed TwinCAT2 combo or as a TwinCAT3 number box. ADSPortNumber, ChangeADSPort, ChangeTwinCAT2_3
 * and PLC_SeriesChanged keep those two controls in step, and the m_ModeTwinCAT_changing flag
 * suppresses default ports while values are being loaded.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.BEC_ADS.TagData;
using System.ComponentModel;
using System.Resources;

namespace BradeVel.Drivers.BEC_ADS
{
    public class MachineLANControlTAG : MachineLANControl
    {
        /// <summary>
        /// Values double as cmbTwinCATType item indices: index 0 is TwinCAT2 and index 1 is
        /// TwinCAT3.
        /// </summary>
        protected enum ADS_PortType
        {
            TwinCAT2,
            TwinCAT3
        }
        /// <summary>
        /// Handed to the tag control's Initialize as the maximum number of tags; the New button is
        /// likewise disabled once the tag file list reaches 32 items.
        /// </summary>
        protected const uint MAX_TAG_COUNT = 32;                // タグの数
        /// <summary>
        /// Base for tag model numbers; GetNewTagModel searches 0x40 through 0x40 + 31, that is 64
        /// to 95.
        /// </summary>
        private const int USE_TAG_MODEL_BIT = 0x40;             // TAG経由でアクセスするためのビット

        // GUI関連
        protected ushort _InitModel;                          // 初期状態の機種
        /// <summary>
        /// Set only by CheckSoftPLC; when true, most handlers below defer to the base class's
        /// software PLC behaviour instead of the tag control.
        /// </summary>
        private bool m_UsingSoftPLC;
        protected ushort _CurrentModel;

        private IDriverProperty _DrvProp;
        private NumericUpDown nmPortTwinCAT3;
        protected ComboBox cmbTwinCATType;
        /// <summary>
        /// While true, ChangeTwinCAT2_3 keeps the current port instead of resetting it to 800, 801
        /// or 851, so loaded or programmatically set values survive a type switch.
        /// </summary>
        protected bool m_ModeTwinCAT_changing;
        private RadioButton rbSymbol;
        private RadioButton rbTag;
        private Label lbImportType;
        private uint _MyPlcCode = 0;
        /// <summary>
        /// Stored values for the cbADSPort entries, passed to DDX_Combo; each is a five-digit
        /// zero-padded form of a TwinCAT2 port, and a TwinCAT3 save pads its number the same way.
        /// </summary>
        protected readonly string[] m_PortOptionsADS =
        {
            "00800", "00801", "00811", "00821", "00831"
        };
        private IContainer components;
        /// <summary>
        /// Every assignment goes through ChangeADSPort, which may replace the value: a number
        /// outside the TwinCAT2 set and outside 851..899 ends up as 851.
        /// </summary>
        private ushort ADSPortNumber
        {
            get { return m_ADSPortNumber; }
            set
            {
                m_ADSPortNumber = value;
                ChangeADSPort(m_ADSPortNumber);
            }
        }

        // Overrides ここから
        protected override bool TwinCAT3Supported
        {
            get { return true; }
        }

        // Overrides ここまで

        // タブ
        private BEC_ADS_SelectTagControl _SelectTagControl;

        /// <summary>
        /// The tag control is built around cbTPYFile, so that combo's item list is driven by the
        /// tag control when not in software PLC mode.
        /// </summary>
        public MachineLANControlTAG(IDriverProperty DrvProp, uint MyPlcCode)
        {
            _DrvProp = DrvProp;

            InitializeComponent();

            // タグ選択パートの生成
            _SelectTagControl = new BEC_ADS_SelectTagControl(cbTPYFile);
            _SelectTagControl.TagDialogClosed += new BEC_ADS_SelectTagControl.TagDialogClosedDelegate(this.TagDialogClosed);

            _DrvProp = DrvProp;
            _MyPlcCode = MyPlcCode;
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so this
            // default does not trigger ChangeTwinCAT2_3.
            cmbTwinCATType.SelectedIndex = (int)ADS_PortType.TwinCAT2;
            // Registers the import type label text under the ImportType key in m_TitleTbl.
            m_TitleTbl[string.Format("[node],{0}", "ImportType")] = lbImportType.Text;
            RemoveEvents();
        }

        /// <summary>
        /// Exchanges the connection fields shared by both modes; bSave true stores control values
        /// into m_api, false fills controls from m_api.
        /// </summary>
        protected override void DoDataExchangeCommSettings(bool bSave)
        {
            this.DDX_Text(bSave, ipControl, string.Format("[node],{0}", "IPAddress"));

            var cbADSPort = (ComboBox)ControlGet("cbADSPort");
            if (bSave)
            {
                m_api[string.Format("[node],{0}", "AMSNetID_1_4")] = this.AMS_NETID_Control.strIPV4;
                m_api[string.Format("[node],{0}", "AMSNetID_5")] = this.AMS_NETID_Control.strIPV5;
                m_api[string.Format("[node],{0}", "AMSNetID_6")] = this.AMS_NETID_Control.strIPV6;
                // The TwinCAT type combo decides which port control is the source: the fixed list
                // for TwinCAT2, the number box for TwinCAT3.
                if (cmbTwinCATType.SelectedIndex == (int)ADS_PortType.TwinCAT2)
                {
                    this.DDX_Combo(bSave, cbADSPort, string.Format("[node],{0}", "ADSPort"), this.m_PortOptionsADS);
                }
                else
                {
                    DDX_Text(bSave, nmPortTwinCAT3, string.Format("[node],{0}", "ADSPort"));
                    // The number box yields a plain number such as "851"; prefixing "00" gives
                    // "00851", the same five-digit form as the TwinCAT2 entries.
                    string portStr = (string)m_api[string.Format("[node],{0}", "ADSPort")];
                    m_api[string.Format("[node],{0}", "ADSPort")] = portStr.Insert(0, "00");
                }
            }
            else
            {
                this.AMS_NETID_Control.strIPV4 = (string)m_api[string.Format("[node],{0}", "AMSNetID_1_4")];
                this.AMS_NETID_Control.strIPV5 = (string)m_api[string.Format("[node],{0}", "AMSNetID_5")];
                this.AMS_NETID_Control.strIPV6 = (string)m_api[string.Format("[node],{0}", "AMSNetID_6")];
                this.AddSummary(string.Format("[node],{0}", "AMSNetID_1_4"), this.AMS_NETID_Control.Text);
                bool bPortValid;
                // The port range, not the stored TwinCAT type, selects the control to fill:
                // 800..831 goes to the combo and 851..899 to the number box.
                var portNumber = this.CorrectValidPortNoForGUI(out bPortValid);
                this.ADSPortNumber = portNumber;
                if ((800 <= portNumber) && (portNumber <= 831))
                {
                    this.DDX_Combo(bSave, cbADSPort, string.Format("[node],{0}", "ADSPort"), this.m_PortOptionsADS);
                }
                else if ((851 <= portNumber) && (portNumber <= 899))
                {
                    DDX_Text(bSave, nmPortTwinCAT3, string.Format("[node],{0}", "ADSPort"));
                    if (m_IsSummary)
                    {
                        m_strSummary += m_rmString.GetString("SUM_TWINCAT3");
                    }
                }
                // PLC ModelによってADSPortの設定値が変わるため
                m_ModeTwinCAT_changing = true;
                PLC_SeriesChanged();
                ChangeTwinCAT2_3();
                m_ModeTwinCAT_changing = false;
            }

            NumericUpDown udRouterPort = (NumericUpDown)ControlGet("udADSRouterPort");
            // On save, a router port outside 1024..65535 is not written and the previously stored
            // value stays; on load the value is always read.
            if ((!bSave) || ((udRouterPort.Value >= 1024) && (udRouterPort.Value <= 65535)))
            {
                this.DDX_Text(bSave, udRouterPort, string.Format("[node],{0}", "port"));
            }
            if (m_IsSummary && !bSave)
            {
                AddSummary(string.Format("[node],{0}", "port"), this.udADSRouterPort.Value.ToString());
            }

            // Both radios share the ImportType key; "0" corresponds to rbSymbol and "1" to rbTag.
            this.DDX_Radio(bSave, rbSymbol, string.Format("[node],{0}", "ImportType"), "0");
            this.DDX_Radio(bSave, rbTag, string.Format("[node],{0}", "ImportType"), "1");
        }

        /// <summary>
        /// Always returns 0 whatever the exchange did.
        /// </summary>
        private int DoDataExchangeTAG(bool bSave)
        {
            this.DoDataExchangeCommSettings(bSave);
            return 0;
        }

        /// <summary>
        /// ModelがSoftPLC判定、PLCからImportするか、ドライバと同じフォルダにあるSoftPLC情報を読み込むか決める
        /// Modelが 1～32、またはImportTypeに0が入っている かつ　EXTに機種があった場合はTrue
        /// GUIが最大32件しか設定できない
        /// </summary>
        private void CheckSoftPLC()
        {
            // Decides the mode from three keys: ImportType "0" forces software PLC; otherwise a
            // model of 1..32 with an IOIFile entry also selects it and rewrites ImportType to "0".
            // Example: model "5" with IOIFile set and ImportType "1" becomes ImportType "0" with
            // software PLC on.
            string modelText = (string)m_api[string.Format("[node],{0}", "model")];
            int model = -1;
            try
            {
                // Any non-numeric or empty model text shows the exception message to the user and
                // continues with model -1, which fails the 1..32 test.
                model = Int32.Parse(modelText);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_rmString.GetString("Name"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            if ("0" == (string)m_api[string.Format("[node],{0}", "ImportType")])
            {
                m_UsingSoftPLC = true;
            }
            else if ((1 <= model) && (model <= 32) && (m_api[string.Format("[node],{0}", "IOIFile")] != null))
            {
                m_api[string.Format("[node],{0}", "ImportType")] = "0";
                m_UsingSoftPLC = true;
            }
            else
            {
                m_UsingSoftPLC = false;
            }
            // If the model text did not parse, model stays at -1 after the message box and
            // m_CurModel is set to -1.
            m_CurModel = model;
        }

        /// <summary>
        /// DoDataExchange
        /// </summary>
        /// <param name="bSave">trueなら格納　falseなら表示</param>
        /// <returns>uint型として返す</returns>
        public override uint DoDataExchange(bool bSave)
        {
            // Returns 0 when the mode-specific exchange succeeded and 0xFFFFFFFF otherwise; on
            // failure the common settings are not exchanged either, so a rejected save leaves
            // those keys untouched.
            bool dataTransmitted = false;
            //ロード時確認
            if (!bSave)
            {
                // The software PLC decision is made only when loading; a save reuses the mode
                // chosen at the last load or radio button change. The edit state follows the mode.
                CheckSoftPLC();
                SetExtEdit();
            }

            if (!m_UsingSoftPLC)
            {
                //ソフトウェアPLC未使用の場合
                cbTPYFile.Sorted = true;
                if (DDX_SelectedTag(bSave))
                {
                    dataTransmitted = true;
                }
            }
            else
            {
                //ソフトウェアPLCを使用している場合
                cbTPYFile.Sorted = false;
                if (this.DoDataExchangeSoftPLC(bSave) == 0)
                {
                    dataTransmitted = true;
                }
            }
            //共通部分
            if (dataTransmitted)
            {
                this.DoDataExchangeCommSettings(bSave);
            }
            return dataTransmitted ? 0 : 0xFFFFFFFF;
        }
        #region Component Designer generated code
        /// <summary>
        /// Dispose() is cleaning up resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; other controls are released by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent() is required to build this Windows form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MachineLANControlTAG));
            this.nmPortTwinCAT3 = new System.Windows.Forms.NumericUpDown();
            this.cmbTwinCATType = new System.Windows.Forms.ComboBox();
            this.lbImportType = new System.Windows.Forms.Label();
            this.rbSymbol = new System.Windows.Forms.RadioButton();
            this.rbTag = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.udADSRouterPort)).BeginInit();
            this.grpTPY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmPortTwinCAT3)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDestADSPortNo
            // 
            resources.ApplyResources(this.lbDestADSPortNo, "lbDestADSPortNo");
            // 
            // lbNetIDAddress
            // 
            resources.ApplyResources(this.lbNetIDAddress, "lbNetIDAddress");
            // 
            // lbDestRouterPortNo
            // 
            resources.ApplyResources(this.lbDestRouterPortNo, "lbDestRouterPortNo");
            // 
            // udADSRouterPort
            // 
            resources.ApplyResources(this.udADSRouterPort, "udADSRouterPort");
            // 
            // AMS_NETID_Control
            // 
            resources.ApplyResources(this.AMS_NETID_Control, "AMS_NETID_Control");
            // 
            // btTPYFileNew
            // 
            resources.ApplyResources(this.btTPYFileNew, "btTPYFileNew");
            // 
            // btTPYFileEdit
            // 
            resources.ApplyResources(this.btTPYFileEdit, "btTPYFileEdit");
            // 
            // cbPlcSeries
            // 
            resources.ApplyResources(this.cbPlcSeries, "cbPlcSeries");
            // 
            // ipControl
            // 
            resources.ApplyResources(this.ipControl, "ipControl");
            // 
            // lbIPAddress
            // 
            resources.ApplyResources(this.lbIPAddress, "lbIPAddress");
            // 
            // lbTPYFile
            // 
            resources.ApplyResources(this.lbTPYFile, "lbTPYFile");
            // 
            // cbTPYFile
            // 
            resources.ApplyResources(this.cbTPYFile, "cbTPYFile");
            this.cbTPYFile.Sorted = true;
            // 
            // grpTPY
            // 
            resources.ApplyResources(this.grpTPY, "grpTPY");
            // 
            // cbADSPort
            // 
            resources.ApplyResources(this.cbADSPort, "cbADSPort");
            this.cbADSPort.SelectionChangeCommitted += new System.EventHandler(this.cbADSPort_SelectedIndexChanged);
            // 
            // nmPortTwinCAT3
            // 
            resources.ApplyResources(this.nmPortTwinCAT3, "nmPortTwinCAT3");
            this.nmPortTwinCAT3.Maximum = new decimal(new int[] {
            899,
            0,
            0,
            0});
            this.nmPortTwinCAT3.Minimum = new decimal(new int[] {
            851,
            0,
            0,
            0});
            this.nmPortTwinCAT3.Name = "nmPortTwinCAT3";
            this.nmPortTwinCAT3.Value = new decimal(new int[] {
            851,
            0,
            0,
            0});
            // 
            // cmbTwinCATType
            // 
            this.cmbTwinCATType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTwinCATType.Items.AddRange(new object[] {
            resources.GetString("cmbTwinCATType.Items"),
            resources.GetString("cmbTwinCATType.Items1")});
            resources.ApplyResources(this.cmbTwinCATType, "cmbTwinCATType");
            this.cmbTwinCATType.Name = "cmbTwinCATType";
            this.cmbTwinCATType.SelectionChangeCommitted += new System.EventHandler(this.cbTwinCATPort_SelectedIndexChanged);
            // 
            // lbImportType
            // 
            resources.ApplyResources(this.lbImportType, "lbImportType");
            this.lbImportType.Name = "lbImportType";
            // 
            // rbSymbol
            // 
            resources.ApplyResources(this.rbSymbol, "rbSymbol");
            this.rbSymbol.Name = "rbSymbol";
            this.rbSymbol.TabStop = true;
            this.rbSymbol.UseVisualStyleBackColor = true;
            this.rbSymbol.CheckedChanged += new System.EventHandler(this.rbSymbol_CheckedChanged);
            // 
            // rbTag
            // 
            resources.ApplyResources(this.rbTag, "rbTag");
            this.rbTag.Name = "rbTag";
            this.rbTag.TabStop = true;
            this.rbTag.UseVisualStyleBackColor = true;
            this.rbTag.CheckedChanged += new System.EventHandler(this.rbTag_CheckedChanged);
            // 
            // MachineLANControlTAG
            // 
            this.Controls.Add(this.rbTag);
            this.Controls.Add(this.rbSymbol);
            this.Controls.Add(this.lbImportType);
            this.Controls.Add(this.cmbTwinCATType);
            this.Controls.Add(this.nmPortTwinCAT3);
            resources.ApplyResources(this, "$this");
            this.Name = "MachineLANControlTAG";
            this.Controls.SetChildIndex(this.lbPLCSeries, 0);
            this.Controls.SetChildIndex(this.nmPortTwinCAT3, 0);
            this.Controls.SetChildIndex(this.cbADSPort, 0);
            this.Controls.SetChildIndex(this.grpTPY, 0);
            this.Controls.SetChildIndex(this.lbDestRouterPortNo, 0);
            this.Controls.SetChildIndex(this.ipControl, 0);
            this.Controls.SetChildIndex(this.lbIPAddress, 0);
            this.Controls.SetChildIndex(this.udADSRouterPort, 0);
            this.Controls.SetChildIndex(this.AMS_NETID_Control, 0);
            this.Controls.SetChildIndex(this.lbDestADSPortNo, 0);
            this.Controls.SetChildIndex(this.cbPlcSeries, 0);
            this.Controls.SetChildIndex(this.lbNetIDAddress, 0);
            this.Controls.SetChildIndex(this.cmbTwinCATType, 0);
            this.Controls.SetChildIndex(this.lbImportType, 0);
            this.Controls.SetChildIndex(this.rbSymbol, 0);
            this.Controls.SetChildIndex(this.rbTag, 0);
            ((System.ComponentModel.ISupportInitialize)(this.udADSRouterPort)).EndInit();
            this.grpTPY.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nmPortTwinCAT3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// DDX_SelectedTag
        /// タグが設定されているかの確認
        /// </summary>
        /// <param name="bSave"></param>
        /// <returns></returns>
        protected bool DDX_SelectedTag(bool bSave)
        {
            // On save, validates the tag selection and writes the model key; on load, seeds the
            // tag control with the stored model. Returns false only when a tag model is selected
            // but no tag data exists.
            bool checkReturn = false;

            // TPY かどうかを指定する値
            if (bSave)
            {
                // 格納
                int modelIndex = cbPlcSeries.SelectedIndex;
                // The non-tag entry needs no file; leftover tag data is dropped and the save goes
                // ahead.
                if (modelIndex == (int)MODEL_INDEX.NON_TAG_MODEL_INDEX)
                {
                    _SelectTagControl.RemoveUnuseTagData();
                    checkReturn = true;
                }
                else if (_SelectTagControl.UseTagData == false)
                {
                    string message = TagData.BEC_ADS_TAG_Def.GetString("MSG_ERROR_TAGFILE_EMPTY");
                    MessageBox.Show(FindForm(), message, this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    _SelectTagControl.Focus();
                    checkReturn = false;
                }
                else
                {
                    // TPY使用時
                    ushort currentModel = _SelectTagControl.GetSelectedTagModel();
                    _SelectTagControl.RemoveUnuseTagData();
                    int changeStatus = _SelectTagControl.GetChangeStatus();
                    // If the page still points at the model it opened with and the tag layout
                    // changed, the change status is stored as the model value; otherwise the model
                    // is written as three digits, e.g. 65 becomes "065".
                    if ((_InitModel == currentModel) && (changeStatus != 0))
                    {
                        // 初期と同じモデルでタグ配置情報を変更した場合
                        m_api[string.Format("[node],{0}", "model")] = changeStatus;
                    }
                    else if (_SelectTagControl.UseTagData)
                    {
                        // そうでなければ通常の登録
                        m_api[string.Format("[node],{0}", "model")] = string.Format("{0:000}", currentModel);
                    }
                    _SelectTagControl.SaveTagFile();
                    checkReturn = true;
                }
            }
            else
            {
                // 表示
                // 初期メモリ上の機種情報
                ushort initModel = 0;
                try
                {
                    // A missing, non-numeric, negative or over-65535 model falls back to 0, which
                    // means no tag model.
                    initModel = ushort.Parse((string)m_api[string.Format("[node],{0}", "model")]);
                }
                catch
                {
                    // exp
                    initModel = 0;
                }
                _InitModel = initModel;
                _CurrentModel = initModel;
                _SelectTagControl.InitModel = _InitModel;
                _SelectTagControl.NewModel = _CurrentModel;
                // 初期処理
                _SelectTagControl.Initialize(_MyPlcCode, MAX_TAG_COUNT, _DrvProp);
                if (initModel == 0)
                {
                    checkReturn = true;
                }
                else
                {
                    // 表示のみ
                    m_api[string.Format("[node],{0}", "model")] = initModel;
                    checkReturn = true;
                }
            }



            if (checkReturn)
            {
                if (bSave)
                {
                    // 格納
                    object model = m_api[string.Format("[node],{0}", "model")];
                    this.DDX_Combo(bSave, cbPlcSeries, string.Format("[node],{0}", "model"), new string[] { "0", "1" });

                    if (cbPlcSeries.SelectedIndex == (int)MODEL_INDEX.TAG_MODEL_INDEX)
                    {
                        m_api[string.Format("[node],{0}", "model")] = model;
                    }
                }
                else
                {
                    // 表示
                    if (_CurrentModel == 0)
                    {
                        // Model 0 shows the non-tag entry; any other model shows the tag entry.
                        cbPlcSeries.SelectedIndex = (int)MODEL_INDEX.NON_TAG_MODEL_INDEX;
                    }
                    else
                    {
                        cbPlcSeries.SelectedIndex = (int)MODEL_INDEX.TAG_MODEL_INDEX;
                        m_api[string.Format("[node],{0}", "model")] = (int)MODEL_INDEX.TAG_MODEL_INDEX;
                    }
                    this.DDX_Combo(bSave, cbPlcSeries, string.Format("[node],{0}", "model"), new string[] { "0", "1" });
                    m_api[string.Format("[node],{0}", "model")] = _CurrentModel;
                    if ((_CurrentModel != 0) && (m_IsSummary) && _SelectTagControl.Visible)
                    {
                        this.AddSummary(lbTPYFile.Text, _SelectTagControl.SelectTagName);
                    }
                }
            }
            return checkReturn;
        }

        protected void DefaultButtonClick(object sender, EventArgs e)
        {
            // SetDefaultValue may reload the page and overwrite _InitModel, so the opening model
            // is captured first and restored on success; that keeps it the reference for change
            // detection in DDX_SelectedTag.
            ushort initModel = _InitModel;
            // Set before the reset so the tag control skips reinitialising its change status
            // during it.
            _SelectTagControl.SkipChageStatusInfoInitializeForDefaultButton = true; // Defualtボタン押下チェックのbool型をTrueに
            uint res = SetDefaultValue(true);
            if (res == 0)
            {
                _InitModel = initModel;
                _SelectTagControl.InitModel = initModel;
            }
        }

        /// <summary>
        /// Returns the first model number from 64 to 95 that the tag control does not already hold.
        /// If all 32 are taken it returns 64 even though that number is in use.
        /// </summary>
        protected ushort GetNewTagModel()
        {
            for (ushort model = MachineLANControlTAG.USE_TAG_MODEL_BIT; model <= MachineLANControlTAG.USE_TAG_MODEL_BIT + 31; ++model)
            {
                if (!_SelectTagControl.ContainsModel(model))
                {
                    return model;
                }
            }
            return MachineLANControlTAG.USE_TAG_MODEL_BIT;
        }

        private void TagDialogClosed(object sender, EventArgs e)
        {
            // Once the tag dialog closes, the Net ID and port found in the chosen tag file are
            // copied into the connection fields.
            SetNetIdPortNoFromTPY(_SelectTagControl.TPYAdditionalInfo.m_strTPYNetID, _SelectTagControl.TPYAdditionalInfo.m_strTPYPort);
        }

        public override bool NeedObtainAddressName()
        {
            return true;
        }


        /// <summary>
        /// Passes the PLC name and address list to the tag control, wrapped with a fresh tag data
        /// helper from the driver property, and always returns 1.
        /// </summary>
        public override uint NotifyUsingAddressName
            (string plcName, AddressInformation[] informations)
        {
            _SelectTagControl.SetUsingTagInfo
                (new UsingTagInfomation(_DrvProp.NewDriverTagDataHelper(), plcName, informations));
            return 1;
        }

        protected override void cbPlcSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // In software PLC mode the base handles everything up to the import type radios, which
            // are then set from whatever label state the base left.
            if (m_UsingSoftPLC)
            {
                //ソフトウェアPLC使用類
                base.cbPlcSeries_SelectedIndexChanged(sender, e);
            }
            else
            {
                if (cbPlcSeries.SelectedIndex == (int)MODEL_INDEX.NON_TAG_MODEL_INDEX)
                {
                    lbTPYFile.Enabled = false;
                    cbTPYFile.Enabled = false;
                    grpTPY.Enabled = false;
                    btTPYFileNew.Enabled = false;
                    btTPYFileEdit.Enabled = false;
                    _SelectTagControl.UseTag = false;
                }
                else if (cbPlcSeries.SelectedIndex == (int)MODEL_INDEX.TAG_MODEL_INDEX)
                {
                    lbTPYFile.Enabled = true;
                    grpTPY.Enabled = true;
                    // Within the tag entry, the file combo is enabled only if it has items, Edit
                    // only if a file is selected, and New only while fewer than 32 files exist.
                    if (cbTPYFile.Items.Count == 0)
                    {
                        cbTPYFile.Enabled = false;
                    }
                    else
                    {
                        cbTPYFile.Enabled = true;
                    }

                    if (cbTPYFile.SelectedIndex == -1)
                    {
                        btTPYFileEdit.Enabled = false;
                    }
                    else
                    {
                        btTPYFileEdit.Enabled = true;
                    }

                    if (cbTPYFile.Items.Count >= 32) //tpyは最大32
                    {
                        btTPYFileNew.Enabled = false;
                    }
                    else
                    {
                        btTPYFileNew.Enabled = true;
                    }

                    _SelectTagControl.UseTag = true;
                }
                // In tag mode m_CurModel holds the combo index, 0 or 1, not a model number.
                m_CurModel = cbPlcSeries.SelectedIndex;

                // As in the base: the port follows the series whatever the order of the events.
                PLC_SeriesChanged();
                m_LastSelectedModelIndex = cbPlcSeries.SelectedIndex;
            }
            lbImportType.Enabled = lbTPYFile.Enabled;

            // With no file chosen, both radios follow the label's enabled state; once a file is
            // chosen, only the radio that matches the stored ImportType stays usable, so the
            // import type is locked to that file.
            if (cbTPYFile.SelectedIndex == -1)
            {
                rbSymbol.Enabled = lbTPYFile.Enabled;
                rbTag.Enabled = lbTPYFile.Enabled;
            }
            else
            {
                if ((string)m_api[string.Format("[node],{0}", "ImportType")] == "0")
                {
                    rbSymbol.Enabled = lbTPYFile.Enabled;
                    rbTag.Enabled = false;
                }
                else
                {
                    rbSymbol.Enabled = false;
                    rbTag.Enabled = lbTPYFile.Enabled;
                }
            }
        }

        protected override void LoadTPYFileList()
        {
            // Runs only in software PLC mode; in tag mode the list belongs to the tag control.
            if (m_UsingSoftPLC)
            {
                string fileName;
                int nowModel;
                object backup_cbTPYFile = cbTPYFile.SelectedItem;

                cbTPYFile.Items.Clear();

                for (int i = 1; i < 32; i++)
                {
                    // Each extension model slot that returns a non-empty file name adds one entry,
                    // in slot order.
                    m_EXTFile.GetEXTModelInfo(i, out fileName, out nowModel);

                    if ((fileName != null) && (fileName.Length > 0))
                    {
                        cbTPYFile.Items.Add(fileName);
                    }
                }
                cbTPYFile.Enabled = !(cbTPYFile.Items.Count == 0);
                // The previous selection is restored by its name, so a table deleted before it
                // does not move the selection to the next one.
                if (backup_cbTPYFile != null)
                {
                    cbTPYFile.SelectedItem = backup_cbTPYFile;
                }
                // With nothing chosen yet, the node's own table is chosen, as in the base list.
                if (cbTPYFile.SelectedIndex == -1 && m_CurModel > 0)
                {
                    cbTPYFile.SelectedItem = m_EXTFile.GetModelName(m_CurModel);
                }
            }
        }

        protected override void cbTPYFile_SelectedValueChanged(object sender, EventArgs e)
        {
            // Selection changes follow the same split: the base in software PLC mode, otherwise
            // only the Edit button tracks whether something is selected.
            if (m_UsingSoftPLC)
            {
                base.cbTPYFile_SelectedValueChanged(sender, e);
            }
            else
            {
                if (cbTPYFile.SelectedIndex == -1)
                {
                    btTPYFileEdit.Enabled = false;
                }
                else
                {
                    btTPYFileEdit.Enabled = true;

                }
            }

            // Disables the radio opposite to the stored ImportType once a file is selected,
            // matching the lock in cbPlcSeries_SelectedIndexChanged.
            if (cbTPYFile.SelectedIndex != -1)
            {
                if ((string)m_api[string.Format("[node],{0}", "ImportType")] == "0")
                {
                    rbTag.Enabled = false;
                }
                else
                {
                    rbSymbol.Enabled = false;
                }
            }
        }

        protected override void SetExtEdit()
        {
            if (m_UsingSoftPLC)
            {
                base.SetExtEdit();
                return;
            }
            // In tag mode, edit permission comes from the tag control's ViewMode.
            this.m_bEnableEdit = !_SelectTagControl.ViewMode;

            if (!this.m_bEnableEdit)
            {
                // In view mode New is disabled, Edit is relabelled for viewing, and DropDownList
                // prevents typing a file name.
                btTPYFileNew.Enabled = false;
                btTPYFileEdit.Text = m_rmString.GetString("TPY_EDIT_VIEW");
                cbTPYFile.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            cbPlcSeries.Enabled = this.m_bEnableEdit;

        }

        private void RemoveEvents()
        {
            // Detaches the base class's paint handler; it is called once at the end of the
            // constructor.
            this.Paint -= new PaintEventHandler(this.MachineLANControl_Paint);
        }
        private void ADSPortChanged()
        {
            // Maps the combo index to its TwinCAT2 port; an index outside the five choices leaves
            // the port unchanged.
            switch (this.cbADSPort.SelectedIndex)
            {
                case (int)ADS_Choices.PORT800:
                    this.ADSPortNumber = 800;
                    break;

                case (int)ADS_Choices.PORT801:
                    this.ADSPortNumber = 801;
                    break;

                case (int)ADS_Choices.PORT811:
                    this.ADSPortNumber = 811;
                    break;

                case (int)ADS_Choices.PORT821:
                    this.ADSPortNumber = 821;
                    break;

                case (int)ADS_Choices.PORT831:
                    this.ADSPortNumber = 831;
                    break;

                default:
                    break;
            }
        }

        #region EventHandlers
        /// <summary>
        /// Keeps the port and TwinCAT type in step with the series on a user-committed change.
        /// </summary>
        private void cbPlcSeries_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.PLC_SeriesChanged();
        }
        private void cbADSPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ADSPortChanged();
        }

        private void cbTwinCATPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ChangeTwinCAT2_3();
        }
        #endregion

        /// <summary>
        /// Ports 800, 801, 811, 821 and 831 go to the base and show the fixed combo; any other
        /// value switches to TwinCAT3, with the flag raised so the type change keeps the port.
        /// </summary>
        protected override void ChangeADSPort(ushort adsPortNumber)
        {
            switch (adsPortNumber)
            {
                case 800:
                case 801:
                case 811:
                case 821:
                case 831:
                    //TwinCAT2
                    base.ChangeADSPort(adsPortNumber);
                    m_ModeTwinCAT_changing = true;
                    this.cbADSPort.Visible = true;
                    this.cmbTwinCATType.SelectedIndex = (int)ADS_PortType.TwinCAT2;
                    this.nmPortTwinCAT3.Visible = false;
                    m_ModeTwinCAT_changing = false;
                    break;
                default:
                    //TwinCAT3
                    if (m_ADSPortNumber < 851 || m_ADSPortNumber > 899)
                    {
                        m_ADSPortNumber = 851;
                    }
                    this.nmPortTwinCAT3.Value = (decimal)m_ADSPortNumber;
                    m_ModeTwinCAT_changing = true;
                    this.cbADSPort.Visible = false;
                    this.nmPortTwinCAT3.Visible = true;
                    this.cmbTwinCATType.SelectedIndex = (int)ADS_PortType.TwinCAT3;
                    m_ModeTwinCAT_changing = false;
                    break;
            }
        }
        // TwinCAT2/3切替時
        private void ChangeTwinCAT2_3()
        {
            // Called when the user commits a type choice and during loading; the flag decides
            // whether a default port is applied.
            switch (cmbTwinCATType.SelectedIndex)
            {
                case (int)ADS_PortType.TwinCAT2:
                    this.nmPortTwinCAT3.Visible = false;
                    this.cbADSPort.Visible = true;
                    if (m_ModeTwinCAT_changing == false)
                    {
                        // A fresh switch to TwinCAT2 picks 800 for the non-tag series and 801 for
                        // the tag series.
                        if (cbPlcSeries.SelectedIndex == (int)MODEL_INDEX.NON_TAG_MODEL_INDEX)
                        {
                            ADSPortNumber = 800;
                        }
                        else
                        {
                            ADSPortNumber = 801;
                        }
                    }
                    ChangeADSPort(ADSPortNumber);
                    break;
                case (int)ADS_PortType.TwinCAT3:
                    this.nmPortTwinCAT3.Visible = true;
                    if (m_ModeTwinCAT_changing == false)
                    {
                        // A fresh switch to TwinCAT3 starts at 851, the number box minimum.
                        ADSPortNumber = 851;
                    }
                    this.cbADSPort.Visible = false;
                    break;
                default:
                    break;
            }
        }

        protected override bool PLC_SeriesChanged()
        {
            // The non-tag series is limited to TwinCAT2: the type combo is forced to TwinCAT2 and
            // disabled, and it is re-enabled for the tag series.
            if (this.cbPlcSeries.SelectedIndex == (int)MODEL_INDEX.NON_TAG_MODEL_INDEX)
            {
                this.cmbTwinCATType.SelectedIndex = (int)ADS_PortType.TwinCAT2;
                this.nmPortTwinCAT3.Visible = false;
                this.cbADSPort.Visible = true;
                this.cmbTwinCATType.Enabled = false;
            }
            else
            {
                this.cmbTwinCATType.Enabled = true;
            }
            return base.PLC_SeriesChanged();
        }

        protected override void btTPYFileNew_Click(object sender, EventArgs e)
        {
            if (m_UsingSoftPLC == false)
            {
                // In tag mode the new file gets the next free model number from GetNewTagModel
                // before the tag control's New action runs.
                _SelectTagControl.NewModel = GetNewTagModel();
                _SelectTagControl.NewClick(sender, e);
                if (cbTPYFile.Items.Count >= 32)
                {
                    btTPYFileNew.Enabled = false;
                }
            }
            else
            {
                base.btTPYFileNew_Click(sender, e);
            }

            // After creating a file, the radio opposite to the checked one is disabled, locking
            // the import type.
            if (cbTPYFile.SelectedIndex != -1)
            {
                if (this.rbSymbol.Checked)
                {
                    rbTag.Enabled = false;
                }
                else
                {
                    rbSymbol.Enabled = false;
                }
            }
        }
        protected override void btTPYFileEdit_Click(object sender, EventArgs e)
        {
            if (m_UsingSoftPLC == false)
            {
                _SelectTagControl.EditClick(sender, e);
            }
            else
            {
                base.btTPYFileEdit_Click(sender, e);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so only the newly checked radio acts.
        /// </summary>
        private void rbSymbol_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbSymbol.Checked)
            {
                // ImportType is written before CheckSoftPLC, so the check then always lands in
                // software PLC mode.
                m_api[string.Format("[node],{0}", "ImportType")] = "0";
                CheckSoftPLC();
                if (m_UsingSoftPLC)
                {
                    cbTPYFile.Sorted = false;
                }
                // The software PLC data is reinitialised before the table list is reloaded from
                // it.
                InitialSoftPLC();
                LoadTPYFileList();

                if (cbTPYFile.Items.Count == 0)
                {
                    cbTPYFile.Enabled = false;
                }
                else
                {
                    cbTPYFile.Enabled = true;
                }
            }
        }

        private void rbTag_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbTag.Checked)
            {
                // With ImportType "1", CheckSoftPLC still picks software PLC when the model is
                // 1..32 and an IOIFile exists, and it then rewrites ImportType to "0".
                m_api[string.Format("[node],{0}", "ImportType")] = "1";
                _SelectTagControl.UseTag = true;
                CheckSoftPLC();
                if (!m_UsingSoftPLC)
                {
                    cbTPYFile.Sorted = true;
                }
                // The tag control refreshes cbTPYFile, and the combo is then enabled only if that
                // left items in it.
                _SelectTagControl.UpdateTagFileList();

                if (cbTPYFile.Items.Count == 0)
                {
                    cbTPYFile.Enabled = false;
                }
                else
                {
                    cbTPYFile.Enabled = true;
                }
            }
        }
    }
}
