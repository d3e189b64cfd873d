/*
 * A WinForms user control edits a six-part dotted number, four address fields and two extra
 * fields, as six numeric text boxes separated by read-only boxes. Each box's KeyPress, KeyDown and
 * TextChanged handlers pass its enum index to shared routines, which reach the boxes through the
 * private indexer. Focus moves between boxes only through Next, Prev and the backspace path, with
 * m_bMoving set around each move. Reading the public string properties zero-pads every field, and
 * writing them goes through parsing that swallows errors into debug output and leaves the boxes
 * unchanged on bad input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace BradeVel.Drivers.BEC_ADS {
	public class AMS_NETID_Control : System.Windows.Forms.UserControl {
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox txDummy;
		private System.Windows.Forms.TextBox textIpA;
		private System.Windows.Forms.TextBox textDot1;
		private System.Windows.Forms.TextBox textIpB;
		private System.Windows.Forms.TextBox textDot2;
		private System.Windows.Forms.TextBox textIpC;
		private System.Windows.Forms.TextBox textDot3;
		private System.Windows.Forms.TextBox textIpD;
		private System.Windows.Forms.TextBox textDot4;
		private System.Windows.Forms.TextBox textNetA;
		private System.Windows.Forms.TextBox textDot5;
		private System.Windows.Forms.TextBox textNetB;
		/// <summary>
		/// True only while code moves focus or resets a field, so that textIpA_Enter skips its
		/// SelectAll for those moves.
		/// </summary>
		private bool m_bMoving;

		public AMS_NETID_Control() {
			InitializeComponent();

			m_bMoving = false;

			// The dot boxes only display separators; together with TabStop false set in
			// InitializeComponent, they never take user input.
			textDot1.ReadOnly = true;
			textDot2.ReadOnly = true;
			textDot3.ReadOnly = true;
			textDot4.ReadOnly = true;
			textDot5.ReadOnly = true;
		}

		protected override void Dispose( bool disposing ) {
			if( disposing )
				if(components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AMS_NETID_Control));
            this.txDummy = new System.Windows.Forms.TextBox();
            this.textIpA = new System.Windows.Forms.TextBox();
            this.textDot1 = new System.Windows.Forms.TextBox();
            this.textIpB = new System.Windows.Forms.TextBox();
            this.textDot2 = new System.Windows.Forms.TextBox();
            this.textIpC = new System.Windows.Forms.TextBox();
            this.textDot3 = new System.Windows.Forms.TextBox();
            this.textIpD = new System.Windows.Forms.TextBox();
            this.textDot4 = new System.Windows.Forms.TextBox();
            this.textNetA = new System.Windows.Forms.TextBox();
            this.textDot5 = new System.Windows.Forms.TextBox();
            this.textNetB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txDummy
            // 
            this.txDummy.AccessibleDescription = resources.GetString("txDummy.AccessibleDescription");
            this.txDummy.AccessibleName = resources.GetString("txDummy.AccessibleName");
            this.txDummy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txDummy.Anchor")));
            this.txDummy.AutoSize = ((bool)(resources.GetObject("txDummy.AutoSize")));
            this.txDummy.BackColor = System.Drawing.Color.White;
            this.txDummy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txDummy.BackgroundImage")));
            this.txDummy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txDummy.Dock")));
            this.txDummy.Enabled = ((bool)(resources.GetObject("txDummy.Enabled")));
            this.txDummy.Font = ((System.Drawing.Font)(resources.GetObject("txDummy.Font")));
            this.txDummy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txDummy.ImeMode")));
            this.txDummy.Location = ((System.Drawing.Point)(resources.GetObject("txDummy.Location")));
            this.txDummy.MaxLength = ((int)(resources.GetObject("txDummy.MaxLength")));
            this.txDummy.Multiline = ((bool)(resources.GetObject("txDummy.Multiline")));
            this.txDummy.Name = "txDummy";
            this.txDummy.PasswordChar = ((char)(resources.GetObject("txDummy.PasswordChar")));
            this.txDummy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txDummy.RightToLeft")));
            this.txDummy.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txDummy.ScrollBars")));
            this.txDummy.Size = ((System.Drawing.Size)(resources.GetObject("txDummy.Size")));
            this.txDummy.TabIndex = ((int)(resources.GetObject("txDummy.TabIndex")));
            this.txDummy.TabStop = false;
            this.txDummy.Text = resources.GetString("txDummy.Text");
            this.txDummy.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txDummy.TextAlign")));
            this.txDummy.Visible = ((bool)(resources.GetObject("txDummy.Visible")));
            this.txDummy.WordWrap = ((bool)(resources.GetObject("txDummy.WordWrap")));
            // 
            // textIpA
            // 
            this.textIpA.AccessibleDescription = resources.GetString("textIpA.AccessibleDescription");
            this.textIpA.AccessibleName = resources.GetString("textIpA.AccessibleName");
            this.textIpA.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textIpA.Anchor")));
            this.textIpA.AutoSize = ((bool)(resources.GetObject("textIpA.AutoSize")));
            this.textIpA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textIpA.BackgroundImage")));
            this.textIpA.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textIpA.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textIpA.Dock")));
            this.textIpA.Enabled = ((bool)(resources.GetObject("textIpA.Enabled")));
            this.textIpA.Font = ((System.Drawing.Font)(resources.GetObject("textIpA.Font")));
            this.textIpA.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textIpA.ImeMode")));
            this.textIpA.Location = ((System.Drawing.Point)(resources.GetObject("textIpA.Location")));
            this.textIpA.MaxLength = ((int)(resources.GetObject("textIpA.MaxLength")));
            this.textIpA.Multiline = ((bool)(resources.GetObject("textIpA.Multiline")));
            this.textIpA.Name = "textIpA";
            this.textIpA.PasswordChar = ((char)(resources.GetObject("textIpA.PasswordChar")));
            this.textIpA.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textIpA.RightToLeft")));
            this.textIpA.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textIpA.ScrollBars")));
            this.textIpA.Size = ((System.Drawing.Size)(resources.GetObject("textIpA.Size")));
            this.textIpA.TabIndex = ((int)(resources.GetObject("textIpA.TabIndex")));
            this.textIpA.Text = resources.GetString("textIpA.Text");
            this.textIpA.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textIpA.TextAlign")));
            this.textIpA.Visible = ((bool)(resources.GetObject("textIpA.Visible")));
            this.textIpA.WordWrap = ((bool)(resources.GetObject("textIpA.WordWrap")));
            this.textIpA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textIpA_KeyDown);
            this.textIpA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textIpA_KeyPress);
            this.textIpA.TextChanged += new System.EventHandler(this.textIpA_TextChanged);
            this.textIpA.Enter += new System.EventHandler(this.textIpA_Enter);
            // 
            // textDot1
            // 
            this.textDot1.AccessibleDescription = resources.GetString("textDot1.AccessibleDescription");
            this.textDot1.AccessibleName = resources.GetString("textDot1.AccessibleName");
            this.textDot1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textDot1.Anchor")));
            this.textDot1.AutoSize = ((bool)(resources.GetObject("textDot1.AutoSize")));
            this.textDot1.BackColor = System.Drawing.Color.White;
            this.textDot1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textDot1.BackgroundImage")));
            this.textDot1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDot1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textDot1.Dock")));
            this.textDot1.Enabled = ((bool)(resources.GetObject("textDot1.Enabled")));
            this.textDot1.Font = ((System.Drawing.Font)(resources.GetObject("textDot1.Font")));
            this.textDot1.ForeColor = System.Drawing.Color.Black;
            this.textDot1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textDot1.ImeMode")));
            this.textDot1.Location = ((System.Drawing.Point)(resources.GetObject("textDot1.Location")));
            this.textDot1.MaxLength = ((int)(resources.GetObject("textDot1.MaxLength")));
            this.textDot1.Multiline = ((bool)(resources.GetObject("textDot1.Multiline")));
            this.textDot1.Name = "textDot1";
            this.textDot1.PasswordChar = ((char)(resources.GetObject("textDot1.PasswordChar")));
            this.textDot1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textDot1.RightToLeft")));
            this.textDot1.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textDot1.ScrollBars")));
            this.textDot1.Size = ((System.Drawing.Size)(resources.GetObject("textDot1.Size")));
            this.textDot1.TabIndex = ((int)(resources.GetObject("textDot1.TabIndex")));
            this.textDot1.TabStop = false;
            this.textDot1.Text = resources.GetString("textDot1.Text");
            this.textDot1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textDot1.TextAlign")));
            this.textDot1.Visible = ((bool)(resources.GetObject("textDot1.Visible")));
            this.textDot1.WordWrap = ((bool)(resources.GetObject("textDot1.WordWrap")));
            // 
            // textIpB
            // 
            this.textIpB.AccessibleDescription = resources.GetString("textIpB.AccessibleDescription");
            this.textIpB.AccessibleName = resources.GetString("textIpB.AccessibleName");
            this.textIpB.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textIpB.Anchor")));
            this.textIpB.AutoSize = ((bool)(resources.GetObject("textIpB.AutoSize")));
            this.textIpB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textIpB.BackgroundImage")));
            this.textIpB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textIpB.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textIpB.Dock")));
            this.textIpB.Enabled = ((bool)(resources.GetObject("textIpB.Enabled")));
            this.textIpB.Font = ((System.Drawing.Font)(resources.GetObject("textIpB.Font")));
            this.textIpB.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textIpB.ImeMode")));
            this.textIpB.Location = ((System.Drawing.Point)(resources.GetObject("textIpB.Location")));
            this.textIpB.MaxLength = ((int)(resources.GetObject("textIpB.MaxLength")));
            this.textIpB.Multiline = ((bool)(resources.GetObject("textIpB.Multiline")));
            this.textIpB.Name = "textIpB";
            this.textIpB.PasswordChar = ((char)(resources.GetObject("textIpB.PasswordChar")));
            this.textIpB.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textIpB.RightToLeft")));
            this.textIpB.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textIpB.ScrollBars")));
            this.textIpB.Size = ((System.Drawing.Size)(resources.GetObject("textIpB.Size")));
            this.textIpB.TabIndex = ((int)(resources.GetObject("textIpB.TabIndex")));
            this.textIpB.TabStop = false;
            this.textIpB.Text = resources.GetString("textIpB.Text");
            this.textIpB.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textIpB.TextAlign")));
            this.textIpB.Visible = ((bool)(resources.GetObject("textIpB.Visible")));
            this.textIpB.WordWrap = ((bool)(resources.GetObject("textIpB.WordWrap")));
            this.textIpB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textIpB_KeyDown);
            this.textIpB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textIpB_KeyPress);
            this.textIpB.TextChanged += new System.EventHandler(this.textIpB_TextChanged);
            // 
            // textDot2
            // 
            this.textDot2.AccessibleDescription = resources.GetString("textDot2.AccessibleDescription");
            this.textDot2.AccessibleName = resources.GetString("textDot2.AccessibleName");
            this.textDot2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textDot2.Anchor")));
            this.textDot2.AutoSize = ((bool)(resources.GetObject("textDot2.AutoSize")));
            this.textDot2.BackColor = System.Drawing.Color.White;
            this.textDot2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textDot2.BackgroundImage")));
            this.textDot2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDot2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textDot2.Dock")));
            this.textDot2.Enabled = ((bool)(resources.GetObject("textDot2.Enabled")));
            this.textDot2.Font = ((System.Drawing.Font)(resources.GetObject("textDot2.Font")));
            this.textDot2.ForeColor = System.Drawing.Color.Black;
            this.textDot2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textDot2.ImeMode")));
            this.textDot2.Location = ((System.Drawing.Point)(resources.GetObject("textDot2.Location")));
            this.textDot2.MaxLength = ((int)(resources.GetObject("textDot2.MaxLength")));
            this.textDot2.Multiline = ((bool)(resources.GetObject("textDot2.Multiline")));
            this.textDot2.Name = "textDot2";
            this.textDot2.PasswordChar = ((char)(resources.GetObject("textDot2.PasswordChar")));
            this.textDot2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textDot2.RightToLeft")));
            this.textDot2.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textDot2.ScrollBars")));
            this.textDot2.Size = ((System.Drawing.Size)(resources.GetObject("textDot2.Size")));
            this.textDot2.TabIndex = ((int)(resources.GetObject("textDot2.TabIndex")));
            this.textDot2.TabStop = false;
            this.textDot2.Text = resources.GetString("textDot2.Text");
            this.textDot2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textDot2.TextAlign")));
            this.textDot2.Visible = ((bool)(resources.GetObject("textDot2.Visible")));
            this.textDot2.WordWrap = ((bool)(resources.GetObject("textDot2.WordWrap")));
            // 
            // textIpC
            // 
            this.textIpC.AccessibleDescription = resources.GetString("textIpC.AccessibleDescription");
            this.textIpC.AccessibleName = resources.GetString("textIpC.AccessibleName");
            this.textIpC.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textIpC.Anchor")));
            this.textIpC.AutoSize = ((bool)(resources.GetObject("textIpC.AutoSize")));
            this.textIpC.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textIpC.BackgroundImage")));
            this.textIpC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textIpC.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textIpC.Dock")));
            this.textIpC.Enabled = ((bool)(resources.GetObject("textIpC.Enabled")));
            this.textIpC.Font = ((System.Drawing.Font)(resources.GetObject("textIpC.Font")));
            this.textIpC.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textIpC.ImeMode")));
            this.textIpC.Location = ((System.Drawing.Point)(resources.GetObject("textIpC.Location")));
            this.textIpC.MaxLength = ((int)(resources.GetObject("textIpC.MaxLength")));
            this.textIpC.Multiline = ((bool)(resources.GetObject("textIpC.Multiline")));
            this.textIpC.Name = "textIpC";
            this.textIpC.PasswordChar = ((char)(resources.GetObject("textIpC.PasswordChar")));
            this.textIpC.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textIpC.RightToLeft")));
            this.textIpC.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textIpC.ScrollBars")));
            this.textIpC.Size = ((System.Drawing.Size)(resources.GetObject("textIpC.Size")));
            this.textIpC.TabIndex = ((int)(resources.GetObject("textIpC.TabIndex")));
            this.textIpC.TabStop = false;
            this.textIpC.Text = resources.GetString("textIpC.Text");
            this.textIpC.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textIpC.TextAlign")));
            this.textIpC.Visible = ((bool)(resources.GetObject("textIpC.Visible")));
            this.textIpC.WordWrap = ((bool)(resources.GetObject("textIpC.WordWrap")));
            this.textIpC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textIpC_KeyDown);
            this.textIpC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textIpC_KeyPress);
            this.textIpC.TextChanged += new System.EventHandler(this.textIpC_TextChanged);
            // 
            // textDot3
            // 
            this.textDot3.AccessibleDescription = resources.GetString("textDot3.AccessibleDescription");
            this.textDot3.AccessibleName = resources.GetString("textDot3.AccessibleName");
            this.textDot3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textDot3.Anchor")));
            this.textDot3.AutoSize = ((bool)(resources.GetObject("textDot3.AutoSize")));
            this.textDot3.BackColor = System.Drawing.Color.White;
            this.textDot3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textDot3.BackgroundImage")));
            this.textDot3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDot3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textDot3.Dock")));
            this.textDot3.Enabled = ((bool)(resources.GetObject("textDot3.Enabled")));
            this.textDot3.Font = ((System.Drawing.Font)(resources.GetObject("textDot3.Font")));
            this.textDot3.ForeColor = System.Drawing.Color.Black;
            this.textDot3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textDot3.ImeMode")));
            this.textDot3.Location = ((System.Drawing.Point)(resources.GetObject("textDot3.Location")));
            this.textDot3.MaxLength = ((int)(resources.GetObject("textDot3.MaxLength")));
            this.textDot3.Multiline = ((bool)(resources.GetObject("textDot3.Multiline")));
            this.textDot3.Name = "textDot3";
            this.textDot3.PasswordChar = ((char)(resources.GetObject("textDot3.PasswordChar")));
            this.textDot3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textDot3.RightToLeft")));
            this.textDot3.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textDot3.ScrollBars")));
            this.textDot3.Size = ((System.Drawing.Size)(resources.GetObject("textDot3.Size")));
            this.textDot3.TabIndex = ((int)(resources.GetObject("textDot3.TabIndex")));
            this.textDot3.TabStop = false;
            this.textDot3.Text = resources.GetString("textDot3.Text");
            this.textDot3.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textDot3.TextAlign")));
            this.textDot3.Visible = ((bool)(resources.GetObject("textDot3.Visible")));
            this.textDot3.WordWrap = ((bool)(resources.GetObject("textDot3.WordWrap")));
            // 
            // textIpD
            // 
            this.textIpD.AccessibleDescription = resources.GetString("textIpD.AccessibleDescription");
            this.textIpD.AccessibleName = resources.GetString("textIpD.AccessibleName");
            this.textIpD.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textIpD.Anchor")));
            this.textIpD.AutoSize = ((bool)(resources.GetObject("textIpD.AutoSize")));
            this.textIpD.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textIpD.BackgroundImage")));
            this.textIpD.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textIpD.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textIpD.Dock")));
            this.textIpD.Enabled = ((bool)(resources.GetObject("textIpD.Enabled")));
            this.textIpD.Font = ((System.Drawing.Font)(resources.GetObject("textIpD.Font")));
            this.textIpD.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textIpD.ImeMode")));
            this.textIpD.Location = ((System.Drawing.Point)(resources.GetObject("textIpD.Location")));
            this.textIpD.MaxLength = ((int)(resources.GetObject("textIpD.MaxLength")));
            this.textIpD.Multiline = ((bool)(resources.GetObject("textIpD.Multiline")));
            this.textIpD.Name = "textIpD";
            this.textIpD.PasswordChar = ((char)(resources.GetObject("textIpD.PasswordChar")));
            this.textIpD.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textIpD.RightToLeft")));
            this.textIpD.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textIpD.ScrollBars")));
            this.textIpD.Size = ((System.Drawing.Size)(resources.GetObject("textIpD.Size")));
            this.textIpD.TabIndex = ((int)(resources.GetObject("textIpD.TabIndex")));
            this.textIpD.TabStop = false;
            this.textIpD.Text = resources.GetString("textIpD.Text");
            this.textIpD.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textIpD.TextAlign")));
            this.textIpD.Visible = ((bool)(resources.GetObject("textIpD.Visible")));
            this.textIpD.WordWrap = ((bool)(resources.GetObject("textIpD.WordWrap")));
            this.textIpD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textIpD_KeyDown);
            this.textIpD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textIpD_KeyPress);
            this.textIpD.TextChanged += new System.EventHandler(this.textIpD_TextChanged);
            // 
            // textDot4
            // 
            this.textDot4.AccessibleDescription = resources.GetString("textDot4.AccessibleDescription");
            this.textDot4.AccessibleName = resources.GetString("textDot4.AccessibleName");
            this.textDot4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textDot4.Anchor")));
            this.textDot4.AutoSize = ((bool)(resources.GetObject("textDot4.AutoSize")));
            this.textDot4.BackColor = System.Drawing.Color.White;
            this.textDot4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textDot4.BackgroundImage")));
            this.textDot4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDot4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textDot4.Dock")));
            this.textDot4.Enabled = ((bool)(resources.GetObject("textDot4.Enabled")));
            this.textDot4.Font = ((System.Drawing.Font)(resources.GetObject("textDot4.Font")));
            this.textDot4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textDot4.ImeMode")));
            this.textDot4.Location = ((System.Drawing.Point)(resources.GetObject("textDot4.Location")));
            this.textDot4.MaxLength = ((int)(resources.GetObject("textDot4.MaxLength")));
            this.textDot4.Multiline = ((bool)(resources.GetObject("textDot4.Multiline")));
            this.textDot4.Name = "textDot4";
            this.textDot4.PasswordChar = ((char)(resources.GetObject("textDot4.PasswordChar")));
            this.textDot4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textDot4.RightToLeft")));
            this.textDot4.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textDot4.ScrollBars")));
            this.textDot4.Size = ((System.Drawing.Size)(resources.GetObject("textDot4.Size")));
            this.textDot4.TabIndex = ((int)(resources.GetObject("textDot4.TabIndex")));
            this.textDot4.TabStop = false;
            this.textDot4.Text = resources.GetString("textDot4.Text");
            this.textDot4.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textDot4.TextAlign")));
            this.textDot4.Visible = ((bool)(resources.GetObject("textDot4.Visible")));
            this.textDot4.WordWrap = ((bool)(resources.GetObject("textDot4.WordWrap")));
            // 
            // textNetA
            // 
            this.textNetA.AccessibleDescription = resources.GetString("textNetA.AccessibleDescription");
            this.textNetA.AccessibleName = resources.GetString("textNetA.AccessibleName");
            this.textNetA.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textNetA.Anchor")));
            this.textNetA.AutoSize = ((bool)(resources.GetObject("textNetA.AutoSize")));
            this.textNetA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textNetA.BackgroundImage")));
            this.textNetA.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNetA.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textNetA.Dock")));
            this.textNetA.Enabled = ((bool)(resources.GetObject("textNetA.Enabled")));
            this.textNetA.Font = ((System.Drawing.Font)(resources.GetObject("textNetA.Font")));
            this.textNetA.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textNetA.ImeMode")));
            this.textNetA.Location = ((System.Drawing.Point)(resources.GetObject("textNetA.Location")));
            this.textNetA.MaxLength = ((int)(resources.GetObject("textNetA.MaxLength")));
            this.textNetA.Multiline = ((bool)(resources.GetObject("textNetA.Multiline")));
            this.textNetA.Name = "textNetA";
            this.textNetA.PasswordChar = ((char)(resources.GetObject("textNetA.PasswordChar")));
            this.textNetA.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textNetA.RightToLeft")));
            this.textNetA.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textNetA.ScrollBars")));
            this.textNetA.Size = ((System.Drawing.Size)(resources.GetObject("textNetA.Size")));
            this.textNetA.TabIndex = ((int)(resources.GetObject("textNetA.TabIndex")));
            this.textNetA.TabStop = false;
            this.textNetA.Text = resources.GetString("textNetA.Text");
            this.textNetA.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textNetA.TextAlign")));
            this.textNetA.Visible = ((bool)(resources.GetObject("textNetA.Visible")));
            this.textNetA.WordWrap = ((bool)(resources.GetObject("textNetA.WordWrap")));
            this.textNetA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textNetA_KeyDown);
            this.textNetA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNetA_KeyPress);
            this.textNetA.TextChanged += new System.EventHandler(this.textNetA_TextChanged);
            // 
            // textDot5
            // 
            this.textDot5.AccessibleDescription = resources.GetString("textDot5.AccessibleDescription");
            this.textDot5.AccessibleName = resources.GetString("textDot5.AccessibleName");
            this.textDot5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textDot5.Anchor")));
            this.textDot5.AutoSize = ((bool)(resources.GetObject("textDot5.AutoSize")));
            this.textDot5.BackColor = System.Drawing.Color.White;
            this.textDot5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textDot5.BackgroundImage")));
            this.textDot5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDot5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textDot5.Dock")));
            this.textDot5.Enabled = ((bool)(resources.GetObject("textDot5.Enabled")));
            this.textDot5.Font = ((System.Drawing.Font)(resources.GetObject("textDot5.Font")));
            this.textDot5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textDot5.ImeMode")));
            this.textDot5.Location = ((System.Drawing.Point)(resources.GetObject("textDot5.Location")));
            this.textDot5.MaxLength = ((int)(resources.GetObject("textDot5.MaxLength")));
            this.textDot5.Multiline = ((bool)(resources.GetObject("textDot5.Multiline")));
            this.textDot5.Name = "textDot5";
            this.textDot5.PasswordChar = ((char)(resources.GetObject("textDot5.PasswordChar")));
            this.textDot5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textDot5.RightToLeft")));
            this.textDot5.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textDot5.ScrollBars")));
            this.textDot5.Size = ((System.Drawing.Size)(resources.GetObject("textDot5.Size")));
            this.textDot5.TabIndex = ((int)(resources.GetObject("textDot5.TabIndex")));
            this.textDot5.TabStop = false;
            this.textDot5.Text = resources.GetString("textDot5.Text");
            this.textDot5.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textDot5.TextAlign")));
            this.textDot5.Visible = ((bool)(resources.GetObject("textDot5.Visible")));
            this.textDot5.WordWrap = ((bool)(resources.GetObject("textDot5.WordWrap")));
            // 
            // textNetB
            // 
            this.textNetB.AccessibleDescription = resources.GetString("textNetB.AccessibleDescription");
            this.textNetB.AccessibleName = resources.GetString("textNetB.AccessibleName");
            this.textNetB.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textNetB.Anchor")));
            this.textNetB.AutoSize = ((bool)(resources.GetObject("textNetB.AutoSize")));
            this.textNetB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textNetB.BackgroundImage")));
            this.textNetB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textNetB.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textNetB.Dock")));
            this.textNetB.Enabled = ((bool)(resources.GetObject("textNetB.Enabled")));
            this.textNetB.Font = ((System.Drawing.Font)(resources.GetObject("textNetB.Font")));
            this.textNetB.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textNetB.ImeMode")));
            this.textNetB.Location = ((System.Drawing.Point)(resources.GetObject("textNetB.Location")));
            this.textNetB.MaxLength = ((int)(resources.GetObject("textNetB.MaxLength")));
            this.textNetB.Multiline = ((bool)(resources.GetObject("textNetB.Multiline")));
            this.textNetB.Name = "textNetB";
            this.textNetB.PasswordChar = ((char)(resources.GetObject("textNetB.PasswordChar")));
            this.textNetB.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textNetB.RightToLeft")));
            this.textNetB.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textNetB.ScrollBars")));
            this.textNetB.Size = ((System.Drawing.Size)(resources.GetObject("textNetB.Size")));
            this.textNetB.TabIndex = ((int)(resources.GetObject("textNetB.TabIndex")));
            this.textNetB.TabStop = false;
            this.textNetB.Text = resources.GetString("textNetB.Text");
            this.textNetB.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textNetB.TextAlign")));
            this.textNetB.Visible = ((bool)(resources.GetObject("textNetB.Visible")));
            this.textNetB.WordWrap = ((bool)(resources.GetObject("textNetB.WordWrap")));
            this.textNetB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textNetB_KeyDown);
            this.textNetB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textNetB_KeyPress);
            this.textNetB.TextChanged += new System.EventHandler(this.textNetB_TextChanged);
            // 
            // AMS_NETID_Control
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.textDot5);
            this.Controls.Add(this.textDot4);
            this.Controls.Add(this.textDot3);
            this.Controls.Add(this.textDot2);
            this.Controls.Add(this.textDot1);
            this.Controls.Add(this.textIpB);
            this.Controls.Add(this.textIpA);
            this.Controls.Add(this.textIpC);
            this.Controls.Add(this.textIpD);
            this.Controls.Add(this.textNetA);
            this.Controls.Add(this.textNetB);
            this.Controls.Add(this.txDummy);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "AMS_NETID_Control";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.NetIDControl_Resize);
            this.ResumeLayout(false);

		}

		// ---------------------------------------------------------------------

		private enum enAMS_NETID_Control
		{
			/// <summary>
			/// The order must match the left-to-right box order, because Next, Prev and backspace
			/// reach neighbours by adding or subtracting 1.
			/// </summary>
			enIpA = 0,
			enIpB,
			enIpC,
			enIpD,
			enNetA,
			enNetB,
			/// <summary>
			/// Equals 6, the field count that SetNetID's final loop writes.
			/// </summary>
			enNetIDMax
		}

		// ---------------------------------------------------------------------

		private System.Windows.Forms.TextBox this[int iIP]
		{
			get
			{
				// Returns null for any index outside 0 to 5; Next and Prev check the ends before
				// using index plus or minus 1.
				switch((enAMS_NETID_Control)iIP)
				{
					case enAMS_NETID_Control.enIpA:		return textIpA;
					case enAMS_NETID_Control.enIpB:		return textIpB;
					case enAMS_NETID_Control.enIpC:		return textIpC;
					case enAMS_NETID_Control.enIpD:		return textIpD;
					case enAMS_NETID_Control.enNetA:	return textNetA;
					case enAMS_NETID_Control.enNetB:	return textNetB;
					default:	return null;
				}
			}
		}

		public string strIPV4
		{
			get
			{
				return string.Format("{0}.{1}.{2}.{3}", GetString(enAMS_NETID_Control.enIpA),
														GetString(enAMS_NETID_Control.enIpB),
														GetString(enAMS_NETID_Control.enIpC),
														GetString(enAMS_NETID_Control.enIpD));
			}

			set
			{
				try
				{
					SetNetID(value + ".1.1");
				}
				catch(System.Exception ex1)
				{
					System.Diagnostics.Debug.WriteLine(ex1.Message);
				}
			}
		}

		public string strIPV5
		{
			get
			{
				return string.Format("{0}", GetString(enAMS_NETID_Control.enNetA));
			}

			set
			{
				try
				{
					// Only checks that the value is an integer; setting Text raises TextChanged,
					// where IPTextChanged clamps anything above 255.
					int iNetA = int.Parse(value);
					this[(int)enAMS_NETID_Control.enNetA].Text = iNetA.ToString();
				}
				catch(System.Exception ex1)
				{	System.Diagnostics.Debug.WriteLine(ex1.Message);	}
			}
		}

		public string strIPV6
		{
			get
			{
				return string.Format("{0}", GetString(enAMS_NETID_Control.enNetB));
			}

			set
			{
				try
				{
					int iNetB = int.Parse(value);
					this[(int)enAMS_NETID_Control.enNetB].Text = iNetB.ToString();
				}
				catch(System.Exception ex1)
				{	System.Diagnostics.Debug.WriteLine(ex1.Message);	}
			}
		}

		public override string Text
		{
			get
			{
				// Every field is zero-padded, so an empty control reads "000.000.000.000.000.000".
				return string.Format("{0}.{1}.{2}.{3}.{4}.{5}", GetString(enAMS_NETID_Control.enIpA),
																GetString(enAMS_NETID_Control.enIpB),
																GetString(enAMS_NETID_Control.enIpC),
																GetString(enAMS_NETID_Control.enIpD),
																GetString(enAMS_NETID_Control.enNetA),
																GetString(enAMS_NETID_Control.enNetB));
			}

			set
			{
				try
				{
					// SetNetID returns early on malformed input, so an invalid value leaves every
					// box as it was.
					SetNetID(value);
				}
				catch(System.Exception ex1)
				{	System.Diagnostics.Debug.WriteLine(ex1.Message);	}
			}
		}

		// ---------------------------------------------------------------------

		private string GetString(enAMS_NETID_Control enNetID)
		{
			// An empty or non-numeric field reads as 0, so "" gives "000" and "7" gives "007".
			uint ulFieldValue = 0;

			try
			{
				if(this[(int)enNetID].Text.Length != 0)
				{	ulFieldValue = System.Convert.ToUInt32(this[(int)enNetID].Text, 10);	}
			}
			catch(System.Exception ex1)
			{
				System.Diagnostics.Debug.WriteLine(ex1.Message + "\n OVERRULED");
				ulFieldValue = 0;
			}

			return ulFieldValue.ToString("000");			// Format it with 000-255
		}

		// ---------------------------------------------------------------------

		private void SetNetID(string strValue)
		{
			// IP adresses have 6 unsigned 8 bit values, this method
			// extracts each one from the input string and sets the
			// repective control
			uint [] ulValue = new uint[6];
			int iNumCount = 0; // Count of how many values have been extracted
			int iCharCount = 0; // Count of how many Characters read since last dot or start
			int i;
			// Digits are appended to a leading "0", so an empty section between two dots parses as
			// 0, and "192" parses from "0192" as 192.
			string strPart = "0";

			// Loop through each char of input string
			for(i = 0; i < strValue.Length; i++)
			{
				// Seperator
				if(strValue[i] == '.')
				{
					// Too many seperators so bail out of function
					if(++iNumCount > 5)
					{	return;	}

					// Take substring seperated by dots and convert to int
					for(int j=0; ((j + iCharCount) < i); j++)
					{	strPart = strPart + strValue[j+iCharCount];	}

					try
					{
						// Any failure from here to the end returns before the UI loop, so the
						// boxes are updated all at once or not at all.
						ulValue[iNumCount - 1] = uint.Parse(strPart);

						// If value isnt in allowed range
						if(ulValue[iNumCount - 1] < 0 || ulValue[iNumCount - 1] > 255)
						{	return;	}
					}
					catch(System.Exception ex1)
					{
						System.Diagnostics.Debug.WriteLine(ex1.Message);
						// Failed to parse string to uint bail out of function
						return;
					}

					strPart = "0"; // reset for next dot-dot section

					// Mark start position of next substring
					iCharCount = i+1; // to bypass '.'

					continue; // dont perform the check below
				}

				// Not a dot , but is it at the end of the string and within 
				// range?
				if(iNumCount == 5)
				{
					// After the fifth dot no further dot triggers the substring copy, so the last
					// section's characters are collected here one at a time.
					strPart = strPart + strValue[i];
					continue;
				}

				// Still building a number between dots
				if(iNumCount <= 5) continue;

				// Too many seperators bail out of function
				return; // Fail
			}

			// Too few seperators so bail out of function
			if(iNumCount < 5)
			{	return;	}

			// Convert the last unit
			try
			{
                // For "5.10.0.1.1.1" the last section builds strPart "01", which is stored as 1 in
                // the sixth slot.
                ulValue[iNumCount] = uint.Parse(strPart);
                if (ulValue[iNumCount] < 0 || ulValue[iNumCount] > 255)
                {
                    return;
                }
			}
			catch(System.Exception ex1) 
			{
				System.Diagnostics.Debug.WriteLine(
						ex1.Message + "\n (To many seperators in str) Overruled");
				return; // Fail
			}

			// Each assignment raises TextChanged and runs IPTextChanged for that box.
			for(i=0; i<(int)enAMS_NETID_Control.enNetIDMax; i++)
			{	this[i].Text = ulValue[i].ToString(); 	} // Set Text in UI
		}

		private void NetIDControl_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The six KeyPress handlers differ only in the field index they forward.
		/// </summary>
		private void textIpA_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enIpA, e);
		}

		private void textIpB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enIpB, e);
		}

		private void textIpC_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enIpC, e);
		}
	
		private void textIpD_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enIpD, e);
		}

		private void textNetA_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enNetA, e);
		}

		private void textNetB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			NetIDKeyPress(enAMS_NETID_Control.enNetB, e);						
		}

		private void NetIDKeyPress(enAMS_NETID_Control enNetID, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only digits, '.' and backspace (char 8) reach the switch; any other key is marked
			// handled so the box discards it.
			if(e.KeyChar < '0'  || e.KeyChar > '9')
				if(e.KeyChar != '.' && e.KeyChar != 8)
				{
					e.Handled = true;
					return;
				}

			switch(e.KeyChar)
			{
				// A typed dot is dropped and moves to the next field with its text selected, so
				// typing replaces it; in the last field nothing happens.
				case '.':
					e.Handled = true;
					Next(enNetID, true);
					break;
				case (char)8:
					// A backspace with the caret at the very start and nothing selected deletes
					// the last character of the previous field and continues there; in the first
					// field it is just swallowed.
					if(this[(int)enNetID].SelectionStart == 0 &&
						this[(int)enNetID].SelectionLength == 0)
					{

						e.Handled = true;
						if(enNetID != enAMS_NETID_Control.enIpA)
						{
							System.Windows.Forms.TextBox tbPrev = 
							this[(int)enNetID - 1];
							if(tbPrev.Text.Length > 0)
							{
								tbPrev.Text = tbPrev.Text.Substring(0, 
								tbPrev.Text.Length - 1);
							}
							tbPrev.SelectionStart = 
								this[(int)enNetID - 1].Text.Length;
							tbPrev.SelectionLength = 0;
							// Keeps textIpA_Enter from selecting all of the first field when
							// backspacing into it.
							m_bMoving = true;
							tbPrev.Focus();
							m_bMoving = false;
						}
					}
					break;
			}
		}

		/// <summary>
		/// The six KeyDown handlers forward the field index to IPKeyDown.
		/// </summary>
		private void textIpA_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enIpA, e);
		}
		
		private void textIpB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enIpB, e);
		}

		private void textIpC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enIpC, e);
		}

		private void textIpD_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enIpD, e);
		}

		private void textNetA_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enNetA, e);
		}

		private void textNetB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			IPKeyDown(enAMS_NETID_Control.enNetB, e);			
		}

		private void IPKeyDown(enAMS_NETID_Control enIP, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Left and Right are acted on; all other keys keep their normal behaviour.
			switch(e.KeyCode)
			{
				case System.Windows.Forms.Keys.Left:
					IPKeyDownLeft(enIP);
					break;
				case System.Windows.Forms.Keys.Right:
					IPKeyDownRight(enIP);
					break;
			}
		}

		private void IPKeyDownLeft(enAMS_NETID_Control enNetID)
		{
			// Left leaves the field only when the caret is at the start with no selection;
			// otherwise the box moves its own caret.
			if(this[(int)enNetID].SelectionLength != 0 ||
				this[(int)enNetID].SelectionStart != 0)
				return;

			Prev(enNetID, false);
		}

		private void IPKeyDownRight(enAMS_NETID_Control enNetID)
		{
			// Right leaves the field only when the caret is at the end of the text with no
			// selection.
			if(this[(int)enNetID].SelectionLength != 0 ||
				this[(int)enNetID].SelectionStart != this[(int)enNetID].Text.Length)
				return;

			Next(enNetID, false);
		}

		/// <summary>
		/// The six TextChanged handlers forward the field index to IPTextChanged.
		/// </summary>
		private void textIpA_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enIpA);
		}

		private void textIpB_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enIpB);
		}

		private void textIpC_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enIpC);	
		}

		private void textIpD_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enIpD);	
		}

		private void textNetA_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enNetA);	
		}

		private void textNetB_TextChanged(object sender, System.EventArgs e)
		{
			IPTextChanged(enAMS_NETID_Control.enNetB);	
		}

		private void IPTextChanged(enAMS_NETID_Control enNetID)
		{
			System.Windows.Forms.TextBox tbIP = this[(int)enNetID];

			if(tbIP.Text.Length > 0)
			{
				uint uValue = 0;

				// Text that is not a number, for example "-5", counts as 0 and raises no warning.
				try
				{	uValue = uint.Parse(tbIP.Text);	}
				catch(System.Exception ex1)
				{
					System.Diagnostics.Debug.WriteLine(
						ex1.Message + "\n (Failed to parse tbIP.Text) Overruled");
					uValue = 0;
				}

				if(uValue > 255)
				{
					try
					{
            // The resource base name and the message keys come from the assembly; a lookup failure
            // is caught below and the field is still clamped.
            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("BradeVel.Drivers.BEC_ADS.String", Assembly.GetExecutingAssembly());
						MessageBox.Show(this, resManager.GetString("MsgRange1") + "\n" + 
							string.Format(resManager.GetString("MsgRange2"), 
							string.Format(resManager.GetString("RangeFormat"), "0", "255")), 
							resManager.GetString("TitleAMSNetID"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					catch(System.Exception ex1) 
					{	System.Diagnostics.Debug.WriteLine(ex1.Message);	}
					finally
					{
						// Runs even if the message box fails; the nested TextChanged this raises
						// sees 255, passes the range check and does not repeat the warning.
						tbIP.Text = "255";
						m_bMoving = true;
						tbIP.Focus();
						m_bMoving = false;
						tbIP.SelectionStart = 0;
						// Selecting all three characters lets the next keystroke replace the
						// clamped value.
						tbIP.SelectionLength = 3;
					}
					return;
				}
			}

			// Auto-advance: after typing "1", "9", "2" with the caret at the end, focus jumps to
			// the next field with its text selected.
			if(tbIP.Text.Length >= 3 && tbIP.SelectionStart == tbIP.Text.Length)
				Next(enNetID, true);
		}

		/// <summary>
		/// Does nothing from the last field; bSelect is true for the dot key and auto-advance, and
		/// false for Right, which puts the caret at the start.
		/// </summary>
		private void Next(enAMS_NETID_Control enNetID, bool bSelect)
		{
			if(enNetID != enAMS_NETID_Control.enNetB)
			{
				m_bMoving = true;
				this[(int)enNetID + 1].Focus();
				if(bSelect)
					this[(int)enNetID + 1].SelectAll();
				else
				{
					this[(int)enNetID + 1].SelectionStart = 0;
					this[(int)enNetID + 1].SelectionLength = 0;
				}
				m_bMoving = false;
			}			
		}

		/// <summary>
		/// Does nothing from the first field; with bSelect false it puts the caret at the end of
		/// the previous field.
		/// </summary>
		private void Prev(enAMS_NETID_Control enNetID, bool bSelect)
		{
			if(enNetID != enAMS_NETID_Control.enIpA)
			{
				m_bMoving = true;
				this[(int)enNetID - 1].Focus();
				if(bSelect)
					this[(int)enNetID - 1].SelectAll();
				else
				{
					this[(int)enNetID - 1].SelectionStart =
						this[(int)enNetID - 1].Text.Length;
					this[(int)enNetID - 1].SelectionLength = 0;
				}
				m_bMoving = false;
			}
		}

		/// <summary>
		/// A user entering the first field by tab or click gets its text selected, while
		/// programmatic moves keep the caret where they placed it.
		/// </summary>
		private void textIpA_Enter(object sender, System.EventArgs e)
		{
			if(!m_bMoving)
				textIpA.SelectAll();
		}
	}
}
