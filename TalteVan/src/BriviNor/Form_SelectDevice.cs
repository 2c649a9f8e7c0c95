/*
 * Lets the user pick an instrument from a grouped tree and a communication port, probes the ports
 * for instruments, and builds a configured MivomexIO from the choices. The constructor sets the UI
 * culture, builds the tree from DeviceListe, translates labels, scans the ports and then loads
 * stored values from default.cfg, section conf. The control event handlers copy each edit into the
 * shared Settings object, and both Scan and SchnittstelleInitialisieren read from it. OK saves
 * Settings to the file, builds IO from it and names IO after the chosen child node. Cancel leaves
 * IO null.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using BriviNor;

namespace BriviNor
{
    public partial class Form_SelectDevice : Form
    {
        /// <summary>
        /// Holds the current port choice, serial parameters and LAN address. The change handlers
        /// keep it in step with the controls, and SchnittstelleInitialisieren later turns it into
        /// the connection.
        /// </summary>
        private ISettings Settings;

        /// <summary>
        /// Result of the dialog. OK replaces it with a newly built connection, and Cancel sets it
        /// to null.
        /// </summary>
        public MivomexIO IO;

        /// <summary>
        /// Name of the UI culture in effect after the constructor. It is either the requested
        /// supported culture or the culture the thread already had.
        /// </summary>
        public String Sprachstring = "";

        public System.Resources.ResourceManager rm;

        /// <summary>
        /// Section name inside default.cfg, the decimal text of the cfg byte (for example 3 becomes
        /// "3"). Each section therefore stores its own settings.
        /// </summary>
        private string conf = "";
        /// <summary>
        /// Joined directly in front of "default.cfg" with no separator added, so it must be empty
        /// or end in a path separator.
        /// </summary>
        private string Pfad = "";

        public Form_SelectDevice(string[] DeviceListe, MivomexIO device, string lang, byte cfg, string pfad)
        {
            InitializeComponent();
            conf = cfg.ToString();
            Pfad = pfad;
            //Get the Manager
            rm = new System.Resources.ResourceManager("TalteVan.BriviNor.Sprachen.Sprache", typeof(Form_SelectDevice).Assembly);
            //Get the Language Information
            if (lang != null)
            {
                Sprachstring = lang;
                // Only these four cultures switch the thread's UI culture. Any other name keeps
                // the current culture and records its name instead.
                switch (lang)
                {
                    case "de-DE":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sprachstring);
                        break;
                    case "en-US":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sprachstring);
                        break;
                    case "es-ES":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sprachstring);
                        break;
                    case "fr-FR":
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sprachstring);
                        break;
                    default:
                        Sprachstring = Thread.CurrentThread.CurrentUICulture.ToString();
                        break;
                }
            }
            else 
            {
                Sprachstring = Thread.CurrentThread.CurrentUICulture.ToString();
            }
            Settings = new ISettings();
            IO = device;
            // Without a device list, the tree and its label are hidden and the port list moves to
            // the top-left corner to fill the space.
            if (DeviceListe == null)
            {
                //Steuerungslisten einstellen
                listBox_interface.Location = new Point(4, 4);
                treeView1.Enabled = false;
                treeView1.Visible = false;
                Transfer_Label_Devices.Enabled = false;
                Transfer_Label_Devices.Visible = false;
            }
            else
            {
                treeView1.Enabled = true;
                treeView1.Visible = true;
                Transfer_Label_Devices.Enabled = true;
                Transfer_Label_Devices.Visible = true;
                // Entries containing "*" become top-level nodes, and the entries after them become
                // children of the latest one. The flag is cleared on a header, so the header is
                // not also added as its own child. Example: ["A*", "x", "y", "B*", "z"] gives "A "
                // with children x and y, and "B " with child z.
                bool switcher = false;
                for (int i = 0; i <= DeviceListe.Length - 1; i++)
                {
                    if (DeviceListe[i].Contains("*"))
                    {
                        treeView1.Nodes.Add(DeviceListe[i].Replace("*", " "));

                        switcher = false;
                    }
                    if (switcher == true)
                    {
                        treeView1.Nodes[(treeView1.Nodes.Count - 1)].Nodes.Add(DeviceListe[i]);
                    }
                    switcher = true;
                }
                //für die anzeige ALLES aufklappen
                treeView1.ExpandAll();
                listBox_interface.Location = new Point(157, 28);
            }

            // Order matters here. The labels are translated first, then the ports are scanned, and
            // then SettingsLoad overwrites the combo boxes. Their change handlers push the loaded
            // values into Settings, which the Load event then reads back.
            ActualizeLanguage(rm);
            RefreshPorts();
            Scan();
            SettingsLoad();
        }

        
        /// <summary>
        /// Restores the saved serial and LAN values from section conf of default.cfg. If the file
        /// is missing or the section has an empty IP value, the designer defaults are kept.
        /// </summary>
        private void SettingsLoad()
        {
            if (System.IO.File.Exists(Pfad + "default.cfg"))
            {
                HConfiguration.CfgFile cfgFile = new HConfiguration.CfgFile(Pfad + "default.cfg");

                // A non-empty IP entry is treated as the sign that this section was saved before.
                if (cfgFile.getValue_String(conf, "IP") != "")
                {
                    // The combo boxes are stored by index, not by value, so reordering their Items
                    // changes what a saved number means. For example, index 4 in the baud list is
                    // "115200".
                    comboBox_com_baud.SelectedIndex = cfgFile.getValue_INT32(conf, "Baudrate");
                    comboBox_com_handshake.SelectedIndex = cfgFile.getValue_INT32(conf, "Handshake");
                    comboBox_com_parity.SelectedIndex = cfgFile.getValue_INT32(conf, "Parity");
                    comboBox_com_stopbits.SelectedIndex = cfgFile.getValue_INT32(conf, "Stopbits");
                    textBox_LAN_IP.Text = cfgFile.getValue_String(conf, "IP");
                    textBox_LAN_Port.Text = cfgFile.getValue_INT32(conf, "Port").ToString();
                }
            }

        }

        /// <summary>
        /// Creates an empty default.cfg if none exists, then writes every serial and LAN field into
        /// section conf. The combo boxes are written as indices, to match SettingsLoad.
        /// </summary>
        private void SettingsSave()
        {
            if (!System.IO.File.Exists(Pfad + "default.cfg"))
            {
                System.IO.File.Create(Pfad + "default.cfg").Close();
            }
            if (System.IO.File.Exists(Pfad + "default.cfg"))
            {
                HConfiguration.CfgFile cfgFile = new HConfiguration.CfgFile(Pfad + "default.cfg");

                cfgFile.setValue(conf, "Baudrate", comboBox_com_baud.SelectedIndex.ToString());
                cfgFile.setValue(conf, "Handshake", comboBox_com_handshake.SelectedIndex.ToString());
                cfgFile.setValue(conf, "Parity", comboBox_com_parity.SelectedIndex.ToString());
                cfgFile.setValue(conf, "Stopbits", comboBox_com_stopbits.SelectedIndex.ToString());
                cfgFile.setValue(conf, "IP",textBox_LAN_IP.Text);
                cfgFile.setValue(conf, "Port", textBox_LAN_Port.Text.ToString());
                // The designer makes this checkbox disabled and invisible, so the value written is
                // whatever its Checked state is, unchanged by the user.
                cfgFile.setValue(conf, "Saved",CheckBox_Geraet_immer_Waehlen.Checked.ToString());
                cfgFile.Save();
            }
        }


        /// <summary>
        /// Builds a connection object from the stored interface text. If the text matches none of
        /// the prefixes, it returns null.
        /// </summary>
        private MivomexIO SchnittstelleInitialisieren(ISettings settings)
        {
            MivomexIO ios = null;
            // Serial names are checked first because Linux names such as /dev/ttyUSB0 contain
            // "USB" and would otherwise take the USB branch.
            if (settings.Interface.StartsWith("COM") || settings.Interface.StartsWith("/dev/"))
            {
                string port = settings.Interface;
                // Strips the " [description]" suffix that Scan appends. For example, "COM3
                // [Model1]" becomes "COM3", then "3" after the replace, and "COM" + "3" is passed
                // on.
                if (port.Contains("["))
                    port = port.Remove(port.IndexOf('['), port.Length - port.IndexOf('[')).TrimEnd();
                port = port.Replace("COM", "");

                ios = new MivomexIO_Serialport();
                ios.SetParameter(port.StartsWith("/dev/") ? port.Trim() : "COM" + port,
                    settings.Com_Baudrate,
                    settings.Com_Handshake,
                    settings.Com_Parity,
                    settings.Com_StopBits);
            }
            else if (settings.Interface.Contains("USB"))
            {
                ios = new MivomexIO_USB(); ;
                // Drops the first four characters and cuts at any '/'. Only the first remaining
                // character is parsed, so the unit number is a single digit, for example "USB 3"
                // gives 3.
                var usbPort = settings.Interface.Remove(0, 4);
                if (settings.Interface.Contains("/"))
                    usbPort = usbPort.Remove(usbPort.IndexOf('/'), usbPort.Length - usbPort.IndexOf('/'));
                ios.SetParameter(uint.Parse(usbPort[0].ToString()));
            }
            else if (settings.Interface.Contains("LAN"))
            {
                ios = new MivomexIO_Ethernet();
                ios.SetParameter(settings.LAN_IP, settings.LAN_Port);
            }
            else if (settings.Interface.Contains("GPIB"))
            {
                ios = new MivomexIO_GPIB();
                var address = "";
                // The two characters at positions 5 and 6 form the address, for example "GPIB 12"
                // gives the byte 12. The name must be at least seven characters long.
                address += settings.Interface[5];
                address += settings.Interface[6];
                ios.SetParameter(byte.Parse(address));
            }

            return ios;
        }

        /// <summary>
        /// Sets a control's text from the resource whose key equals the control's Name. A thrown
        /// exception is swallowed, so the designer text stays. A key that is absent returns null
        /// rather than throwing.
        /// </summary>
        private static void SetString(System.Windows.Forms.Label obj, System.Resources.ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {

            }
        }
        private static void SetString(System.Windows.Forms.Button obj, System.Resources.ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }
        private static void SetString(System.Windows.Forms.CheckBox obj, System.Resources.ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }
        private static void SetString(System.Windows.Forms.RadioButton obj, System.Resources.ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the list contents with the port names reported by a plain MivomexIO instance.
        /// Any earlier selection and descriptions are lost.
        /// </summary>
        private void RefreshPorts()
        {
            MivomexIO io = new MivomexIO();
            listBox_interface.Items.Clear();
            listBox_interface.Items.AddRange(io.GetPortNames());
        }

        /// <summary>
        /// Probes every listed port with the SCPI identification query and appends the model to
        /// each responding entry. The Refresh button is disabled while the scan runs.
        /// </summary>
        private void Scan()
        {
            //Disable the buttons
            Transfer_Button_Refresh.Enabled = false;

            //First Refresh the Ports
            RefreshPorts();

            //Create a List for the Device found
            var listIO = new List<MivomexIO>();

            //Find all the devices
            for (int i = 0; i < listBox_interface.Items.Count; i++)
            {
                var item = listBox_interface.Items[i].ToString();

                // The branch order matches SchnittstelleInitialisieren, so a /dev/ttyUSB name is
                // probed as a serial port. Serial ports use the current Settings parameters, not
                // per-port values.
                if (item.StartsWith("COM") || item.StartsWith("/dev/"))   // serial names under Linux are /dev/tty*
                {
                    var io = new MivomexIO_Serialport();
                    io.SetParameter(item,
                    Settings.Com_Baudrate,
                    Settings.Com_Handshake,
                    Settings.Com_Parity,
                    Settings.Com_StopBits);
                    listIO.Add(io);
                }
                else if (item.Contains("USB"))
                {
                    listIO.Add(new MivomexIO_USB());
                    // Reads the unit digit at position 4, the same character
                    // SchnittstelleInitialisieren takes after removing four characters.
                    listIO[listIO.Count - 1].SetParameter(uint.Parse(item[4].ToString()));
                }
                else if (item.Contains("LAN"))
                {
                    var io = new MivomexIO_Ethernet();
                    io.SetParameter(Settings.LAN_IP, Settings.LAN_Port);
                    listIO.Add(io);
                }
                else if (item.Contains("GPIB"))
                {
                    var io = new MivomexIO_GPIB();
                    string address = "";
                    // Each digit is parsed on its own and then joined, for example '0' and '7'
                    // give "07", which becomes 7. A non-digit character throws here.
                    address += uint.Parse(item[5].ToString());
                    address += uint.Parse(item[6].ToString());
                    io.SetParameter(Convert.ToByte(address));
                    listIO.Add(io);
                }
            }

            //Test all the devices
            string[] description = new string[listIO.Count];

            //open all the ports
            for (int i = 0; i < listIO.Count; i++)
            {
                // An empty description means the port did not answer, and such entries are left
                // without a suffix. "Cannot Open" is the text the OK handler rejects.
                description[i] = "";
                if (listIO[i].Open())
                {
                    if (listIO[i].IsOpen())
                        listIO[i].Write("*idn?\n");
                    else
                        description[i] = "Cannot Open";
                }
                else
                    description[i] = "Cannot Open";
            }

            //Wait 300 ms
            System.Threading.Thread.Sleep(300);

            for (int i = 0; i < listIO.Count; i++)
            {
                if (listIO[i].IsOpen())
                {
                    if (listIO[i].BytesToRead() > 0)
                    {
                        var response = listIO[i].ReadExisting();
                        // An identification reply has comma-separated fields, and the second is
                        // taken. For example, "Maker,Model1,0,1.0" gives "Model1". A reply with no
                        // comma is marked "no SCPI".
                        var data = response.Split(',');
                        if (data.Length > 1)
                            description[i] = data[1];
                        else
                            description[i] = "no SCPI";
                    }
                    // Only ports that opened are closed here. Ports that failed to open keep their
                    // "Cannot Open" mark.
                    listIO[i].Close();
                }
            }

            for (int i = 0; i < listIO.Count; i++)
                if (description[i] != "")
                    listBox_interface.Items[i] = listBox_interface.Items[i] + " [" + description[i] + "]";

            // Reselects the earlier choice only when its full text, including any bracketed
            // suffix, still matches an item exactly.
            listBox_interface.SelectedItem = Settings.Interface;
            //Enable the Buttons
            Transfer_Button_Refresh.Enabled = true;
        }

        #region Application Specific
        /// <summary>
        /// Does nothing, and keeps the dialog open, unless a usable port and a child node (a device
        /// rather than a group header) are both selected.
        /// </summary>
        private void SelectInterface_Button_OK_Click(object sender, EventArgs e)
        {
            if (listBox_interface.SelectedItem != null)
            {
                String buffer = listBox_interface.SelectedItem.ToString();
                if (!buffer.Contains("Cannot Open"))
                {
                    if (treeView1.SelectedNode != null)
                    {
                        if (treeView1.SelectedNode.Parent != null)
                        {
                            //Interface(n) and parameter(s) to file save
                            SettingsSave();
                            IO = SchnittstelleInitialisieren(Settings);
                            // Walking from the root through the parent's index reaches the same
                            // node as SelectedNode in this two-level tree. Its text becomes the
                            // connection name.
                            IO.Name = treeView1.Nodes[treeView1.SelectedNode.Parent.Index].Nodes[treeView1.SelectedNode.Index].Text;
                            Close();
                        }
                    }
                }
            }
        }


        private void Transfer_Button_Refresh_Click(object sender, EventArgs e)
        {
            Scan();
        }

        /// <summary>
        /// Runs when the form is first shown, after the constructor. It rescans and then sets the
        /// controls from Settings by item text.
        /// </summary>
        private void From_SelectInterface_Load(object sender, EventArgs e)
        {
            Scan();

            //Refresh Com Port Settings
            comboBox_com_baud.SelectedItem = Settings.Com_Baudrate.ToString();
            // Values that have no matching entry, such as XOnXOff, leave the combo selection as it
            // is. The same applies to the parity and stop-bit switches below.
            switch (Settings.Com_Handshake)
            {
                case Handshake.RequestToSend:
                    comboBox_com_handshake.SelectedItem = "RTS/CTS";
                    break;
                case Handshake.None:
                    comboBox_com_handshake.SelectedItem = "None";
                    break;
                default:
                    break;
            }
            switch (Settings.Com_Parity)
            {
                case Parity.None:
                    comboBox_com_parity.SelectedItem = "None";
                    break;
                case Parity.Even:
                    comboBox_com_parity.SelectedItem = "Even";
                    break;
                case Parity.Odd:
                    comboBox_com_parity.SelectedItem = "Odd";
                    break;
                default:
                    break;
            }
            switch (Settings.Com_StopBits)
            {
                case StopBits.One:
                    comboBox_com_stopbits.SelectedItem = "1";
                    break;
                case StopBits.Two:
                    comboBox_com_stopbits.SelectedItem = "2";
                    break;
                default:
                    break;
            }

            textBox_LAN_Port.Text = Settings.LAN_Port.ToString();
            textBox_LAN_IP.Text = Settings.LAN_IP;
        }

        /// <summary>
        /// Also runs when Escape is pressed, because the designer makes this button the form's
        /// CancelButton.
        /// </summary>
        private void SelectInterface_Button_Abbrechen_Click(object sender, EventArgs e)
        {
            IO = null;
            Close();
        }
        private void listBox_interface_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox_interface.SelectedItem != null)
            {
                // Stores the full item text, suffix included. This is why
                // SchnittstelleInitialisieren strips everything from '[' onward.
                Settings.Interface = listBox_interface.SelectedItem.ToString();
                // The first matching substring chooses the tab, in the order COM, USB, LAN, GPIB.
                if (listBox_interface.SelectedItem.ToString().Contains("COM"))
                {
                    tabControl_Interface.SelectTab(tabPage_com);
                }
                else if (listBox_interface.SelectedItem.ToString().Contains("USB"))
                {
                    tabControl_Interface.SelectTab(tabPage_usb);
                }
                else if (listBox_interface.SelectedItem.ToString().Contains("LAN"))
                {
                    tabControl_Interface.SelectTab(tabPage_lan);
                }
                else if (listBox_interface.SelectedItem.ToString().Contains("GPIB"))
                {
                    tabControl_Interface.SelectTab(tabPage_gpib);
                }
            }
        }

        #endregion

        
        

        /// <summary>
        /// Only the controls listed here are translated. The LAN labels and the checkbox keep their
        /// designer text.
        /// </summary>
        private void ActualizeLanguage(System.Resources.ResourceManager rm)
        {
            SetString(SelectInterface_Button_OK, rm);
            SetString(SelectInterface_Button_Abbrechen, rm);
            SetString(Transfer_Label_Interface, rm);
            SetString(Transfer_Label_Devices, rm);
            SetString(Transfer_Button_Refresh, rm);

            SetString(label_USB, rm);
            SetString(label_GPIB, rm);

            SetString(Transfer_COM_Label_Handshake, rm);
            SetString(Transfer_COM_Label_Parity, rm);
            SetString(Transfer_COM_Label_Stopbits, rm);
            SetString(Transfer_COM_Label_Baudrate, rm);
        }


        private void comboBox_com_baud_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Parses the chosen item text, for example "115200" becomes 115200.
            Settings.Com_Baudrate = int.Parse(comboBox_com_baud.SelectedItem.ToString());
        }

        private void comboBox_com_handshake_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_com_handshake.SelectedItem.ToString())
            {
                case "None":
                    Settings.Com_Handshake = Handshake.None;
                    break;
                case "RTS/CTS":
                    Settings.Com_Handshake = Handshake.RequestToSend;
                    break;
                default:
                    break;
            }
        }

        private void comboBox_com_parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_com_parity.SelectedItem.ToString())
            {
                case "None":
                    Settings.Com_Parity = Parity.None;
                    break;
                case "Even":
                    Settings.Com_Parity = Parity.Even;
                    break;
                case "Odd":
                    Settings.Com_Parity = Parity.Odd;
                    break;
                default:
                    break;
            }
        }

        private void comboBox_com_stopbits_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_com_stopbits.SelectedItem.ToString())
            {
                case "1":
                    Settings.Com_StopBits = StopBits.One;
                    break;
                case "2":
                    Settings.Com_StopBits = StopBits.Two;
                    break;
                default:
                    break;
            }
        }

        private void textBox_LAN_IP_TextChanged(object sender, EventArgs e)
        {
            Settings.LAN_IP = textBox_LAN_IP.Text;
        }

        private void textBox_LAN_Port_TextChanged(object sender, EventArgs e)
        {
            int port;
            // Text that is not a number is ignored, so Settings keeps the last valid port. Typing
            // "5", "50", then "50a" leaves 50.
            if (int.TryParse(textBox_LAN_Port.Text, out port))
                Settings.LAN_Port = port;
        }

        private void Form_SelectInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        private void comboBox_device_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to FormClosing in the designer. With an empty body, closing always proceeds.
        /// </summary>
        private void Form_SelectDevice_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void Form_SelectDevice_FormClosed(object sender, FormClosedEventArgs e)
        {

        }


        /// <summary>
        /// Wired to the label's Click event. The body is empty, so clicking does nothing.
        /// </summary>
        private void Transfer_Label_Interface_Click(object sender, EventArgs e)
        {

        }

        private void treeView1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Highlights the newly selected device node. Group headers are not coloured.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                //nur bearbeiten wenn ein Kind des selektierten ist
                if (treeView1.SelectedNode.Parent != null)
                {
                    treeView1.Nodes[treeView1.SelectedNode.Parent.Index].Nodes[treeView1.SelectedNode.Index].BackColor = System.Drawing.Color.Yellow;
                }
            }
        }

        /// <summary>
        /// Runs before the selection moves. It resets the outgoing device node to white so that
        /// only one node stays yellow. If the outgoing selection was a group header, it clears the
        /// selection instead.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                //nur bearbeiten wenn ein Kind des selektierten ist
                if (treeView1.SelectedNode.Parent != null)
                {
                    treeView1.Nodes[treeView1.SelectedNode.Parent.Index].Nodes[treeView1.SelectedNode.Index].BackColor = Color.White;
                }
                else
                {
                    treeView1.SelectedNode = null;
                }
            }
        }


    }
}
