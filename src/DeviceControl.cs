/*
 * Lets the user pick one device address in either of two ways, and the Group setter chooses which
 * one from the model in m_api. The first is a keypad with an area-prefix combo. The second is a
 * tree of symbols loaded into DriverStorage, with index spinners and a bit list. DoDataExchange
 * moves the address between m_api["dev,address"] and the controls. On load it splits the stored
 * string into prefix and number, or in symbol mode only checks that it parses. On save it builds a
 * string, parses it with StringToDeviceItem, formats it back with DeviceItemToString and stores
 * that normalised form. The Enter button and a tree double-click save through UpdateData(bSave:
 * true) and raise PerformClosed only when that returns 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.BEC_ADS;

/// <summary>
/// m_api, Group, UpdateData, ControlGet and PerformClosed are not declared here and are inherited
/// through DriverControl.
/// </summary>
public class DeviceControl : DriverControl
{
	private ComboBox ComboDeviceType;

	/// <summary>
	/// Holds the part of the address that follows the prefix chosen in ComboDeviceType. The keypad
	/// buttons edit it at the caret.
	/// </summary>
	private TextBox EditAddress;

	private Button BtnBack;

	private Button BtnA;

	private Button BtnB;

	private Button BtnC;

	private Button BtnF;

	private Button BtnE;

	private Button BtnD;

	private Button Btn6;

	private Button Btn5;

	private Button Btn4;

	private Button Btn9;

	private Button Btn8;

	private Button Btn7;

	private Button BtnClr;

	private Button BtnEnt;

	private Button Btn0;

	private Button Btn3;

	private Button Btn2;

	private Button Btn1;

	private IContainer components;

	/// <summary>
	/// Each node's Tag is a CTreeNodeInfo, except a placeholder "Dummy" child, whose Tag is null
	/// and which marks a node whose children are not yet built.
	/// </summary>
	private TreeView tvSymbolNameList;

	/// <summary>
	/// Text typed here is resolved into a tree selection by tbSymbolName_TextChanged. Tree
	/// selections write their full path back here.
	/// </summary>
	private TextBox tbSymbolName;

	private Button BtnSep;

	/// <summary>
	/// Maps an area number, read from bytes 2 and 3 of a device item, to its prefix string. It is
	/// filled by ControlInitialize. While it is empty, DoDataExchange fails in keypad mode.
	/// </summary>
	public Hashtable m_Tbl;

	/// <summary>
	/// Grey is the marker for a tree node that cannot be chosen. UpdateTree, BeforeExpand,
	/// AfterSelect and the save all compare against this exact colour.
	/// </summary>
	private readonly Color clrDisabledItem = SystemColors.InactiveCaption;

	/// <summary>
	/// Offers bit numbers 0 to BitSize-1. For bit devices, the chosen number is appended after a
	/// '.' on save.
	/// </summary>
	private ComboBox cbSymbolNamesBit;

	private Label lbBit;

	public ImageList imageList1;

	private Label lbDim1;

	private Label lbDim2;

	private Label lbDim3;

	/// <summary>
	/// The three index spinners are enabled in order, one per array dimension, by
	/// UpdateArrayControls. The save appends only the enabled ones.
	/// </summary>
	private NumericUpDown udDim1;

	private NumericUpDown udDim2;

	private NumericUpDown udDim3;

	/// <summary>
	/// Created by ControlInitializeSymbolNames. While it is null, DoDataExchangeSymbolName fails.
	/// </summary>
	private DriverStorage m_DriverStorage;

	private ResourceManager m_RM;

	/// <summary>
	/// Cleared while tbSymbolName_TextChanged selects nodes, so that tvSymbolNameList_AfterSelect
	/// does not overwrite the text being typed.
	/// </summary>
	private bool m_bUpdateText = true;

	/// <summary>
	/// Cleared while tvSymbolNameList_AfterSelect writes a path into tbSymbolName, so that
	/// tbSymbolName_TextChanged does not search the tree again for the text just written.
	/// </summary>
	private bool m_bUpdateSelection = true;

	[DllImport("user32.dll", EntryPoint = "MessageBeep")]
	private static extern int NativeMessageBeep(uint n);

	/// <summary>
	/// Where user32.dll does not provide MessageBeep (Mono), the system beep is played instead.
	/// </summary>
	private static int MessageBeep(uint n)
	{
		try
		{
			return NativeMessageBeep(n);
		}
		catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
		{
			SystemSounds.Beep.Play();
			return 0;
		}
	}

	/// <summary>
	/// The components must exist before m_Tbl is used, and m_Tbl must exist before the Group setter
	/// fills it.
	/// </summary>
	public DeviceControl()
	{
		InitializeComponent();
		m_Tbl = new Hashtable();
		// The base name is this type's namespace plus ".String". DoDataExchangeSymbolName reads
		// its message and title texts from there.
		m_RM = new ResourceManager($"{GetType().Namespace}.String", Assembly.GetExecutingAssembly());
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Nearly every property is read from the ComponentResourceManager under a
	/// "ControlName.Property" key. Only DropDownStyle, HideSelection, PathSeparator, the names and
	/// the event hooks are fixed in code. getFullPath builds paths itself and does not rely on
	/// PathSeparator.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceControl));
		this.ComboDeviceType = new ComboBox();
		this.EditAddress = new TextBox();
		this.BtnBack = new Button();
		this.BtnA = new Button();
		this.BtnB = new Button();
		this.BtnC = new Button();
		this.BtnF = new Button();
		this.BtnE = new Button();
		this.BtnD = new Button();
		this.Btn6 = new Button();
		this.Btn5 = new Button();
		this.Btn4 = new Button();
		this.Btn9 = new Button();
		this.Btn8 = new Button();
		this.Btn7 = new Button();
		this.BtnClr = new Button();
		this.BtnEnt = new Button();
		this.Btn0 = new Button();
		this.Btn3 = new Button();
		this.Btn2 = new Button();
		this.Btn1 = new Button();
		this.BtnSep = new Button();
		this.tvSymbolNameList = new TreeView();
		this.tbSymbolName = new TextBox();
		this.cbSymbolNamesBit = new ComboBox();
		this.lbBit = new Label();
		this.lbDim1 = new Label();
		this.udDim1 = new NumericUpDown();
		this.udDim2 = new NumericUpDown();
		this.lbDim2 = new Label();
		this.udDim3 = new NumericUpDown();
		this.lbDim3 = new Label();
		this.imageList1 = new ImageList(this.components);
		((ISupportInitialize)this.udDim1).BeginInit();
		((ISupportInitialize)this.udDim2).BeginInit();
		((ISupportInitialize)this.udDim3).BeginInit();
		this.SuspendLayout();
		this.ComboDeviceType.AccessibleDescription = resources.GetString("ComboDeviceType.AccessibleDescription");
		this.ComboDeviceType.AccessibleName = resources.GetString("ComboDeviceType.AccessibleName");
		this.ComboDeviceType.Anchor = (AnchorStyles)resources.GetObject("ComboDeviceType.Anchor");
		this.ComboDeviceType.BackgroundImage = (Image)resources.GetObject("ComboDeviceType.BackgroundImage");
		this.ComboDeviceType.Dock = (DockStyle)resources.GetObject("ComboDeviceType.Dock");
		this.ComboDeviceType.DropDownStyle = ComboBoxStyle.DropDownList;
		this.ComboDeviceType.Enabled = (bool)resources.GetObject("ComboDeviceType.Enabled");
		this.ComboDeviceType.Font = (Font)resources.GetObject("ComboDeviceType.Font");
		this.ComboDeviceType.ImeMode = (ImeMode)resources.GetObject("ComboDeviceType.ImeMode");
		this.ComboDeviceType.IntegralHeight = (bool)resources.GetObject("ComboDeviceType.IntegralHeight");
		this.ComboDeviceType.ItemHeight = (int)resources.GetObject("ComboDeviceType.ItemHeight");
		this.ComboDeviceType.Location = (Point)resources.GetObject("ComboDeviceType.Location");
		this.ComboDeviceType.MaxDropDownItems = (int)resources.GetObject("ComboDeviceType.MaxDropDownItems");
		this.ComboDeviceType.MaxLength = (int)resources.GetObject("ComboDeviceType.MaxLength");
		this.ComboDeviceType.Name = "ComboDeviceType";
		this.ComboDeviceType.RightToLeft = (RightToLeft)resources.GetObject("ComboDeviceType.RightToLeft");
		this.ComboDeviceType.Size = (Size)resources.GetObject("ComboDeviceType.Size");
		this.ComboDeviceType.TabIndex = (int)resources.GetObject("ComboDeviceType.TabIndex");
		this.ComboDeviceType.Text = resources.GetString("ComboDeviceType.Text");
		this.ComboDeviceType.Visible = (bool)resources.GetObject("ComboDeviceType.Visible");
		this.EditAddress.AccessibleDescription = resources.GetString("EditAddress.AccessibleDescription");
		this.EditAddress.AccessibleName = resources.GetString("EditAddress.AccessibleName");
		this.EditAddress.Anchor = (AnchorStyles)resources.GetObject("EditAddress.Anchor");
		this.EditAddress.AutoSize = (bool)resources.GetObject("EditAddress.AutoSize");
		this.EditAddress.BackgroundImage = (Image)resources.GetObject("EditAddress.BackgroundImage");
		this.EditAddress.Dock = (DockStyle)resources.GetObject("EditAddress.Dock");
		this.EditAddress.Enabled = (bool)resources.GetObject("EditAddress.Enabled");
		this.EditAddress.Font = (Font)resources.GetObject("EditAddress.Font");
		this.EditAddress.ImeMode = (ImeMode)resources.GetObject("EditAddress.ImeMode");
		this.EditAddress.Location = (Point)resources.GetObject("EditAddress.Location");
		this.EditAddress.MaxLength = (int)resources.GetObject("EditAddress.MaxLength");
		this.EditAddress.Multiline = (bool)resources.GetObject("EditAddress.Multiline");
		this.EditAddress.Name = "EditAddress";
		this.EditAddress.PasswordChar = (char)resources.GetObject("EditAddress.PasswordChar");
		this.EditAddress.RightToLeft = (RightToLeft)resources.GetObject("EditAddress.RightToLeft");
		this.EditAddress.ScrollBars = (ScrollBars)resources.GetObject("EditAddress.ScrollBars");
		this.EditAddress.Size = (Size)resources.GetObject("EditAddress.Size");
		this.EditAddress.TabIndex = (int)resources.GetObject("EditAddress.TabIndex");
		this.EditAddress.Text = resources.GetString("EditAddress.Text");
		this.EditAddress.TextAlign = (HorizontalAlignment)resources.GetObject("EditAddress.TextAlign");
		this.EditAddress.Visible = (bool)resources.GetObject("EditAddress.Visible");
		this.EditAddress.WordWrap = (bool)resources.GetObject("EditAddress.WordWrap");
		this.BtnBack.AccessibleDescription = resources.GetString("BtnBack.AccessibleDescription");
		this.BtnBack.AccessibleName = resources.GetString("BtnBack.AccessibleName");
		this.BtnBack.Anchor = (AnchorStyles)resources.GetObject("BtnBack.Anchor");
		this.BtnBack.BackgroundImage = (Image)resources.GetObject("BtnBack.BackgroundImage");
		this.BtnBack.Dock = (DockStyle)resources.GetObject("BtnBack.Dock");
		this.BtnBack.Enabled = (bool)resources.GetObject("BtnBack.Enabled");
		this.BtnBack.FlatStyle = (FlatStyle)resources.GetObject("BtnBack.FlatStyle");
		this.BtnBack.Font = (Font)resources.GetObject("BtnBack.Font");
		this.BtnBack.Image = (Image)resources.GetObject("BtnBack.Image");
		this.BtnBack.ImageAlign = (ContentAlignment)resources.GetObject("BtnBack.ImageAlign");
		this.BtnBack.ImageIndex = (int)resources.GetObject("BtnBack.ImageIndex");
		this.BtnBack.ImeMode = (ImeMode)resources.GetObject("BtnBack.ImeMode");
		this.BtnBack.Location = (Point)resources.GetObject("BtnBack.Location");
		this.BtnBack.Name = "BtnBack";
		this.BtnBack.RightToLeft = (RightToLeft)resources.GetObject("BtnBack.RightToLeft");
		this.BtnBack.Size = (Size)resources.GetObject("BtnBack.Size");
		this.BtnBack.TabIndex = (int)resources.GetObject("BtnBack.TabIndex");
		this.BtnBack.Text = resources.GetString("BtnBack.Text");
		this.BtnBack.TextAlign = (ContentAlignment)resources.GetObject("BtnBack.TextAlign");
		this.BtnBack.Visible = (bool)resources.GetObject("BtnBack.Visible");
		this.BtnBack.Click += new EventHandler(BtnBack_Click);
		this.BtnA.AccessibleDescription = resources.GetString("BtnA.AccessibleDescription");
		this.BtnA.AccessibleName = resources.GetString("BtnA.AccessibleName");
		this.BtnA.Anchor = (AnchorStyles)resources.GetObject("BtnA.Anchor");
		this.BtnA.BackgroundImage = (Image)resources.GetObject("BtnA.BackgroundImage");
		this.BtnA.Dock = (DockStyle)resources.GetObject("BtnA.Dock");
		this.BtnA.Enabled = (bool)resources.GetObject("BtnA.Enabled");
		this.BtnA.FlatStyle = (FlatStyle)resources.GetObject("BtnA.FlatStyle");
		this.BtnA.Font = (Font)resources.GetObject("BtnA.Font");
		this.BtnA.Image = (Image)resources.GetObject("BtnA.Image");
		this.BtnA.ImageAlign = (ContentAlignment)resources.GetObject("BtnA.ImageAlign");
		this.BtnA.ImageIndex = (int)resources.GetObject("BtnA.ImageIndex");
		this.BtnA.ImeMode = (ImeMode)resources.GetObject("BtnA.ImeMode");
		this.BtnA.Location = (Point)resources.GetObject("BtnA.Location");
		this.BtnA.Name = "BtnA";
		this.BtnA.RightToLeft = (RightToLeft)resources.GetObject("BtnA.RightToLeft");
		this.BtnA.Size = (Size)resources.GetObject("BtnA.Size");
		this.BtnA.TabIndex = (int)resources.GetObject("BtnA.TabIndex");
		this.BtnA.Text = resources.GetString("BtnA.Text");
		this.BtnA.TextAlign = (ContentAlignment)resources.GetObject("BtnA.TextAlign");
		this.BtnA.Visible = (bool)resources.GetObject("BtnA.Visible");
		this.BtnA.Click += new EventHandler(BtnA_Click);
		this.BtnB.AccessibleDescription = resources.GetString("BtnB.AccessibleDescription");
		this.BtnB.AccessibleName = resources.GetString("BtnB.AccessibleName");
		this.BtnB.Anchor = (AnchorStyles)resources.GetObject("BtnB.Anchor");
		this.BtnB.BackgroundImage = (Image)resources.GetObject("BtnB.BackgroundImage");
		this.BtnB.Dock = (DockStyle)resources.GetObject("BtnB.Dock");
		this.BtnB.Enabled = (bool)resources.GetObject("BtnB.Enabled");
		this.BtnB.FlatStyle = (FlatStyle)resources.GetObject("BtnB.FlatStyle");
		this.BtnB.Font = (Font)resources.GetObject("BtnB.Font");
		this.BtnB.Image = (Image)resources.GetObject("BtnB.Image");
		this.BtnB.ImageAlign = (ContentAlignment)resources.GetObject("BtnB.ImageAlign");
		this.BtnB.ImageIndex = (int)resources.GetObject("BtnB.ImageIndex");
		this.BtnB.ImeMode = (ImeMode)resources.GetObject("BtnB.ImeMode");
		this.BtnB.Location = (Point)resources.GetObject("BtnB.Location");
		this.BtnB.Name = "BtnB";
		this.BtnB.RightToLeft = (RightToLeft)resources.GetObject("BtnB.RightToLeft");
		this.BtnB.Size = (Size)resources.GetObject("BtnB.Size");
		this.BtnB.TabIndex = (int)resources.GetObject("BtnB.TabIndex");
		this.BtnB.Text = resources.GetString("BtnB.Text");
		this.BtnB.TextAlign = (ContentAlignment)resources.GetObject("BtnB.TextAlign");
		this.BtnB.Visible = (bool)resources.GetObject("BtnB.Visible");
		this.BtnB.Click += new EventHandler(BtnB_Click);
		this.BtnC.AccessibleDescription = resources.GetString("BtnC.AccessibleDescription");
		this.BtnC.AccessibleName = resources.GetString("BtnC.AccessibleName");
		this.BtnC.Anchor = (AnchorStyles)resources.GetObject("BtnC.Anchor");
		this.BtnC.BackgroundImage = (Image)resources.GetObject("BtnC.BackgroundImage");
		this.BtnC.Dock = (DockStyle)resources.GetObject("BtnC.Dock");
		this.BtnC.Enabled = (bool)resources.GetObject("BtnC.Enabled");
		this.BtnC.FlatStyle = (FlatStyle)resources.GetObject("BtnC.FlatStyle");
		this.BtnC.Font = (Font)resources.GetObject("BtnC.Font");
		this.BtnC.Image = (Image)resources.GetObject("BtnC.Image");
		this.BtnC.ImageAlign = (ContentAlignment)resources.GetObject("BtnC.ImageAlign");
		this.BtnC.ImageIndex = (int)resources.GetObject("BtnC.ImageIndex");
		this.BtnC.ImeMode = (ImeMode)resources.GetObject("BtnC.ImeMode");
		this.BtnC.Location = (Point)resources.GetObject("BtnC.Location");
		this.BtnC.Name = "BtnC";
		this.BtnC.RightToLeft = (RightToLeft)resources.GetObject("BtnC.RightToLeft");
		this.BtnC.Size = (Size)resources.GetObject("BtnC.Size");
		this.BtnC.TabIndex = (int)resources.GetObject("BtnC.TabIndex");
		this.BtnC.Text = resources.GetString("BtnC.Text");
		this.BtnC.TextAlign = (ContentAlignment)resources.GetObject("BtnC.TextAlign");
		this.BtnC.Visible = (bool)resources.GetObject("BtnC.Visible");
		this.BtnC.Click += new EventHandler(BtnC_Click);
		this.BtnF.AccessibleDescription = resources.GetString("BtnF.AccessibleDescription");
		this.BtnF.AccessibleName = resources.GetString("BtnF.AccessibleName");
		this.BtnF.Anchor = (AnchorStyles)resources.GetObject("BtnF.Anchor");
		this.BtnF.BackgroundImage = (Image)resources.GetObject("BtnF.BackgroundImage");
		this.BtnF.Dock = (DockStyle)resources.GetObject("BtnF.Dock");
		this.BtnF.Enabled = (bool)resources.GetObject("BtnF.Enabled");
		this.BtnF.FlatStyle = (FlatStyle)resources.GetObject("BtnF.FlatStyle");
		this.BtnF.Font = (Font)resources.GetObject("BtnF.Font");
		this.BtnF.Image = (Image)resources.GetObject("BtnF.Image");
		this.BtnF.ImageAlign = (ContentAlignment)resources.GetObject("BtnF.ImageAlign");
		this.BtnF.ImageIndex = (int)resources.GetObject("BtnF.ImageIndex");
		this.BtnF.ImeMode = (ImeMode)resources.GetObject("BtnF.ImeMode");
		this.BtnF.Location = (Point)resources.GetObject("BtnF.Location");
		this.BtnF.Name = "BtnF";
		this.BtnF.RightToLeft = (RightToLeft)resources.GetObject("BtnF.RightToLeft");
		this.BtnF.Size = (Size)resources.GetObject("BtnF.Size");
		this.BtnF.TabIndex = (int)resources.GetObject("BtnF.TabIndex");
		this.BtnF.Text = resources.GetString("BtnF.Text");
		this.BtnF.TextAlign = (ContentAlignment)resources.GetObject("BtnF.TextAlign");
		this.BtnF.Visible = (bool)resources.GetObject("BtnF.Visible");
		this.BtnF.Click += new EventHandler(BtnF_Click);
		this.BtnE.AccessibleDescription = resources.GetString("BtnE.AccessibleDescription");
		this.BtnE.AccessibleName = resources.GetString("BtnE.AccessibleName");
		this.BtnE.Anchor = (AnchorStyles)resources.GetObject("BtnE.Anchor");
		this.BtnE.BackgroundImage = (Image)resources.GetObject("BtnE.BackgroundImage");
		this.BtnE.Dock = (DockStyle)resources.GetObject("BtnE.Dock");
		this.BtnE.Enabled = (bool)resources.GetObject("BtnE.Enabled");
		this.BtnE.FlatStyle = (FlatStyle)resources.GetObject("BtnE.FlatStyle");
		this.BtnE.Font = (Font)resources.GetObject("BtnE.Font");
		this.BtnE.Image = (Image)resources.GetObject("BtnE.Image");
		this.BtnE.ImageAlign = (ContentAlignment)resources.GetObject("BtnE.ImageAlign");
		this.BtnE.ImageIndex = (int)resources.GetObject("BtnE.ImageIndex");
		this.BtnE.ImeMode = (ImeMode)resources.GetObject("BtnE.ImeMode");
		this.BtnE.Location = (Point)resources.GetObject("BtnE.Location");
		this.BtnE.Name = "BtnE";
		this.BtnE.RightToLeft = (RightToLeft)resources.GetObject("BtnE.RightToLeft");
		this.BtnE.Size = (Size)resources.GetObject("BtnE.Size");
		this.BtnE.TabIndex = (int)resources.GetObject("BtnE.TabIndex");
		this.BtnE.Text = resources.GetString("BtnE.Text");
		this.BtnE.TextAlign = (ContentAlignment)resources.GetObject("BtnE.TextAlign");
		this.BtnE.Visible = (bool)resources.GetObject("BtnE.Visible");
		this.BtnE.Click += new EventHandler(BtnE_Click);
		this.BtnD.AccessibleDescription = resources.GetString("BtnD.AccessibleDescription");
		this.BtnD.AccessibleName = resources.GetString("BtnD.AccessibleName");
		this.BtnD.Anchor = (AnchorStyles)resources.GetObject("BtnD.Anchor");
		this.BtnD.BackgroundImage = (Image)resources.GetObject("BtnD.BackgroundImage");
		this.BtnD.Dock = (DockStyle)resources.GetObject("BtnD.Dock");
		this.BtnD.Enabled = (bool)resources.GetObject("BtnD.Enabled");
		this.BtnD.FlatStyle = (FlatStyle)resources.GetObject("BtnD.FlatStyle");
		this.BtnD.Font = (Font)resources.GetObject("BtnD.Font");
		this.BtnD.Image = (Image)resources.GetObject("BtnD.Image");
		this.BtnD.ImageAlign = (ContentAlignment)resources.GetObject("BtnD.ImageAlign");
		this.BtnD.ImageIndex = (int)resources.GetObject("BtnD.ImageIndex");
		this.BtnD.ImeMode = (ImeMode)resources.GetObject("BtnD.ImeMode");
		this.BtnD.Location = (Point)resources.GetObject("BtnD.Location");
		this.BtnD.Name = "BtnD";
		this.BtnD.RightToLeft = (RightToLeft)resources.GetObject("BtnD.RightToLeft");
		this.BtnD.Size = (Size)resources.GetObject("BtnD.Size");
		this.BtnD.TabIndex = (int)resources.GetObject("BtnD.TabIndex");
		this.BtnD.Text = resources.GetString("BtnD.Text");
		this.BtnD.TextAlign = (ContentAlignment)resources.GetObject("BtnD.TextAlign");
		this.BtnD.Visible = (bool)resources.GetObject("BtnD.Visible");
		this.BtnD.Click += new EventHandler(BtnD_Click);
		this.Btn6.AccessibleDescription = resources.GetString("Btn6.AccessibleDescription");
		this.Btn6.AccessibleName = resources.GetString("Btn6.AccessibleName");
		this.Btn6.Anchor = (AnchorStyles)resources.GetObject("Btn6.Anchor");
		this.Btn6.BackgroundImage = (Image)resources.GetObject("Btn6.BackgroundImage");
		this.Btn6.Dock = (DockStyle)resources.GetObject("Btn6.Dock");
		this.Btn6.Enabled = (bool)resources.GetObject("Btn6.Enabled");
		this.Btn6.FlatStyle = (FlatStyle)resources.GetObject("Btn6.FlatStyle");
		this.Btn6.Font = (Font)resources.GetObject("Btn6.Font");
		this.Btn6.Image = (Image)resources.GetObject("Btn6.Image");
		this.Btn6.ImageAlign = (ContentAlignment)resources.GetObject("Btn6.ImageAlign");
		this.Btn6.ImageIndex = (int)resources.GetObject("Btn6.ImageIndex");
		this.Btn6.ImeMode = (ImeMode)resources.GetObject("Btn6.ImeMode");
		this.Btn6.Location = (Point)resources.GetObject("Btn6.Location");
		this.Btn6.Name = "Btn6";
		this.Btn6.RightToLeft = (RightToLeft)resources.GetObject("Btn6.RightToLeft");
		this.Btn6.Size = (Size)resources.GetObject("Btn6.Size");
		this.Btn6.TabIndex = (int)resources.GetObject("Btn6.TabIndex");
		this.Btn6.Text = resources.GetString("Btn6.Text");
		this.Btn6.TextAlign = (ContentAlignment)resources.GetObject("Btn6.TextAlign");
		this.Btn6.Visible = (bool)resources.GetObject("Btn6.Visible");
		this.Btn6.Click += new EventHandler(Btn6_Click);
		this.Btn5.AccessibleDescription = resources.GetString("Btn5.AccessibleDescription");
		this.Btn5.AccessibleName = resources.GetString("Btn5.AccessibleName");
		this.Btn5.Anchor = (AnchorStyles)resources.GetObject("Btn5.Anchor");
		this.Btn5.BackgroundImage = (Image)resources.GetObject("Btn5.BackgroundImage");
		this.Btn5.Dock = (DockStyle)resources.GetObject("Btn5.Dock");
		this.Btn5.Enabled = (bool)resources.GetObject("Btn5.Enabled");
		this.Btn5.FlatStyle = (FlatStyle)resources.GetObject("Btn5.FlatStyle");
		this.Btn5.Font = (Font)resources.GetObject("Btn5.Font");
		this.Btn5.Image = (Image)resources.GetObject("Btn5.Image");
		this.Btn5.ImageAlign = (ContentAlignment)resources.GetObject("Btn5.ImageAlign");
		this.Btn5.ImageIndex = (int)resources.GetObject("Btn5.ImageIndex");
		this.Btn5.ImeMode = (ImeMode)resources.GetObject("Btn5.ImeMode");
		this.Btn5.Location = (Point)resources.GetObject("Btn5.Location");
		this.Btn5.Name = "Btn5";
		this.Btn5.RightToLeft = (RightToLeft)resources.GetObject("Btn5.RightToLeft");
		this.Btn5.Size = (Size)resources.GetObject("Btn5.Size");
		this.Btn5.TabIndex = (int)resources.GetObject("Btn5.TabIndex");
		this.Btn5.Text = resources.GetString("Btn5.Text");
		this.Btn5.TextAlign = (ContentAlignment)resources.GetObject("Btn5.TextAlign");
		this.Btn5.Visible = (bool)resources.GetObject("Btn5.Visible");
		this.Btn5.Click += new EventHandler(Btn5_Click);
		this.Btn4.AccessibleDescription = resources.GetString("Btn4.AccessibleDescription");
		this.Btn4.AccessibleName = resources.GetString("Btn4.AccessibleName");
		this.Btn4.Anchor = (AnchorStyles)resources.GetObject("Btn4.Anchor");
		this.Btn4.BackgroundImage = (Image)resources.GetObject("Btn4.BackgroundImage");
		this.Btn4.Dock = (DockStyle)resources.GetObject("Btn4.Dock");
		this.Btn4.Enabled = (bool)resources.GetObject("Btn4.Enabled");
		this.Btn4.FlatStyle = (FlatStyle)resources.GetObject("Btn4.FlatStyle");
		this.Btn4.Font = (Font)resources.GetObject("Btn4.Font");
		this.Btn4.Image = (Image)resources.GetObject("Btn4.Image");
		this.Btn4.ImageAlign = (ContentAlignment)resources.GetObject("Btn4.ImageAlign");
		this.Btn4.ImageIndex = (int)resources.GetObject("Btn4.ImageIndex");
		this.Btn4.ImeMode = (ImeMode)resources.GetObject("Btn4.ImeMode");
		this.Btn4.Location = (Point)resources.GetObject("Btn4.Location");
		this.Btn4.Name = "Btn4";
		this.Btn4.RightToLeft = (RightToLeft)resources.GetObject("Btn4.RightToLeft");
		this.Btn4.Size = (Size)resources.GetObject("Btn4.Size");
		this.Btn4.TabIndex = (int)resources.GetObject("Btn4.TabIndex");
		this.Btn4.Text = resources.GetString("Btn4.Text");
		this.Btn4.TextAlign = (ContentAlignment)resources.GetObject("Btn4.TextAlign");
		this.Btn4.Visible = (bool)resources.GetObject("Btn4.Visible");
		this.Btn4.Click += new EventHandler(Btn4_Click);
		this.Btn9.AccessibleDescription = resources.GetString("Btn9.AccessibleDescription");
		this.Btn9.AccessibleName = resources.GetString("Btn9.AccessibleName");
		this.Btn9.Anchor = (AnchorStyles)resources.GetObject("Btn9.Anchor");
		this.Btn9.BackgroundImage = (Image)resources.GetObject("Btn9.BackgroundImage");
		this.Btn9.Dock = (DockStyle)resources.GetObject("Btn9.Dock");
		this.Btn9.Enabled = (bool)resources.GetObject("Btn9.Enabled");
		this.Btn9.FlatStyle = (FlatStyle)resources.GetObject("Btn9.FlatStyle");
		this.Btn9.Font = (Font)resources.GetObject("Btn9.Font");
		this.Btn9.Image = (Image)resources.GetObject("Btn9.Image");
		this.Btn9.ImageAlign = (ContentAlignment)resources.GetObject("Btn9.ImageAlign");
		this.Btn9.ImageIndex = (int)resources.GetObject("Btn9.ImageIndex");
		this.Btn9.ImeMode = (ImeMode)resources.GetObject("Btn9.ImeMode");
		this.Btn9.Location = (Point)resources.GetObject("Btn9.Location");
		this.Btn9.Name = "Btn9";
		this.Btn9.RightToLeft = (RightToLeft)resources.GetObject("Btn9.RightToLeft");
		this.Btn9.Size = (Size)resources.GetObject("Btn9.Size");
		this.Btn9.TabIndex = (int)resources.GetObject("Btn9.TabIndex");
		this.Btn9.Text = resources.GetString("Btn9.Text");
		this.Btn9.TextAlign = (ContentAlignment)resources.GetObject("Btn9.TextAlign");
		this.Btn9.Visible = (bool)resources.GetObject("Btn9.Visible");
		this.Btn9.Click += new EventHandler(Btn9_Click);
		this.Btn8.AccessibleDescription = resources.GetString("Btn8.AccessibleDescription");
		this.Btn8.AccessibleName = resources.GetString("Btn8.AccessibleName");
		this.Btn8.Anchor = (AnchorStyles)resources.GetObject("Btn8.Anchor");
		this.Btn8.BackgroundImage = (Image)resources.GetObject("Btn8.BackgroundImage");
		this.Btn8.Dock = (DockStyle)resources.GetObject("Btn8.Dock");
		this.Btn8.Enabled = (bool)resources.GetObject("Btn8.Enabled");
		this.Btn8.FlatStyle = (FlatStyle)resources.GetObject("Btn8.FlatStyle");
		this.Btn8.Font = (Font)resources.GetObject("Btn8.Font");
		this.Btn8.Image = (Image)resources.GetObject("Btn8.Image");
		this.Btn8.ImageAlign = (ContentAlignment)resources.GetObject("Btn8.ImageAlign");
		this.Btn8.ImageIndex = (int)resources.GetObject("Btn8.ImageIndex");
		this.Btn8.ImeMode = (ImeMode)resources.GetObject("Btn8.ImeMode");
		this.Btn8.Location = (Point)resources.GetObject("Btn8.Location");
		this.Btn8.Name = "Btn8";
		this.Btn8.RightToLeft = (RightToLeft)resources.GetObject("Btn8.RightToLeft");
		this.Btn8.Size = (Size)resources.GetObject("Btn8.Size");
		this.Btn8.TabIndex = (int)resources.GetObject("Btn8.TabIndex");
		this.Btn8.Text = resources.GetString("Btn8.Text");
		this.Btn8.TextAlign = (ContentAlignment)resources.GetObject("Btn8.TextAlign");
		this.Btn8.Visible = (bool)resources.GetObject("Btn8.Visible");
		this.Btn8.Click += new EventHandler(Btn8_Click);
		this.Btn7.AccessibleDescription = resources.GetString("Btn7.AccessibleDescription");
		this.Btn7.AccessibleName = resources.GetString("Btn7.AccessibleName");
		this.Btn7.Anchor = (AnchorStyles)resources.GetObject("Btn7.Anchor");
		this.Btn7.BackgroundImage = (Image)resources.GetObject("Btn7.BackgroundImage");
		this.Btn7.Dock = (DockStyle)resources.GetObject("Btn7.Dock");
		this.Btn7.Enabled = (bool)resources.GetObject("Btn7.Enabled");
		this.Btn7.FlatStyle = (FlatStyle)resources.GetObject("Btn7.FlatStyle");
		this.Btn7.Font = (Font)resources.GetObject("Btn7.Font");
		this.Btn7.Image = (Image)resources.GetObject("Btn7.Image");
		this.Btn7.ImageAlign = (ContentAlignment)resources.GetObject("Btn7.ImageAlign");
		this.Btn7.ImageIndex = (int)resources.GetObject("Btn7.ImageIndex");
		this.Btn7.ImeMode = (ImeMode)resources.GetObject("Btn7.ImeMode");
		this.Btn7.Location = (Point)resources.GetObject("Btn7.Location");
		this.Btn7.Name = "Btn7";
		this.Btn7.RightToLeft = (RightToLeft)resources.GetObject("Btn7.RightToLeft");
		this.Btn7.Size = (Size)resources.GetObject("Btn7.Size");
		this.Btn7.TabIndex = (int)resources.GetObject("Btn7.TabIndex");
		this.Btn7.Text = resources.GetString("Btn7.Text");
		this.Btn7.TextAlign = (ContentAlignment)resources.GetObject("Btn7.TextAlign");
		this.Btn7.Visible = (bool)resources.GetObject("Btn7.Visible");
		this.Btn7.Click += new EventHandler(Btn7_Click);
		this.BtnClr.AccessibleDescription = resources.GetString("BtnClr.AccessibleDescription");
		this.BtnClr.AccessibleName = resources.GetString("BtnClr.AccessibleName");
		this.BtnClr.Anchor = (AnchorStyles)resources.GetObject("BtnClr.Anchor");
		this.BtnClr.BackgroundImage = (Image)resources.GetObject("BtnClr.BackgroundImage");
		this.BtnClr.Dock = (DockStyle)resources.GetObject("BtnClr.Dock");
		this.BtnClr.Enabled = (bool)resources.GetObject("BtnClr.Enabled");
		this.BtnClr.FlatStyle = (FlatStyle)resources.GetObject("BtnClr.FlatStyle");
		this.BtnClr.Font = (Font)resources.GetObject("BtnClr.Font");
		this.BtnClr.Image = (Image)resources.GetObject("BtnClr.Image");
		this.BtnClr.ImageAlign = (ContentAlignment)resources.GetObject("BtnClr.ImageAlign");
		this.BtnClr.ImageIndex = (int)resources.GetObject("BtnClr.ImageIndex");
		this.BtnClr.ImeMode = (ImeMode)resources.GetObject("BtnClr.ImeMode");
		this.BtnClr.Location = (Point)resources.GetObject("BtnClr.Location");
		this.BtnClr.Name = "BtnClr";
		this.BtnClr.RightToLeft = (RightToLeft)resources.GetObject("BtnClr.RightToLeft");
		this.BtnClr.Size = (Size)resources.GetObject("BtnClr.Size");
		this.BtnClr.TabIndex = (int)resources.GetObject("BtnClr.TabIndex");
		this.BtnClr.Text = resources.GetString("BtnClr.Text");
		this.BtnClr.TextAlign = (ContentAlignment)resources.GetObject("BtnClr.TextAlign");
		this.BtnClr.Visible = (bool)resources.GetObject("BtnClr.Visible");
		this.BtnClr.Click += new EventHandler(BtnClr_Click);
		this.BtnEnt.AccessibleDescription = resources.GetString("BtnEnt.AccessibleDescription");
		this.BtnEnt.AccessibleName = resources.GetString("BtnEnt.AccessibleName");
		this.BtnEnt.Anchor = (AnchorStyles)resources.GetObject("BtnEnt.Anchor");
		this.BtnEnt.BackgroundImage = (Image)resources.GetObject("BtnEnt.BackgroundImage");
		this.BtnEnt.Dock = (DockStyle)resources.GetObject("BtnEnt.Dock");
		this.BtnEnt.Enabled = (bool)resources.GetObject("BtnEnt.Enabled");
		this.BtnEnt.FlatStyle = (FlatStyle)resources.GetObject("BtnEnt.FlatStyle");
		this.BtnEnt.Font = (Font)resources.GetObject("BtnEnt.Font");
		this.BtnEnt.Image = (Image)resources.GetObject("BtnEnt.Image");
		this.BtnEnt.ImageAlign = (ContentAlignment)resources.GetObject("BtnEnt.ImageAlign");
		this.BtnEnt.ImageIndex = (int)resources.GetObject("BtnEnt.ImageIndex");
		this.BtnEnt.ImeMode = (ImeMode)resources.GetObject("BtnEnt.ImeMode");
		this.BtnEnt.Location = (Point)resources.GetObject("BtnEnt.Location");
		this.BtnEnt.Name = "BtnEnt";
		this.BtnEnt.RightToLeft = (RightToLeft)resources.GetObject("BtnEnt.RightToLeft");
		this.BtnEnt.Size = (Size)resources.GetObject("BtnEnt.Size");
		this.BtnEnt.TabIndex = (int)resources.GetObject("BtnEnt.TabIndex");
		this.BtnEnt.Text = resources.GetString("BtnEnt.Text");
		this.BtnEnt.TextAlign = (ContentAlignment)resources.GetObject("BtnEnt.TextAlign");
		this.BtnEnt.Visible = (bool)resources.GetObject("BtnEnt.Visible");
		this.BtnEnt.Click += new EventHandler(BtnEnt_Click);
		this.Btn0.AccessibleDescription = resources.GetString("Btn0.AccessibleDescription");
		this.Btn0.AccessibleName = resources.GetString("Btn0.AccessibleName");
		this.Btn0.Anchor = (AnchorStyles)resources.GetObject("Btn0.Anchor");
		this.Btn0.BackgroundImage = (Image)resources.GetObject("Btn0.BackgroundImage");
		this.Btn0.Dock = (DockStyle)resources.GetObject("Btn0.Dock");
		this.Btn0.Enabled = (bool)resources.GetObject("Btn0.Enabled");
		this.Btn0.FlatStyle = (FlatStyle)resources.GetObject("Btn0.FlatStyle");
		this.Btn0.Font = (Font)resources.GetObject("Btn0.Font");
		this.Btn0.Image = (Image)resources.GetObject("Btn0.Image");
		this.Btn0.ImageAlign = (ContentAlignment)resources.GetObject("Btn0.ImageAlign");
		this.Btn0.ImageIndex = (int)resources.GetObject("Btn0.ImageIndex");
		this.Btn0.ImeMode = (ImeMode)resources.GetObject("Btn0.ImeMode");
		this.Btn0.Location = (Point)resources.GetObject("Btn0.Location");
		this.Btn0.Name = "Btn0";
		this.Btn0.RightToLeft = (RightToLeft)resources.GetObject("Btn0.RightToLeft");
		this.Btn0.Size = (Size)resources.GetObject("Btn0.Size");
		this.Btn0.TabIndex = (int)resources.GetObject("Btn0.TabIndex");
		this.Btn0.Text = resources.GetString("Btn0.Text");
		this.Btn0.TextAlign = (ContentAlignment)resources.GetObject("Btn0.TextAlign");
		this.Btn0.Visible = (bool)resources.GetObject("Btn0.Visible");
		this.Btn0.Click += new EventHandler(Btn0_Click);
		this.Btn3.AccessibleDescription = resources.GetString("Btn3.AccessibleDescription");
		this.Btn3.AccessibleName = resources.GetString("Btn3.AccessibleName");
		this.Btn3.Anchor = (AnchorStyles)resources.GetObject("Btn3.Anchor");
		this.Btn3.BackgroundImage = (Image)resources.GetObject("Btn3.BackgroundImage");
		this.Btn3.Dock = (DockStyle)resources.GetObject("Btn3.Dock");
		this.Btn3.Enabled = (bool)resources.GetObject("Btn3.Enabled");
		this.Btn3.FlatStyle = (FlatStyle)resources.GetObject("Btn3.FlatStyle");
		this.Btn3.Font = (Font)resources.GetObject("Btn3.Font");
		this.Btn3.Image = (Image)resources.GetObject("Btn3.Image");
		this.Btn3.ImageAlign = (ContentAlignment)resources.GetObject("Btn3.ImageAlign");
		this.Btn3.ImageIndex = (int)resources.GetObject("Btn3.ImageIndex");
		this.Btn3.ImeMode = (ImeMode)resources.GetObject("Btn3.ImeMode");
		this.Btn3.Location = (Point)resources.GetObject("Btn3.Location");
		this.Btn3.Name = "Btn3";
		this.Btn3.RightToLeft = (RightToLeft)resources.GetObject("Btn3.RightToLeft");
		this.Btn3.Size = (Size)resources.GetObject("Btn3.Size");
		this.Btn3.TabIndex = (int)resources.GetObject("Btn3.TabIndex");
		this.Btn3.Text = resources.GetString("Btn3.Text");
		this.Btn3.TextAlign = (ContentAlignment)resources.GetObject("Btn3.TextAlign");
		this.Btn3.Visible = (bool)resources.GetObject("Btn3.Visible");
		this.Btn3.Click += new EventHandler(Btn3_Click);
		this.Btn2.AccessibleDescription = resources.GetString("Btn2.AccessibleDescription");
		this.Btn2.AccessibleName = resources.GetString("Btn2.AccessibleName");
		this.Btn2.Anchor = (AnchorStyles)resources.GetObject("Btn2.Anchor");
		this.Btn2.BackgroundImage = (Image)resources.GetObject("Btn2.BackgroundImage");
		this.Btn2.Dock = (DockStyle)resources.GetObject("Btn2.Dock");
		this.Btn2.Enabled = (bool)resources.GetObject("Btn2.Enabled");
		this.Btn2.FlatStyle = (FlatStyle)resources.GetObject("Btn2.FlatStyle");
		this.Btn2.Font = (Font)resources.GetObject("Btn2.Font");
		this.Btn2.Image = (Image)resources.GetObject("Btn2.Image");
		this.Btn2.ImageAlign = (ContentAlignment)resources.GetObject("Btn2.ImageAlign");
		this.Btn2.ImageIndex = (int)resources.GetObject("Btn2.ImageIndex");
		this.Btn2.ImeMode = (ImeMode)resources.GetObject("Btn2.ImeMode");
		this.Btn2.Location = (Point)resources.GetObject("Btn2.Location");
		this.Btn2.Name = "Btn2";
		this.Btn2.RightToLeft = (RightToLeft)resources.GetObject("Btn2.RightToLeft");
		this.Btn2.Size = (Size)resources.GetObject("Btn2.Size");
		this.Btn2.TabIndex = (int)resources.GetObject("Btn2.TabIndex");
		this.Btn2.Text = resources.GetString("Btn2.Text");
		this.Btn2.TextAlign = (ContentAlignment)resources.GetObject("Btn2.TextAlign");
		this.Btn2.Visible = (bool)resources.GetObject("Btn2.Visible");
		this.Btn2.Click += new EventHandler(Btn2_Click);
		this.Btn1.AccessibleDescription = resources.GetString("Btn1.AccessibleDescription");
		this.Btn1.AccessibleName = resources.GetString("Btn1.AccessibleName");
		this.Btn1.Anchor = (AnchorStyles)resources.GetObject("Btn1.Anchor");
		this.Btn1.BackgroundImage = (Image)resources.GetObject("Btn1.BackgroundImage");
		this.Btn1.Dock = (DockStyle)resources.GetObject("Btn1.Dock");
		this.Btn1.Enabled = (bool)resources.GetObject("Btn1.Enabled");
		this.Btn1.FlatStyle = (FlatStyle)resources.GetObject("Btn1.FlatStyle");
		this.Btn1.Font = (Font)resources.GetObject("Btn1.Font");
		this.Btn1.Image = (Image)resources.GetObject("Btn1.Image");
		this.Btn1.ImageAlign = (ContentAlignment)resources.GetObject("Btn1.ImageAlign");
		this.Btn1.ImageIndex = (int)resources.GetObject("Btn1.ImageIndex");
		this.Btn1.ImeMode = (ImeMode)resources.GetObject("Btn1.ImeMode");
		this.Btn1.Location = (Point)resources.GetObject("Btn1.Location");
		this.Btn1.Name = "Btn1";
		this.Btn1.RightToLeft = (RightToLeft)resources.GetObject("Btn1.RightToLeft");
		this.Btn1.Size = (Size)resources.GetObject("Btn1.Size");
		this.Btn1.TabIndex = (int)resources.GetObject("Btn1.TabIndex");
		this.Btn1.Text = resources.GetString("Btn1.Text");
		this.Btn1.TextAlign = (ContentAlignment)resources.GetObject("Btn1.TextAlign");
		this.Btn1.Visible = (bool)resources.GetObject("Btn1.Visible");
		this.Btn1.Click += new EventHandler(Btn1_Click);
		this.BtnSep.AccessibleDescription = resources.GetString("BtnSep.AccessibleDescription");
		this.BtnSep.AccessibleName = resources.GetString("BtnSep.AccessibleName");
		this.BtnSep.Anchor = (AnchorStyles)resources.GetObject("BtnSep.Anchor");
		this.BtnSep.BackgroundImage = (Image)resources.GetObject("BtnSep.BackgroundImage");
		this.BtnSep.Dock = (DockStyle)resources.GetObject("BtnSep.Dock");
		this.BtnSep.Enabled = (bool)resources.GetObject("BtnSep.Enabled");
		this.BtnSep.FlatStyle = (FlatStyle)resources.GetObject("BtnSep.FlatStyle");
		this.BtnSep.Font = (Font)resources.GetObject("BtnSep.Font");
		this.BtnSep.Image = (Image)resources.GetObject("BtnSep.Image");
		this.BtnSep.ImageAlign = (ContentAlignment)resources.GetObject("BtnSep.ImageAlign");
		this.BtnSep.ImageIndex = (int)resources.GetObject("BtnSep.ImageIndex");
		this.BtnSep.ImeMode = (ImeMode)resources.GetObject("BtnSep.ImeMode");
		this.BtnSep.Location = (Point)resources.GetObject("BtnSep.Location");
		this.BtnSep.Name = "BtnSep";
		this.BtnSep.RightToLeft = (RightToLeft)resources.GetObject("BtnSep.RightToLeft");
		this.BtnSep.Size = (Size)resources.GetObject("BtnSep.Size");
		this.BtnSep.TabIndex = (int)resources.GetObject("BtnSep.TabIndex");
		this.BtnSep.Text = resources.GetString("BtnSep.Text");
		this.BtnSep.TextAlign = (ContentAlignment)resources.GetObject("BtnSep.TextAlign");
		this.BtnSep.Visible = (bool)resources.GetObject("BtnSep.Visible");
		this.BtnSep.Click += new EventHandler(BtnSep_Click);
		this.tvSymbolNameList.AccessibleDescription = resources.GetString("tvSymbolNameList.AccessibleDescription");
		this.tvSymbolNameList.AccessibleName = resources.GetString("tvSymbolNameList.AccessibleName");
		this.tvSymbolNameList.Anchor = (AnchorStyles)resources.GetObject("tvSymbolNameList.Anchor");
		this.tvSymbolNameList.BackgroundImage = (Image)resources.GetObject("tvSymbolNameList.BackgroundImage");
		this.tvSymbolNameList.Dock = (DockStyle)resources.GetObject("tvSymbolNameList.Dock");
		this.tvSymbolNameList.Enabled = (bool)resources.GetObject("tvSymbolNameList.Enabled");
		this.tvSymbolNameList.Font = (Font)resources.GetObject("tvSymbolNameList.Font");
		this.tvSymbolNameList.HideSelection = false;
		this.tvSymbolNameList.ImageIndex = (int)resources.GetObject("tvSymbolNameList.ImageIndex");
		this.tvSymbolNameList.ImeMode = (ImeMode)resources.GetObject("tvSymbolNameList.ImeMode");
		this.tvSymbolNameList.Indent = (int)resources.GetObject("tvSymbolNameList.Indent");
		this.tvSymbolNameList.ItemHeight = (int)resources.GetObject("tvSymbolNameList.ItemHeight");
		this.tvSymbolNameList.Location = (Point)resources.GetObject("tvSymbolNameList.Location");
		this.tvSymbolNameList.Name = "tvSymbolNameList";
		this.tvSymbolNameList.PathSeparator = ".";
		this.tvSymbolNameList.RightToLeft = (RightToLeft)resources.GetObject("tvSymbolNameList.RightToLeft");
		this.tvSymbolNameList.SelectedImageIndex = (int)resources.GetObject("tvSymbolNameList.SelectedImageIndex");
		this.tvSymbolNameList.Size = (Size)resources.GetObject("tvSymbolNameList.Size");
		this.tvSymbolNameList.TabIndex = (int)resources.GetObject("tvSymbolNameList.TabIndex");
		this.tvSymbolNameList.Text = resources.GetString("tvSymbolNameList.Text");
		this.tvSymbolNameList.Visible = (bool)resources.GetObject("tvSymbolNameList.Visible");
		this.tvSymbolNameList.DoubleClick += new EventHandler(tvSymbolNameList_DoubleClick);
		this.tvSymbolNameList.AfterSelect += new TreeViewEventHandler(tvSymbolNameList_AfterSelect);
		this.tvSymbolNameList.BeforeExpand += new TreeViewCancelEventHandler(tvSymbolNameList_BeforeExpand);
		this.tbSymbolName.AccessibleDescription = resources.GetString("tbSymbolName.AccessibleDescription");
		this.tbSymbolName.AccessibleName = resources.GetString("tbSymbolName.AccessibleName");
		this.tbSymbolName.Anchor = (AnchorStyles)resources.GetObject("tbSymbolName.Anchor");
		this.tbSymbolName.AutoSize = (bool)resources.GetObject("tbSymbolName.AutoSize");
		this.tbSymbolName.BackgroundImage = (Image)resources.GetObject("tbSymbolName.BackgroundImage");
		this.tbSymbolName.Dock = (DockStyle)resources.GetObject("tbSymbolName.Dock");
		this.tbSymbolName.Enabled = (bool)resources.GetObject("tbSymbolName.Enabled");
		this.tbSymbolName.Font = (Font)resources.GetObject("tbSymbolName.Font");
		this.tbSymbolName.ImeMode = (ImeMode)resources.GetObject("tbSymbolName.ImeMode");
		this.tbSymbolName.Location = (Point)resources.GetObject("tbSymbolName.Location");
		this.tbSymbolName.MaxLength = (int)resources.GetObject("tbSymbolName.MaxLength");
		this.tbSymbolName.Multiline = (bool)resources.GetObject("tbSymbolName.Multiline");
		this.tbSymbolName.Name = "tbSymbolName";
		this.tbSymbolName.PasswordChar = (char)resources.GetObject("tbSymbolName.PasswordChar");
		this.tbSymbolName.RightToLeft = (RightToLeft)resources.GetObject("tbSymbolName.RightToLeft");
		this.tbSymbolName.ScrollBars = (ScrollBars)resources.GetObject("tbSymbolName.ScrollBars");
		this.tbSymbolName.Size = (Size)resources.GetObject("tbSymbolName.Size");
		this.tbSymbolName.TabIndex = (int)resources.GetObject("tbSymbolName.TabIndex");
		this.tbSymbolName.Text = resources.GetString("tbSymbolName.Text");
		this.tbSymbolName.TextAlign = (HorizontalAlignment)resources.GetObject("tbSymbolName.TextAlign");
		this.tbSymbolName.Visible = (bool)resources.GetObject("tbSymbolName.Visible");
		this.tbSymbolName.WordWrap = (bool)resources.GetObject("tbSymbolName.WordWrap");
		this.tbSymbolName.TextChanged += new EventHandler(tbSymbolName_TextChanged);
		this.cbSymbolNamesBit.AccessibleDescription = resources.GetString("cbSymbolNamesBit.AccessibleDescription");
		this.cbSymbolNamesBit.AccessibleName = resources.GetString("cbSymbolNamesBit.AccessibleName");
		this.cbSymbolNamesBit.Anchor = (AnchorStyles)resources.GetObject("cbSymbolNamesBit.Anchor");
		this.cbSymbolNamesBit.BackgroundImage = (Image)resources.GetObject("cbSymbolNamesBit.BackgroundImage");
		this.cbSymbolNamesBit.Dock = (DockStyle)resources.GetObject("cbSymbolNamesBit.Dock");
		this.cbSymbolNamesBit.Enabled = (bool)resources.GetObject("cbSymbolNamesBit.Enabled");
		this.cbSymbolNamesBit.Font = (Font)resources.GetObject("cbSymbolNamesBit.Font");
		this.cbSymbolNamesBit.ImeMode = (ImeMode)resources.GetObject("cbSymbolNamesBit.ImeMode");
		this.cbSymbolNamesBit.IntegralHeight = (bool)resources.GetObject("cbSymbolNamesBit.IntegralHeight");
		this.cbSymbolNamesBit.ItemHeight = (int)resources.GetObject("cbSymbolNamesBit.ItemHeight");
		this.cbSymbolNamesBit.Location = (Point)resources.GetObject("cbSymbolNamesBit.Location");
		this.cbSymbolNamesBit.MaxDropDownItems = (int)resources.GetObject("cbSymbolNamesBit.MaxDropDownItems");
		this.cbSymbolNamesBit.MaxLength = (int)resources.GetObject("cbSymbolNamesBit.MaxLength");
		this.cbSymbolNamesBit.Name = "cbSymbolNamesBit";
		this.cbSymbolNamesBit.RightToLeft = (RightToLeft)resources.GetObject("cbSymbolNamesBit.RightToLeft");
		this.cbSymbolNamesBit.Size = (Size)resources.GetObject("cbSymbolNamesBit.Size");
		this.cbSymbolNamesBit.TabIndex = (int)resources.GetObject("cbSymbolNamesBit.TabIndex");
		this.cbSymbolNamesBit.Text = resources.GetString("cbSymbolNamesBit.Text");
		this.cbSymbolNamesBit.Visible = (bool)resources.GetObject("cbSymbolNamesBit.Visible");
		this.lbBit.AccessibleDescription = resources.GetString("lbBit.AccessibleDescription");
		this.lbBit.AccessibleName = resources.GetString("lbBit.AccessibleName");
		this.lbBit.Anchor = (AnchorStyles)resources.GetObject("lbBit.Anchor");
		this.lbBit.AutoSize = (bool)resources.GetObject("lbBit.AutoSize");
		this.lbBit.Dock = (DockStyle)resources.GetObject("lbBit.Dock");
		this.lbBit.Enabled = (bool)resources.GetObject("lbBit.Enabled");
		this.lbBit.Font = (Font)resources.GetObject("lbBit.Font");
		this.lbBit.Image = (Image)resources.GetObject("lbBit.Image");
		this.lbBit.ImageAlign = (ContentAlignment)resources.GetObject("lbBit.ImageAlign");
		this.lbBit.ImageIndex = (int)resources.GetObject("lbBit.ImageIndex");
		this.lbBit.ImeMode = (ImeMode)resources.GetObject("lbBit.ImeMode");
		this.lbBit.Location = (Point)resources.GetObject("lbBit.Location");
		this.lbBit.Name = "lbBit";
		this.lbBit.RightToLeft = (RightToLeft)resources.GetObject("lbBit.RightToLeft");
		this.lbBit.Size = (Size)resources.GetObject("lbBit.Size");
		this.lbBit.TabIndex = (int)resources.GetObject("lbBit.TabIndex");
		this.lbBit.Text = resources.GetString("lbBit.Text");
		this.lbBit.TextAlign = (ContentAlignment)resources.GetObject("lbBit.TextAlign");
		this.lbBit.Visible = (bool)resources.GetObject("lbBit.Visible");
		this.lbDim1.AccessibleDescription = resources.GetString("lbDim1.AccessibleDescription");
		this.lbDim1.AccessibleName = resources.GetString("lbDim1.AccessibleName");
		this.lbDim1.Anchor = (AnchorStyles)resources.GetObject("lbDim1.Anchor");
		this.lbDim1.AutoSize = (bool)resources.GetObject("lbDim1.AutoSize");
		this.lbDim1.Dock = (DockStyle)resources.GetObject("lbDim1.Dock");
		this.lbDim1.Enabled = (bool)resources.GetObject("lbDim1.Enabled");
		this.lbDim1.Font = (Font)resources.GetObject("lbDim1.Font");
		this.lbDim1.Image = (Image)resources.GetObject("lbDim1.Image");
		this.lbDim1.ImageAlign = (ContentAlignment)resources.GetObject("lbDim1.ImageAlign");
		this.lbDim1.ImageIndex = (int)resources.GetObject("lbDim1.ImageIndex");
		this.lbDim1.ImeMode = (ImeMode)resources.GetObject("lbDim1.ImeMode");
		this.lbDim1.Location = (Point)resources.GetObject("lbDim1.Location");
		this.lbDim1.Name = "lbDim1";
		this.lbDim1.RightToLeft = (RightToLeft)resources.GetObject("lbDim1.RightToLeft");
		this.lbDim1.Size = (Size)resources.GetObject("lbDim1.Size");
		this.lbDim1.TabIndex = (int)resources.GetObject("lbDim1.TabIndex");
		this.lbDim1.Text = resources.GetString("lbDim1.Text");
		this.lbDim1.TextAlign = (ContentAlignment)resources.GetObject("lbDim1.TextAlign");
		this.lbDim1.Visible = (bool)resources.GetObject("lbDim1.Visible");
		this.udDim1.AccessibleDescription = resources.GetString("udDim1.AccessibleDescription");
		this.udDim1.AccessibleName = resources.GetString("udDim1.AccessibleName");
		this.udDim1.Anchor = (AnchorStyles)resources.GetObject("udDim1.Anchor");
		this.udDim1.Dock = (DockStyle)resources.GetObject("udDim1.Dock");
		this.udDim1.Enabled = (bool)resources.GetObject("udDim1.Enabled");
		this.udDim1.Font = (Font)resources.GetObject("udDim1.Font");
		this.udDim1.ImeMode = (ImeMode)resources.GetObject("udDim1.ImeMode");
		this.udDim1.Location = (Point)resources.GetObject("udDim1.Location");
		this.udDim1.Name = "udDim1";
		this.udDim1.RightToLeft = (RightToLeft)resources.GetObject("udDim1.RightToLeft");
		this.udDim1.Size = (Size)resources.GetObject("udDim1.Size");
		this.udDim1.TabIndex = (int)resources.GetObject("udDim1.TabIndex");
		this.udDim1.TextAlign = (HorizontalAlignment)resources.GetObject("udDim1.TextAlign");
		this.udDim1.ThousandsSeparator = (bool)resources.GetObject("udDim1.ThousandsSeparator");
		this.udDim1.UpDownAlign = (LeftRightAlignment)resources.GetObject("udDim1.UpDownAlign");
		this.udDim1.Visible = (bool)resources.GetObject("udDim1.Visible");
		this.udDim1.Validating += new CancelEventHandler(udDim1_Validating);
		this.udDim2.AccessibleDescription = resources.GetString("udDim2.AccessibleDescription");
		this.udDim2.AccessibleName = resources.GetString("udDim2.AccessibleName");
		this.udDim2.Anchor = (AnchorStyles)resources.GetObject("udDim2.Anchor");
		this.udDim2.Dock = (DockStyle)resources.GetObject("udDim2.Dock");
		this.udDim2.Enabled = (bool)resources.GetObject("udDim2.Enabled");
		this.udDim2.Font = (Font)resources.GetObject("udDim2.Font");
		this.udDim2.ImeMode = (ImeMode)resources.GetObject("udDim2.ImeMode");
		this.udDim2.Location = (Point)resources.GetObject("udDim2.Location");
		this.udDim2.Name = "udDim2";
		this.udDim2.RightToLeft = (RightToLeft)resources.GetObject("udDim2.RightToLeft");
		this.udDim2.Size = (Size)resources.GetObject("udDim2.Size");
		this.udDim2.TabIndex = (int)resources.GetObject("udDim2.TabIndex");
		this.udDim2.TextAlign = (HorizontalAlignment)resources.GetObject("udDim2.TextAlign");
		this.udDim2.ThousandsSeparator = (bool)resources.GetObject("udDim2.ThousandsSeparator");
		this.udDim2.UpDownAlign = (LeftRightAlignment)resources.GetObject("udDim2.UpDownAlign");
		this.udDim2.Visible = (bool)resources.GetObject("udDim2.Visible");
		this.udDim2.Validating += new CancelEventHandler(udDim2_Validating);
		this.lbDim2.AccessibleDescription = resources.GetString("lbDim2.AccessibleDescription");
		this.lbDim2.AccessibleName = resources.GetString("lbDim2.AccessibleName");
		this.lbDim2.Anchor = (AnchorStyles)resources.GetObject("lbDim2.Anchor");
		this.lbDim2.AutoSize = (bool)resources.GetObject("lbDim2.AutoSize");
		this.lbDim2.Dock = (DockStyle)resources.GetObject("lbDim2.Dock");
		this.lbDim2.Enabled = (bool)resources.GetObject("lbDim2.Enabled");
		this.lbDim2.Font = (Font)resources.GetObject("lbDim2.Font");
		this.lbDim2.Image = (Image)resources.GetObject("lbDim2.Image");
		this.lbDim2.ImageAlign = (ContentAlignment)resources.GetObject("lbDim2.ImageAlign");
		this.lbDim2.ImageIndex = (int)resources.GetObject("lbDim2.ImageIndex");
		this.lbDim2.ImeMode = (ImeMode)resources.GetObject("lbDim2.ImeMode");
		this.lbDim2.Location = (Point)resources.GetObject("lbDim2.Location");
		this.lbDim2.Name = "lbDim2";
		this.lbDim2.RightToLeft = (RightToLeft)resources.GetObject("lbDim2.RightToLeft");
		this.lbDim2.Size = (Size)resources.GetObject("lbDim2.Size");
		this.lbDim2.TabIndex = (int)resources.GetObject("lbDim2.TabIndex");
		this.lbDim2.Text = resources.GetString("lbDim2.Text");
		this.lbDim2.TextAlign = (ContentAlignment)resources.GetObject("lbDim2.TextAlign");
		this.lbDim2.Visible = (bool)resources.GetObject("lbDim2.Visible");
		this.udDim3.AccessibleDescription = resources.GetString("udDim3.AccessibleDescription");
		this.udDim3.AccessibleName = resources.GetString("udDim3.AccessibleName");
		this.udDim3.Anchor = (AnchorStyles)resources.GetObject("udDim3.Anchor");
		this.udDim3.Dock = (DockStyle)resources.GetObject("udDim3.Dock");
		this.udDim3.Enabled = (bool)resources.GetObject("udDim3.Enabled");
		this.udDim3.Font = (Font)resources.GetObject("udDim3.Font");
		this.udDim3.ImeMode = (ImeMode)resources.GetObject("udDim3.ImeMode");
		this.udDim3.Location = (Point)resources.GetObject("udDim3.Location");
		this.udDim3.Name = "udDim3";
		this.udDim3.RightToLeft = (RightToLeft)resources.GetObject("udDim3.RightToLeft");
		this.udDim3.Size = (Size)resources.GetObject("udDim3.Size");
		this.udDim3.TabIndex = (int)resources.GetObject("udDim3.TabIndex");
		this.udDim3.TextAlign = (HorizontalAlignment)resources.GetObject("udDim3.TextAlign");
		this.udDim3.ThousandsSeparator = (bool)resources.GetObject("udDim3.ThousandsSeparator");
		this.udDim3.UpDownAlign = (LeftRightAlignment)resources.GetObject("udDim3.UpDownAlign");
		this.udDim3.Visible = (bool)resources.GetObject("udDim3.Visible");
		this.udDim3.Validating += new CancelEventHandler(udDim3_Validating);
		this.lbDim3.AccessibleDescription = resources.GetString("lbDim3.AccessibleDescription");
		this.lbDim3.AccessibleName = resources.GetString("lbDim3.AccessibleName");
		this.lbDim3.Anchor = (AnchorStyles)resources.GetObject("lbDim3.Anchor");
		this.lbDim3.AutoSize = (bool)resources.GetObject("lbDim3.AutoSize");
		this.lbDim3.Dock = (DockStyle)resources.GetObject("lbDim3.Dock");
		this.lbDim3.Enabled = (bool)resources.GetObject("lbDim3.Enabled");
		this.lbDim3.Font = (Font)resources.GetObject("lbDim3.Font");
		this.lbDim3.Image = (Image)resources.GetObject("lbDim3.Image");
		this.lbDim3.ImageAlign = (ContentAlignment)resources.GetObject("lbDim3.ImageAlign");
		this.lbDim3.ImageIndex = (int)resources.GetObject("lbDim3.ImageIndex");
		this.lbDim3.ImeMode = (ImeMode)resources.GetObject("lbDim3.ImeMode");
		this.lbDim3.Location = (Point)resources.GetObject("lbDim3.Location");
		this.lbDim3.Name = "lbDim3";
		this.lbDim3.RightToLeft = (RightToLeft)resources.GetObject("lbDim3.RightToLeft");
		this.lbDim3.Size = (Size)resources.GetObject("lbDim3.Size");
		this.lbDim3.TabIndex = (int)resources.GetObject("lbDim3.TabIndex");
		this.lbDim3.Text = resources.GetString("lbDim3.Text");
		this.lbDim3.TextAlign = (ContentAlignment)resources.GetObject("lbDim3.TextAlign");
		this.lbDim3.Visible = (bool)resources.GetObject("lbDim3.Visible");
		this.imageList1.ImageSize = (Size)resources.GetObject("imageList1.ImageSize");
		this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
		this.imageList1.TransparentColor = Color.Transparent;
		this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
		this.AccessibleName = resources.GetString("$this.AccessibleName");
		this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
		this.AutoScrollMargin = (Size)resources.GetObject("$this.AutoScrollMargin");
		this.AutoScrollMinSize = (Size)resources.GetObject("$this.AutoScrollMinSize");
		this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
		this.Controls.Add(this.udDim3);
		this.Controls.Add(this.lbDim3);
		this.Controls.Add(this.udDim2);
		this.Controls.Add(this.lbDim2);
		this.Controls.Add(this.udDim1);
		this.Controls.Add(this.lbDim1);
		this.Controls.Add(this.lbBit);
		this.Controls.Add(this.cbSymbolNamesBit);
		this.Controls.Add(this.tbSymbolName);
		this.Controls.Add(this.EditAddress);
		this.Controls.Add(this.BtnSep);
		this.Controls.Add(this.BtnEnt);
		this.Controls.Add(this.Btn0);
		this.Controls.Add(this.Btn3);
		this.Controls.Add(this.Btn2);
		this.Controls.Add(this.Btn1);
		this.Controls.Add(this.Btn6);
		this.Controls.Add(this.Btn5);
		this.Controls.Add(this.Btn4);
		this.Controls.Add(this.Btn9);
		this.Controls.Add(this.Btn8);
		this.Controls.Add(this.Btn7);
		this.Controls.Add(this.BtnClr);
		this.Controls.Add(this.BtnF);
		this.Controls.Add(this.BtnE);
		this.Controls.Add(this.BtnD);
		this.Controls.Add(this.BtnC);
		this.Controls.Add(this.BtnB);
		this.Controls.Add(this.BtnA);
		this.Controls.Add(this.BtnBack);
		this.Controls.Add(this.ComboDeviceType);
		this.Controls.Add(this.tvSymbolNameList);
		this.Enabled = (bool)resources.GetObject("$this.Enabled");
		this.Font = (Font)resources.GetObject("$this.Font");
		this.ImeMode = (ImeMode)resources.GetObject("$this.ImeMode");
		this.Location = (Point)resources.GetObject("$this.Location");
		this.Name = "DeviceControl";
		this.RightToLeft = (RightToLeft)resources.GetObject("$this.RightToLeft");
		this.Size = (Size)resources.GetObject("$this.Size");
		this.Load += new EventHandler(DeviceControl_Load);
		((ISupportInitialize)this.udDim1).EndInit();
		((ISupportInitialize)this.udDim2).EndInit();
		((ISupportInitialize)this.udDim3).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Puts the caret at the end of the address. Setting tbSymbolName raises
	/// tbSymbolName_TextChanged, which selects the matching tree node when the model is 1 or above
	/// and the address is not empty.
	/// </summary>
	private void DeviceControl_Load(object sender, EventArgs e)
	{
		this.EditAddress.Select(this.EditAddress.Text.Length, 0);
		this.EditAddress.Focus();
		this.tbSymbolName.Text = (string)base.m_api["dev,address"];
	}

	private void BtnEnt_Click(object sender, EventArgs e)
	{
		// A model below 1 is checked against the keypad controls; an unreadable model also reads
		// as 0 here. Any other model is checked against the symbol text box.
		if (Model < 1)
		{
			// No area prefix has been chosen, so the user gets a beep and the focus goes back
			// without anything being saved.
			if (this.ComboDeviceType.SelectedIndex == -1)
			{
				this.ComboDeviceType.SelectAll();
				this.ComboDeviceType.Focus();
				MessageBeep(0u);
				return;
			}
			// The || short-circuits, so UpdateData runs only when some address text exists.
			if (this.EditAddress.Text.Length <= 0 || UpdateData(bSave: true) != 0)
			{
				this.EditAddress.SelectAll();
				this.EditAddress.Focus();
				MessageBeep(0u);
				return;
			}
		}
		else if (this.tbSymbolName.Text.Length <= 0 || UpdateData(bSave: true) != 0)
		{
			this.tbSymbolName.SelectAll();
			this.tbSymbolName.Focus();
			MessageBeep(0u);
			return;
		}
		// Reached only after a save that returned 0.
		PerformClosed(this, new EventArgs());
	}

	private void Btn0_Click(object sender, EventArgs e)
	{
		AddAddressString("0");
	}

	private void Btn1_Click(object sender, EventArgs e)
	{
		AddAddressString("1");
	}

	private void Btn2_Click(object sender, EventArgs e)
	{
		AddAddressString("2");
	}

	private void Btn3_Click(object sender, EventArgs e)
	{
		AddAddressString("3");
	}

	private void Btn4_Click(object sender, EventArgs e)
	{
		AddAddressString("4");
	}

	private void Btn5_Click(object sender, EventArgs e)
	{
		AddAddressString("5");
	}

	private void Btn6_Click(object sender, EventArgs e)
	{
		AddAddressString("6");
	}

	private void Btn7_Click(object sender, EventArgs e)
	{
		AddAddressString("7");
	}

	private void Btn8_Click(object sender, EventArgs e)
	{
		AddAddressString("8");
	}

	private void Btn9_Click(object sender, EventArgs e)
	{
		AddAddressString("9");
	}

	/// <summary>
	/// Inserts the button's own caption, which comes from resources, so the separator is whatever
	/// character that resource holds.
	/// </summary>
	private void BtnSep_Click(object sender, EventArgs e)
	{
		AddAddressString(this.BtnSep.Text);
	}

	private void BtnA_Click(object sender, EventArgs e)
	{
		AddAddressString("A");
	}

	private void BtnB_Click(object sender, EventArgs e)
	{
		AddAddressString("B");
	}

	private void BtnC_Click(object sender, EventArgs e)
	{
		AddAddressString("C");
	}

	private void BtnD_Click(object sender, EventArgs e)
	{
		AddAddressString("D");
	}

	private void BtnE_Click(object sender, EventArgs e)
	{
		AddAddressString("E");
	}

	private void BtnF_Click(object sender, EventArgs e)
	{
		AddAddressString("F");
	}

	/// <summary>
	/// Acts as backspace. A selection is deleted. With no selection, the character left of the
	/// caret is deleted. For example, "123" with the caret at 3 becomes "12" with the caret at 2.
	/// At position 0 with no selection, only the focus is restored.
	/// </summary>
	private void BtnBack_Click(object sender, EventArgs e)
	{
		// The address box is looked up by name through ControlGet rather than through the
		// EditAddress field.
		TextBox dialogControl = (TextBox)ControlGet("EditAddress");
		int selStart = dialogControl.SelectionStart;
		int selLength = dialogControl.SelectionLength;
		string text = dialogControl.Text;
		if (selLength == 0 && selStart == 0)
		{
			dialogControl.Select(0, 0);
			dialogControl.Focus();
			return;
		}
		if (selLength <= 0)
		{
			selLength = 1;
			selStart--;
		}
		text = text.Remove(selStart, selLength);
		dialogControl.Text = text;
		dialogControl.Select(selStart, 0);
		dialogControl.Focus();
	}

	private void BtnClr_Click(object sender, EventArgs e)
	{
		this.EditAddress.Text = string.Empty;
		this.EditAddress.Focus();
	}

	/// <summary>
	/// Replaces the selection, or inserts at the caret, and leaves the caret after the new text.
	/// For example, "123" with the caret at 2 plus "4" gives "1243" with the caret at 3.
	/// </summary>
	private void AddAddressString(string strAdd)
	{
		TextBox dialogControl = (TextBox)ControlGet("EditAddress");
		int selStart = dialogControl.SelectionStart;
		int selLength = dialogControl.SelectionLength;
		string text = dialogControl.Text;
		if (selLength > 0)
		{
			text = text.Remove(selStart, selLength);
		}
		text = text.Insert(selStart, strAdd);
		dialogControl.Text = text;
		dialogControl.Select(selStart + strAdd.Length, 0);
		dialogControl.Focus();
	}

	public override string Group
	{
		get
		{
			return base.Group;
		}
		set
		{
			// Group is stored first because ControlInitialize, ControlInitializeSymbolNames and
			// the type checks they trigger all read Group.
			base.Group = value;
			string strAddress = (string)base.m_api["dev,address"];
			// Only this model gets the keypad layout. Every other model gets the symbol tree. Each
			// Show call resizes the control only when it shows, so the layout being shown sets the
			// final size.
			if (eModel == BEC_ADS_PLC_MODEL.MODEL_BEC_ADS_BUSTERMINAL)
			{
				ShowStandardDialogControls(Show: true);
				ShowSymbolNameDialogControls(Show: false);
				ControlInitialize(strAddress);
			}
			else
			{
				ShowStandardDialogControls(Show: false);
				ShowSymbolNameDialogControls(Show: true);
				ControlInitializeSymbolNames(strAddress);
			}
		}
	}

	/// <summary>
	/// A missing or non-numeric "dev,model" value reads as 0 rather than throwing.
	/// </summary>
	private ushort Model
	{
		get
		{
			try
			{
				return Convert.ToUInt16(base.m_api["dev,model"]);
			}
			catch
			{
				return 0;
			}
		}
	}

	private BEC_ADS_PLC_MODEL eModel => (BEC_ADS_PLC_MODEL)Model;

	/// <summary>
	/// Hides A to F for every group, then fills the prefix combo and m_Tbl for the current group.
	/// An unknown group returns with m_Tbl empty, so DoDataExchange then fails. The combo position
	/// of a prefix is not its m_Tbl key: for example, %IW is item 0 but area 1.
	/// </summary>
	public virtual void ControlInitialize(string strAddress)
	{
		ShowHexButtons(Show: false);
		if (!(Group == "guidsystemdevice"))
		{
			if (!(Group == "guibitdevice"))
			{
				if (!(Group == "guiworddevice"))
				{
					return;
				}
				this.ComboDeviceType.Items.Add("%IW");
				this.ComboDeviceType.Items.Add("%QW");
				this.ComboDeviceType.Items.Add("%MW");
				this.ComboDeviceType.Items.Add("%DW");
				this.m_Tbl[1] = "%IW";
				this.m_Tbl[2] = "%QW";
				this.m_Tbl[3] = "%MW";
				this.m_Tbl[0] = "%DW";
			}
			else
			{
				this.ComboDeviceType.Items.Add("%IX");
				this.ComboDeviceType.Items.Add("%QX");
				this.ComboDeviceType.Items.Add("%MX");
				this.ComboDeviceType.Items.Add("%DX");
				this.m_Tbl[1] = "%IX";
				this.m_Tbl[2] = "%QX";
				this.m_Tbl[3] = "%MX";
				this.m_Tbl[0] = "%DX";
				// This runs after ShowStandardDialogControls has hidden BtnSep, so only the bit
				// group ends up with a visible separator key.
				this.BtnSep.Visible = true;
			}
		}
		else
		{
			// The system group offers only area 3.
			this.ComboDeviceType.Items.Add("%MW");
			this.m_Tbl[3] = "%MW";
			this.BtnSep.Visible = false;
		}
	}

	private void ShowSymbolNameDialogControls(bool Show)
	{
		if (Show)
		{
			// The size and Enter button position are fixed in code and override the resource
			// layout.
			this.Size = new Size(312, 400);
			this.BtnEnt.Location = new Point(8, 368);
			this.BtnEnt.Size = new Size(296, 24);
		}
		this.tvSymbolNameList.Visible = Show;
		this.tbSymbolName.Visible = Show;
		this.cbSymbolNamesBit.Visible = Show;
		this.lbBit.Visible = Show;
		this.lbDim1.Visible = Show;
		this.lbDim2.Visible = Show;
		this.lbDim3.Visible = Show;
	}

	private void ShowStandardDialogControls(bool Show)
	{
		if (Show)
		{
			this.Size = new Size(216, 144);
			this.BtnEnt.Location = new Point(152, 120);
			this.BtnEnt.Size = new Size(48, 24);
		}
		// BtnSep is always hidden here. ControlInitialize shows it again for bit devices
		// afterwards.
		this.ComboDeviceType.Visible = Show;
		this.Btn0.Visible = Show;
		this.Btn1.Visible = Show;
		this.Btn2.Visible = Show;
		this.Btn3.Visible = Show;
		this.Btn4.Visible = Show;
		this.Btn5.Visible = Show;
		this.Btn6.Visible = Show;
		this.Btn7.Visible = Show;
		this.Btn8.Visible = Show;
		this.Btn9.Visible = Show;
		this.BtnBack.Visible = Show;
		this.BtnA.Visible = Show;
		this.BtnB.Visible = Show;
		this.BtnC.Visible = Show;
		this.BtnD.Visible = Show;
		this.BtnE.Visible = Show;
		this.BtnF.Visible = Show;
		this.BtnClr.Visible = Show;
		this.EditAddress.Visible = Show;
		this.BtnSep.Visible = false;
	}

	public override uint DoDataExchange(bool bSave)
	{
		// Any model above 0 uses the symbol-name exchange. Only model 0 falls through to the
		// prefix and number path below.
		if (0 < (int)eModel)
		{
			return DoDataExchangeSymbolName(bSave);
		}
		if (this.m_Tbl.Count == 0)
		{
			return uint.MaxValue;
		}
		if (bSave)
		{
			bool isBit = false;
			if (Group == "guibitdevice")
			{
				isBit = true;
			}
			// For example, prefix "%MW" and text "100" give "%MW100". The string is stored only if
			// it both parses and formats back; the formatted form is what gets stored.
			string deviceString = this.ComboDeviceType.Text + this.EditAddress.Text;
			byte[] deviceItem = null;
			if (base.m_api.StringToDeviceItem(Model, deviceString, ref deviceItem, isBit) == 0 && base.m_api.DeviceItemToString(Model, deviceItem, ref deviceString, isBit) == 0)
			{
				base.m_api["dev,address"] = deviceString;
				return 0u;
			}
			return uint.MaxValue;
		}
		string devString = (string)base.m_api["dev,address"];
		bool isBitDevice = false;
		if (Group == "guibitdevice")
		{
			isBitDevice = true;
		}
		byte[] devItem = null;
		if (base.m_api.StringToDeviceItem(Model, devString, ref devItem, isBitDevice) == 0)
		{
			base.m_api.DeviceItemToString(Model, devItem, ref devString, isBitDevice);
			// The area number is little-endian in bytes 2 and 3. For example, bytes 0x03 and 0x00
			// give 3, which selects the m_Tbl entry for area 3.
			ushort areaNumber = devItem[2];
			areaNumber |= (ushort)(devItem[3] << 8);
			string prefix = (string)this.m_Tbl[(int)areaNumber];
			if (prefix != null && prefix != string.Empty)
			{
				this.ComboDeviceType.Text = prefix;
				// Takes everything after the prefix's length, so "%MW100" leaves "100" in the
				// address box.
				this.EditAddress.Text = devString.Substring(prefix.Length);
				return 0u;
			}
		}
		// The stored address did not parse, or its area is not in m_Tbl for this group. A default
		// address of kind 0 (system), 1 (bit) or 2 (any other group) is stored instead.
		byte defaultKind;
		if (Group == "guidsystemdevice")
		{
			defaultKind = 0;
		}
		else if (Group == "guibitdevice")
		{
			defaultKind = 1;
		}
		else
		{
			defaultKind = 2;
		}
		base.m_api.GetDefaultAddress(Model, defaultKind, ref devItem);
		base.m_api.DeviceItemToString(Model, devItem, ref devString, isBitDevice);
		base.m_api["dev,address"] = devString;
		// The load runs again on the default. It returns once an address parses into an area
		// present in m_Tbl.
		return DoDataExchange(bSave);
	}

	private void ShowHexButtons(bool Show)
	{
		this.BtnA.Visible = Show;
		this.BtnB.Visible = Show;
		this.BtnC.Visible = Show;
		this.BtnD.Visible = Show;
		this.BtnE.Visible = Show;
		this.BtnF.Visible = Show;
	}

	private uint DoDataExchangeSymbolName(bool bSave)
	{
		// m_DriverStorage is created only by ControlInitializeSymbolNames, so until that has run
		// every exchange fails.
		if (this.m_DriverStorage == null)
		{
			return uint.MaxValue;
		}
		if (bSave)
		{
			bool isBit = false;
			if (Group == "guibitdevice")
			{
				isBit = true;
			}
			// The path is taken from the tree selection, not from tbSymbolName. Typed text only
			// counts once tbSymbolName_TextChanged has matched it to a node; a greyed node is a
			// type this group refuses.
			if (this.tvSymbolNameList.SelectedNode != null && this.tvSymbolNameList.SelectedNode.ForeColor == clrDisabledItem)
			{
				return uint.MaxValue;
			}
			// For example, path "MAIN.arr" with spinners 2 and 5 gives "MAIN.arr[2,5]". For a bit
			// device with bit 3 chosen, it becomes "MAIN.arr[2,5].3". With no selected node, the
			// path starts out empty.
			string deviceString = getFullPath(this.tvSymbolNameList.SelectedNode);
			if (this.udDim1.Enabled)
			{
				deviceString = deviceString + "[" + this.udDim1.Text;
				if (this.udDim2.Enabled)
				{
					deviceString += ",";
					deviceString += this.udDim2.Text;
				}
				if (this.udDim3.Enabled)
				{
					deviceString += ",";
					deviceString += this.udDim3.Text;
				}
				deviceString += "]";
			}
			if (isBit && this.cbSymbolNamesBit.Enabled)
			{
				deviceString = deviceString + '.' + this.cbSymbolNamesBit.Text;
			}
			// 255 matches the limit set by SetDeviceStringSize in ControlInitializeSymbolNames.
			if (deviceString.Length > 255)
			{
				MessageBox.Show(this.m_RM.GetString("MSG_SYM_ADDR_LENGTH"), this.m_RM.GetString("TITLE_SYM_ADDR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return uint.MaxValue;
			}
			byte[] deviceItem = null;
			if (base.m_api.StringToDeviceItem(Model, deviceString, ref deviceItem, isBit) == 0 && base.m_api.DeviceItemToString(Model, deviceItem, ref deviceString, isBit) == 0)
			{
				base.m_api["dev,address"] = deviceString;
				return 0u;
			}
			return uint.MaxValue;
		}
		// Loading only checks that the stored address parses. The controls are filled later, when
		// the Load handler copies the address into tbSymbolName.
		string devString = (string)base.m_api["dev,address"];
		bool isBitDevice = Group == "guibitdevice";
		byte[] devItem = null;
		if (base.m_api.StringToDeviceItem(Model, devString, ref devItem, isBitDevice) == 0)
		{
			return 0u;
		}
		return uint.MaxValue;
	}

	public void ControlInitializeSymbolNames(string strAddress)
	{
		// Sets the 255-character limit that the symbol save checks against.
		base.m_api.SetDeviceStringSize(255);
		EXTFile extFile = new EXTFile();
		extFile.LoadEXTFile(base.m_api, 32);
		this.m_DriverStorage = new DriverStorage();
		// If the load fails or finds no symbols, the tree stays empty. m_DriverStorage is still
		// set, so a later save reaches the tree checks and fails there instead.
		if (!this.m_DriverStorage.Load(extFile, Model))
		{
			return;
		}
		if (this.m_DriverStorage.SymbolCount == 0L)
		{
			return;
		}
		DrawTree();
		string group;
		if ((group = Group) != null && (group == "guidsystemdevice" || group == "guiworddevice"))
		{
			// System and word devices never take a bit suffix.
			this.cbSymbolNamesBit.Enabled = false;
		}
	}

	/// <summary>
	/// Adds one root node per symbol variable. Deeper levels are built only when a node is
	/// expanded.
	/// </summary>
	private void DrawTree()
	{
		this.tvSymbolNameList.ImageList = this.imageList1;
		this.tvSymbolNameList.Nodes.Clear();
		for (int i = 0; i < this.m_DriverStorage.SymbolCount; i++)
		{
			CSymbolVariable symbolVariable = this.m_DriverStorage.GetSymbolVariable(i);
			UpdateTree(symbolVariable, null);
		}
	}

	private void UpdateTree(CSubItem cSubItem, TreeNode trParentNode)
	{
		CDataType dataType = this.m_DriverStorage.GetDataType((int)cSubItem.DataType);
		string name = dataType.Name;
		// The node text shows the name and type, but the Tag keeps the bare name, which
		// getFullPath and the text search use.
		TreeNode treeNode = new TreeNode(cSubItem.Name + " (" + name + ")");
		CTreeNodeInfo cTreeNodeInfo = new CTreeNodeInfo();
		cTreeNodeInfo.strSymbolName = cSubItem.Name;
		cTreeNodeInfo.DataTypeIndex = (int)cSubItem.DataType;
		treeNode.Tag = cTreeNodeInfo;
		switch (BEC_ADSDef.GetElementType(dataType.ElementType))
		{
		case ELEMENT_TYPE.DATA_TYPE_PREDEFINED:
			treeNode.ImageIndex = (int)eIconIndex.eICON_Var;
			break;
		case ELEMENT_TYPE.DATA_TYPE_ARRAY:
		{
			treeNode.ImageIndex = (int)eIconIndex.eICON_Array;
			CDataType baseDataType = this.m_DriverStorage.GetDataType((int)dataType.ArrayInfo.BaseType);
			if (BEC_ADSDef.GetElementType(baseDataType.ElementType) != ELEMENT_TYPE.DATA_TYPE_PREDEFINED)
			{
				treeNode.ForeColor = clrDisabledItem;
				// Only arrays whose base type is not basic get a placeholder child, so they can
				// expand into element nodes. Arrays of basic types stay leaves and are indexed
				// through the spinners.
				treeNode.Nodes.Add("Dummy").Tag = null;
			}
			break;
		}
		case ELEMENT_TYPE.DATA_TYPE_UDEF:
			treeNode.ImageIndex = (int)eIconIndex.eICON_Struct;
			// The placeholder gives the struct an expand box. tvSymbolNameList_BeforeExpand finds
			// it by its null Tag and replaces it with member nodes.
			treeNode.Nodes.Add("Dummy").Tag = null;
			break;
		}
		// A greyed parent makes all of its children greyed, except an element of an array of
		// structs, whose members are picked. The grey colour is the marker by which AfterSelect
		// and the save refuse a selection.
		if (trParentNode != null && trParentNode.ForeColor == clrDisabledItem && !((CTreeNodeInfo)trParentNode.Tag).bIsArrayOfUdef)
		{
			treeNode.ForeColor = clrDisabledItem;
		}
		// Using the same icon when selected keeps the node's image from changing on selection.
		treeNode.SelectedImageIndex = treeNode.ImageIndex;
		try
		{
			// A type that the group refuses, or any exception thrown during the check, greys the
			// node.
			if (!CheckTypeAllowedInGPPROEX(dataType))
			{
				treeNode.ForeColor = clrDisabledItem;
			}
		}
		catch (Exception)
		{
			treeNode.ForeColor = clrDisabledItem;
		}
		if (trParentNode == null)
		{
			this.tvSymbolNameList.Nodes.Add(treeNode);
		}
		else
		{
			trParentNode.Nodes.Add(treeNode);
		}
	}

	/// <summary>
	/// Structs always pass, because their members are checked one by one as the tree expands. An
	/// array passes only if its base type is basic, and is then judged by that base type. The
	/// lookup column is 0 for bit, 1 for word and 2 for system devices. Any other group is refused.
	/// </summary>
	private bool CheckTypeAllowedInGPPROEX(CDataType cDataType)
	{
		ushort elementType = cDataType.ElementType;
		switch (BEC_ADSDef.GetElementType(cDataType.ElementType))
		{
		case ELEMENT_TYPE.DATA_TYPE_ARRAY:
		{
			CDataType baseDataType = this.m_DriverStorage.GetDataType((int)cDataType.ArrayInfo.BaseType);
			if (ELEMENT_TYPE.DATA_TYPE_PREDEFINED != BEC_ADSDef.GetElementType(baseDataType.ElementType))
			{
				return false;
			}
			elementType = baseDataType.ElementType;
			break;
		}
		case ELEMENT_TYPE.DATA_TYPE_UDEF:
			return true;
		}
		string group;
		if ((group = Group) != null)
		{
			switch (group)
			{
			case "guibitdevice":
				return BEC_ADSDef.SUPPORTED_TYPES_IN_PROEX[elementType, 0];
			case "guiworddevice":
				return BEC_ADSDef.SUPPORTED_TYPES_IN_PROEX[elementType, 1];
			case "guidsystemdevice":
				return BEC_ADSDef.SUPPORTED_TYPES_IN_PROEX[elementType, 2];
			}
		}
		return false;
	}

	/// <summary>
	/// Walks from the node up to the root. For example, member "x" under element "[2]" under root
	/// "MAIN.arr" gives "[2].x" then "MAIN.arr[2].x". The element flag suppresses the dot before
	/// "[2]". A null node gives an empty string.
	/// </summary>
	public string getFullPath(TreeNode Node)
	{
		string fullPath = string.Empty;
		if (Node != null)
		{
			bool isFirst = true;
			bool needsDot = true;
			for (TreeNode treeNode = Node; treeNode != null; treeNode = treeNode.Parent)
			{
				CTreeNodeInfo cTreeNodeInfo = (CTreeNodeInfo)treeNode.Tag;
				if (isFirst)
				{
					fullPath = cTreeNodeInfo.strSymbolName;
					isFirst = false;
					continue;
				}
				fullPath = !needsDot ? cTreeNodeInfo.strSymbolName + fullPath : cTreeNodeInfo.strSymbolName + "." + fullPath;
				// needsDot is set from the current node and then applies to the next, higher node.
				// Since nodes are visited leaf first, this controls the separator between a parent
				// and an element node.
				needsDot = !cTreeNodeInfo.bIsArrayOfUdef;
			}
		}
		return fullPath;
	}

	private void tvSymbolNameList_DoubleClick(object sender, EventArgs e)
	{
		TreeNode selectedNode = this.tvSymbolNameList.SelectedNode;
		if (selectedNode == null)
		{
			return;
		}
		// Writing the path raises tbSymbolName_TextChanged, which resolves the path back to a node
		// and sets the spinners and bit list before the save reads them.
		this.tbSymbolName.Text = getFullPath(selectedNode);
		if (this.tbSymbolName.Text.Length <= 0 || UpdateData(bSave: true) != 0)
		{
			this.tbSymbolName.SelectAll();
			this.tbSymbolName.Focus();
			MessageBeep(0u);
		}
		else
		{
			PerformClosed(this, new EventArgs());
		}
	}

	private void tvSymbolNameList_AfterSelect(object sender, TreeViewEventArgs e)
	{
		// The selection was made by tbSymbolName_TextChanged, so the typed text is left alone.
		if (!this.m_bUpdateText)
		{
			return;
		}
		this.m_bUpdateSelection = false;
		TreeNode selectedNode = this.tvSymbolNameList.SelectedNode;
		if (selectedNode == null)
		{
			this.m_bUpdateSelection = true;
		}
		else if (selectedNode.ForeColor == clrDisabledItem)
		{
			// A greyed node leaves the text and spinners unchanged and only turns off the bit
			// list.
			this.m_bUpdateSelection = true;
			this.cbSymbolNamesBit.Enabled = false;
		}
		else
		{
			CTreeNodeInfo selectedInfo = (CTreeNodeInfo)selectedNode.Tag;
			CDataType dataType = this.m_DriverStorage.GetDataType(selectedInfo.DataTypeIndex);
			// For an array, the UpdateArrayControls call that follows sets the bit list again from
			// the base type, replacing the result of this call.
			UpdateBitCombo(dataType, 0);
			UpdateArrayControls(dataType, null, 0);
			this.tbSymbolName.Text = getFullPath(selectedNode);
			this.m_bUpdateSelection = true;
		}
	}

	private void tvSymbolNameList_BeforeExpand(object sender, TreeViewCancelEventArgs e)
	{
		// Only a node whose first child is the placeholder gets built. Children already built are
		// kept, so collapsing and expanding again changes nothing.
		if (e.Node.Nodes[0].Tag != null)
		{
			return;
		}
		e.Node.Nodes.Clear();
		CTreeNodeInfo cTreeNodeInfo = (CTreeNodeInfo)e.Node.Tag;
		CDataType dataType = this.m_DriverStorage.GetDataType(cTreeNodeInfo.DataTypeIndex);
		switch (BEC_ADSDef.GetElementType(dataType.ElementType))
		{
		// Adds one greyed, struct-like node per index combination, each with its own placeholder
		// child, so that its members can be opened and chosen. Indices run with the last one
		// fastest. For example, bounds 0..1 and 1..2 give [0,1], [0,2], [1,1], [1,2].
		case ELEMENT_TYPE.DATA_TYPE_ARRAY:
			if (dataType.ArrayInfo.Dimension == 1)
			{
				for (int i = dataType.ArrayInfo.Dim0Info.LowerBound; i <= dataType.ArrayInfo.Dim0Info.UpperBound; i++)
				{
					TreeNode elementNode = new TreeNode("[" + i + "]");
					CTreeNodeInfo elementInfo = new CTreeNodeInfo();
					elementInfo.strSymbolName = elementNode.Text;
					elementInfo.DataTypeIndex = (int)dataType.ArrayInfo.BaseType;
					elementInfo.bIsArrayOfUdef = true;
					elementNode.Tag = elementInfo;
					elementNode.ImageIndex = (int)eIconIndex.eICON_Struct;
					elementNode.SelectedImageIndex = elementNode.ImageIndex;
					elementNode.Nodes.Add("Dummy").Tag = null;
					elementNode.ForeColor = clrDisabledItem;
					e.Node.Nodes.Add(elementNode);
				}
			}
			else if (dataType.ArrayInfo.Dimension == 2)
			{
				for (int i = dataType.ArrayInfo.Dim0Info.LowerBound; i <= dataType.ArrayInfo.Dim0Info.UpperBound; i++)
				{
					for (int j = dataType.ArrayInfo.Dim1Info.LowerBound; j <= dataType.ArrayInfo.Dim1Info.UpperBound; j++)
					{
						TreeNode elementNode = new TreeNode("[" + i + "," + j + "]");
						CTreeNodeInfo elementInfo = new CTreeNodeInfo();
						elementInfo.strSymbolName = elementNode.Text;
						elementInfo.DataTypeIndex = (int)dataType.ArrayInfo.BaseType;
						elementInfo.bIsArrayOfUdef = true;
						elementNode.Tag = elementInfo;
						elementNode.ImageIndex = (int)eIconIndex.eICON_Struct;
						elementNode.SelectedImageIndex = elementNode.ImageIndex;
						elementNode.Nodes.Add("Dummy").Tag = null;
						elementNode.ForeColor = clrDisabledItem;
						e.Node.Nodes.Add(elementNode);
					}
				}
			}
			else
			{
				if (dataType.ArrayInfo.Dimension != 3)
				{
					// Any other dimension count leaves the node with no children once the
					// placeholder has been cleared.
					break;
				}
				for (int i = dataType.ArrayInfo.Dim0Info.LowerBound; i <= dataType.ArrayInfo.Dim0Info.UpperBound; i++)
				{
					for (int j = dataType.ArrayInfo.Dim1Info.LowerBound; j <= dataType.ArrayInfo.Dim1Info.UpperBound; j++)
					{
						for (int k = dataType.ArrayInfo.Dim2Info.LowerBound; k <= dataType.ArrayInfo.Dim2Info.UpperBound; k++)
						{
							TreeNode elementNode = new TreeNode("[" + i + "," + j + "," + k + "]");
							CTreeNodeInfo elementInfo = new CTreeNodeInfo();
							elementInfo.strSymbolName = elementNode.Text;
							elementInfo.DataTypeIndex = (int)dataType.ArrayInfo.BaseType;
							elementInfo.bIsArrayOfUdef = true;
							elementNode.Tag = elementInfo;
							elementNode.ImageIndex = (int)eIconIndex.eICON_Struct;
							elementNode.SelectedImageIndex = elementNode.ImageIndex;
							elementNode.Nodes.Add("Dummy").Tag = null;
							elementNode.ForeColor = clrDisabledItem;
							e.Node.Nodes.Add(elementNode);
						}
					}
				}
			}
			break;
		case ELEMENT_TYPE.DATA_TYPE_UDEF:
			// Each member goes through UpdateTree, so it is typed, greyed and given placeholders
			// the same way as a root node.
			foreach (CSubItem subItem in dataType.SubItems)
			{
				UpdateTree(subItem, e.Node);
			}
			break;
		}
	}

	private void tbSymbolName_TextChanged(object sender, EventArgs e)
	{
		if (Model < 1)
		{
			return;
		}
		if (!this.m_bUpdateSelection)
		{
			return;
		}
		if (this.tbSymbolName.Text.Length == 0)
		{
			return;
		}
		// Selections made below must not write their path back into the text box.
		this.m_bUpdateText = false;
		this.tvSymbolNameList.SelectedNode = null;
		ArrayList tokens = TokenizePath(this.tbSymbolName.Text);
		TreeNodeCollection levelNodes = this.tvSymbolNameList.Nodes;
		// Matches one token per tree level, ignoring case. Expanding each match builds the next
		// level on demand. A token with no match leaves the level unchanged, so the next token is
		// searched at the same level. The deepest match stays selected, even when it is greyed.
		foreach (string token in tokens)
		{
			foreach (TreeNode treeNode in levelNodes)
			{
				CTreeNodeInfo cTreeNodeInfo = (CTreeNodeInfo)treeNode.Tag;
				if (string.Compare(cTreeNodeInfo.strSymbolName, token, ignoreCase: true) == 0)
				{
					treeNode.Expand();
					levelNodes = treeNode.Nodes;
					this.tvSymbolNameList.SelectedNode = treeNode;
					break;
				}
			}
		}
		this.m_bUpdateText = true;
		if (this.tvSymbolNameList.SelectedNode == null)
		{
			this.udDim1.Enabled = false;
			this.udDim2.Enabled = false;
			this.udDim3.Enabled = false;
			this.cbSymbolNamesBit.Enabled = false;
			return;
		}
		CTreeNodeInfo selectedInfo = (CTreeNodeInfo)this.tvSymbolNameList.SelectedNode.Tag;
		CDataType dataType = this.m_DriverStorage.GetDataType(selectedInfo.DataTypeIndex);
		int bitNum = 0;
		if ("guibitdevice" == Group && tokens.Count > 0)
		{
			try
			{
				// A last token that is not a number leaves bit 0.
				bitNum = int.Parse(tokens[tokens.Count - 1] as string);
			}
			catch
			{
			}
		}
		if (ELEMENT_TYPE.DATA_TYPE_ARRAY == BEC_ADSDef.GetElementType(dataType.ElementType))
		{
			int[] dimValues = new int[3];
			int dim = 0;
			dimValues[0] = dimValues[1] = dimValues[2] = 0;
			// The index is normally the last token. For a bit device it may also be the one
			// before, as in "arr[2].5". When there is no token before it, the exception ends the
			// handler without changing the spinners.
			if (tokens.Count > 0 && !parseArrayIndexStr(tokens[tokens.Count - 1] as string, ref dim, ref dimValues))
			{
				try
				{
					if ("guibitdevice" == Group && !parseArrayIndexStr(tokens[tokens.Count - 2] as string, ref dim, ref dimValues))
					{
						return;
					}
				}
				catch
				{
					return;
				}
			}
			// Zeros left from a failed parse still go in. Each value outside a dimension's bounds
			// becomes that dimension's lower bound.
			UpdateArrayControls(dataType, dimValues, bitNum);
		}
		else
		{
			// Leaves no index spinner of an earlier array enabled.
			UpdateArrayControls(dataType, null, bitNum);
			UpdateBitCombo(dataType, bitNum);
		}
	}

	/// <summary>
	/// Splits at '.' and '[', keeping each '[' with its index. The first token runs up to the
	/// second separator. For example, "MAIN.arr[2,3].5" gives "MAIN.arr", "[2,3]" and "5". "MAIN.x"
	/// stays one token.
	/// </summary>
	private ArrayList TokenizePath(string strPath)
	{
		ArrayList tokens = new ArrayList();
		char[] separators = new char[2] { '.', '[' };
		string token;
		int sepIndex = strPath.IndexOfAny(separators);
		if (sepIndex != -1)
		{
			sepIndex = strPath.IndexOfAny(separators, sepIndex + 1);
			if (sepIndex == -1)
			{
				tokens.Add(strPath);
				return tokens;
			}
			token = strPath.Substring(0, sepIndex);
			strPath = strPath.Remove(0, sepIndex);
			if (token.Length != 0)
			{
				tokens.Add(token);
			}
			sepIndex = strPath.IndexOfAny(separators, 1);
			if (sepIndex == -1 && strPath[0] == '.')
			{
				strPath = strPath.Remove(0, 1);
			}
		}
		while (sepIndex != -1)
		{
			token = strPath[0] != '.' ? strPath.Substring(0, sepIndex) : strPath.Substring(1, sepIndex - 1);
			strPath = strPath.Remove(0, sepIndex);
			sepIndex = strPath.IndexOfAny(separators, 1);
			if (sepIndex == -1 && strPath[0] == '.')
			{
				strPath = strPath.Remove(0, 1);
			}
			if (token.Length != 0)
			{
				tokens.Add(token);
			}
		}
		if (strPath.Length != 0)
		{
			tokens.Add(strPath);
		}
		return tokens;
	}

	/// <summary>
	/// Accepts only text in brackets and fills dimValues in order. For example, "[1,2,3]" gives 1,
	/// 2, 3 with dim 3. Empty or non-numeric parts, or more than three values, return false. Values
	/// parsed before a failure stay in dimValues.
	/// </summary>
	private bool parseArrayIndexStr(string indexStr, ref int dim, ref int[] dimValues)
	{
		if (indexStr[0] != '[' || indexStr[indexStr.Length - 1] != ']')
		{
			return false;
		}
		dim = 0;
		try
		{
			string indexList = indexStr.Substring(1, indexStr.Length - 2);
			char[] separators = new char[1] { ',' };
			int commaIndex = indexList.IndexOfAny(separators);
			while (commaIndex != -1)
			{
				string part = indexList[0] != ',' ? indexList.Substring(0, commaIndex) : indexList.Substring(1, commaIndex - 1);
				indexList = indexList.Remove(0, commaIndex);
				commaIndex = indexList.IndexOfAny(separators, 1);
				if (commaIndex == -1 && indexList[0] == ',')
				{
					indexList = indexList.Remove(0, 1);
				}
				dimValues[dim++] = int.Parse(part);
			}
			dimValues[dim++] = int.Parse(indexList);
		}
		catch
		{
			return false;
		}
		return true;
	}

	private void UpdateBitCombo(CDataType cDataType, int iBitNum)
	{
		// Bit picking is allowed only for bit devices on a supported basic type of at most 32
		// bits. Element types 1 (DT_BOOL) and 22 (DT_STRING) are excluded.
		if (Group != "guibitdevice" || BEC_ADSDef.GetElementType(cDataType.ElementType) != ELEMENT_TYPE.DATA_TYPE_PREDEFINED || cDataType.BitSize > 32 || cDataType.ElementType == (ushort)BEC_ADS_DATATYPES.DT_BOOL || cDataType.ElementType == (ushort)BEC_ADS_DATATYPES.DT_STRING || !CheckTypeAllowedInGPPROEX(cDataType))
		{
			this.cbSymbolNamesBit.Enabled = false;
			return;
		}
		this.cbSymbolNamesBit.Items.Clear();
		uint bitSize = cDataType.BitSize;
		for (uint bit = 0u; bit < bitSize; bit++)
		{
			this.cbSymbolNamesBit.Items.Add(Convert.ToString(bit, 10));
		}
		// For example, a 16-bit type asked for bit 20 shows bit 15.
		if (iBitNum >= bitSize)
		{
			iBitNum = (int)(bitSize - 1);
		}
		this.cbSymbolNamesBit.SelectedIndex = iBitNum;
		this.cbSymbolNamesBit.Enabled = true;
	}

	private void UpdateArrayControls(CDataType cDataType, int[] dimValues, int bitValue)
	{
		// Every spinner is switched off first, so a type that is not an array leaves none enabled.
		this.udDim1.Enabled = false;
		this.udDim2.Enabled = false;
		this.udDim3.Enabled = false;
		if (BEC_ADSDef.GetElementType(cDataType.ElementType) != ELEMENT_TYPE.DATA_TYPE_ARRAY)
		{
			return;
		}
		CDataType baseDataType = this.m_DriverStorage.GetDataType((int)cDataType.ArrayInfo.BaseType);
		// For an array, the bit list follows the element type.
		UpdateBitCombo(baseDataType, bitValue);
		for (int i = 0; i < cDataType.ArrayInfo.Dimension; i++)
		{
			switch (i)
			{
			case 0:
				this.udDim1.Enabled = true;
				this.udDim1.Minimum = cDataType.ArrayInfo.Dim0Info.LowerBound;
				this.udDim1.Maximum = cDataType.ArrayInfo.Dim0Info.UpperBound;
				// A value that is missing or out of range falls back to the lower bound. For
				// example, bounds 1..10 with a value of 0 give 1.
				if (dimValues != null && (decimal)dimValues[0] >= this.udDim1.Minimum && (decimal)dimValues[0] <= this.udDim1.Maximum)
				{
					this.udDim1.Value = dimValues[0];
				}
				else
				{
					this.udDim1.Value = this.udDim1.Minimum;
				}
				break;
			case 1:
				this.udDim2.Enabled = true;
				this.udDim2.Minimum = cDataType.ArrayInfo.Dim1Info.LowerBound;
				this.udDim2.Maximum = cDataType.ArrayInfo.Dim1Info.UpperBound;
				if (dimValues != null && (decimal)dimValues[1] >= this.udDim2.Minimum && (decimal)dimValues[1] <= this.udDim2.Maximum)
				{
					this.udDim2.Value = dimValues[1];
				}
				else
				{
					this.udDim2.Value = this.udDim2.Minimum;
				}
				break;
			case 2:
				this.udDim3.Enabled = true;
				this.udDim3.Minimum = cDataType.ArrayInfo.Dim2Info.LowerBound;
				this.udDim3.Maximum = cDataType.ArrayInfo.Dim2Info.UpperBound;
				if (dimValues != null && (decimal)dimValues[2] >= this.udDim3.Minimum && (decimal)dimValues[2] <= this.udDim3.Maximum)
				{
					this.udDim3.Value = dimValues[2];
				}
				else
				{
					this.udDim3.Value = this.udDim3.Minimum;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Pulls a typed value back within the bounds before the focus leaves. The same clamping is
	/// repeated for the other two spinners.
	/// </summary>
	private void udDim1_Validating(object sender, CancelEventArgs e)
	{
		if (this.udDim1.Value > this.udDim1.Maximum)
		{
			this.udDim1.Value = this.udDim1.Maximum;
		}
		else if (this.udDim1.Value < this.udDim1.Minimum)
		{
			this.udDim1.Value = this.udDim1.Minimum;
		}
	}

	private void udDim2_Validating(object sender, CancelEventArgs e)
	{
		if (this.udDim2.Value > this.udDim2.Maximum)
		{
			this.udDim2.Value = this.udDim2.Maximum;
		}
		else if (this.udDim2.Value < this.udDim2.Minimum)
		{
			this.udDim2.Value = this.udDim2.Minimum;
		}
	}

	private void udDim3_Validating(object sender, CancelEventArgs e)
	{
		if (this.udDim3.Value > this.udDim3.Maximum)
		{
			this.udDim3.Value = this.udDim3.Maximum;
		}
		else if (this.udDim3.Value < this.udDim3.Minimum)
		{
			this.udDim3.Value = this.udDim3.Minimum;
		}
	}
}
