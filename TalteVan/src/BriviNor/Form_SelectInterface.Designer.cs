namespace BriviNor
{
    partial class Form_SelectInterface
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_SelectInterface));
            this.tabControl_Interface = new System.Windows.Forms.TabControl();
            this.tabPage_com = new System.Windows.Forms.TabPage();
            this.comboBox_com_handshake = new System.Windows.Forms.ComboBox();
            this.Transfer_COM_Label_Handshake = new System.Windows.Forms.Label();
            this.comboBox_com_parity = new System.Windows.Forms.ComboBox();
            this.Transfer_COM_Label_Parity = new System.Windows.Forms.Label();
            this.comboBox_com_stopbits = new System.Windows.Forms.ComboBox();
            this.Transfer_COM_Label_Stopbits = new System.Windows.Forms.Label();
            this.comboBox_com_baud = new System.Windows.Forms.ComboBox();
            this.Transfer_COM_Label_Baudrate = new System.Windows.Forms.Label();
            this.tabPage_usb = new System.Windows.Forms.TabPage();
            this.label_USB = new System.Windows.Forms.Label();
            this.tabPage_gpib = new System.Windows.Forms.TabPage();
            this.label_GPIB = new System.Windows.Forms.Label();
            this.tabPage_lan = new System.Windows.Forms.TabPage();
            this.textBox_LAN_Port = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBox_LAN_IP = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.listBox_interface = new System.Windows.Forms.ListBox();
            this.Transfer_Label_Interface = new System.Windows.Forms.Label();
            this.Transfer_Button_Refresh = new System.Windows.Forms.Button();
            this.SelectInterface_Button_Abbrechen = new System.Windows.Forms.Button();
            this.SelectInterface_Button_OK = new System.Windows.Forms.Button();
            this.tabControl_Interface.SuspendLayout();
            this.tabPage_com.SuspendLayout();
            this.tabPage_usb.SuspendLayout();
            this.tabPage_gpib.SuspendLayout();
            this.tabPage_lan.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl_Interface
            // 
            this.tabControl_Interface.Controls.Add(this.tabPage_com);
            this.tabControl_Interface.Controls.Add(this.tabPage_usb);
            this.tabControl_Interface.Controls.Add(this.tabPage_gpib);
            this.tabControl_Interface.Controls.Add(this.tabPage_lan);
            this.tabControl_Interface.Location = new System.Drawing.Point(197, 9);
            this.tabControl_Interface.Name = "tabControl_Interface";
            this.tabControl_Interface.SelectedIndex = 0;
            this.tabControl_Interface.Size = new System.Drawing.Size(201, 170);
            this.tabControl_Interface.TabIndex = 22;
            // 
            // tabPage_com
            // 
            this.tabPage_com.Controls.Add(this.comboBox_com_handshake);
            this.tabPage_com.Controls.Add(this.Transfer_COM_Label_Handshake);
            this.tabPage_com.Controls.Add(this.comboBox_com_parity);
            this.tabPage_com.Controls.Add(this.Transfer_COM_Label_Parity);
            this.tabPage_com.Controls.Add(this.comboBox_com_stopbits);
            this.tabPage_com.Controls.Add(this.Transfer_COM_Label_Stopbits);
            this.tabPage_com.Controls.Add(this.comboBox_com_baud);
            this.tabPage_com.Controls.Add(this.Transfer_COM_Label_Baudrate);
            this.tabPage_com.Location = new System.Drawing.Point(4, 22);
            this.tabPage_com.Name = "tabPage_com";
            this.tabPage_com.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_com.Size = new System.Drawing.Size(193, 144);
            this.tabPage_com.TabIndex = 0;
            this.tabPage_com.Text = "COM";
            this.tabPage_com.UseVisualStyleBackColor = true;
            // 
            // comboBox_com_handshake
            // 
            this.comboBox_com_handshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_com_handshake.FormattingEnabled = true;
            this.comboBox_com_handshake.Items.AddRange(new object[] {
            "None",
            "RTS/CTS"});
            this.comboBox_com_handshake.Location = new System.Drawing.Point(83, 90);
            this.comboBox_com_handshake.Name = "comboBox_com_handshake";
            this.comboBox_com_handshake.Size = new System.Drawing.Size(103, 21);
            this.comboBox_com_handshake.TabIndex = 7;
            this.comboBox_com_handshake.SelectedIndexChanged += new System.EventHandler(this.comboBox_com_handshake_SelectedIndexChanged);
            // 
            // Transfer_COM_Label_Handshake
            // 
            this.Transfer_COM_Label_Handshake.AutoSize = true;
            this.Transfer_COM_Label_Handshake.Location = new System.Drawing.Point(6, 92);
            this.Transfer_COM_Label_Handshake.Name = "Transfer_COM_Label_Handshake";
            this.Transfer_COM_Label_Handshake.Size = new System.Drawing.Size(62, 13);
            this.Transfer_COM_Label_Handshake.TabIndex = 6;
            this.Transfer_COM_Label_Handshake.Text = "Handshake";
            // 
            // comboBox_com_parity
            // 
            this.comboBox_com_parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_com_parity.FormattingEnabled = true;
            this.comboBox_com_parity.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.comboBox_com_parity.Location = new System.Drawing.Point(83, 63);
            this.comboBox_com_parity.Name = "comboBox_com_parity";
            this.comboBox_com_parity.Size = new System.Drawing.Size(103, 21);
            this.comboBox_com_parity.TabIndex = 5;
            this.comboBox_com_parity.SelectedIndexChanged += new System.EventHandler(this.comboBox_com_parity_SelectedIndexChanged);
            // 
            // Transfer_COM_Label_Parity
            // 
            this.Transfer_COM_Label_Parity.AutoSize = true;
            this.Transfer_COM_Label_Parity.Location = new System.Drawing.Point(6, 65);
            this.Transfer_COM_Label_Parity.Name = "Transfer_COM_Label_Parity";
            this.Transfer_COM_Label_Parity.Size = new System.Drawing.Size(33, 13);
            this.Transfer_COM_Label_Parity.TabIndex = 4;
            this.Transfer_COM_Label_Parity.Text = "Parity";
            // 
            // comboBox_com_stopbits
            // 
            this.comboBox_com_stopbits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_com_stopbits.FormattingEnabled = true;
            this.comboBox_com_stopbits.Items.AddRange(new object[] {
            "1",
            "2"});
            this.comboBox_com_stopbits.Location = new System.Drawing.Point(83, 36);
            this.comboBox_com_stopbits.Name = "comboBox_com_stopbits";
            this.comboBox_com_stopbits.Size = new System.Drawing.Size(103, 21);
            this.comboBox_com_stopbits.TabIndex = 3;
            this.comboBox_com_stopbits.SelectedIndexChanged += new System.EventHandler(this.comboBox_com_stopbits_SelectedIndexChanged);
            // 
            // Transfer_COM_Label_Stopbits
            // 
            this.Transfer_COM_Label_Stopbits.AutoSize = true;
            this.Transfer_COM_Label_Stopbits.Location = new System.Drawing.Point(6, 38);
            this.Transfer_COM_Label_Stopbits.Name = "Transfer_COM_Label_Stopbits";
            this.Transfer_COM_Label_Stopbits.Size = new System.Drawing.Size(46, 13);
            this.Transfer_COM_Label_Stopbits.TabIndex = 2;
            this.Transfer_COM_Label_Stopbits.Text = "StopBits";
            // 
            // comboBox_com_baud
            // 
            this.comboBox_com_baud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_com_baud.FormattingEnabled = true;
            this.comboBox_com_baud.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBox_com_baud.Location = new System.Drawing.Point(83, 9);
            this.comboBox_com_baud.Name = "comboBox_com_baud";
            this.comboBox_com_baud.Size = new System.Drawing.Size(103, 21);
            this.comboBox_com_baud.TabIndex = 1;
            this.comboBox_com_baud.SelectedIndexChanged += new System.EventHandler(this.comboBox_com_baud_SelectedIndexChanged);
            // 
            // Transfer_COM_Label_Baudrate
            // 
            this.Transfer_COM_Label_Baudrate.AutoSize = true;
            this.Transfer_COM_Label_Baudrate.Location = new System.Drawing.Point(6, 12);
            this.Transfer_COM_Label_Baudrate.Name = "Transfer_COM_Label_Baudrate";
            this.Transfer_COM_Label_Baudrate.Size = new System.Drawing.Size(50, 13);
            this.Transfer_COM_Label_Baudrate.TabIndex = 0;
            this.Transfer_COM_Label_Baudrate.Text = "Baudrate";
            // 
            // tabPage_usb
            // 
            this.tabPage_usb.Controls.Add(this.label_USB);
            this.tabPage_usb.Location = new System.Drawing.Point(4, 22);
            this.tabPage_usb.Name = "tabPage_usb";
            this.tabPage_usb.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_usb.Size = new System.Drawing.Size(193, 144);
            this.tabPage_usb.TabIndex = 1;
            this.tabPage_usb.Text = "USB";
            this.tabPage_usb.UseVisualStyleBackColor = true;
            // 
            // label_USB
            // 
            this.label_USB.AutoSize = true;
            this.label_USB.Location = new System.Drawing.Point(6, 35);
            this.label_USB.Name = "label_USB";
            this.label_USB.Size = new System.Drawing.Size(71, 13);
            this.label_USB.TabIndex = 0;
            this.label_USB.Text = "Nothing to do";
            // 
            // tabPage_gpib
            // 
            this.tabPage_gpib.Controls.Add(this.label_GPIB);
            this.tabPage_gpib.Location = new System.Drawing.Point(4, 22);
            this.tabPage_gpib.Name = "tabPage_gpib";
            this.tabPage_gpib.Size = new System.Drawing.Size(193, 144);
            this.tabPage_gpib.TabIndex = 2;
            this.tabPage_gpib.Text = "GPIB";
            this.tabPage_gpib.UseVisualStyleBackColor = true;
            // 
            // label_GPIB
            // 
            this.label_GPIB.AutoSize = true;
            this.label_GPIB.Location = new System.Drawing.Point(3, 35);
            this.label_GPIB.Name = "label_GPIB";
            this.label_GPIB.Size = new System.Drawing.Size(71, 13);
            this.label_GPIB.TabIndex = 1;
            this.label_GPIB.Text = "Nothing to do";
            // 
            // tabPage_lan
            // 
            this.tabPage_lan.Controls.Add(this.textBox_LAN_Port);
            this.tabPage_lan.Controls.Add(this.label11);
            this.tabPage_lan.Controls.Add(this.textBox_LAN_IP);
            this.tabPage_lan.Controls.Add(this.label10);
            this.tabPage_lan.Location = new System.Drawing.Point(4, 22);
            this.tabPage_lan.Name = "tabPage_lan";
            this.tabPage_lan.Size = new System.Drawing.Size(193, 144);
            this.tabPage_lan.TabIndex = 3;
            this.tabPage_lan.Text = "LAN";
            this.tabPage_lan.UseVisualStyleBackColor = true;
            // 
            // textBox_LAN_Port
            // 
            this.textBox_LAN_Port.Location = new System.Drawing.Point(52, 37);
            this.textBox_LAN_Port.Name = "textBox_LAN_Port";
            this.textBox_LAN_Port.Size = new System.Drawing.Size(42, 20);
            this.textBox_LAN_Port.TabIndex = 3;
            this.textBox_LAN_Port.Text = "50000";
            this.textBox_LAN_Port.TextChanged += new System.EventHandler(this.textBox_LAN_Port_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(20, 40);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(26, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Port";
            // 
            // textBox_LAN_IP
            // 
            this.textBox_LAN_IP.Location = new System.Drawing.Point(43, 11);
            this.textBox_LAN_IP.Name = "textBox_LAN_IP";
            this.textBox_LAN_IP.Size = new System.Drawing.Size(89, 20);
            this.textBox_LAN_IP.TabIndex = 1;
            this.textBox_LAN_IP.Text = "192.168.10.10";
            this.textBox_LAN_IP.TextChanged += new System.EventHandler(this.textBox_LAN_IP_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 14);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "IP";
            // 
            // listBox_interface
            // 
            this.listBox_interface.FormattingEnabled = true;
            this.listBox_interface.Location = new System.Drawing.Point(2, 30);
            this.listBox_interface.Name = "listBox_interface";
            this.listBox_interface.Size = new System.Drawing.Size(189, 147);
            this.listBox_interface.TabIndex = 19;
            this.listBox_interface.SelectedIndexChanged += new System.EventHandler(this.listBox_interface_SelectedIndexChanged);
            // 
            // Transfer_Label_Interface
            // 
            this.Transfer_Label_Interface.AutoSize = true;
            this.Transfer_Label_Interface.Location = new System.Drawing.Point(-1, 9);
            this.Transfer_Label_Interface.Name = "Transfer_Label_Interface";
            this.Transfer_Label_Interface.Size = new System.Drawing.Size(64, 13);
            this.Transfer_Label_Interface.TabIndex = 18;
            this.Transfer_Label_Interface.Text = "Schnittstelle";
            // 
            // Transfer_Button_Refresh
            // 
            this.Transfer_Button_Refresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Transfer_Button_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("Transfer_Button_Refresh.Image")));
            this.Transfer_Button_Refresh.Location = new System.Drawing.Point(2, 181);
            this.Transfer_Button_Refresh.Name = "Transfer_Button_Refresh";
            this.Transfer_Button_Refresh.Size = new System.Drawing.Size(34, 34);
            this.Transfer_Button_Refresh.TabIndex = 23;
            this.Transfer_Button_Refresh.UseCompatibleTextRendering = true;
            this.Transfer_Button_Refresh.UseVisualStyleBackColor = true;
            this.Transfer_Button_Refresh.Click += new System.EventHandler(this.Transfer_Button_Refresh_Click);
            // 
            // SelectInterface_Button_Abbrechen
            // 
            this.SelectInterface_Button_Abbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SelectInterface_Button_Abbrechen.Image = ((System.Drawing.Image)(resources.GetObject("SelectInterface_Button_Abbrechen.Image")));
            this.SelectInterface_Button_Abbrechen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SelectInterface_Button_Abbrechen.Location = new System.Drawing.Point(249, 181);
            this.SelectInterface_Button_Abbrechen.Name = "SelectInterface_Button_Abbrechen";
            this.SelectInterface_Button_Abbrechen.Size = new System.Drawing.Size(145, 34);
            this.SelectInterface_Button_Abbrechen.TabIndex = 21;
            this.SelectInterface_Button_Abbrechen.Text = "Abbrechen";
            this.SelectInterface_Button_Abbrechen.UseVisualStyleBackColor = true;
            this.SelectInterface_Button_Abbrechen.Click += new System.EventHandler(this.SelectInterface_Button_Abbrechen_Click);
            // 
            // SelectInterface_Button_OK
            // 
            this.SelectInterface_Button_OK.Enabled = false;
            this.SelectInterface_Button_OK.Image = ((System.Drawing.Image)(resources.GetObject("SelectInterface_Button_OK.Image")));
            this.SelectInterface_Button_OK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SelectInterface_Button_OK.Location = new System.Drawing.Point(98, 181);
            this.SelectInterface_Button_OK.Name = "SelectInterface_Button_OK";
            this.SelectInterface_Button_OK.Size = new System.Drawing.Size(145, 34);
            this.SelectInterface_Button_OK.TabIndex = 20;
            this.SelectInterface_Button_OK.Text = "ok";
            this.SelectInterface_Button_OK.UseVisualStyleBackColor = true;
            this.SelectInterface_Button_OK.Click += new System.EventHandler(this.SelectInterface_Button_OK_Click);
            // 
            // Form_SelectInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.SelectInterface_Button_Abbrechen;
            this.ClientSize = new System.Drawing.Size(400, 219);
            this.Controls.Add(this.Transfer_Button_Refresh);
            this.Controls.Add(this.tabControl_Interface);
            this.Controls.Add(this.SelectInterface_Button_Abbrechen);
            this.Controls.Add(this.SelectInterface_Button_OK);
            this.Controls.Add(this.listBox_interface);
            this.Controls.Add(this.Transfer_Label_Interface);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Form_SelectInterface";
            this.ShowIcon = false;
            this.Text = "_Select interface";
            this.Load += new System.EventHandler(this.From_SelectInterface_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_SelectInterface_FormClosing_1);
            this.tabControl_Interface.ResumeLayout(false);
            this.tabPage_com.ResumeLayout(false);
            this.tabPage_com.PerformLayout();
            this.tabPage_usb.ResumeLayout(false);
            this.tabPage_usb.PerformLayout();
            this.tabPage_gpib.ResumeLayout(false);
            this.tabPage_gpib.PerformLayout();
            this.tabPage_lan.ResumeLayout(false);
            this.tabPage_lan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button Transfer_Button_Refresh;
        private System.Windows.Forms.TabControl tabControl_Interface;
        private System.Windows.Forms.TabPage tabPage_com;
        private System.Windows.Forms.ComboBox comboBox_com_handshake;
        private System.Windows.Forms.Label Transfer_COM_Label_Handshake;
        private System.Windows.Forms.ComboBox comboBox_com_parity;
        private System.Windows.Forms.Label Transfer_COM_Label_Parity;
        private System.Windows.Forms.ComboBox comboBox_com_stopbits;
        private System.Windows.Forms.Label Transfer_COM_Label_Stopbits;
        private System.Windows.Forms.ComboBox comboBox_com_baud;
        private System.Windows.Forms.Label Transfer_COM_Label_Baudrate;
        private System.Windows.Forms.TabPage tabPage_usb;
        private System.Windows.Forms.Label label_USB;
        private System.Windows.Forms.TabPage tabPage_gpib;
        private System.Windows.Forms.Label label_GPIB;
        private System.Windows.Forms.TabPage tabPage_lan;
        private System.Windows.Forms.TextBox textBox_LAN_Port;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBox_LAN_IP;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button SelectInterface_Button_Abbrechen;
        private System.Windows.Forms.Button SelectInterface_Button_OK;
        private System.Windows.Forms.ListBox listBox_interface;
        private System.Windows.Forms.Label Transfer_Label_Interface;
    }
}
