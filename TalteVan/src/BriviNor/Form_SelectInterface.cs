/*
 * Shows a dialog that lists the USB, COM, GPIB, LAN and demo interfaces, lets the user set serial
 * and LAN parameters, and on OK builds a MivomexIO for the chosen entry and leaves it in the IO
 * field. On load it scans the ports. When PortScan is set, the scan sends "*idn?" to each port and
 * appends the reply's model field to the list entry. It then restores the last choices from
 * default.cfg under the section named by cfg. The combo boxes and text boxes write into the shared
 * ISettings object through their change handlers, and SchnittstelleInitialisieren reads that
 * object, so those handlers must have run before OK is pressed. With autoconnect set, the form
 * hides itself, rescans, selects the entry stored as LastPort and presses OK itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Resources;
using System.Windows.Forms;

namespace BriviNor
{
    #region Using Directives

    #endregion

    internal partial class Form_SelectInterface : Form
    {
        #region SettingsDeclaration
        /// <summary>
        /// Shared state of the dialog: the selected list text, the serial parameters and the LAN IP
        /// and port. The event handlers fill it, Scan probes with it, and
        /// SchnittstelleInitialisieren builds the connection from it.
        /// </summary>
        ISettings Settings;
        #endregion SettingsDeclaration

        /// <summary>
        /// Starts as the device passed to the constructor, is replaced by OK_Click and set to null
        /// by the cancel button; closing the window any other way leaves the passed device in
        /// place.
        /// </summary>
        public MivomexIO IO;                                 // IO instance for return

        public ResourceManager rm;                         // Language-string

        public string Sprachstring = "";

        /// <summary>
        /// When true, Scan opens every port it built and sends "*idn?" to it before the list is
        /// shown.
        /// </summary>
        private bool PortScan;                             // In addition searching in the available interfaces for a SCPI-device
        private bool autoConnect;                          // automatic connection to device

        /// <summary>
        /// The cfg byte written as a decimal string and used as the section name in default.cfg,
        /// e.g. cfg 3 gives section "3".
        /// </summary>
        string conf = "";                                  // section of the *.cfg-file in which the settings are stored
        /// <summary>
        /// The full list text saved as LastPort, including any " [...]" suffix from the scan, so
        /// auto-connect finds it only if the new scan produces exactly the same text.
        /// </summary>
        string autoPort = "";

        /// <summary>
        /// Concatenated directly with "default.cfg", so it must end with a path separator to name a
        /// file inside a folder.
        /// </summary>
        string sttingsPfad = "";                           // In that path the *.cfg - file is stored

        bool hamegonly = true;

        /// <summary>
        /// Form to select interface and start the connetion to a device
        /// </summary>
        /// <param name="device"></param>                  // instance of a device
        /// <param name="autoconnect"></param>             // auto connect to device
        /// <param name="lang"></param>                    // select language "en-US" or "de-DE"
        /// <param name="cfg"></param>                     // number of the section in the *.cfg-file
        /// <param name="portscan"></param>                // in addition to all possible interfaces searching for an available SCPI device
        /// <param name="SettingsPfad"></param>            // path to a *cfg-file where the last settings were logged
        /// <param name="MivomexOnly"></param>      // search only for HM-devices
        public Form_SelectInterface(MivomexIO device, bool autoconnect, string lang, byte cfg, bool portscan, string SettingsPfad, bool MivomexOnly)
        {
            autoConnect = autoconnect;
            InitializeComponent();
            PortScan = portscan;
            hamegonly = MivomexOnly;

            // ToString on a byte gives its plain decimal digits, which become the config section
            // name.
            conf = cfg.ToString();

            sttingsPfad = SettingsPfad;

            #region Sprachabfrage
            // "de-DE" selects the German resources; "en-US" and any other value, null included,
            // fall back to the English ones.
            switch (lang)
            {
                case "de-DE":
                    rm = new ResourceManager("TalteVan.Language_de", typeof (Form_SelectInterface).Assembly);
                    break;
                case "en-US":
                    rm = new ResourceManager("TalteVan.Language_en", typeof (Form_SelectInterface).Assembly);
                    break;
                default:
                    rm = new ResourceManager("TalteVan.Language_en", typeof (Form_SelectInterface).Assembly);
                    break;
            }
            #endregion Sprachabfrage

            // A fresh settings object; its starting values are what the first Scan in the Load
            // handler probes with, because SettingsLoad runs only after that scan.
            Settings = new ISettings();

            IO = device;
            // Must come after InitializeComponent, since SetString reads the Name and writes the
            // Text of controls that it creates.
            ActualizeLanguage(rm);
        }

        /// <summary>
        /// Same as the full constructor, but it sets neither the settings path nor the MivomexOnly
        /// flag; sttingsPfad keeps its field initializer.
        /// </summary>
        public Form_SelectInterface(MivomexIO device, bool autoconnect, string lang, byte cfg, bool portscan)
        {
            autoConnect = autoconnect;
            InitializeComponent();
            PortScan = portscan;

            conf = cfg.ToString();

            #region Sprachabfrage
            switch (lang)
            {
                case "de-DE":
                    rm = new ResourceManager("TalteVan.Language_de", typeof (Form_SelectInterface).Assembly);
                    break;
                case "en-US":
                    rm = new ResourceManager("TalteVan.Language_en", typeof (Form_SelectInterface).Assembly);
                    break;
                default:
                    rm = new ResourceManager("TalteVan.Language_en", typeof (Form_SelectInterface).Assembly);
                    break;
            }
            #endregion Sprachabfrage

            Settings = new ISettings();

            IO = device;
            ActualizeLanguage(rm);
        }

        /// <summary>
        /// Overload without a language argument, so the dialog always comes up in English.
        /// </summary>
        public Form_SelectInterface(MivomexIO device, bool autoconnect, byte cfg, bool portscan)
        {
            autoConnect = autoconnect;
            InitializeComponent();
            PortScan = portscan;

            conf = cfg.ToString();

            Settings = new ISettings();

            IO = device;

            #region Sprachabfrage
            // The switch is on a constant that matches neither case, so this overload always takes
            // the default branch.
            switch ("")
            {
                case "de-DE":
                    rm = new ResourceManager("TalteVan.Language_de", typeof(Form_SelectInterface).Assembly);
                    break;
                case "en-US":
                    rm = new ResourceManager("TalteVan.Language_en", typeof(Form_SelectInterface).Assembly);
                    break;
                default:
                    rm = new ResourceManager("TalteVan.Language_en", typeof(Form_SelectInterface).Assembly);
                    break;
            }
            #endregion Sprachabfrage

            ActualizeLanguage(rm);
        }

        #region Einstellungen sichern/Laden

        /// <summary>
        /// Restores the controls from default.cfg. It does so only when the file exists and the
        /// section has a non-empty IP entry, which SettingsSave always writes.
        /// </summary>
        private void SettingsLoad()                                                          // Reads the last settings from a *.cfg-file
        {
            if (System.IO.File.Exists(sttingsPfad + "default.cfg"))
            {
                HConfiguration.CfgFile configFile = new HConfiguration.CfgFile(sttingsPfad + "default.cfg");
                
                if (configFile.getValue_String(conf, "IP") != "")
                {
                    // The stored values are list indices, not rates. For example Baudrate=2
                    // selects "38400" in the list 9600, 19200, 38400, 57600, 115200. Setting
                    // SelectedIndex fires the SelectedIndexChanged handler, which copies the
                    // choice into Settings.
                    comboBox_com_baud.SelectedIndex = configFile.getValue_INT32(conf, "Baudrate");
                    comboBox_com_handshake.SelectedIndex = configFile.getValue_INT32(conf, "Handshake");
                    comboBox_com_parity.SelectedIndex = configFile.getValue_INT32(conf, "Parity");
                    comboBox_com_stopbits.SelectedIndex = configFile.getValue_INT32(conf, "Stopbits");

                    // Setting Text fires the TextChanged handlers, so Settings.LAN_IP and
                    // Settings.LAN_Port follow these values.
                    textBox_LAN_IP.Text = configFile.getValue_String(conf, "IP");
                    textBox_LAN_Port.Text = configFile.getValue_INT32(conf, "Port").ToString();

                    // Kept only for the auto-connect match in the Load handler.
                    autoPort = configFile.getValue_String(conf, "LastPort");
                }
            }
        }

        /// <summary>
        /// Writes the current control state into the conf section of default.cfg and creates an
        /// empty file first if none exists.
        /// </summary>
        private void SettingsSave()                                                         // saves the settings in the *.cfg-file
        {
            if (!System.IO.File.Exists(sttingsPfad + "default.cfg"))
                System.IO.File.Create(sttingsPfad + "default.cfg").Close();
 

            if (System.IO.File.Exists(sttingsPfad + "default.cfg"))
            {
                HConfiguration.CfgFile configfile = new HConfiguration.CfgFile(sttingsPfad + "default.cfg");

                // Indices are saved, not values, matching how SettingsLoad reads them back through
                // SelectedIndex.
                configfile.setValue(conf, "Baudrate", comboBox_com_baud.SelectedIndex.ToString());
                configfile.setValue(conf, "Handshake", comboBox_com_handshake.SelectedIndex.ToString());
                configfile.setValue(conf, "Parity", comboBox_com_parity.SelectedIndex.ToString());
                configfile.setValue(conf, "Stopbits", comboBox_com_stopbits.SelectedIndex.ToString());

                configfile.setValue(conf, "IP", textBox_LAN_IP.Text);
                configfile.setValue(conf, "Port", textBox_LAN_Port.Text.ToString());
                // Stores the whole list text, so a suffix such as " [model]" added by the scan is
                // saved with it.
                configfile.setValue(conf, "LastPort", listBox_interface.SelectedItem.ToString());

                configfile.Save();
            }
        }

        #endregion Einstellungen sichern/Laden

        #region Schnittstelle
        /// <summary>
        /// Turns the list text in settings.Interface into a configured MivomexIO. Example: "COM3
        /// [HMC8012]" gives name "HMC8012", and the interface text is cut to "COM3 ", then "3", and
        /// SetParameter receives "COM3". Empty Name is used when there is no bracket or the bracket
        /// holds a scan marker.
        /// </summary>
        private MivomexIO SchnittstelleInitialisieren(ISettings settings)                      // Initializes a interface depending on the settings
        {
            MivomexIO ReturnIO = null;
            string name = "";

            // Brackets holding "Cannot Open" (which contains "Can") or "no SCPI" are scan markers,
            // not device names, so no name is taken from them.
            if (settings.Interface.Contains("[") && !settings.Interface.Contains("Can") && !settings.Interface.Contains("SCPI"))
            {
                // Takes the text strictly between the first '[' and the first ']'.
                name = settings.Interface.Substring(settings.Interface.IndexOf('[') + 1, settings.Interface.IndexOf(']') - settings.Interface.IndexOf('[')-1);
            }
            if (settings.Interface.Contains("["))
            {
                // Cuts everything from '[' to the end and writes it back into the shared settings
                // object, so after this call Settings.Interface no longer carries the suffix; the
                // space before '[' stays and is trimmed below for serial ports.
                settings.Interface = settings.Interface.Remove(settings.Interface.IndexOf('['), settings.Interface.Length - settings.Interface.IndexOf('['));
            }
            

            if (settings.Interface.StartsWith("COM") || settings.Interface.StartsWith("/dev/"))
            {
                string str = settings.Interface.TrimEnd();
                // Removing "COM" and adding it back normalises the name; a "/dev/..." path has no
                // "COM" in it and is passed on trimmed.
                str = str.Replace("COM", "");

                ReturnIO = new MivomexIO_Serialport();

                ReturnIO.SetParameter(str.StartsWith("/dev/") ? str.Trim() : "COM" + str, settings.Com_Baudrate, settings.Com_Handshake, settings.Com_Parity, settings.Com_StopBits);
            }
            else
            {
                string hilf;
                string addr;
                // This check comes after the serial test, so a serial path such as "/dev/ttyUSB0"
                // is handled as serial, not USB.
                if (settings.Interface.Contains("USB"))
                {
                    #region USB
                    ReturnIO = new MivomexIO_USB();
                    // Drops the first four characters and anything from the first '/' on; only the
                    // first remaining character is parsed, so the USB index is a single digit, the
                    // same position Scan reads with Str[4].
                    hilf = settings.Interface.Remove(0, 4);
                    if (settings.Interface.Contains("/"))
                        hilf = hilf.Remove(hilf.IndexOf('/'), hilf.Length - hilf.IndexOf('/'));

                    ReturnIO.SetParameter(uint.Parse(hilf[0].ToString()));

                    #endregion USB			             
                }
                else if (settings.Interface.Contains("LAN"))
                {
                    #region LAN
                    ReturnIO = new MivomexIO_Ethernet();

                    // The LAN entry text is not parsed; the address and port come from the
                    // settings that the LAN text boxes keep up to date.
                    ReturnIO.SetParameter(settings.LAN_IP, settings.LAN_Port);
                    #endregion LAN
                }
                else if (settings.Interface.Contains("GPIB"))
                {
                    #region GPIB

                    ReturnIO = new MivomexIO_GPIB();

                    // The GPIB address is the two characters at positions 5 and 6; for example '0'
                    // and '7' give "07", which byte.Parse turns into 7.
                    addr = "";
                    addr += settings.Interface[5];
                    addr += settings.Interface[6];

                    ReturnIO.SetParameter(byte.Parse(addr));
                    #endregion GPIB
                }
                else if (settings.Interface.Contains("DemoDevice"))
                {
                    #region DemoDevice
                    ReturnIO = new MivomexIO_Demo();

                    ReturnIO.SetParameter();
                    #endregion DemoDevice
                }
            }

            // Gives the device name taken from the bracket, or an empty name when there was none.
            ReturnIO.Name = name;
	        return ReturnIO;
        }

        #endregion Schnittstelle

        #region Suchen

        /// <summary>
        /// Sets the control's text to the resource string keyed by its Name; any exception, such as
        /// a missing resource file, is swallowed and the designer text stays.
        /// </summary>
        private static void SetString(Label obj, ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }

        private static void SetString(Button obj, ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }

        private static void SetString(CheckBox obj, ResourceManager rm)
        {
            try
            {
                obj.Text = rm.GetString(obj.Name);
            }
            catch
            {
            }
        }

        private static void SetString(RadioButton obj, ResourceManager rm)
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
        /// Refills the list from each interface class in the order USB, COM, GPIB, LAN, demo. Each
        /// query has its own try block, so a failing interface type only logs to the console and
        /// leaves its array empty. Scan relies on this order for its index matching.
        /// </summary>
        private void RefreshPorts()
        {
            MivomexIO io = new MivomexIO();
            listBox_interface.Items.Clear();

            var StrUSB = new string[0];
            var StrCom = new string[0];
            var StrGPIB = new string[0];
            var StrLAN = new string[0];

            try
            {
                StrUSB = new MivomexIO_USB().GetPortNames(true);
            }
            catch (Exception ex)
            {
                Console.Write("Can not creat list with USB because of \n"+ex.Message);
            }
            try
            {
                StrCom = new MivomexIO_Serialport().GetPortNames();
            }
            catch (Exception ex)
            {
                Console.Write("Can not creat list with COM because of \n" + ex.Message);
            }
            try
            {
                StrGPIB = new MivomexIO_GPIB().GetPortNames();
            }
            catch (Exception ex)
            {
                Console.Write("Con not creat list with GPIB because of \n" + ex.Message);
            }
            try
            {
                StrLAN = new MivomexIO_Ethernet().GetPortNames();
            }
            catch (Exception ex)
            {
                Console.Write("Con not creat list with LAN because of \n" + ex.Message);
            }

            listBox_interface.Items.AddRange(StrUSB);
            listBox_interface.Items.AddRange(StrCom);
            listBox_interface.Items.AddRange(StrGPIB);
            listBox_interface.Items.AddRange(StrLAN);
            // The demo entries are added last and without a try block.
            listBox_interface.Items.AddRange(new MivomexIO_Demo().GetPortNames());
        }

        /// <summary>
        /// Builds one MivomexIO per list entry, optionally probes them, and appends the results to
        /// the entries. The probe results in addition[i] are written back to list item i, so the
        /// match holds only while every entry up to the last probed one has produced exactly one
        /// io. LAN and demo entries, which may produce none, come last in the list.
        /// </summary>
        private void Scan()                                   // Scans for available interfaces and in addition for a SCPI device if desired
        {
            Transfer_Button_Refresh.Enabled = false;
            RefreshPorts();
            List<MivomexIO> io = new List<MivomexIO>();

            MivomexIO_Serialport TestPort;
            MivomexIO_Ethernet TestLAN;

            System.Net.IPAddress dummy;

            MivomexIO_GPIB ioGPIB;
            string GpibAdd;

            for (int i = 0; i < listBox_interface.Items.Count; i++)
            {
                string Str = listBox_interface.Items[i].ToString();

                #region Interface Initializing
                if (Str.StartsWith("COM") || Str.StartsWith("/dev/"))   // serial names under Linux are /dev/tty*
                {
                    TestPort = new MivomexIO_Serialport();
                    // Probing uses the serial parameters held at scan time. In the Load handler,
                    // the first scan therefore runs with the ISettings start values, and the
                    // auto-connect rescan runs with the values restored from default.cfg.
                    TestPort.SetParameter(Str, Settings.Com_Baudrate, Settings.Com_Handshake, Settings.Com_Parity, Settings.Com_StopBits);

                    io.Add(TestPort);
                }
                else if (Str.Contains("USB"))
                {
                    io.Add(new MivomexIO_USB());
                    io[io.Count - 1].SetParameter(uint.Parse(Str[4].ToString()));
                }
                else if (Str.Contains("LAN"))
                {
                    TestLAN = new MivomexIO_Ethernet();
                    try
                    {
                        // IPAddress.Parse throws on an invalid address; the catch then skips the
                        // LAN entry without adding an io.
                        dummy = System.Net.IPAddress.Parse(Settings.LAN_IP);
                        TestLAN.SetParameter(Settings.LAN_IP, Settings.LAN_Port);
                        io.Add(TestLAN);

                        // Writing the text boxes fires their TextChanged handlers, which store the
                        // same values back into Settings.
                        textBox_LAN_IP.Text = Settings.LAN_IP;
                        textBox_LAN_Port.Text = Settings.LAN_Port.ToString();
                    }
                    catch
                    { }
                }
                else if (Str.Contains("GPIB"))
                {
                    ioGPIB = new MivomexIO_GPIB();

                    GpibAdd = "";
                    // Each digit is parsed on its own and appended, e.g. '1' and '2' give "12" and
                    // then address 12. A non-digit at position 5 or 6 throws out of Scan, because
                    // no catch surrounds this step.
                    GpibAdd += uint.Parse(Str[5].ToString());
                    GpibAdd += uint.Parse(Str[6].ToString());

                    ioGPIB.SetParameter(Convert.ToByte(GpibAdd));
                    io.Add(ioGPIB);
                }
                #endregion Interface Initializing
            }
            #region SCPI-Scan
            // One slot per built io, holding the text to append to the matching list item; an
            // empty slot leaves the item unchanged.
            string[] addition = new String[io.Count];

            if (PortScan)
            {
                // First pass: every port is opened and queried before any reply is read, so all
                // devices answer during the same wait.
                for (int i = 0; i < io.Count; i++)
                {
                    addition[i] = "";

                    if (io[i].Open())
                    {
                        if (io[i].IsOpen())
                        {
                            io[i].Write("*idn?\n");
                        }
                        else addition[i] = "Cannot Open";
                    }
                    else addition[i] = "Cannot Open";
                }

                // A single 200 ms wait covers every port, whatever the number of ports.
                System.Threading.Thread.Sleep(200);

                for (int i = 0; i < io.Count; i++)
                {
                    if (io[i].IsOpen())
                    {
                        // A port with nothing received after the wait keeps an empty slot, so it
                        // gets no suffix, but it is still closed.
                        if (io[i].BytesToRead() > 0)
                        {
                            string inStr = io[i].ReadExisting();
                            // An IEEE 488.2 *IDN? reply is comma-separated (manufacturer, model,
                            // serial, firmware), so field 1 is the model; a reply without a comma
                            // is marked "no SCPI".
                            string[] split = inStr.Split(',');
                            if (split.Length > 1)
                                addition[i] = split[1];
                            else
                                addition[i] = "no SCPI";
                        }

                        io[i].Close();
                    }
                }

                // Appends " [text]", e.g. "COM3" becomes "COM3 [HMC8012]". OK_Click and
                // SchnittstelleInitialisieren later look for this bracket.
                for (int i = 0; i < io.Count; i++)
                    if (addition[i] != "")
                        listBox_interface.Items[i] = listBox_interface.Items[i] + " [" + addition[i] + "]";
            }
            #endregion SCPI-Scan
            
            // Tries to reselect the previous choice by its exact text, which includes any suffix
            // it had when it was selected.
            listBox_interface.SelectedItem = Settings.Interface;
            Transfer_Button_Refresh.Enabled = true;
        }
        #endregion suchen

        #region OK_Click, Refreh_Click, Load

        /// <summary>
        /// Acts only on a selected entry not marked "Cannot Open". It saves the settings first,
        /// then builds the connection into IO, then closes the form.
        /// </summary>
        private void OK_Click()
        {
            if (listBox_interface.SelectedItem != null)
            {
                string str = listBox_interface.SelectedItem.ToString();

                if (!str.Contains("Cannot Open"))
                {
                    SettingsSave();

                    IO = SchnittstelleInitialisieren(Settings);

                    Close();
                }
            }
        }

        private void SelectInterface_Button_OK_Click(object sender, EventArgs e)
        {
            OK_Click();
        }

        private void Transfer_Button_Refresh_Click(object sender, EventArgs e)
        {
            Scan();
        }

        /// <summary>
        /// The order matters. The scan fills the list, SettingsLoad then restores the controls (and
        /// through their handlers Settings), and the lines below copy Settings back into the
        /// controls. Auto-connect rescans so the probe uses the restored serial and LAN values.
        /// </summary>
        private void From_SelectInterface_Load(object sender, EventArgs e)
        {
            if (autoConnect)
                this.Hide();

            Scan();

            SettingsLoad();

            // Matches the baud rate's text against the list items, e.g. 19200 selects "19200".
            comboBox_com_baud.SelectedItem = Settings.Com_Baudrate.ToString();
            switch (Settings.Com_Handshake)
            {
                case System.IO.Ports.Handshake.RequestToSend: comboBox_com_handshake.SelectedItem = "RTS/CTS"; break;
                case System.IO.Ports.Handshake.None: comboBox_com_handshake.SelectedItem = "None";break;              
            }
            switch (Settings.Com_Parity)
            {
                case System.IO.Ports.Parity.None: comboBox_com_parity.SelectedItem ="None"; break;
                case System.IO.Ports.Parity.Even: comboBox_com_parity.SelectedItem = "Even"; break;
                case System.IO.Ports.Parity.Odd: comboBox_com_parity.SelectedItem = "Odd"; break;
            }
            switch (Settings.Com_StopBits)
            {
                case System.IO.Ports.StopBits.One: comboBox_com_stopbits.SelectedItem = "1"; break;
                case System.IO.Ports.StopBits.Two: comboBox_com_stopbits.SelectedItem = "2"; break;
            }

            textBox_LAN_Port.Text = Settings.LAN_Port.ToString();
            textBox_LAN_IP.Text = Settings.LAN_IP;

            if (autoConnect)
            {
                Scan();
                // Compares exact text, so the last entry equal to the saved LastPort wins. If none
                // matches and nothing is selected, OK_Click returns without closing.
                for (int i = 0; i <= listBox_interface.Items.Count - 1; i++)
                {
                    string aktItem = listBox_interface.Items[i].ToString();
                    if (autoPort == aktItem)
                        listBox_interface.SelectedIndex =i;
                }

                OK_Click();
            }
        }

        #endregion OK_Click, Refreh_Click, Load

        private void SelectInterface_Button_Abbrechen_Click(object sender, EventArgs e)
        {
            // Cancel clears IO so the caller can tell that no interface was chosen.
            IO = null;
            Close();
        }

        /// <summary>
        /// Stores the full entry text, suffix included, as the interface to use. It shows the
        /// parameter tab by substring, testing COM first, then USB, LAN and GPIB; demo entries
        /// leave the tab unchanged.
        /// </summary>
        private void listBox_interface_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox_interface.SelectedItem != null)
            {
                Settings.Interface = listBox_interface.SelectedItem.ToString();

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

                if (listBox_interface.SelectedIndex >= 0)
                    SelectInterface_Button_OK.Enabled = true;
                else SelectInterface_Button_OK.Enabled = false;
            }
        }

        #region Sprache

        /// <summary>
        /// Relabels the controls from rm, keyed by their names. The window title reuses the
        /// Transfer_Label_Interface key, and unlike SetString that lookup has no try block.
        /// </summary>
        public void ActualizeLanguage(ResourceManager rm)
        {
            SetString(SelectInterface_Button_OK, rm);
            SetString(SelectInterface_Button_Abbrechen, rm);

            SetString(Transfer_Label_Interface, rm);
            SetString(Transfer_Button_Refresh, rm);
            SetString(label_USB, rm);
            SetString(label_GPIB, rm);

            SetString(Transfer_COM_Label_Handshake, rm);
            SetString(Transfer_COM_Label_Parity, rm);
            SetString(Transfer_COM_Label_Stopbits, rm);
            SetString(Transfer_COM_Label_Baudrate, rm);

            Text = rm.GetString("Transfer_Label_Interface");
        }

        #endregion Sprache

        #region SocketKonfiguration
        private void comboBox_com_baud_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list holds only numeric strings, so the item text parses directly, e.g. "57600"
            // gives 57600.
            Settings.Com_Baudrate = int.Parse(comboBox_com_baud.SelectedItem.ToString());
        }

        private void comboBox_com_handshake_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the list text to the serial enum; "RTS/CTS" becomes Handshake.RequestToSend.
            switch (comboBox_com_handshake.SelectedItem.ToString())
            {
                case "None": Settings.Com_Handshake = System.IO.Ports.Handshake.None; break;
                case "RTS/CTS": Settings.Com_Handshake = System.IO.Ports.Handshake.RequestToSend; break;
            }
        }

        private void comboBox_com_parity_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_com_parity.SelectedItem.ToString())
            {
                case "None": Settings.Com_Parity = System.IO.Ports.Parity.None; break;
                case "Even": Settings.Com_Parity = System.IO.Ports.Parity.Even; break;
                case "Odd": Settings.Com_Parity = System.IO.Ports.Parity.Odd; break;
            }
        }
        
        private void comboBox_com_stopbits_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox_com_stopbits.SelectedItem.ToString())
            {
                case "1": Settings.Com_StopBits = System.IO.Ports.StopBits.One; break;
                case "2": Settings.Com_StopBits = System.IO.Ports.StopBits.Two; break;
            }
        }

        #endregion

        #region SocketLAN

        private void textBox_LAN_IP_TextChanged(object sender, EventArgs e)
        {
            // Stored unchecked; Scan validates the address with IPAddress.Parse before using it.
            Settings.LAN_IP = textBox_LAN_IP.Text;
        }

        /// <summary>
        /// Keeps only the digits 0-9 and writes them back, e.g. "50a00" becomes "5000". The
        /// rewritten text holds only digits, so the nested TextChanged call leaves it as it is.
        /// </summary>
        private void textBox_LAN_Port_TextChanged(object sender, EventArgs e)
        {
            string number = "";
            string source = textBox_LAN_Port.Text;

            for (int i = 0; i < source.Length; i++)
            {
                switch (source[i])
                {
                    case '1':
                        number += '1';
                        break;
                    case '2':
                        number += '2';
                        break;
                    case '3':
                        number += '3';
                        break;
                    case '4':
                        number += '4';
                        break;
                    case '5':
                        number += '5';
                        break;
                    case '6':
                        number += '6';
                        break;
                    case '7':
                        number += '7';
                        break;
                    case '8':
                        number += '8';
                        break;
                    case '9':
                        number += '9';
                        break;
                    case '0':
                        number += '0';
                        break;
                }
            }
            textBox_LAN_Port.Text = number;

            // Parse fails on empty text or on a value too large for Int32; the catch then keeps
            // the previous Settings.LAN_Port.
            try
            {
                Settings.LAN_Port = Int32.Parse(textBox_LAN_Port.Text);
            }
            catch
            {
            }
        }
        #endregion SocketLAN

        private void Form_SelectInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// This is the handler hooked to FormClosing. It does nothing, so closing saves no
        /// settings; only OK_Click saves them.
        /// </summary>
        private void Form_SelectInterface_FormClosing_1(object sender, FormClosingEventArgs e)
        {
        }
    }
}
