/*
 * Shows and edits the connection settings of a MivomexIO instrument interface in a WinForms user
 * control, plus the name, vendor and serial number of the attached device. Assigning the Interface
 * property hides every panel and shows only the one that matches the connection type. FillSettings
 * then copies the interface's values into that panel, and FillDevice fills the device box. Combo
 * box and text box handlers write user edits straight back into the same interface object. The LAN
 * handlers check the address and port, colour bad input red, and enable Ping and Refresh only
 * while the value parses. Captions come from a small key-to-text table, looked up by key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using TalteVan.Icons;


namespace BriviNor
{
	public class HMControlPortSettings : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Raised by bRefresh_Click after the device info has been re-read and shown, carrying the
        /// current interface.
        /// </summary>
        public event InterfaceRefreshedEventHandler AfterRefresh;
        public delegate void InterfaceRefreshedEventHandler(object sender, InterfaceContorolEventArgs e);
        /// <summary>
        /// Caption table: each entry is a two-element array of lookup key and display text,
        /// searched linearly by GiveTextFromTable.
        /// </summary>
        List<string[]> Language = new List<string[]>();
        private System.ComponentModel.IContainer components = null;
        private ComboBox cCOMBaud;
        private ComboBox cCOMStopBits;
        private ComboBox cCOMParity;
        private ComboBox cCOMHandshake;
        private Panel pCOM;
        private Label lCOMHandshake;
        private Label lCOMParity;
        private Label lCOMStopBits;
        private Label lCOMBaudrate;
        private Panel pLAN;
        private Label lLANPort;
        private Label lLANIP;
        private TextBox tLANIP;
        private TextBox tLANPort;
        private Label label1;
        private Button bPing;
        private Panel pUSB;
        private Label lUSBSerialnumber;
        private Panel pGPIB;
        private Label lGPIBNummber;
        private Panel pDemo;
        private Label label9;
        private Label lSerial;
        private Label lName;
        private PictureBox picDevice;
        private GroupBox gInterface;
        private GroupBox gDevice;
        private Label lVendor;
        private Label lUSBSerial;
        private Label lUSBDesk;
        private Label lUSBDescription;
        private Label lGPIBNr;
        private Button bRefresh;
        private ImageList PingImages;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Interface being edited; stays null until the Interface setter gets a non-null value, and
        /// every handler reads and casts it.
        /// </summary>
        private MivomexIO _Interface = null;
        /// <summary>
        /// Order matters: panels are hidden so nothing shows before an interface is assigned, the
        /// table is filled before ApplyLanguage reads it, and combo items exist before FillSettings
        /// selects them.
        /// </summary>
        public HMControlPortSettings()
		{
			InitializeComponent();
            HidePanels();
            // All four panels fill the group box, so whichever one the Interface setter makes
            // visible takes the whole area.
            pCOM.Dock = DockStyle.Fill;
            pGPIB.Dock = DockStyle.Fill;
            pLAN.Dock = DockStyle.Fill;
            pUSB.Dock = DockStyle.Fill;
            InitLanguage();
            InitPanels();
            ApplyLanguage();
        }
        /// <summary>
        /// Items are added as boxed int and enum values, so the unboxing casts in the
        /// SelectedIndexChanged handlers read back exactly these types.
        /// </summary>
        void InitPanels()
        {
            //COM
                cCOMBaud.Items.Clear();
                cCOMBaud.Items.Add(9600);
                cCOMBaud.Items.Add(19200);
                cCOMBaud.Items.Add(38400);
                cCOMBaud.Items.Add(57600);
                cCOMBaud.Items.Add(115200);

                cCOMParity.Items.Clear();
                cCOMParity.Items.Add(Parity.Even);
                cCOMParity.Items.Add(Parity.Mark);
                cCOMParity.Items.Add(Parity.Odd);
                cCOMParity.Items.Add(Parity.Space);
                cCOMParity.Items.Add(Parity.None);
                
                cCOMStopBits.Items.Clear();
                cCOMStopBits.Items.Add(StopBits.One);
                cCOMStopBits.Items.Add(StopBits.Two);
                cCOMStopBits.Items.Add(StopBits.OnePointFive);
                
                cCOMHandshake.Items.Clear();
                cCOMHandshake.Items.Add(Handshake.RequestToSend);
                cCOMHandshake.Items.Add(Handshake.RequestToSendXOnXOff);
                cCOMHandshake.Items.Add(Handshake.XOnXOff);
                cCOMHandshake.Items.Add(Handshake.None);
        }
        /// <summary>
        /// Also hides both group boxes, leaving the control blank until an interface is assigned.
        /// </summary>
        void HidePanels()
        {
            pCOM.Visible = false;
            pGPIB.Visible = false;
            pLAN.Visible = false;
            pUSB.Visible = false;
            gDevice.Visible = false;
            pDemo.Visible = false;
            gInterface.Visible = false;
        }
        public MivomexIO Interface
        {
            get { return _Interface; }
            // A null assignment is ignored and the previous interface stays in place.
            set
            {
                if (value != null)
                {
                    _Interface = value;
                    HidePanels();
                    switch (_Interface.ConnectionsType)
                    {
                        case ConnectionType.COM:
                            pCOM.Visible = true;
                            bRefresh.Enabled = true;
                            bPing.Visible = false;
                            break;
                        case ConnectionType.DEMO:
                            pDemo.Visible = true;
                            bRefresh.Enabled = true;
                            bPing.Visible = false;
                            break;
                        case ConnectionType.GPIB:
                            pGPIB.Visible = true;
                            bRefresh.Enabled = true;
                            bPing.Visible = false;
                            break;
                        case ConnectionType.LAN:
                            pLAN.Visible = true;
                            bRefresh.Enabled = true;
                            // Only LAN shows the Ping button, and its image is reset to the
                            // neutral "none" key so an old ok or fail result is not shown for a
                            // new interface.
                            bPing.ImageKey = "none";
                            bPing.Visible = true;
                            break;
                        case ConnectionType.USB:
                            pUSB.Visible = true;
                            bRefresh.Enabled = true;
                            bPing.Visible = false;
                            break;
                    }
                    gInterface.Visible = true;
                    gDevice.Visible = true;
                    // Runs after the panel is visible, so the values land in the panel that is
                    // shown.
                    FillSettings();
                    
                }
            }
        }

        /// <summary>
        /// Assigning SelectedItem or Text here goes through the controls, so their change handlers
        /// can run and write the values back into the interface, and the LAN IP passes through the
        /// same check as typed input.
        /// </summary>
        void FillSettings()
        {
            switch (_Interface.ConnectionsType)
            {
                case ConnectionType.COM:
                    MivomexIO_Serialport io = (MivomexIO_Serialport)_Interface;
                    cCOMBaud.SelectedItem = io.Serialport.BaudRate;
                    cCOMHandshake.SelectedItem = io.Serialport.Handshake;
                    cCOMParity.SelectedItem = io.Serialport.Parity;
                    cCOMStopBits.SelectedItem = io.Serialport.StopBits;
                    break;
                case ConnectionType.GPIB:
                // A DEMO interface is read through the GPIB type, so it must be a MivomexIO_GPIB.
                case ConnectionType.DEMO:
                    MivomexIO_GPIB gpib = (MivomexIO_GPIB)_Interface;
                    lGPIBNr.Text = gpib.PrimaryAdress.ToString();

                    break;
                case ConnectionType.LAN:
                    MivomexIO_Ethernet eth = (MivomexIO_Ethernet)_Interface;
                    tLANIP.Text = eth.IP;
                    tLANPort.Text = eth.Port.ToString();
                    break;
                case ConnectionType.USB:
                    MivomexIO_USB usb = (MivomexIO_USB)_Interface;
                    lUSBSerial.Text = usb.SerialNumber;
                    lUSBDesk.Text = usb.Description;
                    break;
            }
            FillDevice();
        }
        /// <summary>
        /// The device image is set for every instrument type, including NONE, before the text
        /// fields are chosen.
        /// </summary>
        void FillDevice()
        {
            picDevice.Image = HMIcons.GetImage(_Interface.Instrument, false);

            switch (_Interface.Instrument)
            {
                // With no device the name shows the "NoDevice" table text and the vendor and
                // serial labels are cleared; the early return skips the interface's own values.
                case DeviceType.NONE:
                    lName.Text = GiveTextFromTable("NoDevice");
                    lVendor.Text = "";
                    lSerial.Text = "";
                    return;
                default:

                    break;
            }

            lName.Text = _Interface.Name;
            lVendor.Text = _Interface.Vendor;
            lSerial.Text = _Interface.Serialnumber;


        }
        /// <summary>
        /// The cast to MivomexIO_Serialport gives null when no interface is set, so the null check
        /// skips the write.
        /// </summary>
        private void cCOMBaud_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MivomexIO_Serialport io = (MivomexIO_Serialport)_Interface;
            if (io != null)
            {
                io.Serialport.BaudRate = (int)cCOMBaud.SelectedItem;
            }
        }
        private void cCOMStopBits_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MivomexIO_Serialport io = (MivomexIO_Serialport)_Interface;
            if (io != null)
            {
                io.Serialport.StopBits = (StopBits)cCOMStopBits.SelectedItem;
            }
        }
        private void cCOMParity_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MivomexIO_Serialport io = (MivomexIO_Serialport)_Interface;
            if (io != null)
            {
                io.Serialport.Parity = (Parity)cCOMParity.SelectedItem;
            }
        }
        private void cCOMHandshake_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MivomexIO_Serialport io = (MivomexIO_Serialport)_Interface;
            if (io != null)
            {
                io.Serialport.Handshake = (Handshake)cCOMHandshake.SelectedItem;
            }
        }
        /// <summary>
        /// Re-reads device info from the hardware side, redraws only the device box and not the
        /// settings panel, then notifies any AfterRefresh subscriber.
        /// </summary>
        private void bRefresh_Click(object sender, System.EventArgs e)
        {
            if (Interface == null)
                return;
            Interface.GetDeviceInfo();
            FillDevice();
            if (AfterRefresh != null)
            {
                AfterRefresh(this, new InterfaceContorolEventArgs(Interface));
            }
        }
        /// <summary>
        /// Rewrites the typed address into a normalised form and checks it as a dotted IPv4
        /// address; only a valid four-part address is written to the interface.
        /// </summary>
        private void tLANIP_TextChanged(object sender, System.EventArgs e)
        {
            // The caret position is saved first, because assigning Text below moves the caret to
            // the start.
            int cursor = tLANIP.SelectionStart;
            bool _success = false;

            int one = -1;
            int two = -1;
            int three = -1;
            int four = -1;

            string s = tLANIP.Text;
            string[] split = s.Split('.');
            //Elemente beschneiden bis auf 3. Stellen
            for (int j = 0; j < split.Length; j++)
            {
                string s1 = split[j];
                // Each part is cut to three characters, so "1234" becomes "123".
                if (s1.Length > 3)
                    s1 = s1.Substring(0, 3);

                //Auf führende Nullern prüfen
                for (int i = 0; i < s1.Length; i++)
                {
                    // Leading zeros are stripped while the part is longer than one character, so
                    // "07" becomes "7" and a lone "0" stays "0".
                    if (s1[i] == '0' && s1.Length > 1)
                        s1 = s1.Remove(0, 1);
                    else
                    {
                        break;
                    }
                }

                split[j] = s1;
            }

            switch (split.Length)
            {
                //Nutzer hat alle Punkte gelöscht
                case 1:
						tLANIP.BackColor = Color.Red;
						tLANIP.Text = split[0];
						bPing.Enabled = false;
						bRefresh.Enabled = false;
                    break;
                case 2:
						tLANIP.BackColor = Color.Red;
						tLANIP.Text = split[0] + '.' + split[1];
						bPing.Enabled = false;
						bRefresh.Enabled = false;
                    break; ;
                case 3:
						tLANIP.BackColor = Color.Red;
						tLANIP.Text = split[0] + '.' + split[1] + '.' + split[2];
						bPing.Enabled = false;
						bRefresh.Enabled = false;
                    break;
                // A failed parse, such as an empty part, sets all four values to -1, so the range
                // check below rejects it.
                case 4:
                    try
                    {
                        one = int.Parse(split[0]);
                        two = int.Parse(split[1]);
                        three = int.Parse(split[2]);
                        four = int.Parse(split[3]);
                    }
                    catch { one = -1; two = -1; three = -1; four = -1; }

                    if (split[3] == "" || one < 0 || two < 0 || three < 0 || four < 0 ||
                                one > 255 || two > 255 || three > 255 || four > 255)
                    {
                        tLANIP.BackColor = Color.Red;
                        bPing.Enabled = false;
                        bRefresh.Enabled = false;
                    }
                    else
                    {
                        tLANIP.BackColor = Color.White;
                        bPing.Enabled = true;
                        bRefresh.Enabled = true;
                        _success = true;
                    }
                    // Setting Text from inside its own TextChanged handler can raise the handler
                    // again; the parts are already trimmed, so the nested pass rebuilds the same
                    // string.
                    tLANIP.Text = split[0] + '.' + split[1] + '.' + split[2] + '.' + split[3];
                    break;

                // Five or more parts are marked invalid, and the text is left as typed.
                default: // mehr als vier werden wohl selten 
						tLANIP.BackColor = Color.Red;
						bPing.Enabled = false;
						bRefresh.Enabled = false;
                    break;
            }
            // The saved caret is kept if it still lies inside the new text; otherwise it is moved
            // to just before the last character, since trimming shortened the text.
            if (cursor <= tLANIP.Text.Length || tLANIP.Text.Length == 0)
                tLANIP.SelectionStart = cursor;
            else
                tLANIP.SelectionStart = tLANIP.Text.Length - 1;

            // The address reaches the interface only after a full, in-range check, so a half-typed
            // address never replaces the stored IP.
            if (_success)
                ((MivomexIO_Ethernet)Interface).IP = tLANIP.Text;

        }

        /// <summary>
        /// Valid only for a LAN interface; the result of Ping(100) picks the "ok" or "fail" image
        /// from PingImages for the button.
        /// </summary>
        private void bPing_Click(object sender, System.EventArgs e)
        {

            if (Interface != null && Interface.ConnectionsType == ConnectionType.LAN)
            {
                MivomexIO_Ethernet io = (MivomexIO_Ethernet)Interface;
                if (io.Ping(100))
                    bPing.ImageKey = "ok";
                else
                    bPing.ImageKey = "fail";
            }
        }

        /// <summary>
        /// A port counts as valid only in the range 1 to 65535; text that does not parse, "0" or
        /// "70000" turns the box red and disables Ping and Refresh.
        /// </summary>
        private void tLANPort_TextChanged(object sender, System.EventArgs e)
        {
            int i = -1;
            try
            {
                i = int.Parse(tLANPort.Text);
            }
            catch
            {
                i = -1;
            }

            if (i <= 0 || i > 65535)
            {
                bPing.Enabled = false;
                bRefresh.Enabled = false;
                tLANPort.BackColor = Color.Red;
            }
            else
            {
                bPing.Enabled = true;
                bRefresh.Enabled = true;
                tLANPort.BackColor = Color.White;
                ((MivomexIO_Ethernet)Interface).Port = i;
            }
        }
        /// <summary>
        /// Initialisiert die Sprachtabelle
        /// </summary>
        private void InitLanguage()
        {
            Language.Add(new string[2] { "Interface", "Interface" });
            Language.Add(new string[2] { "Device", "Device" });
            Language.Add(new string[2] { "Serialnumber", "Serialnumber" });
            Language.Add(new string[2] { "Description", "Description" });
            Language.Add(new string[2] { "Bausrate", "Bausrate" });
            Language.Add(new string[2] { "Parity", "Parity" });
            Language.Add(new string[2] { "Stopbits", "Stopbits" });
            Language.Add(new string[2] { "Handshake", "Handshake" });
            Language.Add(new string[2] { "IP", "IP" });
            Language.Add(new string[2] { "Port", "Port" });
            Language.Add(new string[2] { "Number", "Number" });
            Language.Add(new string[2] { "NoDevice", "No device is connected" });
            Language.Add(new string[2] { "Ping", "Ping" });
            Language.Add(new string[2] { "Refresh", "Refresh" });
        }
        /// <summary>
        /// Wendet die ausgewählte Sprache an
        /// </summary>
        private void ApplyLanguage()
        {
            gInterface.Text = GiveTextFromTable("Interface");
            gDevice.Text = GiveTextFromTable("Device");
            lLANIP.Text = GiveTextFromTable("IP");
            lLANPort.Text = GiveTextFromTable("Port");
            lCOMBaudrate.Text = GiveTextFromTable("Bausrate");
            lCOMHandshake.Text = GiveTextFromTable("Handshake");
            lCOMParity.Text = GiveTextFromTable("Parity");
            lCOMStopBits.Text = GiveTextFromTable("Stopbits");
            lGPIBNr.Text = GiveTextFromTable("Number");
            lUSBDescription.Text = GiveTextFromTable("Description");
            lUSBSerialnumber.Text = GiveTextFromTable("Serialnumber");
            bRefresh.Text = GiveTextFromTable("Refresh");
            bPing.Text = GiveTextFromTable("Ping");
        }
        /// <summary>
        /// Rückgabe eines Strings aus der Sprachtabelle
        /// </summary>
        private string GiveTextFromTable(string s)
        {
            foreach (string[] text in Language)
            {
                if (s == text[0])
                    return text[1];
            }
            return "";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HMControlPortSettings));
            this.cCOMBaud = new System.Windows.Forms.ComboBox();
            this.cCOMStopBits = new System.Windows.Forms.ComboBox();
            this.cCOMParity = new System.Windows.Forms.ComboBox();
            this.cCOMHandshake = new System.Windows.Forms.ComboBox();
            this.pCOM = new System.Windows.Forms.Panel();
            this.lCOMHandshake = new System.Windows.Forms.Label();
            this.lCOMParity = new System.Windows.Forms.Label();
            this.lCOMStopBits = new System.Windows.Forms.Label();
            this.lCOMBaudrate = new System.Windows.Forms.Label();
            this.pLAN = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tLANPort = new System.Windows.Forms.TextBox();
            this.tLANIP = new System.Windows.Forms.TextBox();
            this.lLANPort = new System.Windows.Forms.Label();
            this.lLANIP = new System.Windows.Forms.Label();
            this.bPing = new System.Windows.Forms.Button();
            this.PingImages = new System.Windows.Forms.ImageList(this.components);
            this.pUSB = new System.Windows.Forms.Panel();
            this.lUSBDesk = new System.Windows.Forms.Label();
            this.lUSBDescription = new System.Windows.Forms.Label();
            this.lUSBSerial = new System.Windows.Forms.Label();
            this.lUSBSerialnumber = new System.Windows.Forms.Label();
            this.pGPIB = new System.Windows.Forms.Panel();
            this.lGPIBNr = new System.Windows.Forms.Label();
            this.lGPIBNummber = new System.Windows.Forms.Label();
            this.pDemo = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.lSerial = new System.Windows.Forms.Label();
            this.lName = new System.Windows.Forms.Label();
            this.picDevice = new System.Windows.Forms.PictureBox();
            this.gInterface = new System.Windows.Forms.GroupBox();
            this.gDevice = new System.Windows.Forms.GroupBox();
            this.lVendor = new System.Windows.Forms.Label();
            this.bRefresh = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pCOM.SuspendLayout();
            this.pLAN.SuspendLayout();
            this.pUSB.SuspendLayout();
            this.pGPIB.SuspendLayout();
            this.pDemo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDevice)).BeginInit();
            this.gInterface.SuspendLayout();
            this.gDevice.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cCOMBaud
            // 
            this.cCOMBaud.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cCOMBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cCOMBaud.FormattingEnabled = true;
            this.cCOMBaud.Location = new System.Drawing.Point(87, 7);
            this.cCOMBaud.Name = "cCOMBaud";
            this.cCOMBaud.Size = new System.Drawing.Size(105, 21);
            this.cCOMBaud.TabIndex = 0;
            this.cCOMBaud.SelectedIndexChanged += new System.EventHandler(this.cCOMBaud_SelectedIndexChanged);
            // 
            // cCOMStopBits
            // 
            this.cCOMStopBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cCOMStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cCOMStopBits.FormattingEnabled = true;
            this.cCOMStopBits.Location = new System.Drawing.Point(87, 42);
            this.cCOMStopBits.Name = "cCOMStopBits";
            this.cCOMStopBits.Size = new System.Drawing.Size(105, 21);
            this.cCOMStopBits.TabIndex = 1;
            this.cCOMStopBits.SelectedIndexChanged += new System.EventHandler(this.cCOMStopBits_SelectedIndexChanged);
            // 
            // cCOMParity
            // 
            this.cCOMParity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cCOMParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cCOMParity.FormattingEnabled = true;
            this.cCOMParity.Location = new System.Drawing.Point(87, 77);
            this.cCOMParity.Name = "cCOMParity";
            this.cCOMParity.Size = new System.Drawing.Size(105, 21);
            this.cCOMParity.TabIndex = 2;
            this.cCOMParity.SelectedIndexChanged += new System.EventHandler(this.cCOMParity_SelectedIndexChanged);
            // 
            // cCOMHandshake
            // 
            this.cCOMHandshake.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cCOMHandshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cCOMHandshake.FormattingEnabled = true;
            this.cCOMHandshake.Location = new System.Drawing.Point(87, 112);
            this.cCOMHandshake.Name = "cCOMHandshake";
            this.cCOMHandshake.Size = new System.Drawing.Size(105, 21);
            this.cCOMHandshake.TabIndex = 3;
            this.cCOMHandshake.SelectedIndexChanged += new System.EventHandler(this.cCOMHandshake_SelectedIndexChanged);
            // 
            // pCOM
            // 
            this.pCOM.Controls.Add(this.lCOMHandshake);
            this.pCOM.Controls.Add(this.lCOMParity);
            this.pCOM.Controls.Add(this.lCOMStopBits);
            this.pCOM.Controls.Add(this.lCOMBaudrate);
            this.pCOM.Controls.Add(this.cCOMHandshake);
            this.pCOM.Controls.Add(this.cCOMBaud);
            this.pCOM.Controls.Add(this.cCOMParity);
            this.pCOM.Controls.Add(this.cCOMStopBits);
            this.pCOM.Location = new System.Drawing.Point(9, 175);
            this.pCOM.Name = "pCOM";
            this.pCOM.Size = new System.Drawing.Size(200, 150);
            this.pCOM.TabIndex = 4;
            // 
            // lCOMHandshake
            // 
            this.lCOMHandshake.AutoSize = true;
            this.lCOMHandshake.Location = new System.Drawing.Point(8, 115);
            this.lCOMHandshake.Name = "lCOMHandshake";
            this.lCOMHandshake.Size = new System.Drawing.Size(68, 13);
            this.lCOMHandshake.TabIndex = 7;
            this.lCOMHandshake.Text = "_Handshake";
            // 
            // lCOMParity
            // 
            this.lCOMParity.AutoSize = true;
            this.lCOMParity.Location = new System.Drawing.Point(8, 80);
            this.lCOMParity.Name = "lCOMParity";
            this.lCOMParity.Size = new System.Drawing.Size(39, 13);
            this.lCOMParity.TabIndex = 6;
            this.lCOMParity.Text = "_Parity";
            // 
            // lCOMStopBits
            // 
            this.lCOMStopBits.AutoSize = true;
            this.lCOMStopBits.Location = new System.Drawing.Point(8, 45);
            this.lCOMStopBits.Name = "lCOMStopBits";
            this.lCOMStopBits.Size = new System.Drawing.Size(51, 13);
            this.lCOMStopBits.TabIndex = 5;
            this.lCOMStopBits.Text = "_Stopbits";
            // 
            // lCOMBaudrate
            // 
            this.lCOMBaudrate.AutoSize = true;
            this.lCOMBaudrate.Location = new System.Drawing.Point(8, 10);
            this.lCOMBaudrate.Name = "lCOMBaudrate";
            this.lCOMBaudrate.Size = new System.Drawing.Size(56, 13);
            this.lCOMBaudrate.TabIndex = 4;
            this.lCOMBaudrate.Text = "_Baudrate";
            // 
            // pLAN
            // 
            this.pLAN.Controls.Add(this.label1);
            this.pLAN.Controls.Add(this.tLANPort);
            this.pLAN.Controls.Add(this.tLANIP);
            this.pLAN.Controls.Add(this.lLANPort);
            this.pLAN.Controls.Add(this.lLANIP);
            this.pLAN.Location = new System.Drawing.Point(9, 19);
            this.pLAN.Name = "pLAN";
            this.pLAN.Size = new System.Drawing.Size(200, 150);
            this.pLAN.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(122, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = ":";
            // 
            // tLANPort
            // 
            this.tLANPort.Location = new System.Drawing.Point(138, 32);
            this.tLANPort.Name = "tLANPort";
            this.tLANPort.Size = new System.Drawing.Size(46, 20);
            this.tLANPort.TabIndex = 6;
            this.tLANPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tLANPort.TextChanged += new System.EventHandler(this.tLANPort_TextChanged);
            // 
            // tLANIP
            // 
            this.tLANIP.Location = new System.Drawing.Point(19, 32);
            this.tLANIP.Name = "tLANIP";
            this.tLANIP.Size = new System.Drawing.Size(97, 20);
            this.tLANIP.TabIndex = 5;
            this.tLANIP.TextChanged += new System.EventHandler(this.tLANIP_TextChanged);
            // 
            // lLANPort
            // 
            this.lLANPort.AutoSize = true;
            this.lLANPort.Location = new System.Drawing.Point(135, 16);
            this.lLANPort.Name = "lLANPort";
            this.lLANPort.Size = new System.Drawing.Size(32, 13);
            this.lLANPort.TabIndex = 4;
            this.lLANPort.Text = "_Port";
            // 
            // lLANIP
            // 
            this.lLANIP.AutoSize = true;
            this.lLANIP.Location = new System.Drawing.Point(16, 16);
            this.lLANIP.Name = "lLANIP";
            this.lLANIP.Size = new System.Drawing.Size(58, 13);
            this.lLANIP.TabIndex = 3;
            this.lLANIP.Text = "_IP Adress";
            // 
            // bPing
            // 
            this.bPing.ImageKey = "none";
            this.bPing.ImageList = this.PingImages;
            this.bPing.Location = new System.Drawing.Point(99, 3);
            this.bPing.Name = "bPing";
            this.bPing.Size = new System.Drawing.Size(90, 34);
            this.bPing.TabIndex = 2;
            this.bPing.Text = "_Ping";
            this.bPing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPing.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.bPing.UseVisualStyleBackColor = true;
            this.bPing.Click += new System.EventHandler(this.bPing_Click);
            // 
            // PingImages
            // 
            this.PingImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("PingImages.ImageStream")));
            this.PingImages.TransparentColor = System.Drawing.Color.Transparent;
            this.PingImages.Images.SetKeyName(0, "ok");
            this.PingImages.Images.SetKeyName(1, "fail");
            this.PingImages.Images.SetKeyName(2, "none");
            // 
            // pUSB
            // 
            this.pUSB.Controls.Add(this.lUSBDesk);
            this.pUSB.Controls.Add(this.lUSBDescription);
            this.pUSB.Controls.Add(this.lUSBSerial);
            this.pUSB.Controls.Add(this.lUSBSerialnumber);
            this.pUSB.Location = new System.Drawing.Point(221, 19);
            this.pUSB.Name = "pUSB";
            this.pUSB.Size = new System.Drawing.Size(200, 150);
            this.pUSB.TabIndex = 6;
            // 
            // lUSBDesk
            // 
            this.lUSBDesk.AutoSize = true;
            this.lUSBDesk.Location = new System.Drawing.Point(85, 85);
            this.lUSBDesk.Name = "lUSBDesk";
            this.lUSBDesk.Size = new System.Drawing.Size(69, 13);
            this.lUSBDesk.TabIndex = 6;
            this.lUSBDesk.Text = "_Desrctiption";
            // 
            // lUSBDescription
            // 
            this.lUSBDescription.AutoSize = true;
            this.lUSBDescription.Location = new System.Drawing.Point(7, 85);
            this.lUSBDescription.Name = "lUSBDescription";
            this.lUSBDescription.Size = new System.Drawing.Size(69, 13);
            this.lUSBDescription.TabIndex = 5;
            this.lUSBDescription.Text = "_Desrctiption";
            // 
            // lUSBSerial
            // 
            this.lUSBSerial.AutoSize = true;
            this.lUSBSerial.Location = new System.Drawing.Point(85, 52);
            this.lUSBSerial.Name = "lUSBSerial";
            this.lUSBSerial.Size = new System.Drawing.Size(72, 13);
            this.lUSBSerial.TabIndex = 4;
            this.lUSBSerial.Text = "_serialnumber";
            // 
            // lUSBSerialnumber
            // 
            this.lUSBSerialnumber.AutoSize = true;
            this.lUSBSerialnumber.Location = new System.Drawing.Point(7, 52);
            this.lUSBSerialnumber.Name = "lUSBSerialnumber";
            this.lUSBSerialnumber.Size = new System.Drawing.Size(74, 13);
            this.lUSBSerialnumber.TabIndex = 3;
            this.lUSBSerialnumber.Text = "_Serialnumber";
            // 
            // pGPIB
            // 
            this.pGPIB.Controls.Add(this.lGPIBNr);
            this.pGPIB.Controls.Add(this.lGPIBNummber);
            this.pGPIB.Location = new System.Drawing.Point(221, 175);
            this.pGPIB.Name = "pGPIB";
            this.pGPIB.Size = new System.Drawing.Size(200, 150);
            this.pGPIB.TabIndex = 7;
            // 
            // lGPIBNr
            // 
            this.lGPIBNr.AutoSize = true;
            this.lGPIBNr.Location = new System.Drawing.Point(85, 22);
            this.lGPIBNr.Name = "lGPIBNr";
            this.lGPIBNr.Size = new System.Drawing.Size(44, 13);
            this.lGPIBNr.TabIndex = 4;
            this.lGPIBNr.Text = "Number";
            // 
            // lGPIBNummber
            // 
            this.lGPIBNummber.AutoSize = true;
            this.lGPIBNummber.Location = new System.Drawing.Point(7, 22);
            this.lGPIBNummber.Name = "lGPIBNummber";
            this.lGPIBNummber.Size = new System.Drawing.Size(50, 13);
            this.lGPIBNummber.TabIndex = 3;
            this.lGPIBNummber.Text = "_Number";
            // 
            // pDemo
            // 
            this.pDemo.Controls.Add(this.label9);
            this.pDemo.Location = new System.Drawing.Point(427, 19);
            this.pDemo.Name = "pDemo";
            this.pDemo.Size = new System.Drawing.Size(200, 150);
            this.pDemo.TabIndex = 8;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(44, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Number";
            // 
            // lSerial
            // 
            this.lSerial.AutoSize = true;
            this.lSerial.Location = new System.Drawing.Point(8, 60);
            this.lSerial.Name = "lSerial";
            this.lSerial.Size = new System.Drawing.Size(82, 13);
            this.lSerial.TabIndex = 2;
            this.lSerial.Text = "_Serialnummber";
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(8, 40);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(41, 13);
            this.lName.TabIndex = 1;
            this.lName.Text = "_Name";
            // 
            // picDevice
            // 
            this.picDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picDevice.Location = new System.Drawing.Point(137, 19);
            this.picDevice.Name = "picDevice";
            this.picDevice.Size = new System.Drawing.Size(64, 64);
            this.picDevice.TabIndex = 0;
            this.picDevice.TabStop = false;
            // 
            // gInterface
            // 
            this.gInterface.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gInterface.Controls.Add(this.pLAN);
            this.gInterface.Controls.Add(this.pDemo);
            this.gInterface.Controls.Add(this.pCOM);
            this.gInterface.Controls.Add(this.pUSB);
            this.gInterface.Controls.Add(this.pGPIB);
            this.gInterface.Location = new System.Drawing.Point(6, 3);
            this.gInterface.Name = "gInterface";
            this.gInterface.Size = new System.Drawing.Size(210, 315);
            this.gInterface.TabIndex = 11;
            this.gInterface.TabStop = false;
            this.gInterface.Text = "_Interface settings";
            // 
            // gDevice
            // 
            this.gDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gDevice.Controls.Add(this.lVendor);
            this.gDevice.Controls.Add(this.lSerial);
            this.gDevice.Controls.Add(this.lName);
            this.gDevice.Controls.Add(this.picDevice);
            this.gDevice.Cursor = System.Windows.Forms.Cursors.Default;
            this.gDevice.Location = new System.Drawing.Point(6, 364);
            this.gDevice.Name = "gDevice";
            this.gDevice.Size = new System.Drawing.Size(210, 93);
            this.gDevice.TabIndex = 12;
            this.gDevice.TabStop = false;
            this.gDevice.Text = "_Device";
            this.gDevice.UseCompatibleTextRendering = true;
            // 
            // lVendor
            // 
            this.lVendor.AutoSize = true;
            this.lVendor.Location = new System.Drawing.Point(8, 19);
            this.lVendor.Name = "lVendor";
            this.lVendor.Size = new System.Drawing.Size(47, 13);
            this.lVendor.TabIndex = 3;
            this.lVendor.Text = "_Vendor";
            // 
            // bRefresh
            // 
            this.bRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bRefresh.Image = ((System.Drawing.Image)(resources.GetObject("bRefresh.Image")));
            this.bRefresh.Location = new System.Drawing.Point(3, 3);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(90, 34);
            this.bRefresh.TabIndex = 13;
            this.bRefresh.Text = "_Refresh";
            this.bRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.bRefresh.UseVisualStyleBackColor = true;
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.bRefresh);
            this.flowLayoutPanel1.Controls.Add(this.bPing);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 321);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(216, 43);
            this.flowLayoutPanel1.TabIndex = 14;
            // 
            // HMControlPortSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.gDevice);
            this.Controls.Add(this.gInterface);
            this.Name = "HMControlPortSettings";
            this.Size = new System.Drawing.Size(222, 462);
            this.pCOM.ResumeLayout(false);
            this.pCOM.PerformLayout();
            this.pLAN.ResumeLayout(false);
            this.pLAN.PerformLayout();
            this.pUSB.ResumeLayout(false);
            this.pUSB.PerformLayout();
            this.pGPIB.ResumeLayout(false);
            this.pGPIB.PerformLayout();
            this.pDemo.ResumeLayout(false);
            this.pDemo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDevice)).EndInit();
            this.gInterface.ResumeLayout(false);
            this.gDevice.ResumeLayout(false);
            this.gDevice.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// Carries the interface to AfterRefresh subscribers; the reference can only be set through
        /// the constructor.
        /// </summary>
        public class InterfaceContorolEventArgs
        {
            MivomexIO _io;

            /// <summary>
            /// Stores the reference passed in, which may be any MivomexIO subtype.
            /// </summary>
            public InterfaceContorolEventArgs(MivomexIO io)
            {
                this.IO = io;
            }
            public MivomexIO IO
            {
                get { return _io; }
                private set { _io = value; }
            }
        }
    }
}
