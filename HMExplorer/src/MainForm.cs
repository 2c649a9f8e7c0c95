/*
 * Runs the main window that lists devices and modules in one grouped ListView, keeping every entry
 * as an HItem in ItemsH and module file paths in ordner. The constructor reads the language from
 * Global.set and the rest from settings.ini, loads DLL and EXE modules, and probes the enabled
 * ports with the standard *IDN? query, whose second reply field becomes the name and third the
 * serial number. RefreshGroups rebuilds the view from ItemsH and restarts timerDevices, which
 * watches USB ports and pings LAN devices. A module starts on a device by double click, Enter,
 * context menu or drag, and SettingsSave writes user devices, user modules and window state back
 * on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Ports;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Threading;
using System.Diagnostics;
using System.Resources;

using Microsoft.Win32;

using TalteVan.Icons;
using Dalsavik;
using Calraro;

using BriviNor;

namespace HMExplorer
{
	/// <summary>
	/// Hauptfenster
	/// </summary>
	public partial class MainForm : Form
    {
        /// <summary>
        /// Per-user folder for this window's settings.ini and NextUpdate.txt. It ends in a
        /// backslash so file names are appended directly, and SettingsLoad creates it when it is
        /// missing.
        /// </summary>
        String PfadEinstellungenMainForm = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                           "\\Bellefen-Prisator\\HMExplorer\\HMExplorer\\";
        /// <summary>
        /// Folder holding Global.set, the file with the four document folders and the chosen
        /// language. It is public and static, so it can be read without a MainForm instance;
        /// LoadGlobalSettings creates it on first use.
        /// </summary>
        public static String SettingsPathGlobal = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                                  "\\Bellefen-Prisator\\HMExplorer\\GlobalSettings\\";

        /// <summary>
        /// Collects one reply from an interface by polling. Each pass sleeps 50 ms plus half of
        /// IO.Delay (integer division), and up to 31 passes in a row may find nothing before it
        /// gives up. It returns as soon as the collected text holds a CR or LF. Example: with Delay
        /// 20 each pass sleeps 60 ms, so a silent device yields "" after about 1.9 seconds.
        /// </summary>
        protected String Read_From_Device(MivomexIO IO)
        {
            String tmp = "";
            for (int i = 0; i <= 30; i++)
            {
                if (IO.BytesToRead() > 0)
                {
                    tmp += IO.ReadExisting();
                    // Restarting the count after every received chunk gives the device a fresh
                    // timeout window, so a device that keeps sending is not cut off.
                    i = 0;
                    if (tmp.Contains("\n") || tmp.Contains("\r")) { return tmp; }
                }
                Thread.Sleep(50+IO.Delay/2);
            }
            // Text that arrived without any line end is dropped here; DetectDevicesUser, AddDevice
            // and the background scan all treat "" as no answer.
            return "";
        }
		#region Variablen
        #region Externe Variablen
        /// <summary>
        /// Liste der geladenen Module
        /// </summary>
        private List<String[]> ordner = new List<String[]>();
        /// <summary>
        /// Liste der Item
        /// </summary>
        List<HItem> ItemsH = new List<HItem>();
        /// <summary>
        /// Anzeige der geladenen Geräte
        /// </summary>
        private bool showDevices = true;
        /// <summary>
        /// Anzeige der vorhandenen Applikationen
        /// </summary>
        private bool showModules = true;
        /// <summary>
        /// Device and module view handed to each module started from this window; it is built near
        /// the end of the constructor from ItemsH and this form.
        /// </summary>
        private MivomexIOCollection Collection;
        /// <summary>
        /// Whether demo interfaces are included in DetectDevices; read from the "Virtual" settings
        /// key and set to false when that read throws.
        /// </summary>
        public bool sVirtual;

        /// <summary>
        /// Culture name such as "de-DE", read from Global.set. It picks the resource manager and
        /// the help file, and it is passed to each module DLL method called through DLLFunctions.
        /// </summary>
        public String Language;
        /// <summary>
        /// Read from the "Skin" settings key and handed on to HItem.Property and FormStartWith.
        /// </summary>
        public bool Skin;
        /// <summary>
        /// Resource manager picked in LoadGlobalSettings from Language; it stays unset when
        /// Language is not one of the five cultures listed there.
        /// </summary>
        public ResourceManager rm;

        /// <summary>
        /// Lets MainForm_Resize show the tray balloon tip on the first minimise of a run only.
        /// </summary>
        private bool FirstTrayUse = true;
        #endregion //Ende Externe Variablen
        #region Interne Variablen
        static String[] ss = System.Windows.Forms.Application.ProductVersion.Split(new char[] { '.' });
        String Version = ss[0] + "." + ss[1];
        String Version_dreistellig = ss[0] + "." + ss[1] + "." + ss[2];
        /// <summary>
        /// Appended to the window title after Version; it is empty here, so the title ends with the
        /// version.
        /// </summary>
        String Comment = "";
        /// <summary>
        /// Index into MainListView.Items, not into ItemsH, of the device tile pressed to start a
        /// drag; -1 when no drag has a device.
        /// </summary>
        int ClickedIndex = -1;
        /// <summary>
        /// LAN devices are pinged once CounterForPing has passed this many timer ticks. The counter
        /// counts ticks, drops back to 0 after 1000 and is also reset to 0 at each ping.
        /// </summary>
        int CheckPingEvery = 10;
        int CounterForPing;
        /// <summary>
        /// Drag cursor drawn in MainListView_MouseDown from the device's large icon and the cursor
        /// in use at that moment.
        /// </summary>
        Cursor MyCursor;
        /// <summary>
        /// Splash form; as a field initializer it exists before the constructor body runs, which
        /// shows it and updates its labels while loading.
        /// </summary>
        StartForm start = new StartForm();
        /// <summary>
        /// Menu texts for hiding ([0]) and showing ([1]) the main menu; the constructor replaces
        /// both with localized strings.
        /// </summary>
        String[] MenuMaxMin = new String[] { "Menu hide", "Menu show" };
        /// <summary>
        /// Update window, created in the constructor and used by the update menu item, the update
        /// worker and UpdateErgebnis.
        /// </summary>
        Form_Update form_Update;

        /// <summary>
        /// Settings flags, true by default and overwritten by SettingsLoad: ScanAllPorts runs
        /// DetectDevices at start-up, UseTryIcon sends the minimised window to the tray, and sUSB,
        /// sCOM and sGPIB choose which port kinds the scans probe.
        /// </summary>
        public bool ScanAllPorts = true;
        public bool UseTryIcon = true;
        public bool sUSB = true;
        public bool sCOM = true;
        public bool sGPIB = true;

        /// <summary>
        /// True from a left press on a device tile until the button is released, the mouse leaves
        /// the list or enters it again; the drag handlers act only while it is set.
        /// </summary>
        bool ClickOn = false;
        bool DragAndDrop = false;
        #endregion
        #endregion //Ende Variablen
        #region Externe Funktionen
        /// <summary>
        /// Update Interface
        /// </summary>
        /// <param name="ret"></param>
        public void UpdateErgebnis(DialogResult ret)
        {
            // Receives the update window's result. Abort lets the update window close and then
            // closes this window, which runs MainForm_FormClosing and so saves the settings.
            // Ignore stores form_Update.Zeit as the next check time. Any other result changes
            // nothing.
            if (ret == DialogResult.Abort)
            {
                form_Update.AllowClose = true;
                this.Close();
                return;
            }
            if (ret == DialogResult.Ignore)
            {
                SetzeNeueUpdateZeit(form_Update.Zeit); 
            }
        }
        #endregion //Ende Externe Funktionen
        #region Interne Funktionen
        /// <summary>
        /// Builds the window in a fixed order: global settings first, since they set Language and
        /// rm for every localized string below; then the splash; InitializeComponent before
        /// LoadLanguage and DrawDisconnectIcons, which use its controls and image lists; then
        /// modules and devices, and the list last. The form stays hidden until the end.
        /// </summary>
        public MainForm()
        {
            Console.WriteLine("Load global settings");
            LoadGlobalSettings();

            MenuMaxMin[1] = Common.GetString("ShowMenu", rm);
            MenuMaxMin[0] = Common.GetString("HideMenu", rm);

            start.lInit.Text = Common.GetString("InitComponents", rm);
            start.lModuls.Text = Common.GetString("LoadModuls", rm);
            start.lDevices.Text = Common.GetString("SearchForDevices", rm);

            // The three splash labels start greyed out and are enabled one after another as each
            // loading stage begins; each Refresh repaints the splash at once while the UI thread
            // is busy loading.
            start.lInit.Enabled = false;
            start.lModuls.Enabled = false;
            start.lDevices.Enabled = false;

            start.Show();

            start.lInit.Enabled = true;
            start.Refresh();

            Console.WriteLine("InitializeComponent");
            InitializeComponent();
            Console.WriteLine("Load Language");
            LoadLanguage();

            DrawDisconnectIcons();
            this.Hide();

            // The list stays disabled while devices and modules are loaded and is enabled again
            // once the collection exists.
            MainListView.Enabled = false;

            // The add-device tile is the first entry in ItemsH. Later items are appended, and no
            // removal in this class takes DeviceAdd items, so it stays at index 0.
            ItemsH.Add(new HItem(ItemType.DeviceAdd, rm));

            Console.WriteLine("Load modules paths");
            // Every DLL beside the program is queued in ordner with an empty label; DetectApps
            // later loads these as built-in modules (ItemType.Modul) because their paths lie
            // inside the base directory.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            foreach (FileInfo f in dir.GetFiles("*.dll", SearchOption.TopDirectoryOnly))
            {
                ordner.Add(new String[] { f.FullName,"" });
            }

            // The scan overlay is shown only while StartScanForDevices runs its background scan.
            picScan.Visible = false;

            start.lModuls.Enabled = true;
            start.Refresh();

            // The stopwatch only feeds the timing lines written to the console.
            Stopwatch stp = new Stopwatch();
            stp.Reset();

            Console.WriteLine("Load lokal setttings");
            stp.Start();
            // Runs before DetectApps because it appends the user modules from settings.ini to
            // ordner; it also reopens and queries the saved user devices.
            SettingsLoad();
            
			
			stp.Stop();
            Console.WriteLine("Load lokal setttings {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
            stp.Reset();

            Console.WriteLine("Load modules");
            start.lDevices.Enabled = true;
            start.Refresh();
            stp.Start();
            DetectApps();
            stp.Stop();
            Console.WriteLine("DetectApps {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
            stp.Reset();

            MainListView.Enabled = false;
            // The start-up port scan can be switched off in the settings; saved user devices are
            // still queried by RefreshAll below.
            if (ScanAllPorts)
            {
                Console.WriteLine("Search for devices");

                stp.Start();
                DetectDevices();
                stp.Stop();
                Console.WriteLine("Detect devices {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                stp.Reset();
            }
            this.Refresh();

            // Requeries the user devices, builds the visible list and, through RefreshGroups,
            // starts timerDevices for the first time.
            RefreshAll(false);
            start.Close();
            // The collection gets ItemsH and this form only after the start-up devices and modules
            // have been added.
            Collection = new ExplorerCollection(ItemsH, this);
            MainListView.Enabled = true;

            this.Text += " " + Version + Comment;
            this.Show();
            #region Update
            //Update
            form_Update = new Form_Update(Version_dreistellig, rm, this);
            {
                // IsUpdateAllowed returns false, so this block does not run; when allowed, the
                // check runs on Updatethread and the next check time is set one day ahead.
                if(IsUpdateAllowed())
                {
                    Updatethread.RunWorkerAsync();

                    DateTime acttime = DateTime.Now;
                    // The same instant one day later, e.g. a start at 10:00 stores 10:00 of the
                    // following day.
                    Int64 newtime = new DateTime(acttime.Ticks).AddDays(1).Ticks;
                    SetzeNeueUpdateZeit(new DateTime(newtime));
                }
            }
            #endregion //Ende Update
        }
        /// <summary>
        /// Overwrites NextUpdate.txt with one line holding zeit as formatted by DateTime.ToString
        /// in the current culture. Any exception is swallowed, so a failed write leaves the file as
        /// it was.
        /// </summary>
        private void SetzeNeueUpdateZeit(DateTime zeit)
        {
            String path = PfadEinstellungenMainForm + "NextUpdate.txt";
            try
            {
                StreamWriter sw = new StreamWriter(path);
                sw.WriteLine(zeit.ToString());
                sw.Close();
            }
            catch
            {

            }
        }
		/// <summary>
		/// Update checks are off: the result is false in every case.
		/// </summary>
		private bool IsUpdateAllowed()
		{
            return false;
		}
        /// <summary>
        /// Lädt die Sprache ins Menu
        /// </summary>
        public void LoadLanguage()
        {
            // Replaces the designer texts of menus, columns and group headers with strings from
            // rm. Items in the main menu and the context menu with the same meaning read the same
            // key, e.g. "LargeView" for both large-icon items.
            settingsMainMenu.Text = Common.GetString("Settings", rm);


            fileMainMenu.Text = Common.GetString("File", rm);


            refreshSmallMenu.Text = Common.GetString("Refresh", rm);
            removeSmallMenu.Text = Common.GetString("Remove", rm);
            propertySmallMenu.Text = Common.GetString("Property", rm);
            searchSmallMenu.Text = Common.GetString("SearchForDevices", rm);

            scanMainMenu.Text =  Common.GetString("SearchForDevices", rm);
            exitMainMenu.Text =  Common.GetString("Close", rm);
            wizardMainMenu.Text = Common.GetString("Wizard", rm);

            viewSmallMenu.Text = Common.GetString("View", rm);
            viewMainMenu.Text = Common.GetString("View", rm);

            // Both group items start unchecked; SyncViewWithMenu sets them from showDevices and
            // showModules each time the View menu opens.
            deviceIconMainMenu.Checked = false;
            modulsIconMainMenu.Checked = false;

            largeIconMainMenu.Text = Common.GetString("LargeView", rm);
            largeIconSmallMenu.Text = Common.GetString("LargeView", rm);
            smallIconMainMenu.Text = Common.GetString("SmallView", rm);
            smallIconSmallMenu.Text = Common.GetString("SmallView", rm);
            detailsIconMainMenu.Text = Common.GetString("DetailsView", rm);
            detailsIconSmallMenu.Text = Common.GetString("DetailsView", rm);
            titelIconMainMenu.Text = Common.GetString("TitelView", rm);
            titelIconSmallMenu.Text = Common.GetString("TitelView", rm);

            hideMenuMainMenu.Text = Common.GetString("HideMenu", rm);

            modulsIconMainMenu.Text = Common.GetString("ShowModuls", rm);
            modulsIconSmallMenu.Text = Common.GetString("ShowModuls", rm);
            deviceIconMainMenu.Text = Common.GetString("ShowDevice", rm);
            deviceIconSmallMenu.Text = Common.GetString("ShowDevice", rm);

            showMenuSmallMenu.Text = Common.GetString("ShowMenu", rm);


            hilfeMainMenu.Text = Common.GetString("Help", rm);


            aboutMainMenu.Text = Common.GetString("About", rm);
            updateMainMenu.Text = Common.GetString("Update", rm);
            exceptonBrowserToolStripMenuItem.Text = Common.GetString("ExceptionBrowser", rm);


			cComment.Text = Common.GetString("cComment", rm);
            cName.Text = Common.GetString("cName", rm);
            cPort.Text = Common.GetString("cPort",rm);
            cSerialNummber.Text = Common.GetString("cSerialnumber",rm);

            // Groups are found by the names set in the designer, "HMModul" and "HMDevice"; those
            // names and these lookups must stay in step.
            MainListView.Groups["HMModul"].Header = Common.GetString("groupModul", rm);
            MainListView.Groups["HMDevice"].Header = Common.GetString("groupDevice", rm);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Application.EnableVisualStyles();
        }
        /// <summary>
        /// Zeichnet Stop-Icon
        /// </summary>
        private void DrawDisconnectIcons()
        {
            // Overlay brushes for the disconnected ("dis") and opened ("IsOpened") states;
            // WrapMode.Clamp paints the texture once instead of tiling it across the area.
            TextureBrush br_large = new TextureBrush(InternIconsListLarge.Images["dis"], WrapMode.Clamp);
            TextureBrush br_small = new TextureBrush(InternIconsListSmall.Images["dis"], WrapMode.Clamp);
            TextureBrush br_large_O = new TextureBrush(InternIconsListLarge.Images["IsOpened"], WrapMode.Clamp);
            TextureBrush br_small_O = new TextureBrush(InternIconsListSmall.Images["IsOpened"], WrapMode.Clamp);

            // Adds one large and one small icon per DeviceType value from HMIcons, each keyed by
            // the value's name, so later passes and HItem can find them by that name.
            Type typ = typeof(DeviceType);
            Array arrEnum = Enum.GetValues(typ);

            String[] DevTyp = new String[arrEnum.Length];

            for (int i = 0; i < arrEnum.Length; i++)
            {
                DeviceType value = (DeviceType)arrEnum.GetValue(i);

                IconListLarge.Images.Add(value.ToString(), HMIcons.GetImage(value, false));
                IconListSmall.Images.Add(value.ToString(), HMIcons.GetImage(value, true));
                DevTyp[i] = value.ToString();
                
                String tmp = "";
                if (IconListLarge.Images.ContainsKey(DevTyp[i])) 
                    tmp += "IconListLarge: pass";
                else 
                    tmp += "IconListLarge: fail";

                if (IconListSmall.Images.ContainsKey(DevTyp[i])) 
                    tmp += ", IconListSmall: pass";
                else 
                    tmp += ", IconListSmall: fail";
            }

            // For each type key K two variants are added to the large list, "K_dis" and
            // "K_opened": the overlay texture fills a 64 by 64 area, the image is drawn on top,
            // and the result is stored under the new key.
            for (int i = 0; i < DevTyp.Length; i++)
            {
                Image img = null;

                img = IconListLarge.Images[DevTyp[i]];
                Graphics g = Graphics.FromImage(img);
                g.FillRectangle(br_large, 0, 0, 64, 64);
                g.DrawImage(img, 0, 0);
                IconListLarge.Images.Add(DevTyp[i] + "_dis", img);

                Image img2 = null;

                img2 = IconListLarge.Images[DevTyp[i]];
                Graphics g2 = Graphics.FromImage(img2);
                g2.FillRectangle(br_large_O, 0, 0, 64, 64);
                g2.DrawImage(img2, 0, 0);
                IconListLarge.Images.Add(DevTyp[i] + "_opened", img2);
            }
            // Same as the large pass, with the small overlays and a 32 by 32 area, giving "K_dis"
            // and "K_opened" in IconListSmall.
            for (int i = 0; i < DevTyp.Length; i++)
            {
                Image img = IconListSmall.Images[DevTyp[i]] as Image;
                Graphics g = Graphics.FromImage(img);
                g.FillRectangle(br_small, 0, 0, 32, 32);
                g.DrawImage(img, 0, 0);
                IconListSmall.Images.Add(DevTyp[i] + "_dis", img);

                Image img2 = IconListSmall.Images[DevTyp[i]] as Image;
                Graphics g2 = Graphics.FromImage(img2);
                g2.FillRectangle(br_small_O, 0, 0, 32, 32);
                g2.DrawImage(img2, 0, 0);
                IconListSmall.Images.Add(DevTyp[i] + "_opened", img2);
            }
        }

        #region Settings and Spelling
        /// <summary>
        /// Lässt beim Lesen der globalen Einstellungen nur Zeichenketten zu
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Accepts only System.String; any other type named in the stream throws
            /// SerializationException, so a Global.set holding other objects fails to load and ends
            /// in LoadGlobalSettings's catch.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(String).FullName) return typeof(String);
                throw new SerializationException("Unexpected type " + typeName);
            }
        }
        /// <summary>
        /// Lade die Globalen Einstellungen
        /// </summary>
        private void LoadGlobalSettings()
        {
            // Two paths. Without Global.set, the user picks a language, the file is written with
            // five strings, and the method calls itself to read it back. With the file present,
            // the five strings are read in the same order and the language picks the resource
            // manager. Any exception is written to the console only, leaving Language and rm as
            // they were.
            try
            {
                if (!Directory.Exists(SettingsPathGlobal)) Directory.CreateDirectory(SettingsPathGlobal);

                if (!File.Exists(SettingsPathGlobal + "Global.set"))
                {
                    // Shown modally before the main window exists; its SelectedLanguageName
                    // becomes Language.
                    FormSelectLanguage langform = new FormSelectLanguage();
                    langform.ShowDialog();
                    Language = langform.SelectedLanguageName;

                    // Creates an empty file and closes it at once, so File.Open below can open it
                    // again for writing.
                    File.Create(SettingsPathGlobal + "Global.set").Close();
                    if (File.Exists(SettingsPathGlobal + "Global.set"))
                    {
                        System.IO.Stream st = File.Open(SettingsPathGlobal + "Global.set", FileMode.OpenOrCreate);
                        if (st != null)
                        {
                            BinaryFormatter bf = new BinaryFormatter();
                            // The platform's separator keeps these folders inside My Documents under
                            // Mono too, where "\\" is part of a name and would put them beside it.
                            String PathScr = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                "\\Bellefen-Prisator\\HMExplorer\\Screenshots\\".Replace('\\', Path.DirectorySeparatorChar);
                            String PathDevSetting = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                "\\Bellefen-Prisator\\HMExplorer\\Device Settings\\".Replace('\\', Path.DirectorySeparatorChar);
                            String PathCurve = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                "\\Bellefen-Prisator\\HMExplorer\\Curve\\".Replace('\\', Path.DirectorySeparatorChar);
                            String PathPrecom = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                "\\Bellefen-Prisator\\HMExplorer\\HM PreCom EMC\\".Replace('\\', Path.DirectorySeparatorChar);

                            // The four document folders under the user's Personal folder are
                            // created now; only their paths are stored in the file.
                            Directory.CreateDirectory(PathScr);
                            Directory.CreateDirectory(PathDevSetting);
                            Directory.CreateDirectory(PathCurve);
                            Directory.CreateDirectory(PathPrecom);

                            // Write order matters: the four folder paths, then the language, as
                            // the five reads further down expect.
                            bf.Serialize(st, PathScr);
                            bf.Serialize(st, PathDevSetting);
                            bf.Serialize(st, PathCurve);
                            bf.Serialize(st, PathPrecom);
                            bf.Serialize(st, Language);

                            st.Close();
                            this.Invalidate();
                            // The file now exists, so this call takes the reading branch and sets
                            // rm.
                            LoadGlobalSettings();
                        }

                    }
                }
                else if (File.Exists(SettingsPathGlobal + "Global.set"))
                {
                    System.IO.Stream st = File.OpenRead(SettingsPathGlobal + "Global.set");
                    if (st != null)
                    {
                        String f;
                            
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Binder = new StringOnlyBinder();

                        // The four folder paths are read and discarded; only the fifth string, the
                        // language, is kept by this method.
                        f = (String)bf.Deserialize(st);
                        f = (String)bf.Deserialize(st);
                        f = (String)bf.Deserialize(st);
                        f = (String)bf.Deserialize(st);
                        Language = (String)bf.Deserialize(st);

                        // Maps the five supported cultures to the resource base names
                        // HMExplorer.Language_xx in this assembly; any other value leaves rm
                        // unchanged.
                        switch (Language)
                        {
                            case "en-US":
                                {
                                    rm = new ResourceManager("HMExplorer.Language_en", Assembly.GetAssembly(typeof(MainForm)));
                                }
                                break;

                            case "de-DE":
                                {
                                    rm = new ResourceManager("HMExplorer.Language_de", Assembly.GetAssembly(typeof(MainForm)));
                                }
                                break;

                            case "es-ES":
                                {
                                    rm = new ResourceManager("HMExplorer.Language_es", Assembly.GetAssembly(typeof(MainForm)));
                                }
                                break;

                            case "fr-FR":
                                {
                                    rm = new ResourceManager("HMExplorer.Language_fr", Assembly.GetAssembly(typeof(MainForm)));
                                }
                                break;

                            case "ru-RU":
                                {
                                    rm = new System.Resources.ResourceManager("HMExplorer.Language_ru", Assembly.GetAssembly(typeof(HMExplorer.MainForm)));
                                }
                                break;
                        }
                        st.Close();
                        this.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
        /// <summary>
        /// LadenEinstelungen
        /// </summary>
        private void SettingsLoad()
        {
            #region Load MainForm settings

            // Reads settings.ini through HConfiguration.CfgFile. Section "0" holds window
            // geometry, view, flags and devicecount; sections "1" upward hold saved user devices;
            // section "moduluser" lists user modules. Without the file the defaults stay. An
            // exception stops reading at that point and shows one message box, keeping what was
            // already applied.
            Stopwatch stp = new Stopwatch();
            stp.Reset();;
            stp.Start();

            Console.WriteLine("Head of SettingsLoad function");
            Console.WriteLine("1: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);

            try
            {
                // Created here on first run; SettingsSave and SetzeNeueUpdateZeit write into this
                // folder.
                if (!Directory.Exists(PfadEinstellungenMainForm))
                {
                    Directory.CreateDirectory(PfadEinstellungenMainForm);
                    Console.WriteLine("Creat folder {0}", PfadEinstellungenMainForm);
                }
                Console.WriteLine("2: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                if (File.Exists(PfadEinstellungenMainForm + "settings.ini"))
                {
                    Console.WriteLine("Start to read settings.ini");

                    HConfiguration.CfgFile cfg =
                        new HConfiguration.CfgFile(PfadEinstellungenMainForm + "settings.ini");

                    Console.WriteLine("3: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                    
                    // SettingsSave writes WindowState.ToString(), so "Maximized" means the window
                    // was maximised when it closed; in that case the stored position and size are
                    // not read.
                    if (cfg.getValue_String("0", "full_screen") == "Maximized")
                    {
                        FormWindowState fw = new FormWindowState();

                        fw = FormWindowState.Normal;
                        this.WindowState = FormWindowState.Maximized;

                        Console.WriteLine("4.1: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                    }
                    else
                    {
                        Console.WriteLine("4.2: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                        // Restores position and size; a stored width or height of 0 or less
                        // becomes 300 or 200.
                        Int32 StX = cfg.getValue_INT32("0", "startX");
                        Int32 StY = cfg.getValue_INT32("0", "startY");
                        this.Location = new Point(StX, StY);
                        this.Width = cfg.getValue_INT32("0", "Width");

                        if(this.Width <= 0) this.Width = 300;

                        this.Height = cfg.getValue_INT32("0", "Height");
                        if (this.Height <= 0) this.Height = 200;
                    }

                    Console.WriteLine("5: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                    
                    // SettingsSave writes View.ToString(), which getValue_ListView turns back into
                    // a View.
                    MainListView.View = cfg.getValue_ListView("0", "Viewmode");

                    if (cfg.getValue_Bool("0", "Skin")) Skin = true;
                    else Skin = false;

                    // Each of these keys is read in its own try: if that read throws, the default
                    // in the catch is used and the remaining keys still load.
                    try { this.pTopMenu.Visible = cfg.getValue_Bool("0", "menushow"); }
                    catch { this.pTopMenu.Visible = true; }
                    
                    try { ScanAllPorts = cfg.getValue_Bool("0", "ScanAllPorts"); }
                    catch { ScanAllPorts = true; }

                    try { sUSB = cfg.getValue_Bool("0", "USB"); }
                    catch { sUSB = true; }

                    try { sCOM = cfg.getValue_Bool("0", "COM"); }
                    catch { sCOM = true; }

                    try { sGPIB = cfg.getValue_Bool("0", "GPIB"); }
                    catch { sGPIB = true; }

                    try { sVirtual = cfg.getValue_Bool("0", "Virtual"); }
                    catch { this.sVirtual = false; }
               

                    try { UseTryIcon = cfg.getValue_Bool("0", "Tray"); }
                    catch { UseTryIcon = true; }
					// devicecount is one more than the number of saved devices, because
					// SettingsSave numbers device sections from 1. Example: two devices are saved
					// as sections "1" and "2" with devicecount "3", and this loop reads i = 1 and
					// i = 2.
					int f = cfg.getValue_INT32("0", "devicecount");

                    Console.WriteLine("6: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);

                    for (int i = 1; i < f; i++)
                    {
                        Console.WriteLine("7: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);

                        Console.WriteLine("Load interface from file");
                        stp.Start();

                        #region Hinzufügen eines Gerätes
                        // The section's ConnectionType is the ConnectionType name SettingsSave
                        // wrote; a section holding any other text is skipped.
                        switch (cfg.getValue_String(i.ToString(), "ConnectionType"))
                        {
                            #region COM
                            case "COM":
                                {
                                    String DevName;
                                    int Baud;
                                    String Port;
                                    Handshake Hand;
                                    Parity Par;
                                    StopBits Stop;

                                    DevName = cfg.getValue_String(i.ToString(), "DeviceName");
                                    Baud = cfg.getValue_INT32(i.ToString(), "BaudRate");
                                    // The stored PortName gets "COM" put in front, so a stored "3"
                                    // opens "COM3".
                                    Port = "COM" + cfg.getValue_String(i.ToString(), "PortName");
                                    String tmp;

                                    tmp = cfg.getValue_String(i.ToString(), "Handshake");
                                    // Each serial option is stored as its enum name; unknown or
                                    // missing text falls back to None.
                                    Hand = tmp switch {
                                        "None" => Handshake.None,
                                        "RequestToSend" => Handshake.RequestToSend,
                                        "RequestToSendXOnXOff" => Handshake.RequestToSendXOnXOff,
                                        "XOnXOff" => Handshake.XOnXOff,
                                        _ => Handshake.None,
                                    };

                                    tmp = cfg.getValue_String(i.ToString(), "Parity");
                                    Par = tmp switch
                                    {
                                        "Even" => Parity.Even,
                                        "Mark" => Parity.Mark,
                                        "None" => Parity.None,
                                        "Odd" => Parity.Odd,
                                        "Space" => Parity.Space,
                                        _ => Parity.None,
                                    };

                                    tmp = cfg.getValue_String(i.ToString(), "StopBits");
                                    Stop = tmp switch
                                    {
                                        "None" => StopBits.None,
                                        "One" => StopBits.One,
                                        "OnePointFive" => StopBits.OnePointFive,
                                        "Two" => StopBits.Two,
                                        _ => StopBits.None,
                                    };

                                    Console.WriteLine("COM: {0},{1},{2},{3},{4}", Port, Baud, Hand, Par, Stop);
                                    // The port is opened and asked for its identity with the *IDN?
                                    // query ended by LF.
                                    MivomexIO IO = new MivomexIO_Serialport();

                                    IO.SetParameter(Port, Baud, Hand, Par, Stop);
                                    IO.Open();
                                    IO.Write("*idn?\n");

                                    String res = Read_From_Device(IO);
                                    // A reply containing the saved name or any comma counts as an
                                    // answer, and AddDevice then queries the device again itself;
                                    // otherwise a not-connected tile labelled with the saved name
                                    // is added.
                                    if (res.Contains(DevName) || res.Contains(","))
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, true, "");
                                    }
                                    else
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, false, DevName);
                                    }
                                    AddDevice(IO, ItemType.DeviceUser, true, "");
                                    IO.Close();
                                }
                                break;
                            #endregion

                            #region LAN
                            case "LAN":
                                {
                                    String DevName;
                                    String IP;
                                    int Port;

                                    DevName = cfg.getValue_String(i.ToString(), "DeviceName");
                                    IP = cfg.getValue_String(i.ToString(), "IP");
                                    Port = cfg.getValue_INT32(i.ToString(), "Port");

                                    MivomexIO IO = new MivomexIO_Ethernet();
                                    Console.WriteLine("LAN: {0},{1}", IP, Port);

                                    IO.SetParameter(IP, Port);

                                    // Only the LAN case checks Open's result; a host that cannot
                                    // be opened is still listed, as a not-connected tile with its
                                    // saved name.
                                    if (IO.Open())
                                    {
                                        IO.Write("*idn?\n");
                                        String res = Read_From_Device(IO);

                                        if (res.Contains(DevName) || res.Contains(","))
                                        {
                                            AddDevice(IO, ItemType.DeviceUser, true, "");
                                        }
                                        else
                                        {
                                            AddDevice(IO, ItemType.DeviceUser, false, DevName);
                                        }
                                        AddDevice(IO, ItemType.DeviceUser, true, "");
                                        IO.Close();
                                    }
                                    else
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, false, DevName);
                                    }
                                }
                                break;
                            #endregion

                            #region USB
                            case "USB":
                                {
                                    String DevName;
                                    int Port;
                                    DevName = cfg.getValue_String(i.ToString(), "DeviceName");
                                    Port = cfg.getValue_INT32(i.ToString(), "Port");

                                    MivomexIO IO = new MivomexIO_USB();
                                    Console.WriteLine("USB: {0}", Port);
                                    // The USB port number is stored as an int and passed on as
                                    // uint.
                                    IO.SetParameter((uint)Port);
                                    IO.Open();
                                    IO.Write("*idn?\n");

                                    String res = Read_From_Device(IO);

                                    if (res.Contains(DevName) || res.Contains(","))
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, true, "");
                                    }
                                    else
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, false, DevName);
                                    }
                                    IO.Close();
                                }
                                break;
                            #endregion

                            #region GPIB
                            case "GPIB":
                                {
                                    String DevName;
                                    int Port;
                                    DevName = cfg.getValue_String(i.ToString(), "DeviceName");
                                    Port = cfg.getValue_INT32(i.ToString(), "Port");

                                    MivomexIO IO = new MivomexIO_GPIB();
                                    Console.WriteLine("GPIB: {0}", Port);
                                    // The GPIB address is cast to byte in an unchecked context, so
                                    // a stored value above 255 keeps only its low 8 bits, e.g. 257
                                    // becomes 1.
                                    IO.SetParameter((byte)Port);
                                    IO.Open();
                                    IO.Write("*idn?\n");
                                    String res = Read_From_Device(IO);
                                    if (res.Contains(DevName) || res.Contains(","))
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, true, "");
                                    }
                                    else
                                    {
                                        AddDevice(IO, ItemType.DeviceUser, false, DevName);
                                    }
                                    IO.Close();
                                }
                                break;
                            #endregion //Ende GPIB
                        }
                        
                        #endregion
                    }

                    // User modules: modulcount entries keyed "0" upward, each in the form
                    // "path;label;params".
                    f = cfg.getValue_INT32("moduluser", "modulcount");

                    Console.WriteLine("8: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);

                    for (int i = 0; i < f; i++)
                    {
                        String tmp = cfg.getValue_String("moduluser", i.ToString());
                        // Split on ';' into three parts. SettingsSave writes DLL entries as
                        // "path;;", so those still give three parts with the last two empty.
                        // Example: "C:\Tools\view.exe;Viewer;-q" gives the path, "Viewer" and
                        // "-q".
                        String[] values = tmp.Split(';');

                        ordner.Add(new String[] { values[0], values[1], values[2] });
                    }
                    
                    Console.WriteLine("9: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
                }
                Console.WriteLine("10: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
            }
            catch
            {
                // One message for any failure; settings read before the failure stay applied.
                MessageBox.Show(rm.GetString("MessageSettingsLoadError"));
            }
            Console.WriteLine("11: {0}ms, {1}ticks", stp.ElapsedMilliseconds, stp.ElapsedTicks);
            #endregion
        }
        /// <summary>
        /// Speichert Einstellungen
        /// </summary>
        private void SettingsSave()
        {
            // File.Create truncates an existing file, so both branches start settings.ini empty,
            // and it ends up holding only what is written below from the current ItemsH and window
            // state.
            if (!File.Exists(PfadEinstellungenMainForm + "settings.ini"))
            {
                File.Create(PfadEinstellungenMainForm + "settings.ini").Close();
            }
            else
            {
                File.Create(PfadEinstellungenMainForm + "settings.ini").Close();
            }

            if (File.Exists(PfadEinstellungenMainForm + "settings.ini"))
            {

                int id = 0;
                HConfiguration.CfgFile cfg =
                    new HConfiguration.CfgFile(PfadEinstellungenMainForm + "settings.ini");

                // User modules are numbered "0" upward. An EXE outside the program folder keeps
                // its label and parameters; every other entry is written as "path;;". Example: a
                // DLL followed by an EXE gives keys "0" and "1" and modulcount "2".
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (ItemsH[i].Type == ItemType.ModulUser)
                    {
                        if (ItemsH[i].ModulPfad.Contains(AppDomain.CurrentDomain.BaseDirectory) ||
                            !ItemsH[i].ModulPfad.Contains(".exe"))
                            cfg.setValue("ModulUser", (id++).ToString(), ItemsH[i].ModulPfad + ";;");
                        else
                            cfg.setValue("ModulUser", (id++).ToString(),
                                ItemsH[i].ModulPfad
                                + ";"
                                + ItemsH[i].ModulLabel
                                + ";"
                                + ItemsH[i].Params);
                    }
                }

                cfg.setValue("ModulUser", "modulcount", id.ToString());
                    
                // Device sections start at "1" because "0" holds the main settings; after the loop
                // id is the device count plus one, which is written as devicecount.
                id = 1;
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    // Only DeviceUser items are written as device sections; auto-detected Device
                    // items are not stored.
                    if (ItemsH[i].Type == ItemType.DeviceUser)
                    {
                        String[] Parameters;
                        // The GetParameter indices used here, mirrored by SettingsLoad: COM gives
                        // port, baud, handshake, parity and stop bits in [0] to [4]; LAN gives IP
                        // and port; GPIB and USB give the port in [0].
                        switch (ItemsH[i].IO.ConnectionsType)
                        {
                            #region COM
                            case ConnectionType.COM:
                                {
                                    Parameters = ItemsH[i].IO.GetParameter();

                                    cfg.setValue((id).ToString(), "ConnectionType", ItemsH[i].IO.ConnectionsType.ToString());
                                    cfg.setValue((id).ToString(), "DeviceName", ItemsH[i].IO.Name);
                                    cfg.setValue((id).ToString(), "BaudRate", Parameters[1]);
                                    cfg.setValue((id).ToString(), "Handshake", Parameters[2]);
                                    cfg.setValue((id).ToString(), "Parity", Parameters[3]);
                                    cfg.setValue((id).ToString(), "PortName", Parameters[0]);
                                    cfg.setValue((id).ToString(), "StopBits", Parameters[4]);
                                    id++;
                                }
                                break;
                            #endregion //Ende COM

                            #region LAN
                            case ConnectionType.LAN:
                                {
                                    Parameters = ItemsH[i].IO.GetParameter();

                                    cfg.setValue((id).ToString(), "ConnectionType", ItemsH[i].IO.ConnectionsType.ToString());
                                    cfg.setValue((id).ToString(), "DeviceName", ItemsH[i].IO.Name);
                                    cfg.setValue((id).ToString(), "IP", Parameters[0]);
                                    cfg.setValue((id).ToString(), "Port", Parameters[1]);
                                    id++;
                                }
                                break;
                            #endregion //Ende LAN

                            #region GPIB
                            case ConnectionType.GPIB:
                                {
                                    Parameters = ItemsH[i].IO.GetParameter();

                                    cfg.setValue((id).ToString(), "ConnectionType", ItemsH[i].IO.ConnectionsType.ToString());
                                    cfg.setValue((id).ToString(), "DeviceName", ItemsH[i].IO.Name);
                                    cfg.setValue((id).ToString(), "Port", Parameters[0]);
                                    id++;
                                }
                                break;
                            #endregion //Ende GPIB

                            #region USB
                            case ConnectionType.USB:
                                {
                                    Parameters = ItemsH[i].IO.GetParameter();

                                    cfg.setValue((id).ToString(), "ConnectionType", ItemsH[i].IO.ConnectionsType.ToString());
                                    cfg.setValue((id).ToString(), "DeviceName", ItemsH[i].IO.Name);
                                    cfg.setValue((id).ToString(), "Port", Parameters[0]);
                                    id++;
                                }
                                break;
                                #endregion //Ende USB
                        }
                    }
                }
                #region MainSettings
                cfg.setValue("0", "Version", Version);

                cfg.setValue("0", "startY", this.Location.Y.ToString());
                cfg.setValue("0", "startX", this.Location.X.ToString());
                cfg.setValue("0", "Width", this.Width.ToString());
                cfg.setValue("0", "Height", this.Height.ToString());
                cfg.setValue("0", "Viewmode", MainListView.View.ToString());

                // Written as the state's name; SettingsLoad treats only "Maximized" specially, so
                // "Normal" and "Minimized" both restore the stored bounds.
                cfg.setValue("0", "full_screen", this.WindowState.ToString());
                cfg.setValue("0", "Skin", Skin.ToString());
                cfg.setValue("0", "MenuShow", pTopMenu.Visible.ToString());

                cfg.setValue("0", "ScanAllPorts", ScanAllPorts.ToString());
                cfg.setValue("0", "USB", sUSB.ToString());
                cfg.setValue("0", "COM", sCOM.ToString());
                cfg.setValue("0", "GPIB", sGPIB.ToString());
                cfg.setValue("0", "Virtual", sVirtual.ToString());
                cfg.setValue("0", "Tray", UseTryIcon.ToString());

                cfg.setValue("0", "devicecount", id.ToString());
                cfg.Save();
                #endregion
            }
        }
        #endregion //Ende Settings and Spelling
        #region Detect Functionen
        private void DetectDevices()
        {
            // Scans the enabled port kinds. Each lister's failure is logged and leaves that list
            // empty; COM entries mirroring USB virtual ports are blanked; one MivomexIO is made
            // per remaining name by its prefix. Each closed interface that opens is passed to
            // AddDevice as an auto-detected Device and closed again, so detected devices are
            // listed but not held open.
            List<String> ports = new List<String>();
            ports.Clear();


            Console.WriteLine("USB: {0}, COM: {1}, GPIB: {2}", sUSB, sCOM, sGPIB);

            // Empty defaults let AddRange below work when a port kind is switched off or its
            // lister throws.
            String[] s = new String[] { }, t = new String[] { }, u = new String[] { };

            //Find USB Interfaces
            if (sUSB)
            {
                try
                {
                    s = new MivomexIO_USB().GetPortNames(true);
                }
                catch(Exception er)
                {
                    Console.Write("Can not creat list with USB because of \n" + er.Message);
                }
            }
            //Find COM Interfaces
            if (sCOM)
            {
                try
                {
                    t = new MivomexIO_Serialport().GetPortNames();
                }
                catch (Exception er)
                {
                    Console.Write("Can not creat list with COM because of \n" + er.Message);
                }
            }
            //Find GPIB Interfaces
            if (sGPIB)
            {
                try
                {
                    u = new MivomexIO_GPIB().GetPortNames();
                }
                catch (Exception er)
                {
                    Console.Write("Con not creat list with GPIB because of \n" + er.Message);
                }
            }
            String[] v = new String[] { };
            if (sVirtual)
            {
                try
                {
                    v = new MivomexIO_Demo().GetPortNames();
                }
                catch (Exception er)
                {
                    Console.Write("Can not creat list with GPIB because of \n" + er.Message);
                }
            }

            // Blanks matching COM entries of t in place; a blank entry starts with none of the
            // prefixes below, so it makes no interface.
            FilterVirtualCOMPorts(s, t);

            ports.AddRange(s);
            ports.AddRange(t);
            ports.AddRange(u);
            ports.AddRange(v);

            Console.WriteLine("Founded interfaces");
            foreach (String p in ports)
                Console.WriteLine(p);

            List<MivomexIO> IO = new List<MivomexIO>();
            {
                for (int i = 0; i < ports.Count; i++)
                {
                    String temp = ports[i].ToString();

                    #region USB
                    if (temp.StartsWith("USB") && sUSB)
                    {
                        IO.Add(new MivomexIO_USB());
                        // Only the character at index 4 is parsed as the USB port number, so one
                        // digit is read; a non-digit there throws FormatException, which this
                        // method does not catch.
                        IO[IO.Count - 1].SetParameter(uint.Parse(temp[4].ToString()));
                    }
                    #endregion //KEendeUSB

                    #region COM
                    if (temp.StartsWith("COM") && sCOM)
                    {
                        // Each of the three switches below has only a default label, so serial
                        // probes always run at 115200 baud with no parity, one stop bit and no
                        // handshake.
                        System.IO.Ports.Parity Parity = System.IO.Ports.Parity.None;

                        #region Set Parity
                        switch (false)
                        {
                            default:
                                Parity = System.IO.Ports.Parity.None;
                                break;
                        }
                        #endregion

                        System.IO.Ports.StopBits StopBits = System.IO.Ports.StopBits.One;

                        #region StopBits
                        switch (false)
                        {
                            default:
                                StopBits = System.IO.Ports.StopBits.One;
                                break;
                        }
                        #endregion

                        Handshake Handshake = Handshake.None;

                        #region Handshake
                        switch (false)
                        {
                            default:
                                Handshake = System.IO.Ports.Handshake.None;
                                break;
                        }
                        #endregion
                        IO.Add(new MivomexIO_Serialport());
                        IO[IO.Count - 1].SetParameter(temp, 115200, Handshake, Parity, StopBits);

                    }
                    #endregion //KEendeCOM

                    #region GPIB
                    if (temp.StartsWith("GPIB") && sGPIB)
                    {
                        IO.Add(new MivomexIO_GPIB());
                        String PortName = "";
                        // The characters at index 5 and 6 are parsed and joined, so digits '1' and
                        // '2' give "12" and address 12; both must be digits.
                        PortName += uint.Parse(temp[5].ToString());
                        PortName += uint.Parse(temp[6].ToString());
                        IO[IO.Count - 1].SetParameter(Convert.ToByte(PortName));
                    }
                    #endregion //Ende GPIB

                    #region Demo
                    if (temp.StartsWith("Demo") && sVirtual)
                    {
                        // Demo interfaces get no parameters before they are opened.
                        IO.Add(new MivomexIO_Demo());
                    }
                    #endregion //Ende Demo
                }
                #region Add device
                for (int i = 0; i < IO.Count; i++)
                {
                    // Interfaces already open are skipped; one is passed on only if Open succeeds
                    // and it then reports open, and it is closed after AddDevice.
                    if (!IO[i].IsOpen())
                    {
                        if (IO[i].Open())
                        {
                            if (IO[i].IsOpen())
                            {
                                AddDevice(IO[i], ItemType.Device, true, "");
                            }
                            IO[i].Close();
                        }
                    }
                }
                #endregion
            }
        }
        private void DetectDevicesUser()
        {
            // Re-identifies each DeviceUser item: open, send *IDN? with CRLF, read one reply. No
            // reply or a failed Open marks the item not connected; an exception for one item is
            // logged through HMExceptionCreator and the loop goes on with the next item.
            for (int i = 0; i < ItemsH.Count; i++)
            {
                try
                {
                    if (ItemsH[i].Type == ItemType.DeviceUser)
                    {
                        if (ItemsH[i].IO.Open())
                        {
                            ItemsH[i].IO.Write("*idn?\r\n");
                            String tmp = Read_From_Device(ItemsH[i].IO);

                            if (tmp != "")
                            {
                                // Cuts the reply at its first line end after index 0. Example:
                                // "MAKER,MODEL,123456,1.0\r\n" loses the "\n" and then the "\r",
                                // leaving four comma fields.
                                if (tmp.Contains("\n")) tmp = tmp.Remove(tmp.IndexOf('\n', 1));
                                if (tmp.Contains("\r")) tmp = tmp.Remove(tmp.IndexOf('\r', 1));
                                String[] IOIdentify = new String[3];

                                String[] param = ItemsH[i].IO.GetParameter();
                                if (param == null)
                                    param = new String[] {"unknow"};
                                String[] idn = tmp.Split(new char[] { ',' });
                                // With at least three fields, field 1 becomes the tile text and
                                // field 2 the serial column, e.g. "MODEL" and "123456" from the
                                // example above; the port column is the connection type, a space
                                // and the first parameter.
                                if (idn.Length > 2)
                                {
                                    IOIdentify[0] = ItemsH[i].IO.ConnectionsType.ToString() + " " + param[0];
                                    IOIdentify[1] = idn[2];

                                    ItemsH[i].Item.Text = idn[1];
                                    ItemsH[i].SetDeviceType();
                                    ItemsH[i].Item.SubItems[1].Text = IOIdentify[0];
                                    ItemsH[i].Item.SubItems[2].Text = IOIdentify[1];
                                }
                                else
                                {
                                    // With fewer fields the tile shows the localized "Unknow" text
                                    // and a placeholder in the serial column.
                                    IOIdentify[0] = ItemsH[i].IO.ConnectionsType.ToString() + " " + param[0];
                                    IOIdentify[1] = "_ToTranslate1";

                                    ItemsH[i].Item.Text = rm.GetString("Unknow");
                                    ItemsH[i].SetDeviceType();
                                    ItemsH[i].Item.SubItems[1].Text = IOIdentify[0];
                                    ItemsH[i].Item.SubItems[2].Text = IOIdentify[1];
                                }
                            }
                            else { ItemsH[i].Connected(false); }
                            ItemsH[i].IO.Close();
                        }
                        else { ItemsH[i].Connected(false); }
                    }
                }
                catch (Exception ex)
                {
                    HMExceptionCreator.Create(ex, Program.ExceptionsPath);
                }
            }
        }
        private void DetectApps()
        {
            // Classifies each queued path. Inside the program folder only existing DLLs load, as
            // built-in modules; outside it, existing DLLs and EXEs load as user modules and
            // anything else shows a message. Paths inside the program folder that are not existing
            // DLLs are skipped without a message.
            for (int i = 0; i < ordner.Count; i++)
            {
                if (ordner[i][0].Contains(AppDomain.CurrentDomain.BaseDirectory))
                {
                    if (ordner[i][0].Contains(".dll") && File.Exists(ordner[i][0]))
                    {
                        AddAppsDLL(ordner[i][0], ItemType.Modul);
                    }
                }
                else
                {
                    if (ordner[i][0].Contains(".dll") && File.Exists(ordner[i][0]))
                    {
                        AddAppsDLL(ordner[i][0], ItemType.ModulUser);
                    }
                    else if (ordner[i][0].Contains(".exe") && File.Exists(ordner[i][0]))
                    {
                        // This branch reads [1] and [2], so the entry needs the three elements
                        // SettingsLoad builds.
                        AddAppsEXE(ordner[i][0], ordner[i][1], ordner[i][2], ItemType.ModulUser);
                    }
                    else MessageBox.Show(rm.GetString("MessageTypeOfModul"));
                }
            }
        }
        #endregion //Ende DetectFunc
        #region Adding Funktions
        private bool AddDevice(MivomexIO connection, ItemType DevType, bool ok, String IsNotOK)
        {
            // Rejects duplicates first: for each listed device with the same connection type, LAN
            // compares IP and port and other types compare the first parameter; a match returns
            // false without adding. A failure while comparing is shown in a message box and the
            // check goes on with the next item.
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser)
                {
                    #region SecondFilter
                    try
                    {
                        if (ItemsH[i].IO.ConnectionsType == connection.ConnectionsType)
                            switch (ItemsH[i].IO.ConnectionsType)
                            {
                                #region LAN
                                case ConnectionType.LAN:
                                    {
                                        String[] DevPar = ItemsH[i].IO.GetParameter();

                                        if (DevPar[0] == connection.GetParameter()[0]
                                        && DevPar[1] == connection.GetParameter()[1]) return false;
                                    }
                                    break;
                                #endregion //Ende LAN

                                #region USB/GPIB
                                default:
                                    {
                                        if (ItemsH[i].IO.GetParameter()[0] == connection.GetParameter()[0])
                                            return false;
                                    }
                                    break;
                                    #endregion //Ende USB
                            }
                    }
                    catch (Exception er)
                    {
                        MessageBox.Show(er.ToString());
                    }
                    #endregion
                }
            }

            // With ok, the device is queried again and is added only when the reply is non-empty,
            // does not echo the lowercase "*idn?" and holds a comma. An empty or echoed reply adds
            // nothing and still returns true; a reply without a comma shows a warning and returns
            // false.
            if (ok)
            {
                #region AddInterface
                Console.WriteLine("Adding interface");
                Console.WriteLine("Port {0}{1}", connection.ConnectionsType, connection.GetParameter()[0]);
                Console.WriteLine("*idn?");
                connection.Write("*idn?\r\n");
                String readPort = Read_From_Device(connection);
                Console.WriteLine(readPort);

                if (readPort != "" && !readPort.Contains("*idn?"))
                {
                    #region AddedOK

                    String[] Parameter = connection.GetParameter();
                    if (Parameter == null)
                        Parameter = new string[] { "unknow" };

                    readPort = readPort.Replace("\r", "");
                    readPort = readPort.Replace("\n", "");
                    String[] answer = new string[] { }, ParametersIO = new String[3];

                    if (readPort.Contains(","))
                        answer = readPort.Split(new char[] { ',' });
                    else
                    {
                        Console.WriteLine("Recieved data is not complete, this interface will be not added\n Please try again.");
                        MessageBox.Show("Recieved data is not complete, this interface will be not added\n Please try again.", "HMexplorer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    ParametersIO[0] = connection.ConnectionsType.ToString() + " " + Parameter[0];
                    // As in DetectDevicesUser, the second reply field is the name and the third
                    // the serial number, which is also stored on the connection.
                    ParametersIO[1] = answer[2];

                    connection.Serialnumber = ParametersIO[1];
                    ItemsH.Add(new HItem(answer[1], connection, DevType, ok , rm));
                    ItemsH[ItemsH.Count - 1].SetDescription(ParametersIO[0], ParametersIO[1], "");
                    ItemsH[ItemsH.Count - 1].SetDeviceType();

                    // While the splash form is enabled, its last line names the device just found.
                    if (this.start.Enabled)
                    {
                        start.lNewDev.Text = Common.GetString("Founded", rm)
                            + ": "
                            + ItemsH[ItemsH.Count-1].Item.Text
                            + " "
                            + ParametersIO[0];
                        start.Refresh();
                    }
                    #endregion //KEendeOK
                }
                #endregion
            }
            else
            {
                #region AddedNotOK
                // Without ok, a not-connected tile is added, named IsNotOK or "unknow" when that
                // is empty, with an empty serial column.
                String[] Parameter = connection.GetParameter();
                if (Parameter == null)
                    Parameter = new string[] { "unknow" };
                String[] ParametersIO = new String[3];

                ParametersIO[0] = connection.ConnectionsType.ToString() + " " + Parameter[0];
                ParametersIO[1] = "";

                if (IsNotOK != "") ItemsH.Add(new HItem(IsNotOK, connection, DevType, ok , rm));
                else ItemsH.Add(new HItem("unknow", connection, DevType, ok , rm));

                ItemsH[ItemsH.Count - 1].SetDescription(ParametersIO[0], ParametersIO[1], "");
                #endregion
            }
            return true;
        }
        private bool AddAppsDLL(String path, ItemType AppType)
        {
            Assembly assembly;
            Type[] typePoint;

            // Loads the assembly and adds a module for each type that has a GetInfoForExplorer
            // method. A load failure is logged and returns false, as does any GetTypes failure
            // other than a partial type load. The result is true even when no type qualified; the
            // ModulAdd path queues the file in ordner on true.
            try
            {
                assembly = Assembly.LoadFrom(path);
            }
            catch (Exception ER)
            {
                HMExceptionCreator.Create(ER, Program.ExceptionsPath);
                return false;
            }
            try
            {
                typePoint = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException er)
            {
                // Types whose base assembly is missing (WPF under Mono) are left out; the others
                // are still searched, so such a module is listed and fails only when started.
                Console.WriteLine("Not all types of {0} could be loaded: {1}", path, er.LoaderExceptions[0].Message);
                // er.Types holds null for each type that failed to load; those entries are left
                // out.
                typePoint = Array.FindAll(er.Types, t => t != null);
            }
            catch (Exception er)
            {
                HMExceptionCreator.Create(er, Program.ExceptionsPath);
                return false;
            }

            foreach (System.Type Point in typePoint)
            {
                if (DLLFunctions.ContainsMethod(Point.FullName, "GetInfoForExplorer", assembly))
                {
                    AddAppFormDLL(assembly, Point, AppType);
                }
            }
            return true;
        }
        private bool AddAppFormDLL(Assembly assembly, Type Point, ItemType AppType)
        {
            // Asks the type, through DLLFunctions and in the current Language, for its info
            // strings ([0] is the label), its description, its images (large at [0], small at [1])
            // and its supported device names, which DeviceToEnum turns into DeviceType values.
            String[] Info = DLLFunctions.GetStringArrayFromMethod(Point.FullName, "GetInfoForExplorer", assembly, Language);
                
            String Descr = DLLFunctions.GetStringFromMethod(Point.FullName, "GetModulDescription", assembly, Language);
            Image[] img = DLLFunctions.GetImageArrayFromMethod(Point.FullName, "GetModulImages", assembly, Language);
            String supportedDeviceString = DLLFunctions.GetStringFromMethod(Point.FullName, "GetSupportedDevices", assembly, Language);
            DeviceType[] supportedDevice = DeviceToEnum.ConvertStringToEnums(supportedDeviceString);
            // Key lookup in an ImageList ignores case, so "STOP" finds the image stored as "Stop";
            // it is the overlay painted into the dimmed icons.
            var IconList = DrawIconForModul(img, new Image[] { InternIconsListLarge.Images["STOP"], InternIconsListSmall.Images["STOP"] });
            // Module key: the module file name, a colon and the full type name, e.g.
            // "Tools.dll:Tools.ScopeView"; a key already held by an ItemsH entry means the module
            // is not added again.
            String name = Point.Module.Name + ":" + Point.FullName;

            HItem h;
            int iName;

            iName = GetModul(name);

            if (iName < 0)
            {
                h = new HItem(assembly.Location, Info[0], name, Point.Namespace, Point.Name, AppType, rm);

                // The four icons go under the key and the key plus "2" (the dimmed copy) in both
                // image lists; removeToolStripMenuItem_Click removes the same four keys.
                MainListView.LargeImageList.Images.Add(name, IconList[0]);
                MainListView.LargeImageList.Images.Add(name + "2", IconList[2]);
                MainListView.SmallImageList.Images.Add(name, IconList[1]);
                MainListView.SmallImageList.Images.Add(name + "2", IconList[3]);

                h.SetImage(name);
                h.SetDeviceType(supportedDevice);
                h.SetDescription("", Info[1], Descr);

                ItemsH.Add(h);
                Console.Write("Modul {0} was added\nModul\nEntry point: {1}\nDescription: {2}\nFile: {3}\n----------------\n", Info[0], Point.FullName, Descr, assembly.Location);
                return true;
            }
            else
            {
                Console.Write("Modul {0} is already exists\nMore information about modul\nEntry point: {1}\nDescription: {2}\nFile: {3}", Info[0], Point.FullName, Descr, assembly.Location);
                return false;
            }
        }
        /// <summary>
        /// Erzeugt aus den Modul-Icons die normalen und die abgeblendeten Varianten
        /// </summary>
        private Image[] DrawIconForModul(Image[] ico, Image[] ImageNONE)
        {
            // The first two images are cloned so the module's own images are not drawn on. Each
            // dimmed copy gets the overlay texture over its whole area, then the copy drawn on
            // top. The result is large, small, large dimmed, small dimmed, the order AddAppFormDLL
            // reads; ico must hold at least two images.
            Image icoLarge = (Image)ico[0].Clone();
            Image icoSmall = (Image)ico[1].Clone();

            TextureBrush br_large = new TextureBrush(ImageNONE[0], WrapMode.Clamp);
            TextureBrush br_small = new TextureBrush(ImageNONE[1], WrapMode.Clamp);

            Image icoLarge_dis = (Image)icoLarge.Clone();
            Graphics g = Graphics.FromImage(icoLarge_dis);
            g.FillRectangle(br_large, 0, 0, icoLarge.Width, icoLarge.Height);
            g.DrawImage(icoLarge_dis, 0, 0);

            Image icoSmall_dis = (Image)icoSmall.Clone();
            Graphics g2 = Graphics.FromImage(icoSmall_dis);
            g2.FillRectangle(br_small, 0, 0, icoSmall.Width, icoSmall.Height);
            g2.DrawImage(icoSmall_dis, 0, 0);

            return new Image[] { icoLarge, icoSmall, icoLarge_dis, icoSmall_dis };
        }
     
        private bool AddAppsEXE(String path, String label, String parameter, ItemType AppType)
        {
            // The module name is the file name up to its first dot, e.g. "C:\Tools\my.tool.exe"
            // gives "my"; a path without a backslash keeps its start, since LastIndexOf returns -1
            // and nothing is removed.
            String name = path.Remove(0, path.LastIndexOf("\\") + 1);
            name = name.Substring(0, name.IndexOf('.'));

            if (GetModul(name) == -1)
            {
                ItemsH.Add(new HItem(path, name, label, AppType, rm));
                String[] ParametersIO = new string[3];
                String[] d;

                // The file's first large icon is used for both the normal and the "2" key; without
                // one, the UNKNOW device icon stands in.
                Icon[] lIco = IconHandler.IconsFromFile(path, IconSize.Large);

                if (lIco.Length > 0)
                {
                    Icon bIco = lIco[0];
                    IconListLarge.Images.Add(name, bIco);
                    IconListLarge.Images.Add(name + "2", bIco);
                    IconListSmall.Images.Add(name, bIco);
                    IconListSmall.Images.Add(name + "2", bIco);
                    ItemsH[ItemsH.Count - 1].SetImage(name);
                }
                else
                {
                    IconListLarge.Images.Add(name, IconListLarge.Images[DeviceType.UNKNOW.ToString()]);
                    IconListLarge.Images.Add(name + "2", IconListLarge.Images[DeviceType.UNKNOW.ToString()]);
                    IconListSmall.Images.Add(name, IconListSmall.Images[DeviceType.UNKNOW.ToString()]);
                    IconListSmall.Images.Add(name + "2", IconListSmall.Images[DeviceType.UNKNOW.ToString()]);
                    ItemsH[ItemsH.Count - 1].SetImage(name);
                }


                ItemsH[ItemsH.Count - 1].Params = parameter;
                d = new String[] { "all" };
                // An array of length one holds the default DeviceType, value 0, which the matching
                // code in this class treats as fitting any device that is not virtual; the item's
                // Tag gets the same array, since the context menu and drag handlers read it from
                // there.
                ItemsH[ItemsH.Count - 1].SupportedDevices = new DeviceType[d.Length];
                ItemsH[ItemsH.Count - 1].Item.Tag = ItemsH[ItemsH.Count - 1].SupportedDevices;

                ParametersIO[1] = "";
                ParametersIO[2] = Common.GetString("EXEFile", rm); ;
                ItemsH[ItemsH.Count - 1].SetDescription(ParametersIO[0], "", "");

                return true;
            }
            else
            {
                // A name already used by another module is refused with a message naming it and
                // its path.
                MessageBox.Show(rm.GetString("MessageModulIsAlreadyExist") //модуль уже существует
                    + "\n" 
                    + name
                    + "\n"
                    + path);
                return false;
            }
        }
        #endregion //Ende AddFunc
        #region Refresh Functionen
        /// <summary>
        /// Resyncs auto-detected USB devices with ports, the list of port numbers built in
        /// timerDevices_Tick. Closed USB Device items are dropped and open ones get their port
        /// column rewritten; then every port is opened and handed to AddDevice, whose duplicate
        /// check skips ports already listed. The view is rebuilt at the end.
        /// </summary>
        private void RefreshUSBDevices(String[] ports)
        {
            #region PreviewRemove
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Type == ItemType.Device && ItemsH[i].IO.ConnectionsType == ConnectionType.USB
                    && !ItemsH[i].IO.IsOpen())
                {
                    ItemsH.RemoveAt(i);
                    // Restarts the walk after a removal; the loop's increment makes the next check
                    // index 1, and index 0 is the add-device tile, which this loop never removes.
                    i = 0;
                }
                else if(ItemsH[i].Type == ItemType.Device && ItemsH[i].IO.ConnectionsType == ConnectionType.USB
                    && ItemsH[i].IO.IsOpen())
                {
                    String[] param = ItemsH[i].IO.GetParameter();
                    if(param == null)
                        param = new string[] { "unknow" };
                    ItemsH[i].Item.SubItems[1].Text = ItemsH[i].IO.ConnectionsType.ToString() + " " + param[0];
                }

            }
            #endregion
            #region Reopen USB ports
            for (int i = 0; i < ports.Length; i++)
            {
                MivomexIO IO = new MivomexIO_USB();

                // Each entry must be a plain number, since Convert.ToUInt16 throws otherwise.
                IO.SetParameter((uint)(Convert.ToUInt16(ports[i])));
                IO.Open();
                if (IO.IsOpen())
                {
                    AddDevice(IO, ItemType.Device, true, "");
                    IO.Close();
                }
            }
            #endregion

            RefreshGroups();
        }
        /// <summary>
        /// Re-checks listed devices with HItem.RefreshDevice. NONE checks every device, removing
        /// failed auto-detected Device items but keeping DeviceUser ones; USB checks USB devices
        /// only and removes any that fail, user-added ones included.
        /// </summary>
        private void RefreshDevices(ConnectionType type)
        {
            // Stops timerDevices; RefreshGroups at the end starts it again.
            timerDevices.Enabled = false;
            // Blocks the calling thread for one interval; the designer sets no Interval, so this
            // is the Timer default of 100 ms.
            Thread.Sleep(timerDevices.Interval);
            
            switch (type)
            {
                #region All
                case ConnectionType.NONE:
                    for (int i = 0; i < ItemsH.Count; i++)
                    {
                        if (ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser)
                            if (!ItemsH[i].RefreshDevice())
                                if (ItemsH[i].Type == ItemType.Device)
                                    ItemsH.RemoveAt(i);
                    }
                    break;
                #endregion

                #region USB
                case ConnectionType.USB:
                        for (int i = 0; i < ItemsH.Count; i++)
                        {
                            if ((ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser) && ItemsH[i].IO.ConnectionsType == ConnectionType.USB)
                                if (!ItemsH[i].RefreshDevice())
                                    ItemsH.RemoveAt(i);
                        }
                        break;
                #endregion
            }
            RefreshGroups();
        }
        /// <summary>
        /// Stops the timer, lets RemoveGroup clear out what will be reloaded and requeries the user
        /// devices. With FullRefresh the ports are rescanned and the modules reloaded, each only
        /// while its group is shown; without it only the view is rebuilt. RefreshGroups at the end
        /// restarts the timer.
        /// </summary>
        private void RefreshAll(bool FullRefresh)
        {
            timerDevices.Enabled = false;
            Thread.Sleep(timerDevices.Interval);

            // RemoveGroup runs before DetectApps so reloaded modules are not refused as duplicates
            // by GetModul.
            RemoveGroup(FullRefresh);
            DetectDevicesUser();

            if (FullRefresh)
            {
                if (showDevices) { this.Refresh(); DetectDevices(); }
                if (showModules) { this.Refresh(); DetectApps(); }
            }
            else this.Refresh();

            RefreshGroups();
        }
        private void RemoveGroup(bool FullRemove)
        {
            #region Remove ExeModul
            // Copies each EXE module's current label and parameters back into its ordner entry, so
            // DetectApps restores them after the item is removed and loaded again.
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].ModulPfad.Contains(".exe"))
                {
                    for (int j = 0; j < ordner.Count; j++)
                    {
                        if (ItemsH[i].ModulPfad == ordner[j][0])
                        {
                            ordner[j][1] = ItemsH[i].ModulLabel;
                            ordner[j][2] = ItemsH[i].Params;
                        }
                    }
                }
            }
            #endregion
            #region FullRemove
            // A full remove drops all modules and every auto-detected Device whose interface is
            // closed; user devices, open devices and the add tiles remain.
            if (FullRemove)
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (ItemsH[i].Type == ItemType.Modul || ItemsH[i].Type == ItemType.ModulUser || (ItemsH[i].Type == ItemType.Device && !ItemsH[i].IO.IsOpen()))
                    {
                        ItemsH.RemoveAt(i);
                        i = 0;
                    }
                }
            }
            #endregion
        }
        private void RefreshGroups()
        {
            // Clear, not Remove inside a foreach: Mono enumerates the live collection.
            this.MainListView.Items.Clear();
            {
                // Walks ItemsH from the end and puts each item into Groups[0] (devices) or
                // Groups[1] (modules) by its type; the indices follow the designer's order of the
                // two groups.
                for (int i = ItemsH.Count - 1; i >= 0; i--)
                {
                    ListViewItem item = ItemsH[i].Item;

                    #region Группировка / group listsiew items
                    switch (ItemsH[i].Type)
                    {
                        case ItemType.Device: item.Group = MainListView.Groups[0]; break;
                        case ItemType.DeviceAdd: item.Group = MainListView.Groups[0]; break;
                        case ItemType.Modul: item.Group = MainListView.Groups[1]; break;
                        case ItemType.ModulAdd: item.Group = MainListView.Groups[1]; break;
                        case ItemType.DeviceUser: item.Group = MainListView.Groups[0]; break;
                        case ItemType.ModulUser: item.Group = MainListView.Groups[1]; break;
                    }
                    #endregion

                    // The showDevices and showModules flags hide whole groups without removing anything from
                    // ItemsH.
                    if (item.Group.Name == "HMDevice" && showDevices) this.MainListView.Items.Add(item);
                    if (item.Group.Name == "HMModul" && showModules) this.MainListView.Items.Add(item);
                }
            }
            // Each rebuild ends by re-enabling timerDevices, which RefreshDevices, RefreshAll and
            // AddNewDevice disable.
            timerDevices.Enabled = true;
        }
        #endregion
        #region Такая ли нужна была функция
        /// <summary>
        /// First ItemsH index whose ModulName matches, or -1; used as the duplicate check when
        /// modules are added and to map chooser entries back to items.
        /// </summary>
        private int GetModul(String ModulName)
        {
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].ModulName == ModulName) return i;
            }
            return -1;
        }
        /// <summary>
        /// Finds the HItem owning a ListViewItem by reference, whatever its type; -1 when none
        /// does.
        /// </summary>
        private int GetModul(ListViewItem Modul)
        {
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Item == Modul) return i;
            }
            return -1;
        }
        /// <summary>
        /// Like the ListViewItem overload of GetModul, but skips DeviceAdd items, so it returns -1
        /// for the add-device tile.
        /// </summary>
        private int GetDevice(ListViewItem Device)
        {
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Item == Device && ItemsH[i].Type != ItemType.DeviceAdd) return i;
            }
            return -1;
        }
        /// <summary>
        /// Same search as the ListViewItem overload of GetModul, used by the context menu's Opening
        /// handler.
        /// </summary>
        private int GetItemFromItemH(ListViewItem ob)
        {
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Item == ob) return i;
            }
            return -1;
        }
        #endregion
        #region Control Events End
        #region MenuControls

        #region MenuActions
        private void refreshToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }
        private void smallIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainListView.View = View.SmallIcon;
        }
        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainListView.View = View.Details;
        }
        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainListView.View = View.List;
        }
        private void titelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainListView.View = View.Tile;
        }
        private void largeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainListView.View = View.LargeIcon;
            MainListView.Refresh();
        }
        private void smallIconsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MainListView.View = View.SmallIcon;
            MainListView.Refresh();
        }
        private void detailsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MainListView.View = View.Details;
            // Width -2 makes the last column, cComment, fill the remaining width of the list;
            // MainForm_Resize repeats this in Details view.
            cComment.Width = -2;
            MainListView.Refresh();
        }
        private void listToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MainListView.View = View.List;
            MainListView.Refresh();
        }
        /// <summary>
        /// Wired to both the main menu and the context menu item; with CheckOnClick set in the
        /// designer, the sender's Checked already holds the new state when Click is raised.
        /// </summary>
        private void devicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem b = (ToolStripMenuItem)sender;
            showDevices = b.Checked;
            RefreshAll(false);
        }
        private void modulsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem b = (ToolStripMenuItem)sender;
            showModules = b.Checked;
            RefreshAll(false);
        }
        #endregion
        #region SmallMenuActions
        /// <summary>
        /// Sets check marks in both menus from the current view and the group flags. The List view
        /// has no menu item, so in that view no view item is checked. The context menu's device and
        /// module items are set by ListViewFreeSpace_Opening instead.
        /// </summary>
        private void SyncViewWithMenu()
        {
            largeIconMainMenu.Checked = false;
            largeIconSmallMenu.Checked = false;
            smallIconMainMenu.Checked = false;
            smallIconSmallMenu.Checked = false;
            titelIconMainMenu.Checked = false;
            titelIconSmallMenu.Checked = false;
            detailsIconMainMenu.Checked = false;
            detailsIconSmallMenu.Checked = false;
            deviceIconMainMenu.Checked = false;
            modulsIconMainMenu.Checked = false;

            deviceIconMainMenu.Checked = showDevices;
            modulsIconMainMenu.Checked = showModules;

            switch (MainListView.View)
            {
                case View.Details:
                    detailsIconMainMenu.Checked = true;
                    detailsIconSmallMenu.Checked = true;
                    break;
                case View.LargeIcon:
                    largeIconMainMenu.Checked = true;
                    largeIconSmallMenu.Checked = true;
                    break;
                case View.SmallIcon:
                    smallIconMainMenu.Checked = true;
                    smallIconSmallMenu.Checked = true;
                    break;
                case View.Tile:
                    titelIconMainMenu.Checked = true;
                    titelIconSmallMenu.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Removes the first selected tile unless it is an add tile. For a module, its four icon
        /// keys and the first ordner entry with the same path go too, so a later full refresh does
        /// not load it again. The view is rebuilt afterwards.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.MainListView.SelectedIndices.Count > 0)
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (MainListView.SelectedItems[0] == ItemsH[i].Item
                        && (ItemsH[i].Type != ItemType.DeviceAdd
                        && ItemsH[i].Type != ItemType.ModulAdd))
                    {
                        if (ItemsH[i].Type == ItemType.Modul || ItemsH[i].Type == ItemType.ModulUser)
                        {
                            IconListLarge.Images.RemoveByKey(ItemsH[i].ModulName);
                            IconListLarge.Images.RemoveByKey(ItemsH[i].ModulName + "2");
                            IconListSmall.Images.RemoveByKey(ItemsH[i].ModulName);
                            IconListSmall.Images.RemoveByKey(ItemsH[i].ModulName + "2");

                            for (int j = 0; j < ordner.Count; j++)
                            {
                                if (ordner[j][0] == ItemsH[i].ModulPfad)
                                {
                                    ordner.RemoveAt(j);
                                    // Setting j to Count ends the loop after the first matching
                                    // entry.
                                    j = ordner.Count;
                                }
                            }
                            ItemsH.RemoveAt(i);
                        }
                        else ItemsH.RemoveAt(i);
                    }
                }
                RefreshAll(false);
            }
        }
        /// <summary>
        /// With a selection, each HItem owning the first selected tile opens its properties; with
        /// nothing selected, the settings dialog opens.
        /// </summary>
        private void propertyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (this.MainListView.SelectedIndices.Count > 0)
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (MainListView.SelectedItems[0] == ItemsH[i].Item)
                    {
                        ItemsH[i].Property(Skin);
                    }
                }
            }
            else
            {
                FormSettings fs = new FormSettings(this);
                fs.ShowDialog();
            }
        }
        private void searchForDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.StartScanForDevices();
        }
        #endregion
        #region SmallMenuControls
        /// <summary>
        /// Prepares the context menu: check marks follow the current view, the menu's visibility
        /// and the group flags. For a selected device or module, MenuForDevices or MenuForModuls
        /// inserts two items at the top, which ListViewFreeSpace_Closing removes again.
        /// </summary>
        private void ListViewFreeSpace_Opening(object sender, CancelEventArgs e)
        {
            SyncViewWithMenu();
            showMenuSmallMenu.Checked = pTopMenu.Visible;
            deviceIconSmallMenu.Checked = showDevices;
            modulsIconSmallMenu.Checked = showModules;

            if (this.MainListView.SelectedIndices.Count > 0)
            {
                ListViewItem item = MainListView.SelectedItems[0];

                int it = GetItemFromItemH(item);

                ItemType itType = ItemsH[it].Type;
                // Tile tags hold the DeviceType array the item supports; for a device the first
                // entry is its type.
                DeviceType[] d = (DeviceType[])item.Tag;

                if (d != null)
                {
                    if (itType == ItemType.Device || itType == ItemType.DeviceUser)
                    {
                        MenuForDevices(d[0], ItemsH[it].IO.ConnectionsType);
                    }
                    else if (itType == ItemType.Modul || itType == ItemType.ModulUser)
                    {
                        MenuForModuls(d, itType);
                    }
                }
                else
                {
                    // The "Add device" tile: no Refresh or Remove left over from a device's menu.
                    refreshSmallMenu.Visible = false;
                    removeSmallMenu.Visible = false;
                }
            }
            else
            {
                refreshSmallMenu.Visible = false;
                removeSmallMenu.Visible = false;
            }
        }
        /// <summary>
        /// Builds the "start with" submenu for a device, one item per module entry that equals d or
        /// has value 0 while d is not Virtual_Device. Each item's Tag is the module's ItemsH index,
        /// read by MenuItemModul_Click. The submenu goes to index 0 and a lock item, greyed out for
        /// USB, to index 1; Refresh and Remove are shown.
        /// </summary>
        private void MenuForDevices(DeviceType d, ConnectionType c)
        {
            List<ToolStripMenuItem> appstoolStripMenuItems = new List<ToolStripMenuItem>();

            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Type == ItemType.Modul || ItemsH[i].Type == ItemType.ModulUser)
                {
                    for (int j = 0; j < ItemsH[i].SupportedDevices.Length; j++)
                    {
                        if (ItemsH[i].SupportedDevices[j] == d || ((int)ItemsH[i].SupportedDevices[j] == 0 && d != DeviceType.Virtual_Device))
                        {
                            appstoolStripMenuItems.Add(new ToolStripMenuItem());
                            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Name = ItemsH[i].ModulName + "AppToolStripMenuItem";
                            
                            try
                            {
                                // A module whose small icon cannot be set gets no image instead of
                                // stopping the menu.
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Image = IconListSmall.Images[ItemsH[i].Item.ImageKey];
                            }
                            catch(Exception er)
                            {
                                Console.WriteLine("Error on SetImage {0}", er.Message);
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Image = null;
                            }
                            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Size = new Size(139, 22);
                            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Text = ItemsH[i].ModulLabel;
                            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Tag = i;
                            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Click += new EventHandler(MenuItemModul_Click);
                        }
                    }
                }
            }
            appstoolStripMenuItems.Add(new ToolStripMenuItem());
            // Every item collected before becomes a child of the item added last, the "StartWith"
            // parent.
            for (int i = 0; i < appstoolStripMenuItems.Count - 1; i++) appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].DropDownItems.Add(appstoolStripMenuItems[i]);
            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Name = "AppIconsToolStripMenuItem";
            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Size = new Size(139, 22);
            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Text = Common.GetString("StartWith", rm);
            // The "*" tag marks the inserted parent, so ListViewFreeSpace_Closing knows to remove
            // the top two items.
            appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Tag = "*";
            ListViewFreeSpace.Items.Insert(0, appstoolStripMenuItems[appstoolStripMenuItems.Count - 1]);

            ToolStripMenuItem lockmenu = new ToolStripMenuItem();

            lockmenu.Name = "lockportAppToolStripMenuItem";
            lockmenu.Size = new Size(139, 22);
            lockmenu.Text = Common.GetString("Lock", rm);
            lockmenu.Click += new EventHandler(lockMenu_Click);

            if (c == ConnectionType.USB)
                lockmenu.Enabled = false;
            else lockmenu.Enabled = true;

            ListViewFreeSpace.Items.Insert(1, lockmenu);

            refreshSmallMenu.Visible = true;
            removeSmallMenu.Visible = true;
        }
        /// <summary>
        /// For a built-in module the submenu lists each device whose first type equals an entry of
        /// d, or every device when d holds DeviceType.All, with Tags holding device indices for
        /// MenuItemDevice_Click. A user module gets one "Start" item instead, handled by
        /// RunUserModul_Click.
        /// </summary>
        private void MenuForModuls(DeviceType[] d, ItemType ModulType)
        {
            List<ToolStripMenuItem> appstoolStripMenuItems = new List<ToolStripMenuItem>();

            if (ModulType == ItemType.Modul)
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser)
                    {
                        for (int j = 0; j < d.Length; j++)
                        {
                            if (ItemsH[i].SupportedDevices[0] == d[j] || d[j] == DeviceType.All)
                            {
                                appstoolStripMenuItems.Add(new ToolStripMenuItem());
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Name = ItemsH[i].Item.Text + ItemsH[i].Item.SubItems[1].Text + "AppToolStripMenuItem";
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Image = IconListSmall.Images[ItemsH[i].Item.ImageKey];
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Size = new Size(139, 22);
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Text = ItemsH[i].Item.Text;
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].ToolTipText = ItemsH[i].Item.SubItems[1].Text + "\n" + ItemsH[i].Item.SubItems[2].Text;
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Tag = i;
                                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Click += new EventHandler(MenuItemDevice_Click);
                            }
                        }
                    }
                }
                appstoolStripMenuItems.Add(new ToolStripMenuItem());
                for (int i = 0; i < appstoolStripMenuItems.Count - 1; i++) appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].DropDownItems.Add(appstoolStripMenuItems[i]);
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Name = "AppIconsToolStripMenuItem";
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Size = new Size(139, 22);
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Text = Common.GetString("StartWith", rm);
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Tag = "*";
            }
            else
            {
                appstoolStripMenuItems.Add(new ToolStripMenuItem());
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Name = "startStripMenuItem";
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Size = new Size(139, 22);
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Text = Common.GetString("Start", rm);
                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Tag = "*";

                appstoolStripMenuItems[appstoolStripMenuItems.Count - 1].Click += new EventHandler(RunUserModul_Click);
            }
            ListViewFreeSpace.Items.Insert(0, appstoolStripMenuItems[appstoolStripMenuItems.Count - 1]);

            ToolStripMenuItem lockmenu = new ToolStripMenuItem();

            lockmenu.Name = "lockportAppToolStripMenuItem";
            lockmenu.Size = new Size(139, 22);
            lockmenu.Text = "Lock port";
            lockmenu.Click += new EventHandler(lockMenu_Click);
            // Hidden but still inserted, so every selection inserts exactly two items and the
            // Closing handler removes exactly those.
            lockmenu.Visible = false;

            ListViewFreeSpace.Items.Insert(1, lockmenu);
            // Only user modules can be removed from this menu; Refresh is hidden for modules.
            if (ModulType == ItemType.ModulUser)
            {
                removeSmallMenu.Visible = true;
            }
            else
            {
                removeSmallMenu.Visible = false;
            }
            refreshSmallMenu.Visible = false;
        }
        /// <summary>
        /// Turns the selected tile into a DeviceUser item, which SettingsSave stores in
        /// settings.ini and which full refreshes and failed NONE refreshes keep; column 3, the
        /// comment column, shows the change.
        /// </summary>
        private void lockMenu_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Item == MainListView.SelectedItems[0])
                {
                    ItemsH[i].Type = ItemType.DeviceUser;
                    ItemsH[i].Item.SubItems[3].Text = "Device added manually";
                }
            }
        }

        /// <summary>
        /// Removes the two items the Opening handler inserted. When nothing was inserted, index 0
        /// is the designer's View item, whose Tag is null, so nothing is removed.
        /// </summary>
        private void ListViewFreeSpace_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if ((String)ListViewFreeSpace.Items[0].Tag == "*")
            {
                ListViewFreeSpace.Items.RemoveAt(0);
                ListViewFreeSpace.Items.RemoveAt(0);
            }
        }
        private void MenuItemModul_Click(object sender, EventArgs e)
        {

            int devicePosition = GetDevice(MainListView.SelectedItems[0]);
            // GetDevice never returns the add-device tile, the only entry at index 0, so > 0 here
            // rules out just the -1 not-found result.
            if (devicePosition > 0)
            {
                StartDeviceWithModul(((int)((ToolStripMenuItem)sender).Tag), devicePosition);
            }
        }
        private void MenuItemDevice_Click(object sender, EventArgs e)
        {
            int ind = GetModul(MainListView.SelectedItems[0]);
            // Index 0 holds the add-device tile, so > 0 rules it out together with -1.
            if (ind > 0)
            {
                StartDeviceWithModul(ind, ((int)((ToolStripMenuItem)sender).Tag));
            }
        }
        private void RunUserModul_Click(object sender, EventArgs e)
        {
            int ModulPosition = GetModul(MainListView.SelectedItems[0]);
            // As above, > 0 rules out both the add-device tile at index 0 and -1.
            if (ModulPosition > 0)
            {
                ItemsH[ModulPosition].StartModule(Collection);
            }
        }
        #endregion

        /// <summary>
        /// A left click on the tray icon hides it and puts the window back in the taskbar; a right
        /// click opens contextTray.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.notifyIcon1.Visible = false;
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
            }
        }

        #region MainListView Controls
        /// <summary>
        /// When a real device tile is selected, each module that fits none of its types is
        /// disabled; an entry fits if it has value 0 and the device is not virtual, or equals the
        /// device's first type. E.g. a device of type X leaves a module listing {Y, X} enabled and
        /// disables one listing {Y}. With no selection every disabled item is enabled again.
        /// </summary>
        private void MainListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            bool foundModul = false;
            if (MainListView.SelectedItems.Count > 0)
            {
                if (MainListView.SelectedItems[0].Group == MainListView.Groups["HMDevice"])
                {
                    int ind = GetDevice(MainListView.SelectedItems[0]);

                    if (ind >= 0 && ItemsH[ind].Type != ItemType.DeviceAdd
                        && ItemsH[ind].Type != ItemType.ModulAdd)
                    {
                        for (int i = 0; i < ItemsH.Count; i++)
                        {
                            foundModul = false;
                            if (ItemsH[i].Type == ItemType.Modul || ItemsH[i].Type == ItemType.ModulUser)
                            {
                                for (int j = 0; j < ItemsH[i].SupportedDevices.Length; j++)
                                {
                                    if ((int)ItemsH[i].SupportedDevices[j] == 0 && ItemsH[ind].SupportedDevices[0] != DeviceType.Virtual_Device)
                                    {
                                        // Setting j to Length stops the search at the first
                                        // fitting entry.
                                        foundModul = true; j = ItemsH[i].SupportedDevices.Length;
                                    }
                                    else 
                                        if (ItemsH[i].SupportedDevices[j] == ItemsH[ind].SupportedDevices[0])
                                        {
                                            foundModul = true; j = ItemsH[i].SupportedDevices.Length;
                                        }
                                }
                                if (!foundModul) { ItemsH[i].Disable(); } 
                            }
                        }
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if(ItemsH[i].Enabled == false) ItemsH[i].Enable();
                }
            }
        }
        /// <summary>
        /// Swapped in for the normal selection handler while a device is dragged: selected tiles
        /// outside the device group, other than the one this event is about, are deselected, and no
        /// module is disabled or enabled.
        /// </summary>
        private void MainListView_ItemSelectionChanged2(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            for(int i=0;i<MainListView.SelectedItems.Count;i++)
            {
                if (MainListView.SelectedItems[i].Group != MainListView.Groups["HMDevice"] && e.Item != MainListView.SelectedItems[i])
                {
                    MainListView.SelectedItems[i].Selected = false;
                }
            }
        }
        private void MainListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter starts the first selected tile; false places a chooser dialog beside the tile
            // instead of at the mouse.
            if (e.KeyChar == '\r' && MainListView.SelectedItems.Count > 0) 
                StartAppOrDevice(this.MainListView.SelectedItems[0], false);
        }
        private void MainListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null over empty space, which StartAppOrDevice ignores.
            ListViewItem temp = MainListView.GetItemAt(e.X, e.Y);
            StartAppOrDevice(temp, true);
        }
        /// <summary>
        /// Acts on a tile by its type: a device opens the module chooser unless it is virtual, the
        /// add-device tile runs AddNewDevice, a module starts with the shared collection, and the
        /// add-module tile asks for an EXE or DLL and loads it as a user module.
        /// </summary>
        public void StartAppOrDevice(ListViewItem temp, bool IsMouseKlick)
        {
            if (temp != null)
            {
                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (temp == ItemsH[i].Item)
                    {
                        switch (ItemsH[i].Type)
                        {
                            #region Device
                            case ItemType.Device:
                                {
                                    if (ItemsH[i].SupportedDevices[0] == DeviceType.Virtual_Device) { }
                                    else
                                    {
                                        StartWith(i, IsMouseKlick);
                                    }
                                }
                                break;
                            #endregion

                            #region DeviceAdd
                            case ItemType.DeviceAdd:
                                {
                                    AddNewDevice();
                                }
                                break;
                            #endregion

                            #region Modul
                            case ItemType.Modul:
                                {
                                    ItemsH[i].StartModule(Collection);
                                }
                                break;
                            #endregion

                            #region ModulAdd
                            case ItemType.ModulAdd:

                                OpenFileDialog ofd = new OpenFileDialog();
                                ofd.Filter = "Execution (*.exe)|*.exe|DLL (*.dll)|*.dll";
                                ofd.ShowDialog();

                                // FileName stays "" when the dialog is cancelled. A path is queued
                                // in ordner only after it has loaded, so later full refreshes load
                                // it again.
                                if (ofd.FileName != "")
                                {
                                    // ".dll" is tested first, so a name containing both goes down
                                    // the DLL path.
                                    if (ofd.FileName.Contains(".dll"))
                                    {
                                        if (AddAppsDLL(ofd.FileName, ItemType.ModulUser))
                                        {
                                            ordner.Add(new String[] { ofd.FileName, "" });
                                        }
                                    }
                                    else if (ofd.FileName.Contains(".exe"))
                                    {
                                        if (AddAppsEXE(ofd.FileName, "", "", ItemType.ModulUser))
                                        {
                                            ordner.Add(new String[] { ofd.FileName, "" });
                                        }
                                    }
                                    else MessageBox.Show("_Dateityp wurde nicht erkannt. dll oder exe?");
                                    RefreshAll(false);
                                }
                                break;

                            #endregion
                            #region DeviceUser
                            case ItemType.DeviceUser:
                                {
                                    if (ItemsH[i].SupportedDevices[0] == DeviceType.Virtual_Device) { }
                                    else
                                    {
                                        StartWith(i, IsMouseKlick);
                                    }
                                }
                                break;
                            #endregion

                            #region ModulUser
                            case ItemType.ModulUser:

                                ItemsH[i].StartModule(Collection);

                                break;
                            #endregion
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lets the user configure an interface through SelectInterface while the timer is stopped.
        /// A returned interface is opened if needed and added: LAN as a DeviceUser, so it is saved,
        /// other types as an auto-detected Device. It is then closed and the view rebuilt. Returns
        /// the interface, or null when none was chosen.
        /// </summary>
        public MivomexIO AddNewDevice()
        {
            timerDevices.Enabled = false;

            MivomexIO resIO = new MivomexIO();
            resIO = resIO.SelectInterface(Language, false, 0, true, PfadEinstellungenMainForm) as MivomexIO;

            if (resIO != null)
            {
                // Delay is used as milliseconds here: with Delay 50 the code waits 100 ms before
                // opening and 50 ms after.
                Thread.Sleep(((resIO.Delay) * 2));

                if (!resIO.IsOpen()) resIO.Open();
                Thread.Sleep((resIO.Delay));
                if (resIO.IsOpen())
                {
                    if (resIO.ConnectionsType == ConnectionType.LAN)
                        AddDevice(resIO, ItemType.DeviceUser, true, "");
                    else AddDevice(resIO, ItemType.Device, true, "");
                }
                else MessageBox.Show(rm.GetString("MessageCannotAddDevice") /*невозможно добавить устройство*/);
                resIO.Close();
                RefreshAll(false);
            }
            timerDevices.Enabled = true;

            return resIO;
        }
        /// <summary>
        /// Shows the module chooser for device i unless its interface is busy. Each module is
        /// listed once when any supported entry is 0 or equals the device's first type. The chooser
        /// opens at the mouse for clicks or beside the tile for Enter, and its Tag holds the chosen
        /// index; a DLL module then runs on the device's interface, an EXE module starts alone.
        /// </summary>
        private void StartWith(int i, bool IsMouseKlick) //Запускает выбраный модуль
        {
            if (!ItemsH[i].IO.IsBusy)
            {
                List<String> modulsUnique = new List<string>();
                List<String> modulsLabels = new List<string>();

                for (int j = 0; j < ItemsH.Count; j++)
                {
                    if (ItemsH[j].Type == ItemType.Modul || ItemsH[j].Type == ItemType.ModulUser)
                    {
                        for (int k = 0; k < ItemsH[j].SupportedDevices.Length; k++)
                        {
                            if ((int)ItemsH[j].SupportedDevices[k] == 0)
                            {
                                modulsUnique.Add(ItemsH[j].ModulName);
                                modulsLabels.Add(ItemsH[j].ModulLabel);
                                // Setting k to Length adds each module at most once.
                                k = ItemsH[j].SupportedDevices.Length;
                            }
                            else if (ItemsH[i].SupportedDevices[0] == ItemsH[j].SupportedDevices[k])
                            {
                                modulsUnique.Add(ItemsH[j].ModulName);
                                modulsLabels.Add(ItemsH[j].ModulLabel);
                                k = ItemsH[j].SupportedDevices.Length;
                            }
                        }
                    }
                }

                Form st = new FormStartWith(modulsLabels.ToArray(), Skin); ;
                if (IsMouseKlick)
                {
                    st.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                }
                else
                {
                    Point stPoint = new Point();
                    stPoint = this.PointToScreen(ItemsH[i].Item.Position);
                    // Places the dialog one icon size to the right of and below the tile's
                    // position.
                    stPoint.X = stPoint.X + ItemsH[i].Item.ImageList.ImageSize.Width;
                    stPoint.Y = stPoint.Y + ItemsH[i].Item.ImageList.ImageSize.Height;
                    st.Location = stPoint;
                }
                st.ShowDialog();
                int st_tag = -1;
                try
                {
                    // A missing or non-numeric Tag shows the exception and leaves st_tag at -1, so
                    // nothing starts.
                    st_tag = Convert.ToInt16(st.Tag.ToString());
                }
                catch (Exception er)
                {
                    MessageBox.Show(er.ToString());
                }
                int modul_index = 0;
                if (st_tag >= 0)
                {
                    // The chosen index points into modulsUnique, whose name GetModul maps back to
                    // an ItemsH index.
                    modul_index = GetModul(modulsUnique[st_tag]);
                    if (st_tag >= 0 && !ItemsH[modul_index].ModulPfad.Contains(".exe"))
                    {
                        StartNewModul.Run(ItemsH[i].IO, Collection, ItemsH[modul_index].NameSpace, ItemsH[modul_index].ModulPfad, ItemsH[modul_index].Form, ItemsH[modul_index].ModulLabel);
                    } else if (st_tag >= 0 && ItemsH[modul_index].ModulPfad.Contains(".exe")) { ItemsH[modul_index].StartModule(Collection); }
                }
            }
            else
            {
                MessageBox.Show(rm.GetString("MessageDeviceIsBusy")/*устройство занято*/);
            }
        }
        /// <summary>
        /// Starts module modul: a DLL module runs on device's interface with the shared collection,
        /// while an EXE module (a path containing ".exe") starts on its own without the device.
        /// </summary>
        private void StartDeviceWithModul(int modul, int device)
        {
            if (!ItemsH[modul].ModulPfad.Contains(".exe"))
            {
                StartNewModul.Run(ItemsH[device].IO, Collection, ItemsH[modul].NameSpace, ItemsH[modul].ModulPfad, ItemsH[modul].Form, ItemsH[modul].ModulLabel);
            }
            else if (ItemsH[modul].ModulPfad.Contains(".exe")) { ItemsH[modul].StartModule(Collection); }
        }
        private void refToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MainListView.SelectedItems.Count > 0)
            {
                int ind = GetDevice(MainListView.SelectedItems[0]);
                ItemsH[ind].RefreshDevice();
            }
        }
        private void MainListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Alt over the list brings back a hidden main menu.
            if (e.Alt && this.pTopMenu.Visible == false)
            {
                this.pTopMenu.Visible = true;
            }
        }

        #region Capture Cursor

        /// <summary>
        /// A left press on a device tile other than one named "adddevice" arms a drag: ClickOn and
        /// ClickedIndex are set, and MyCursor is made from a 76 by 76 bitmap with the device's
        /// large icon at the top left and the current cursor at (40, 40).
        /// </summary>
        private void MainListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (!ClickOn && e.Button == MouseButtons.Left)
            {
                ListViewItem temp = MainListView.GetItemAt(e.X, e.Y);

                if (temp != null && temp.Group == MainListView.Groups["HMDevice"])
                {
                    if (temp.Name != "adddevice")
                    {
                        ClickOn = true;
                        ClickedIndex = temp.Index;

                        Bitmap bmp_cursor = new Bitmap(76, 76);

                        Bitmap b_temp_cursor = MouseGUI.CaptureCursor();

                        Graphics bg = Graphics.FromImage(bmp_cursor);

                        bg.DrawImage(IconListLarge.Images[temp.ImageKey], 0, 0);
                        bg.DrawImage(b_temp_cursor, 40, 40);

                        bg.Save();
                        MyCursor = MouseGUI.CreateCursor(bmp_cursor, 70, 30);
                    }
                }
            }
        }
        /// <summary>
        /// While a drag is armed, the second selection handler is swapped in so selecting modules
        /// under the cursor disables or enables nothing, and swapped back at the end; removal with
        /// a new delegate works because delegates to the same method on the same object compare
        /// equal.
        /// </summary>
        private void MainListView_MouseMove(object sender, MouseEventArgs e)
        {
            if (ClickOn)
            {
                MainListView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(MainListView_ItemSelectionChanged);
                MainListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(MainListView_ItemSelectionChanged2);
                
                ListViewItem temp;
                temp = MainListView.GetItemAt(e.X, e.Y);
                if (temp != null && temp.Group == this.MainListView.Groups["HMModul"])
                {
                    DeviceType[] moduleTypes = (DeviceType[])temp.Tag;
                    DeviceType[] deviceTypes = (DeviceType[])MainListView.Items[ClickedIndex].Tag;
                    // Over a module, the cursor becomes MyCursor if any module entry equals the
                    // device's first type or is DeviceType.All, with a device that is not virtual;
                    // otherwise it stays Cursors.No. E.g. a module with {A, All} and a device of
                    // type B shows No after entry 0 and MyCursor after entry 1.
                    for (int i = 0; i < moduleTypes.Length; i++)
                    {
                        if ((moduleTypes[i] == deviceTypes[0]
                            || moduleTypes[i] == DeviceType.All) && deviceTypes[0] != DeviceType.Virtual_Device)
                        {
                            MainListView.Cursor = MyCursor;
                            break;
                        }
                        else
                        {
                            MainListView.Cursor = Cursors.No;
                        }
                    }
                    temp.Selected = true;
                }
                else if (temp == null)
                {
                    // Over empty space the drag cursor stays and any selected module is
                    // deselected.
                    MainListView.Cursor = MyCursor;
                    for (int i = 0; i < MainListView.SelectedItems.Count; i++)
                    {
                        if (MainListView.SelectedItems[i].Group != MainListView.Groups["HMDevice"]) MainListView.SelectedItems[i].Selected = false;
                    }
                }
                MainListView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(MainListView_ItemSelectionChanged2);
                MainListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(MainListView_ItemSelectionChanged);
            }
        }
        private void MainListView_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the left button over a fitting module starts it on the dragged device,
            // unless the device's interface is busy. Here an entry fits if it equals the device's
            // first type, or is DeviceType.All with a device that is not virtual. The drag state
            // is cleared in any case.
            if (ClickOn && !DragAndDrop && e.Button == MouseButtons.Left)
            {
                MainListView.Cursor = Cursors.Default;
                ListViewItem temp; bool fest = false;
                temp = MainListView.GetItemAt(e.X, e.Y);
                if (temp != null && temp.Group == MainListView.Groups["HMModul"] && ClickedIndex >= 0)
                {
                    DeviceType[] moduleTypes = (DeviceType[])temp.Tag;
                    DeviceType[] deviceTypes = (DeviceType[])MainListView.Items[ClickedIndex].Tag;
                    for (int i = 0; i < moduleTypes.Length; i++)
                    {
                        if (moduleTypes[i] == deviceTypes[0]
                            || (moduleTypes[i] == DeviceType.All && deviceTypes[0] != DeviceType.Virtual_Device))
                        {
                            int ind = GetModul(temp);
                            int ind_item = GetDevice(MainListView.Items[ClickedIndex]);

                            ClickedIndex = -1;
                            if (!ItemsH[ind_item].IO.IsBusy)
                            {
                                StartDeviceWithModul(ind, ind_item);
                            }
                            else
                            {
                                MessageBox.Show(rm.GetString("MessageDeviceIsBusy")/*устройство занято*/);
                            }
                            ClickOn = false;
                            break;
                        }
                    }
                }
                ClickOn = false;
            }
        }
        private void MainListView_MouseLeave(object sender, EventArgs e)
        {
            if (ClickOn && System.Windows.Forms.Control.MouseButtons == MouseButtons.Left)
            {
                // Leaving the list with the button held hands over to standard drag and drop,
                // carrying the device's MivomexIO with the Move effect; DoDragDrop returns only
                // when that drag ends.
                MainListView.DoDragDrop(ItemsH[this.GetDevice(MainListView.Items[ClickedIndex])].IO, DragDropEffects.Move);
                MainListView.Cursor = Cursors.Default;
                ClickOn = false;
            }
        }
        /// <summary>
        /// Entering the list clears an armed drag, so a drag that left the list does not resume.
        /// </summary>
        private void MainListView_MouseEnter(object sender, EventArgs e)
        {
            ClickOn = false;
        }
        #endregion

        #endregion
        #region TryIcon
        /// <summary>
        /// The tray menu's Exit item saves the settings and then disposes the form.
        /// </summary>
        private void lockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingsSave();
            this.Dispose();
        } 
        #endregion
        #region Helpers
        /// <summary>
        /// Runs on each tick while timerDevices is enabled: compares the auto-detected USB devices
        /// with the ports present now, pings LAN devices once CounterForPing passes CheckPingEvery,
        /// and updates each device's opened state.
        /// </summary>
        private void timerDevices_Tick(object sender, EventArgs e)
        {
            if (CounterForPing < 1000) { CounterForPing++; } else { CounterForPing = 0; }

            #region Refresh USB

            List<String> availablePorts = new List<string>();

            String[] tempPortNames = new MivomexIO_USB().GetPortNamesWithCOM(true);

            availablePorts.AddRange(tempPortNames);

            for (int i = 0; i < availablePorts.Count; i++)
            {
                // Reduces each USB port name to its number: text from "/" on is dropped, then the
                // first three characters and all spaces. E.g. "USB 2/COM5" becomes "USB 2", then "
                // 2", then "2", the form compared with GetParameter()[0] below and passed to
                // RefreshUSBDevices.
                if (availablePorts[i].Contains("/"))
                    availablePorts[i] = availablePorts[i].Remove(availablePorts[i].IndexOf("/"), availablePorts[i].Length - availablePorts[i].IndexOf("/"));

                availablePorts[i] = availablePorts[i].Remove(0, 3);
                while (availablePorts[i].Contains(" "))
                {
                    availablePorts[i] = availablePorts[i].Remove(availablePorts[i].IndexOf(' '), 1);
                }
            }

            int CounterOfUSB = 0;
            #endregion
            #region Check devices activity

            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Type == ItemType.Device && ItemsH[i].IO.ConnectionsType == ConnectionType.USB)
                {
                    CounterOfUSB++;
                    String[] temp = ItemsH[i].IO.GetParameter();
                    bool exist = false;
                    for (int j = 0; j < availablePorts.Count; j++)
                    {
                        if (temp[0] == availablePorts[j])
                        {
                            exist = true; j = availablePorts.Count;
                        }
                    }
                    // A listed USB device whose port is gone and whose interface is closed
                    // triggers a USB refresh.
                    if (!exist && !ItemsH[i].IO.IsOpen()) RefreshDevices(ConnectionType.USB);

                }
                else if (ItemsH[i].Type == ItemType.Device && ItemsH[i].IO.ConnectionsType == ConnectionType.COM) { }
                else
                {
                    // COM devices are left out of the ping; USB devices are handled above.
                    if (CounterForPing > CheckPingEvery)
                    {
                        if (ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser)
                        {
                            if (ItemsH[i].IO.ConnectionsType == ConnectionType.LAN)
                            {
                                CounterForPing = 0;
                                String[] par = ItemsH[i].IO.GetParameter();
                                Ping p = new Ping();
                                byte[] Daten = new byte[32];
                                int Warte = 30;
                                // TTL 1 with don't-fragment set, 32 zero bytes and a 30 ms
                                // timeout, so hosts behind a router cannot answer. Status 0 is
                                // IPStatus.Success.
                                PingOptions tw = new PingOptions(1, true);
                                PingReply pr = p.Send(par[0], Warte, Daten, tw);
                                if (pr.Status == 0)
                                {
                                    // A device that answers again after being marked disconnected
                                    // is re-identified first.
                                    if (ItemsH[i].connect == false) ItemsH[i].RefreshDevice();
                                    ItemsH[i].Connected(true);
                                    Console.WriteLine("Antwort von " + ItemsH[i].Item.Text + " in {0}ms erhalten", pr.RoundtripTime);
                                }
                                else if (pr.Status == IPStatus.TimedOut)
                                {
                                    // Only a timeout marks the device disconnected; other failure
                                    // statuses leave its state as it was.
                                    ItemsH[i].Connected(false);
                                    Console.WriteLine("Antwort von " + ItemsH[i].Item.Text + ": Timeout");
                                }
                            }
                        }
                    }
                }
            }
            // When the number of listed USB devices differs from the number of ports present, e.g.
            // 2 listed and 3 present, the USB devices are resynced with the reduced names.
            if (CounterOfUSB != availablePorts.Count)
            {
                Console.WriteLine("Vorhandene Anzahl an USB Geräten ist " + CounterOfUSB.ToString() + ". Tatsächlich " + availablePorts.Count.ToString() + " Geräten wurden gefunden");
                RefreshUSBDevices(availablePorts.ToArray());
            }
            #endregion

            #region Refresh device is opened status
            // Each device tile follows whether its interface is open right now.
            for (int i = 0; i < ItemsH.Count; i++)
            {
                if (ItemsH[i].Type == ItemType.Device || ItemsH[i].Type == ItemType.DeviceUser)
                    ItemsH[i].IsOpened(ItemsH[i].IO.IsOpen());
            }
            #endregion

        }
        /// <summary>
        /// On minimise with the tray option on, the selection is cleared (which re-enables dimmed
        /// modules through MainListView_ItemSelectionChanged), the window leaves the taskbar and
        /// the tray icon appears, with a balloon tip the first time in a run. In Details view the
        /// comment column is stretched again to fill the width.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                if (UseTryIcon)
                {
                    while (MainListView.SelectedItems.Count > 0)
                    {
                        MainListView.SelectedItems[0].Selected = false;
                    }
                    ShowInTaskbar = false;
                    this.notifyIcon1.Icon = this.Icon;
                    this.notifyIcon1.Visible = true;
                    if (FirstTrayUse)
                    {
                        notifyIcon1.ShowBalloonTip(200, rm.GetString("TipTitel"), rm.GetString("TipText"), ToolTipIcon.Info);
                        FirstTrayUse = false;
                    }
                }
            }
            if (MainListView.View == View.Details) cComment.Width = -2;
        }

        #endregion
        #region Closing
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each way of closing the window saves the settings, including the Exit menu and the
            // Close in UpdateErgebnis.
            SettingsSave();
        }
        #endregion
        #region Menu
        private void pMenu_Click(object sender, EventArgs e)
        {
            pTopMenu.Visible = !pTopMenu.Visible;
        }

        #endregion
        #region BGScanPorts Methoden
        /// <summary>
        /// Background version of DetectDevices, run on bgScanPorts' worker thread without demo
        /// ports. For each interface that opens and is not yet listed with the same type and first
        /// parameter, it sends *IDN? with LF and adds an auto-detected Device straight to ItemsH.
        /// Progress code 1 carries log lines and 2 status text; RunWorkerCompleted rebuilds the
        /// view.
        /// </summary>
        private void bgScanPorts_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker I do my job!");

            List<String> ports = new List<String>();
            String ReceivedData = "";

            ports.Clear();

            String[] usbPorts = new String[] { }, comPorts = new String[] { }, gpibPorts = new String[] { };

            Console.WriteLine("USB:{0},COM:{1},GPIB:{2}", sUSB, sCOM, sGPIB);
            

            //Find USB Interfaces
            if (sUSB)
            {
                try
                {
                    usbPorts = new MivomexIO_USB().GetPortNames(true);

                    Console.WriteLine("Creating list with USB ports is ready");
                    foreach (String s in usbPorts)
                    {
                        Console.WriteLine(s);
                    }

                }
                catch(Exception er)
                {
                    Console.WriteLine("Can not creat list with USB Ports because of" + er.Message);
                    usbPorts = new String[] { };
                }
            }
            //Find COM Interfaces
            if (sCOM)
            {
                try
                {
                    comPorts = new MivomexIO_Serialport().GetPortNames();

                    Console.WriteLine("Creating list with COM ports is ready");
                    foreach (String s in comPorts)
                    {
                        Console.WriteLine(s);
                    }
                }
                catch (Exception er)
                {
                    Console.WriteLine("Can not creat list with COM Ports because of" + er.Message);
                    comPorts = new String[] { };
                }
            }
            //Find GPIB Interfaces
            if (sGPIB)
            {
                try
                {
                    gpibPorts = new MivomexIO_GPIB().GetPortNames();

                    Console.WriteLine("Creating list with GPIB ports is ready");
                    foreach (String s in gpibPorts)
                    {
                        Console.WriteLine(s);
                    }
                }
                catch (Exception er)
                {
                    Console.WriteLine("Can not creat list with GPIB Ports because of" + er.Message);
                    gpibPorts = new String[] { };
                }
            }
            // Virtual COM ports are filtered only when COM scanning is on.
            if (sCOM)
            {
                FilterVirtualCOMPorts(usbPorts, comPorts);
            }
            ports.AddRange(usbPorts);
            ports.AddRange(comPorts);
            ports.AddRange(gpibPorts);

            Console.WriteLine("Portslist afre filtering com and usb ports");
            foreach (String p in usbPorts) Console.WriteLine(p);
            foreach (String p in comPorts) Console.WriteLine(p);
            foreach (String p in gpibPorts) Console.WriteLine(p);

            bgScanPorts.ReportProgress(2, new string [] { "Search for devices is tarting" });

            //Identify devices
            bgScanPorts.ReportProgress(1, ports.ToArray() );

            List<MivomexIO> IO = new List<MivomexIO>();
                //Create device list
                for (int i = 0; i < ports.Count; i++)
                {
                    String temp = ports[i].ToString();

                    #region USB
                    if (temp.StartsWith("USB") && sUSB)
                    {
                        IO.Add(new MivomexIO_USB());
                        IO[IO.Count - 1].SetParameter(uint.Parse(temp[4].ToString()));

                        List<String> tempReport = new List<string>();
                        tempReport.Add("Create " + IO[IO.Count - 1].ToString());
                        tempReport.AddRange(IO[IO.Count - 1].GetParameter());
                        bgScanPorts.ReportProgress(1, tempReport.ToArray());
                    }
                    #endregion //USB 

                    #region COM
                    if (temp.StartsWith("COM") && sCOM)
                    {
                        System.IO.Ports.Parity Parity = System.IO.Ports.Parity.None;

                        {
                                    Parity = System.IO.Ports.Parity.None; 
                        }

                        System.IO.Ports.StopBits StopBits = System.IO.Ports.StopBits.One;

                                StopBits = System.IO.Ports.StopBits.One; 

                        Handshake Handshake = Handshake.None;

                                Handshake = System.IO.Ports.Handshake.None;
                        IO.Add(new MivomexIO_Serialport());
                        IO[IO.Count - 1].SetParameter(temp, 115200, Handshake, Parity, StopBits);

                        List<String> tempReport = new List<string>();
                        tempReport.Add( "Create " + IO[IO.Count - 1].ToString() );
                        tempReport.AddRange( IO[IO.Count - 1].GetParameter());
                        bgScanPorts.ReportProgress(1, tempReport.ToArray());

                    }
                    #endregion //KEendeCOM

                    #region GPIB
                    if (temp.StartsWith("GPIB") && sGPIB)
                    {
                        IO.Add(new MivomexIO_GPIB());
                        String PortName = "";
                        PortName += uint.Parse(temp[5].ToString());
                        PortName += uint.Parse(temp[6].ToString());
                        IO[IO.Count - 1].SetParameter(Convert.ToByte(PortName));

                        List<String> tempReport = new List<string>();
                        tempReport.Add("Create " + IO[IO.Count - 1].ToString());
                        tempReport.AddRange(IO[IO.Count - 1].GetParameter());
                        bgScanPorts.ReportProgress(1, tempReport.ToArray());
                    }
                    #endregion //Ende GPIB
                }
                
            //Identification
            for (int i = 0; i < IO.Count; i++)
            {
                if (!IO[i].IsOpen())
                {
                    if (IO[i].Open())
                    {
                        if (IO[i].IsOpen())
                        {
                            #region OpenedCheck
                            bool Exist = false;
                            for (int j = 0; j < ItemsH.Count; j++)
                            {
                                if (ItemsH[j].Type == ItemType.Device || ItemsH[j].Type == ItemType.DeviceUser)
                                {
                                    #region SecondFilter
                                    try
                                    {
                                        if (ItemsH[j].IO.ConnectionsType == IO[i].ConnectionsType
                                            && ItemsH[j].IO.GetParameter()[0] == IO[i].GetParameter()[0])
                                        {
                                            Exist = true;
                                            bgScanPorts.ReportProgress(1, new String[] { "Interface is Existing",
                                            IO[i].ToString() + ":" + IO[i].GetParameter()[0]} );
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                        MessageBox.Show(er.ToString());
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            if (!Exist)
                            {
                                IO[i].Write("*idn?\n");
                                ReceivedData = Read_From_Device(IO[i]);
                                #region AddedOK
                                // The echo check on this path looks for the uppercase "*IDN?".
                                if (ReceivedData != "" && !ReceivedData.Contains("*IDN?"))
                                {
                                    String[] Parameter = IO[i].GetParameter();
                                    if (Parameter == null)
                                        Parameter = new string[] { "unknow" };

                                    ReceivedData = ReceivedData.Replace("\n", "");
                                    ReceivedData = ReceivedData.Replace("\r", "");
                                    String[] answer = ReceivedData.Split(new char[] { ',' });

                                    // Needs at least four comma fields: "MAKER,MODEL,123456,1.0"
                                    // is added with the name "MODEL" and the serial "123456",
                                    // while "MAKER,MODEL,123456" is not added.
                                    if (answer.Length > 3)
                                    {

                                        String[] ParametersIO = new String[3];
                                        ParametersIO[0] = IO[i].ConnectionsType.ToString() + " " + Parameter[0];
                                        ParametersIO[1] = answer[2];

                                        IO[i].Serialnumber = answer[2];

                                        ItemsH.Add(new HItem(answer[1], IO[i], ItemType.Device, true, rm));
                                        ItemsH[ItemsH.Count - 1].SetDescription(ParametersIO[0], ParametersIO[1], "");
                                        ItemsH[ItemsH.Count - 1].SetDeviceType();

                                        bgScanPorts.ReportProgress(1, new String[] { "Interface added",
                                            ItemsH[ItemsH.Count-1].IO.ToString() + ":" + ItemsH[ItemsH.Count-1].IO.GetParameter()[0],
                                            "Name: " + ItemsH[ItemsH.Count-1].IO.Name});

                                        bgScanPorts.ReportProgress(2, new String[]{ ItemsH[ItemsH.Count - 1].IO.Name} );

                                        if (this.start.Enabled)
                                        {
                                            start.lNewDev.Text = Common.GetString("Founded", rm)
                                                + ":"
                                                + ItemsH[ItemsH.Count-1].Item.Text
                                                + ", on "
                                                + ParametersIO[0];
                                            start.Refresh();
                                        }
                                    }
                                }
                                #endregion //KEendeOK
                            }
                        }
                        IO[i].Close();
                    }
                }
            }
        }
        /// <summary>
        /// Blanks COM names that also appear inside a USB name. For such a pair both lose "COM",
        /// the USB text up to its "/" is dropped and spaces are removed; if the COM number contains
        /// what is left, the COM entry becomes "". E.g. "USB 1/COM5" and "COM5" give "5" and "5",
        /// so "COM5" is blanked. The array is changed in place, so the caller sees the blanks.
        /// </summary>
        private static void FilterVirtualCOMPorts(string[] listUSB, string[] listCOM)
        {
            for (int i = 0; i < listCOM.Length; i++)
            {
                for (int j = 0; j < listUSB .Length; j++)
                {
                    if (listUSB[j].Contains(listCOM[i]))
                    {
                        String tempCOM = listCOM[i].Replace("COM", "");
                        String tempUSB = listUSB[j].Replace("COM", "");
                        tempUSB = tempUSB.Remove(0, tempUSB.IndexOf("/") + 1);
                        while (tempCOM.Contains(" ")) tempCOM = tempCOM.Remove(tempCOM.IndexOf(" "), 1);
                        while (tempUSB.Contains(" ")) tempUSB = tempUSB.Remove(tempUSB.IndexOf(" "), 1);

                        if (tempCOM.Contains(tempUSB))
                        {
                            Console.WriteLine("COM port {0} is virtual, choose USB interface", listCOM[i]);
                            listCOM[i] = "";
                        }
                    }
                }
            }
        }

        private void bgScanPorts_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is the string array passed to ReportProgress; codes 1 and 2 both write its
            // lines to the console, and any exception is ignored.
            String[] temp = (String[])e.UserState;
            try
            {
                if (temp != null)
                    switch (e.ProgressPercentage)
                    {
                        case 1:
                            {
                                foreach (String s in temp)
                                {
                                    Console.WriteLine(s);
                                }
                            }
                            break;
                        case 2:
                            {
                                foreach (String s in temp)
                                {
                                    Console.WriteLine(s);
                                }
                            }
                            break;
                    }
                temp = new String[] { };
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs on the UI thread after the scan: rebuilds the view with the devices the worker
        /// added, enables the scan menu again and hides the overlay.
        /// </summary>
        private void bgScanPorts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Console.WriteLine("Scaning ports is ready");
            RefreshGroups();
            scanMainMenu.Enabled = true;
            picScan.Visible = false;
        }
        /// <summary>
        /// Does nothing while a scan is running. Otherwise it lays a screenshot of the list with
        /// the search icon in its centre over the list, removes closed auto-detected devices of the
        /// enabled kinds so the scan can list them afresh, greys out the scan menu and starts
        /// bgScanPorts.
        /// </summary>
        public void StartScanForDevices()
        {
            if (!bgScanPorts.IsBusy)
            {
                Console.WriteLine("Start scaning ports");
                this.MainListView.Refresh();
                picScan.Width = MainListView.Width;
                picScan.Height = MainListView.Height;
                picScan.Location = MainListView.Location;

                Image img = Image.FromHbitmap(CaptureControl(MainListView).GetHbitmap());
                Graphics g = Graphics.FromImage(img);
                // Centres the icon: a 652 pixel wide list and a 128 pixel wide icon give x = (652
                // - 128) / 2 = 262.
                int xx = (MainListView.Width - Properties.Resources.Search_icon.Width) / 2;
                int yy = (MainListView.Height - Properties.Resources.Search_icon.Height) / 2;
                g.DrawImage(Properties.Resources.Search_icon, xx, yy);
                picScan.BackgroundImage = img;
                picScan.Visible = true;

                for (int i = 0; i < ItemsH.Count; i++)
                {
                    if (ItemsH[i].Type == ItemType.Device && !ItemsH[i].IO.IsOpen())
                    {
                        switch (ItemsH[i].IO.ConnectionsType)
                        {
                            case ConnectionType.USB:
                                {
                                    // After a removal the walk starts again from the beginning.
                                    if (sUSB) { ItemsH.RemoveAt(i); i = 0; }
                                }
                                break;
                            case ConnectionType.COM:
                                {
                                    if (sCOM) { ItemsH.RemoveAt(i); i = 0; }
                                }
                                break;
                            case ConnectionType.GPIB:
                                {
                                    if (sGPIB) { ItemsH.RemoveAt(i); i = 0; }
                                }
                                break;
                        }
                    }
                }
                scanMainMenu.Enabled = false;
                bgScanPorts.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Copies the screen pixels under the control, so anything lying over it is captured too.
        /// The control's Location is relative to this form's client area, so this.PointToScreen
        /// gives its screen position; the bitmap is 3 pixels smaller in each direction.
        /// </summary>
        public Bitmap CaptureControl(Control con)
        {
            Bitmap bmp = new Bitmap(con.Width - 3, con.Height - 3);
            Graphics g = Graphics.FromImage(bmp);
            Point pt = this.PointToScreen(con.Location);
            g.CopyFromScreen(pt.X, pt.Y, 0, 0, bmp.Size);
            g.Dispose();
            return bmp;
        }
        #endregion //BGScanPorts Methoden
        #region Menures Methoden
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormSettings fs = new FormSettings(this);
            fs.ShowDialog();
        }
        /// <summary>
        /// Close runs MainForm_FormClosing, which saves the settings.
        /// </summary>
        private void exitToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The wizard item is hidden in the designer.
        /// </summary>
        private void wizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WizardForm wizard = new WizardForm();
            wizard.ShowDialog();
        }

        /// <summary>
        /// Alt over the list or the context menu's show-menu item bring the menu back.
        /// </summary>
        private void hideMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pTopMenu.Visible = false;
        }
        private void suchMitBgWorkerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartScanForDevices();
        }
        private void viewToolStripMenuItem3_DropDownOpening(object sender, EventArgs e)
        {
            SyncViewWithMenu();
        }
        private void showMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context item has CheckOnClick; its check mark is set again from pTopMenu.Visible
            // each time the context menu opens.
            if (pTopMenu.Visible == false)
            {
                pTopMenu.Visible = true;
            }
            else
            {
                pTopMenu.Visible = false;
            }
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutExplorer about = new AboutExplorer();
            about.ShowDialog();
        }
        #endregion //Menures Methoden
        #region Update
        /// <summary>
        /// The update item is hidden in the designer; this checks for a newer version and shows the
        /// update window.
        /// </summary>
        private void Update_Click(object sender, EventArgs e)
        {
            form_Update.CheckFile(true);
            form_Update.Show();
        }
        private void Updatethread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs form_Update.CheckFile(false) on the worker thread after giving that thread a
            // new CultureInfo with the same UI culture name.
            String CultureInfo = Thread.CurrentThread.CurrentUICulture.ToString();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(CultureInfo);
	
            form_Update.CheckFile(false);
        }
        private void Updatethread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Back on the UI thread, the update window is shown only when a newer version was
            // found.
            if (form_Update.IsThereANewerVersion(false)) form_Update.Show();
            	
            Console.WriteLine("Updatethread wurde beendet");
        }

        private void exceptonBrowserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormHMException sd = new FormHMException();
            // Opened modeless, so the main window stays usable.
            sd.Show();
        }

        private void hilfeMainMenu_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }
        private void ShowHelp()
        {
            // Picks the German help file for "de-DE" and the English one for any other language;
            // both paths are relative. The help item is hidden in the designer.
            if (Language == "de-DE")
            {
                Help.ShowHelp(this, "Help\\Deutsch.chm");
                return;
            }
            Help.ShowHelp(this, "Help\\Englisch.chm");
        }

        #endregion
        #endregion
        #endregion
        #endregion
    }
}
