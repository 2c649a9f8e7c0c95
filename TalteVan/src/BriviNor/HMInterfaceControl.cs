/*
 * Lists serial, USB and LAN interfaces in a tree and shows the interface of the chosen entry in
 * the embedded settings panel. The constructor prepares the default settings folder, empty
 * per-type lists of user interfaces and the button text. LoadSettings then reads COM and LAN
 * entries from a settings file in that folder into those lists and rebuilds the tree with
 * FillTree. Each type gets a top-level node whose child nodes carry their interface object in Tag,
 * and State decides whether scanned ports, file entries or both feed those children. Selecting a
 * child hands its object to the settings panel, whose refresh event rewrites the bracketed device
 * name on the node, and SaveSettings walks the tree's leaves back into the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BriviNor
{
    public partial class HMInterfaceControl : UserControl
    {
        /// <summary>
        /// InitValues must run after InitializeComponent because ApplyLanguage writes to the button
        /// created there; the tree stays empty until LoadSettings or the refresh button calls
        /// FillTree, and the default state makes that first fill both read the file and scan ports.
        /// </summary>
        public HMInterfaceControl()
        {
            InitializeComponent();
            InitValues();
            State = HState.FromFileAndAutoScan;
        }

        //\user\application data\Mivomex instruments
        private string _Folder;
        

        bool _ShowVirtualinterfaces = false;

        public bool ShowVirtaulInterfaces
        {
            get
            {
                return _ShowVirtualinterfaces;
            }
            set
            {
                _ShowVirtualinterfaces = value;
            }
        }
        
        #region enums

        /// <summary>
        /// FillTree switches on these values; All adds the COM, USB and LAN nodes in that order.
        /// </summary>
        public enum HInterfaces
        {
            COM,
            LAN,
            USB,
            GPIB,
            All,
            Virtual
        }

        /// <summary>
        /// Picks the sources of the tree entries: AutoScan and FromFileAndAutoScan turn on port
        /// scanning, while FromFile, FromFileAndAutoScan and JustUserInterfaces add the stored user
        /// entries; LoadSettings skips the file only for AutoScan.
        /// </summary>
        public enum HState
        {
            FromFile,
            FromFileAndAutoScan,
            AutoScan,
            JustUserInterfaces,
        }

        #endregion

        #region Properties

        HState _state;
        public HState State { get => _state; set => _state = value; }
        public string DefaultFolder { get => _DefaultFollder; private set => _DefaultFollder = value; }
        /// <summary>
        /// The setter keeps the value if the directory exists or can be created; if creation fails
        /// it falls back to DefaultFolder, and if DefaultFolder itself fails it is kept anyway, so
        /// the recursion stops after one step.
        /// </summary>
        public string Folder
        {
            get
            {
                return _Folder;
            }
            set
            {
                if (System.IO.Directory.Exists(value))
                {
                    _Folder = value;
                }
                else
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(value);
                        _Folder = value;
                    }
                    catch (Exception)
                    {
                        if (value != DefaultFolder) Folder = DefaultFolder;
                        else _Folder = value;
                    }
                }
                // Ensures a trailing backslash so file names can be appended directly, e.g. C:\x
                // becomes C:\x\ while C:\x\ is left as is.
                if (_Folder[_Folder.Length - 1] != '\\') _Folder += '\\';
            }
        }
        /// <summary>
        /// Because this returns All, FillTree always builds the COM, USB and LAN nodes.
        /// </summary>
        public HInterfaces SelectedInterface
        {
            get
            {
                return HInterfaces.All;
            }
        }

        /// <summary>
        /// The per-type user lists are created in InitValues; LoadSettings refills the COM and LAN
        /// lists from the file, and CreateLANNode may add a default LAN entry.
        /// </summary>
        List<MivomexIO_Ethernet> UserInterfacesLAN
        {
            get => _UserInterfacesLAN;
            set => _UserInterfacesLAN = value;
        }
        List<MivomexIO_USB> UserInterfacesUSB { get => _UserInterfacesUSB; set => _UserInterfacesUSB = value; }
        List<MivomexIO_GPIB> UserInterfacesGPIB { get => _UserInterfacesGPIB; set => _UserInterfacesGPIB = value; }
        List<MivomexIO_Serialport> UserInterfacesCOM { get => _UserInterfacesCOM; set => _UserInterfacesCOM = value; }

        #endregion

        #region fields

        List<MivomexIO_Ethernet> _UserInterfacesLAN;
        List<MivomexIO_USB> _UserInterfacesUSB;
        List<MivomexIO_GPIB> _UserInterfacesGPIB;
        List<MivomexIO_Serialport> _UserInterfacesCOM;

        private string _DefaultFollder;
        /// <summary>
        /// Appended to _Folder for both loading and saving, so both use the same file.
        /// </summary>
        string SettingsFileName = "SelectInterface.ini";

        /// <summary>
        /// Background of the highlighted tree node; the previous highlight is reset to white when
        /// another node is chosen.
        /// </summary>
        Color SelectionColor = Color.Yellow;

        #endregion
        /// <summary>
        /// Rows of key and display text; GiveTextFromTable returns the text of the first row whose
        /// key matches.
        /// </summary>
        List<string[]> Language = new List<string[]>();

        /// <summary>
        /// Order matters: DefaultFolder is set before Folder because the Folder setter falls back
        /// to it, and InitLanguage fills the table before ApplyLanguage reads it. Calling this
        /// again replaces the user lists and appends a second identical language row, which the
        /// lookup never reaches.
        /// </summary>
        public void InitValues()
        {

            // A settings folder under the roaming application data directory; the Folder setter
            // creates it if it is missing.
            DefaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Mivomex Instruments\GlobalSettings";
            Folder = DefaultFolder;
            UserInterfacesLAN = new List<MivomexIO_Ethernet>();
            UserInterfacesUSB = new List<MivomexIO_USB>();
            UserInterfacesGPIB = new List<MivomexIO_GPIB>();
            UserInterfacesCOM = new List<MivomexIO_Serialport>();
            InitLanguage();
            ApplyLanguage();
            InitInterfacesList();
        }

        #region Properties

        
        TreeNode _SelectedNode;
        /// <summary>
        /// Setting a node repaints the previous highlight white and the new node in SelectionColor;
        /// setting null only drops the reference and leaves the old node's colour as it is.
        /// </summary>
        TreeNode SelectedNode
        {
            get
            {
                return _SelectedNode;
            }
            set
            {
                if (value != null)
                {
                    if (SelectedNode != null) _SelectedNode.BackColor = Color.White;
                    _SelectedNode = value;
                    _SelectedNode.BackColor = SelectionColor;
                }
                else _SelectedNode = null;
                    
            }
        }
        #endregion

        private void InitInterfacesList()
        {
        }

        /// <summary>
        /// Rebuilds the whole tree from the current lists and State, so nodes and their Tag objects
        /// are replaced on every call.
        /// </summary>
        private void FillTree()
        {
            // Init tree view
            Tree.Nodes.Clear();
            switch (SelectedInterface)
            {
                case HInterfaces.COM:
                    Tree.Nodes.Add(CreateComNode());
                    break;
                case HInterfaces.GPIB:
                    break;
                case HInterfaces.LAN:
                    Tree.Nodes.Add(CreateLANNode());
                    break;
                case HInterfaces.USB:
                    Tree.Nodes.Add(CreateUSBNode());
                    break;
                case HInterfaces.Virtual:
                    break;
                case HInterfaces.All:
                    Tree.Nodes.Add(CreateComNode());
                    Tree.Nodes.Add(CreateUSBNode());
                    Tree.Nodes.Add(CreateLANNode());
                    break;
            }
            // Setting Tree.SelectedNode raises AfterSelect, which hands that interface to the
            // settings panel; with All the first top node is COM, so if no COM child exists
            // nothing is selected even when USB or LAN have children.
            if (Tree.Nodes.Count > 0)
                if (Tree.Nodes[0].Nodes.Count > 0)
                    Tree.SelectedNode = Tree.Nodes[0].Nodes[0];
            Tree.ExpandAll();
        }
        /// <summary>
        /// Scanned ports that also appear in UserInterfacesCOM are skipped in the scan pass, so
        /// each port shows once, with its saved settings. Example: scan finds COM1 and COM3 and the
        /// list holds COM3 at 9600 baud; the scan pass adds COM1 with defaults and the file pass
        /// adds COM3 at 9600.
        /// </summary>
        private TreeNode CreateComNode()
        {
            TreeNode t = new TreeNode(HInterfaces.COM.ToString());
            string[] p = new MivomexIO_Serialport().GetPortNames();
            bool b;
            MivomexIO_Serialport c;
            if (State == HState.AutoScan || State == HState.FromFileAndAutoScan)
            {
                foreach (string s in p)
                {
                    b = false;
                    foreach (var v in UserInterfacesCOM)
                    {
                        c = v;
                        if (c.Serialport.PortName == s)
                        {
                            b = true;
                        }
                    }
                    if (!b)
                    {
                        MivomexIO_Serialport k = new MivomexIO_Serialport();
                        // Default settings for a newly found port: 115200 baud, no handshake, no
                        // parity, one stop bit.
                        k.SetParameter(s, 115200,System.IO.Ports.Handshake.None,System.IO.Ports.Parity.None,System.IO.Ports.StopBits.One);
                        AddDeviceToNode(t, k, s);
                    }
                }
            }
            if (State == HState.FromFile || State == HState.FromFileAndAutoScan||State==HState.JustUserInterfaces)
            {
                foreach (var q in UserInterfacesCOM)
                {
                    c = (MivomexIO_Serialport)q;
                    // A saved port that is not currently present is only listed in
                    // JustUserInterfaces mode.
                    if (p.Contains(c.Serialport.PortName) || State == HState.JustUserInterfaces)
                        AddDeviceToNode(t, c, c.Serialport.PortName);
                }
            }
            return t;
        }
        /// <summary>
        /// Each scanned name is parsed as a byte address, so a name that is not a number from 0 to
        /// 255 makes byte.Parse throw.
        /// </summary>
        private TreeNode CreateGPIBNode()
        {
            TreeNode t = new TreeNode(HInterfaces.GPIB.ToString());
            string[] p = new MivomexIO_GPIB().GetPortNames();
            if(State==HState.AutoScan || State == HState.FromFileAndAutoScan)
            {
                foreach (var v in p)
                {
                    MivomexIO_GPIB d = new MivomexIO_GPIB();
                    d.SetParameter(byte.Parse(v));
                    AddDeviceToNode(t, d, v);
                }
            }
            if (State == HState.FromFile || State == HState.FromFileAndAutoScan || State == HState.JustUserInterfaces)
                {
                foreach (var s in UserInterfacesGPIB)
                {
                    
                }
            }
            return t;
        }
        /// <summary>
        /// Scanned names have the form "USB n"; the prefix is stripped and n parsed as the ID, so
        /// "USB 3" gives 3.
        /// </summary>
        private TreeNode CreateUSBNode()
        {
            TreeNode t = new TreeNode(HInterfaces.USB.ToString());
            string[] p = new MivomexIO_USB().GetPortNames();
            bool b;
            MivomexIO_USB c;
            if (State == HState.AutoScan || State == HState.FromFileAndAutoScan)
            {
                foreach (var v in p)
                {
                    b = false;
                    foreach (var a in UserInterfacesUSB)
                    {
                        c = a;
                        if (b)
                        {
                            b = true;
                        }
                    }
                    if (!b)
                    {
                        MivomexIO_USB d = new MivomexIO_USB();
                        d.SetParameter(uint.Parse(v.Replace("USB ", "")));
                        AddDeviceToNode(t, d, v);
                    }
                }
            }
            if (State == HState.FromFile || State == HState.FromFileAndAutoScan || State == HState.JustUserInterfaces)
            {
                foreach (var s in UserInterfacesUSB)
                {
                    c = s;
                    // User entries are labelled "USB" followed by the ID with no space, e.g. USB3.
                    AddDeviceToNode(t, c, "USB" + c.ID);
                }
            }
            return t;
        }
        /// <summary>
        /// LAN devices are not scanned; in the scan states an empty list gets one default entry on
        /// port 50000, with its address from an environment variable or a fixed fallback, and
        /// because it goes into UserInterfacesLAN itself it is later saved by SaveSettings. In
        /// AutoScan alone that entry is stored but gets no node.
        /// </summary>
        private TreeNode CreateLANNode()
        {
            TreeNode t = new TreeNode(HInterfaces.LAN.ToString());
            
            MivomexIO_Ethernet lan;
            if(State==HState.AutoScan ||State==HState.FromFileAndAutoScan)
            {
                if (UserInterfacesLAN.Count == 0)
                {
                    lan = new MivomexIO_Ethernet();
                    lan.SetParameter(Environment.GetEnvironmentVariable("MIVOMEX_LAN_IP") ?? "192.168.0.2", 50000);
                    UserInterfacesLAN.Add(lan);
                }
            }
            if (State == HState.FromFile || State == HState.FromFileAndAutoScan || State == HState.JustUserInterfaces)
            {
                foreach (var os in UserInterfacesLAN)
                {
                    lan = (MivomexIO_Ethernet)os;
                    // LAN nodes are labelled plainly and go through no GetDeviceInfo query, unlike
                    // the entries added by AddDeviceToNode.
                    t.Nodes.Add("LAN");
                    t.Nodes[t.Nodes.Count - 1].Tag = lan;
                }
            }
            return t;
        }

        /// <summary>
        /// Returns the panel's interface only when it has identified an instrument; an interface
        /// with Instrument NONE yields null.
        /// </summary>
        public MivomexIO IO
        {
            get
            {
                if (InterfaceSettings.Interface.Instrument != DeviceType.NONE)
                    return InterfaceSettings.Interface;
                else return null;
            }
        }

        /// <summary>
        /// Queries device info only when the instrument is still NONE, so interfaces already
        /// identified are not queried again; identified ones get their name appended as " [name]",
        /// e.g. COM3 [name], the format InterfaceSettings_AfterRefresh later parses.
        /// </summary>
        private void AddDeviceToNode(TreeNode n, MivomexIO io, string PortName)
        {
            if (io.Instrument == DeviceType.NONE)
                io.GetDeviceInfo();
            n.Nodes.Add(PortName);
            n.Nodes[n.Nodes.Count - 1].Tag = io;
            if (io.Instrument != DeviceType.NONE && io.Instrument != DeviceType.All)
            {
                n.Nodes[n.Nodes.Count - 1].Text += " [" + io.Name + "]";
            }
        }

        #region Control events

        #region Combobox

        private void cInterfaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillTree();

        }

        #endregion

        /// <summary>
        /// Top-level type nodes carry no Tag, so selecting them changes neither the panel nor the
        /// highlight.
        /// </summary>
        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                MivomexIO i = (MivomexIO)e.Node.Tag;
                if (i != null)
                {
                    InterfaceSettings.Interface = i;
                }
                SelectedNode = e.Node;
            }
        }

        private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            
        }

        /// <summary>
        /// When the refreshed interface equals the one tagged on the tree's current selection, the
        /// text before '[' is kept and the new name is bracketed: "COM3 [Old]" becomes "COM3 [New]"
        /// and "COM3" becomes "COM3 [New]". Without an identified instrument the bracket is cut
        /// off, leaving "COM3 " with its trailing space.
        /// </summary>
        private void InterfaceSettings_AfterRefresh(object sender, HMControlPortSettings.InterfaceContorolEventArgs e)
        {
            if (SelectedNode == null) return;
            string s = SelectedNode.Text;
            if(SelectedNode.Tag!=null)
            {
                if (e.IO == (MivomexIO)Tree.SelectedNode.Tag)
                    if (e.IO.Instrument != DeviceType.NONE && e.IO.Instrument != DeviceType.All)
                    {
                        if (s.Contains("["))
                        {
                            s = s.Substring(0, s.IndexOf('['));
                            s = s + "[" + e.IO.Name + ']';
                        }
                        else
                            s = s + " [" + e.IO.Name + ']'; ;
                    }
                    else
                    {
                        if (s.Contains("["))
                            s = s.Substring(0, s.IndexOf('['));
                        else
                            s = s ?? "";
                    }
                SelectedNode.Text = s;
            }
        }
        #endregion
        private void bRefreshnterfaces_Click(object sender, EventArgs e)
        {
            FillTree();
        }

        void InitLanguage()
        {
            Language.Add(new string[] { "RefreshInterfaces", "Refresh interfaces" });
        }
        void ApplyLanguage()
        {
            bRefreshnterfaces.Text = GiveTextFromTable("RefreshInterfaces");
        }
        /// <summary>
        /// Linear search by key; an unknown key yields an empty string.
        /// </summary>
        string GiveTextFromTable(string s)
        {
            foreach (var t in Language)
            {
                if (s == t[0])
                    return t[1];
            }
            return "";
        }

        /// <summary>
        /// Saves what the tree shows, scanned ports included, not only the user lists. Each entry
        /// is stored under its index in the interfaces section, and the count lets LoadSettings
        /// loop over the same indices. A COM entry reads e.g. COM;COM3;9600;One;None;None; with
        /// fields in the order LoadSettings parses them, and a LAN entry reads LAN;address;port.
        /// </summary>
        public void SaveSettings()
        {

            List<MivomexIO> l = new List<MivomexIO>();
            foreach(TreeNode n in Tree.Nodes)
                CreateMivomexIOList(l, n);
            if (!System.IO.File.Exists(_Folder + SettingsFileName))
            {
                // The file is created empty first and the stream disposed at once so the
                // configuration class can open it.
                System.IO.File.Create(_Folder + SettingsFileName).Dispose();
            }  
            if (System.IO.File.Exists(_Folder+SettingsFileName))
            {
                HConfiguration.CfgFile cfg = new HConfiguration.CfgFile(_Folder + SettingsFileName);
                cfg.setValue("General", "InterfacesCount", l.Count.ToString());
                for (int i = 0; i < l.Count; i++)
                {
                    switch (l[i].ConnectionsType)
                    {
                        case ConnectionType.COM:
                            cfg.setValue("interfaces", i.ToString(), l[i].ConnectionsType.ToString() + ";" + ((MivomexIO_Serialport)l[i]).Serialport.PortName + ";"
                                + ((MivomexIO_Serialport)l[i]).Serialport.BaudRate + ";"
                                + ((MivomexIO_Serialport)l[i]).Serialport.StopBits + ";"
                                + ((MivomexIO_Serialport)l[i]).Serialport.Parity + ";"
                                + ((MivomexIO_Serialport)l[i]).Serialport.Handshake + ";");
                            break;
                        case ConnectionType.LAN:
                            cfg.setValue("interfaces", i.ToString(), l[i].ConnectionsType.ToString() + ";"
                                + ((MivomexIO_Ethernet)l[i]).IP + ";"
                                 + ((MivomexIO_Ethernet)l[i]).Port);
                                break;
                        // USB and GPIB entries are never written; CreateMivomexIOList already
                        // filters them out.
                        default:
                            break;
                    }

                }
                cfg.Save();
            }
        }

        /// <summary>
        /// Recurses into nodes with children and inspects only leaves; an empty top-level type node
        /// is a leaf without Tag and adds nothing. Tags that fail the cast are skipped, and only
        /// COM and LAN interfaces are kept.
        /// </summary>
        private void CreateMivomexIOList(List<MivomexIO> list, TreeNode n)
        {
            MivomexIO I;
            if (n.Nodes.Count > 0)
            {
                foreach (TreeNode t in n.Nodes)
                {
                    CreateMivomexIOList(list, t);
                }
            }
            else
            {
                if (n.Tag != null)
                    try
                    {
                        I = (MivomexIO)n.Tag;
                        if (I != null)
                        {
                            if (I.ConnectionsType == ConnectionType.COM || I.ConnectionsType == ConnectionType.LAN)
                            {
                                list.Add(I);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
            }
        }
        #region scan
        /// <summary>
        /// Sets State before loading, so the file read and the rebuilt tree both follow the new
        /// mode.
        /// </summary>
        public void LoadSettings(HState NewState)
        {
            State = NewState;
            LoadSettings();
        }
        /// <summary>
        /// For AutoScan or a missing file the lists keep their contents; otherwise only the COM and
        /// LAN lists are cleared, and USB and GPIB entries stay. The first field picks the type
        /// without regard to case, unknown types are skipped, and a malformed number or enum name
        /// makes Parse throw, which ends the load before FillTree runs.
        /// </summary>
        public void LoadSettings()
        {
            if(State != HState.AutoScan)
                if(System.IO.File.Exists(_Folder+SettingsFileName))
            {
                HConfiguration.CfgFile ConfigurationFile;
                ConfigurationFile = new HConfiguration.CfgFile(_Folder+SettingsFileName);
                int InterfacsCount = ConfigurationFile.getValue_INT32("general", "interfacescount");
                UserInterfacesCOM.Clear();
                UserInterfacesLAN.Clear();
                for (int i = 0; i < InterfacsCount; i++)
                {
                    string s = ConfigurationFile.getValue_String("interfaces", i.ToString());
                    // The trailing ';' of a saved COM entry yields an empty seventh field, which
                    // the parser ignores.
                    string[] split = s.Split(new char[] { ';' });
                    switch (split[0].ToLower())
                    {
                        case "com":
                            string portname = split[1];
                            int baudrate = int.Parse(split[2]);
                            System.IO.Ports.StopBits stopbits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), split[3]);
                            System.IO.Ports.Parity parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), split[4]);
                            System.IO.Ports.Handshake handshake = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake), split[5]);
                            // Entries with a baud rate of zero or less are dropped.
                            if (portname != null && baudrate > 0)
                            {
                                MivomexIO_Serialport comport = new MivomexIO_Serialport();
                                comport.SetParameter(portname, baudrate, handshake, parity, stopbits);
                                // Entries are appended to the lists, which are cleared before
                                // the file is read.
                                UserInterfacesCOM.Add(comport);
                            }
                            break;
                        case "lan":
                            string ip = split[1];
                            int port = int.Parse(split[2]);
                            // Entries with a port of zero or less are dropped.
                            if (ip != null && port > 0)
                            {
                                MivomexIO_Ethernet lan = new MivomexIO_Ethernet();
                                lan.SetParameter(ip, port);
                                UserInterfacesLAN.Add(lan);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Runs after the file is read, so the tree reflects the freshly loaded lists.
            FillTree();
        }
        #endregion
    }
}
