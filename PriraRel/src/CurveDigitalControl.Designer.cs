namespace PriraRel
{
	partial class CurveDigitalControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label LDataBits;
        private System.Windows.Forms.Label LParity;
        private System.Windows.Forms.Label LStopbit;
        private PriraRel.NumericUpDown_withUnit nDataBits;
        private System.Windows.Forms.ComboBox comboBox_parity;
        private System.Windows.Forms.Label LStartbit;
        private System.Windows.Forms.ComboBox comboBox_format;
        private System.Windows.Forms.Label label_format;
        private System.Windows.Forms.RichTextBox richTextBox_Daten;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.LDataBits = new System.Windows.Forms.Label();
            this.LParity = new System.Windows.Forms.Label();
            this.LStopbit = new System.Windows.Forms.Label();
            this.comboBox_parity = new System.Windows.Forms.ComboBox();
            this.LStartbit = new System.Windows.Forms.Label();
            this.comboBox_format = new System.Windows.Forms.ComboBox();
            this.label_format = new System.Windows.Forms.Label();
            this.richTextBox_Daten = new System.Windows.Forms.RichTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.button_refresh = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.nBaudrate = new PriraRel.NumericUpDown_withUnit();
            this.LBaudrate = new System.Windows.Forms.Label();
            this.checkBox_Startbit = new System.Windows.Forms.CheckBox();
            this.lLevelLow = new System.Windows.Forms.Label();
            this.lLevelHigh = new System.Windows.Forms.Label();
            this.nStopbits = new System.Windows.Forms.NumericUpDown();
            this.checkBox_invertieren = new System.Windows.Forms.CheckBox();
            this.label_invertieren = new System.Windows.Forms.Label();
            this.LPunkteprobit = new System.Windows.Forms.Label();
            this.nAmplitudeLow = new PriraRel.NumericUpDown_withUnit();
            this.nAmplitudeHigh = new PriraRel.NumericUpDown_withUnit();
            this.nPunkteProBit = new PriraRel.NumericUpDown_withUnit();
            this.nDataBits = new PriraRel.NumericUpDown_withUnit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBaudrate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nStopbits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPunkteProBit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDataBits)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LDataBits
            // 
            this.LDataBits.AutoSize = true;
            this.LDataBits.Location = new System.Drawing.Point(3, 116);
            this.LDataBits.Name = "LDataBits";
            this.LDataBits.Size = new System.Drawing.Size(50, 13);
            this.LDataBits.TabIndex = 27;
            this.LDataBits.Text = "Data Bits";
            // 
            // LParity
            // 
            this.LParity.AutoSize = true;
            this.LParity.Location = new System.Drawing.Point(3, 143);
            this.LParity.Name = "LParity";
            this.LParity.Size = new System.Drawing.Size(33, 13);
            this.LParity.TabIndex = 28;
            this.LParity.Text = "Parity";
            // 
            // LStopbit
            // 
            this.LStopbit.AutoSize = true;
            this.LStopbit.Location = new System.Drawing.Point(3, 197);
            this.LStopbit.Name = "LStopbit";
            this.LStopbit.Size = new System.Drawing.Size(45, 13);
            this.LStopbit.TabIndex = 29;
            this.LStopbit.Text = "Stopbits";
            // 
            // comboBox_parity
            // 
            this.comboBox_parity.FormattingEnabled = true;
            this.comboBox_parity.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.comboBox_parity.Location = new System.Drawing.Point(77, 146);
            this.comboBox_parity.Name = "comboBox_parity";
            this.comboBox_parity.Size = new System.Drawing.Size(97, 21);
            this.comboBox_parity.TabIndex = 31;
            this.comboBox_parity.SelectedIndexChanged += new System.EventHandler(this.comboBox_parity_SelectedIndexChanged);
            // 
            // LStartbit
            // 
            this.LStartbit.AutoSize = true;
            this.LStartbit.Location = new System.Drawing.Point(3, 170);
            this.LStartbit.Name = "LStartbit";
            this.LStartbit.Size = new System.Drawing.Size(40, 13);
            this.LStartbit.TabIndex = 33;
            this.LStartbit.Text = "Startbit";
            // 
            // comboBox_format
            // 
            this.comboBox_format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_format.FormattingEnabled = true;
            this.comboBox_format.Items.AddRange(new object[] {
            "ASCII",
            "HEX",
            "DEZ",
            "BIN"});
            this.comboBox_format.Location = new System.Drawing.Point(83, 15);
            this.comboBox_format.Name = "comboBox_format";
            this.comboBox_format.Size = new System.Drawing.Size(97, 21);
            this.comboBox_format.TabIndex = 35;
            // 
            // label_format
            // 
            this.label_format.AutoSize = true;
            this.label_format.Location = new System.Drawing.Point(6, 18);
            this.label_format.Name = "label_format";
            this.label_format.Size = new System.Drawing.Size(71, 13);
            this.label_format.TabIndex = 36;
            this.label_format.Text = "_Data Format";
            // 
            // richTextBox_Daten
            // 
            this.richTextBox_Daten.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox_Daten.Location = new System.Drawing.Point(9, 42);
            this.richTextBox_Daten.Name = "richTextBox_Daten";
            this.richTextBox_Daten.Size = new System.Drawing.Size(169, 198);
            this.richTextBox_Daten.TabIndex = 37;
            this.richTextBox_Daten.Text = "";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(188, 303);
            this.tabControl1.TabIndex = 38;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.button_refresh);
            this.tabPage1.Controls.Add(this.label_format);
            this.tabPage1.Controls.Add(this.richTextBox_Daten);
            this.tabPage1.Controls.Add(this.comboBox_format);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(180, 277);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Data";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // button_refresh
            // 
            this.button_refresh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_refresh.Location = new System.Drawing.Point(9, 246);
            this.button_refresh.Name = "button_refresh";
            this.button_refresh.Size = new System.Drawing.Size(168, 25);
            this.button_refresh.TabIndex = 39;
            this.button_refresh.Text = "Show";
            this.button_refresh.UseVisualStyleBackColor = true;
            this.button_refresh.Click += new System.EventHandler(this.button_refresh_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.nBaudrate);
            this.tabPage2.Controls.Add(this.LBaudrate);
            this.tabPage2.Controls.Add(this.checkBox_Startbit);
            this.tabPage2.Controls.Add(this.lLevelLow);
            this.tabPage2.Controls.Add(this.lLevelHigh);
            this.tabPage2.Controls.Add(this.nStopbits);
            this.tabPage2.Controls.Add(this.checkBox_invertieren);
            this.tabPage2.Controls.Add(this.label_invertieren);
            this.tabPage2.Controls.Add(this.LPunkteprobit);
            this.tabPage2.Controls.Add(this.LStartbit);
            this.tabPage2.Controls.Add(this.LStopbit);
            this.tabPage2.Controls.Add(this.LParity);
            this.tabPage2.Controls.Add(this.comboBox_parity);
            this.tabPage2.Controls.Add(this.LDataBits);
            this.tabPage2.Controls.Add(this.nAmplitudeLow);
            this.tabPage2.Controls.Add(this.nAmplitudeHigh);
            this.tabPage2.Controls.Add(this.nPunkteProBit);
            this.tabPage2.Controls.Add(this.nDataBits);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(180, 277);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = " Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // nBaudrate
            // 
            this.nBaudrate.DecimalPlaces = 2;
            this.nBaudrate.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nBaudrate.Location = new System.Drawing.Point(77, 90);
            this.nBaudrate.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nBaudrate.Name = "nBaudrate";
            this.nBaudrate.Size = new System.Drawing.Size(97, 20);
            this.nBaudrate.TabIndex = 46;
            this.nBaudrate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nBaudrate.ThousandsSeparator = true;
            this.nBaudrate.Unit = "";
            this.nBaudrate.Value = new decimal(new int[] {
            9600,
            0,
            0,
            0});
            // 
            // LBaudrate
            // 
            this.LBaudrate.AutoSize = true;
            this.LBaudrate.Location = new System.Drawing.Point(3, 89);
            this.LBaudrate.Name = "LBaudrate";
            this.LBaudrate.Size = new System.Drawing.Size(50, 13);
            this.LBaudrate.TabIndex = 45;
            this.LBaudrate.Text = "Baudrate";
            // 
            // checkBox_Startbit
            // 
            this.checkBox_Startbit.AutoSize = true;
            this.checkBox_Startbit.Checked = true;
            this.checkBox_Startbit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Startbit.Location = new System.Drawing.Point(77, 175);
            this.checkBox_Startbit.Name = "checkBox_Startbit";
            this.checkBox_Startbit.Size = new System.Drawing.Size(15, 14);
            this.checkBox_Startbit.TabIndex = 44;
            this.checkBox_Startbit.UseVisualStyleBackColor = true;
            this.checkBox_Startbit.CheckedChanged += new System.EventHandler(this.checkBox_Startbit_CheckedChanged);
            // 
            // lLevelLow
            // 
            this.lLevelLow.AutoSize = true;
            this.lLevelLow.Location = new System.Drawing.Point(3, 35);
            this.lLevelLow.Name = "lLevelLow";
            this.lLevelLow.Size = new System.Drawing.Size(59, 13);
            this.lLevelLow.TabIndex = 43;
            this.lLevelLow.Text = "_LevelLow";
            // 
            // lLevelHigh
            // 
            this.lLevelHigh.AutoSize = true;
            this.lLevelHigh.Location = new System.Drawing.Point(3, 8);
            this.lLevelHigh.Name = "lLevelHigh";
            this.lLevelHigh.Size = new System.Drawing.Size(61, 13);
            this.lLevelHigh.TabIndex = 42;
            this.lLevelHigh.Text = "_LevelHigh";
            // 
            // nStopbits
            // 
            this.nStopbits.Location = new System.Drawing.Point(77, 197);
            this.nStopbits.Maximum = new decimal(new int[] {
            250000,
            0,
            0,
            0});
            this.nStopbits.Name = "nStopbits";
            this.nStopbits.Size = new System.Drawing.Size(97, 20);
            this.nStopbits.TabIndex = 39;
            this.nStopbits.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nStopbits.Value = new decimal(new int[] {
            5555,
            0,
            0,
            0});
            this.nStopbits.ValueChanged += new System.EventHandler(this.nStopbits_ValueChanged);
            // 
            // checkBox_invertieren
            // 
            this.checkBox_invertieren.AutoSize = true;
            this.checkBox_invertieren.Location = new System.Drawing.Point(77, 225);
            this.checkBox_invertieren.Name = "checkBox_invertieren";
            this.checkBox_invertieren.Size = new System.Drawing.Size(15, 14);
            this.checkBox_invertieren.TabIndex = 38;
            this.checkBox_invertieren.UseVisualStyleBackColor = true;
            this.checkBox_invertieren.CheckedChanged += new System.EventHandler(this.checkBox_invertieren_CheckedChanged);
            // 
            // label_invertieren
            // 
            this.label_invertieren.AutoSize = true;
            this.label_invertieren.Location = new System.Drawing.Point(3, 224);
            this.label_invertieren.Name = "label_invertieren";
            this.label_invertieren.Size = new System.Drawing.Size(40, 13);
            this.label_invertieren.TabIndex = 37;
            this.label_invertieren.Text = "_Invert";
            // 
            // LPunkteprobit
            // 
            this.LPunkteprobit.AutoSize = true;
            this.LPunkteprobit.Location = new System.Drawing.Point(3, 62);
            this.LPunkteprobit.Name = "LPunkteprobit";
            this.LPunkteprobit.Size = new System.Drawing.Size(75, 13);
            this.LPunkteprobit.TabIndex = 36;
            this.LPunkteprobit.Text = "_PunkteProBit";
            // 
            // nAmplitudeLow
            // 
            this.nAmplitudeLow.DecimalPlaces = 3;
            this.nAmplitudeLow.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nAmplitudeLow.Location = new System.Drawing.Point(77, 34);
            this.nAmplitudeLow.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nAmplitudeLow.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.nAmplitudeLow.Name = "nAmplitudeLow";
            this.nAmplitudeLow.Size = new System.Drawing.Size(97, 20);
            this.nAmplitudeLow.TabIndex = 41;
            this.nAmplitudeLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nAmplitudeLow.Unit = "";
            this.nAmplitudeLow.Value = new decimal(new int[] {
            55,
            0,
            0,
            65536});
            this.nAmplitudeLow.ValueChanged += new System.EventHandler(this.nAmplitudeLow_ValueChanged);
            // 
            // nAmplitudeHigh
            // 
            this.nAmplitudeHigh.DecimalPlaces = 3;
            this.nAmplitudeHigh.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nAmplitudeHigh.Location = new System.Drawing.Point(77, 6);
            this.nAmplitudeHigh.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nAmplitudeHigh.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            this.nAmplitudeHigh.Name = "nAmplitudeHigh";
            this.nAmplitudeHigh.Size = new System.Drawing.Size(97, 20);
            this.nAmplitudeHigh.TabIndex = 40;
            this.nAmplitudeHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nAmplitudeHigh.Unit = "";
            this.nAmplitudeHigh.Value = new decimal(new int[] {
            55,
            0,
            0,
            65536});
            this.nAmplitudeHigh.ValueChanged += new System.EventHandler(this.nAmplitudeHigh_ValueChanged);
            // 
            // nPunkteProBit
            // 
            this.nPunkteProBit.DecimalPlaces = 2;
            this.nPunkteProBit.Location = new System.Drawing.Point(77, 62);
            this.nPunkteProBit.Maximum = new decimal(new int[] {
            64000,
            0,
            0,
            0});
            this.nPunkteProBit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nPunkteProBit.Name = "nPunkteProBit";
            this.nPunkteProBit.Size = new System.Drawing.Size(97, 20);
            this.nPunkteProBit.TabIndex = 35;
            this.nPunkteProBit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nPunkteProBit.Unit = "";
            this.nPunkteProBit.Value = new decimal(new int[] {
            5555,
            0,
            0,
            0});
            this.nPunkteProBit.ValueChanged += new System.EventHandler(this.nPunkteProBit_ValueChanged);
            // 
            // nDataBits
            // 
            this.nDataBits.DecimalPlaces = 2;
            this.nDataBits.Location = new System.Drawing.Point(77, 118);
            this.nDataBits.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nDataBits.Name = "nDataBits";
            this.nDataBits.Size = new System.Drawing.Size(97, 20);
            this.nDataBits.TabIndex = 30;
            this.nDataBits.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nDataBits.Unit = "";
            this.nDataBits.Value = new decimal(new int[] {
            28,
            0,
            0,
            0});
            this.nDataBits.ValueChanged += new System.EventHandler(this.nDataBits_ValueChanged);
            // 
            // CurveDigitalControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "CurveDigitalControl";
            this.Size = new System.Drawing.Size(194, 306);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBaudrate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nStopbits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmplitudeHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPunkteProBit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDataBits)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button button_refresh;
        private System.Windows.Forms.Label LPunkteprobit;
        private NumericUpDown_withUnit nPunkteProBit;
        private System.Windows.Forms.Label label_invertieren;
        private System.Windows.Forms.CheckBox checkBox_invertieren;
        private System.Windows.Forms.NumericUpDown nStopbits;
        private System.Windows.Forms.Label lLevelLow;
        private System.Windows.Forms.Label lLevelHigh;
        private NumericUpDown_withUnit nAmplitudeLow;
        private NumericUpDown_withUnit nAmplitudeHigh;
        private System.Windows.Forms.CheckBox checkBox_Startbit;
        private System.Windows.Forms.Label LBaudrate;
        private NumericUpDown_withUnit nBaudrate;
	}
}
