/*
 * Builds and configures the main window. Each constructor first settles the device object and the
 * IO collection, then InitMainForm creates the controls, helper objects, language and title, and
 * finally restores saved settings. Settings are read from two places in order. A per-user ini
 * file, read through CfgFile, holds panel visibility, window geometry, plot toggles and splitter
 * positions; a binary global file holds four folder paths and a language code.
 * MainForm_SettingsSave writes the ini values back, and the language menu handlers switch the
 * interface language through SetLanguage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Reflection;
using ZedGraph;
using static System.Environment;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TalteVan;
using HConfiguration;
using BriviNor;
using System.Drawing;

namespace CalraLin
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The peak panel sits in Panel1 of splitContainerVertLower, which is inside Panel2 of
        /// splitContainerHorz. The getter reports visibility, but the setter takes the opposite
        /// sense: true collapses the panel and false shows it. The settings code relies on this by
        /// saving the negated getter value and passing it straight back to the setter.
        /// </summary>
        private bool ToolsPeakdetektor
        {
            get
            {
                // True only when the whole lower area is shown and Panel1 itself is not collapsed.
                return splitContainerHorz.Panel2Collapsed == true ? false : !splitContainerVertLower.Panel1Collapsed;
            }
            set
            {
                // Collapsing the peak panel while the marker panel is already collapsed would
                // leave the lower area with nothing to show, so the lower pane of the horizontal
                // splitter is hidden instead.
                if (splitContainerHorz.Panel2Collapsed == false && splitContainerVertLower.Panel2Collapsed == true && value == true)
                {
                    splitContainerHorz.Panel2Collapsed = true;
                }
                else if(splitContainerHorz.Panel2Collapsed == true)
                {
                    // The lower area was hidden, so it is brought back showing only the peak
                    // panel; the assignment below then decides whether that panel stays open.
                    splitContainerHorz.Panel2Collapsed = false;
                    splitContainerVertLower.Panel1Collapsed = false;
                    splitContainerVertLower.Panel2Collapsed = true;
                }

                // Applied in every case, with true meaning collapsed.
                splitContainerVertLower.Panel1Collapsed = value;
            }

        }
        /// <summary>
        /// Mirror of ToolsPeakdetektor for the marker panel in Panel2 of splitContainerVertLower,
        /// with the same inverted setter: the getter returns true when the panel is visible, and
        /// the setter collapses it when given true.
        /// </summary>
        private bool ToolsMarker
        {
            get
            {
                // Reports false whenever the lower area of the horizontal splitter is hidden,
                // whatever Panel2 says.
                return splitContainerHorz.Panel2Collapsed == true ? false : !splitContainerVertLower.Panel2Collapsed;
            }
            set
            {
                // Hiding the marker panel while the peak panel is already collapsed hides the
                // whole lower area instead of leaving an empty split container.
                if (splitContainerHorz.Panel2Collapsed == false && splitContainerVertLower.Panel1Collapsed == true && value == true)
                {
                    splitContainerHorz.Panel2Collapsed = true;
                }
                else if (splitContainerHorz.Panel2Collapsed == true)
                {
                    // Reopening a hidden lower area shows the marker panel and collapses the peak
                    // panel, the reverse of the ToolsPeakdetektor setter.
                    splitContainerHorz.Panel2Collapsed = false;
                    splitContainerVertLower.Panel1Collapsed = true;
                    splitContainerVertLower.Panel2Collapsed = false;
                }
                
                
                // True collapses the marker panel; false shows it.
                splitContainerVertLower.Panel2Collapsed = value;
            }
        }
        private bool PressedAlt = false;

        //Files and Paths
        public string ExceptionsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen\\HMExplorer\\GlobalSettings\\Errors";
        /// <summary>
        /// The per-user, machine-wide and document folders end with a separator so that file names
        /// such as SettingsFileName can be appended directly. InitMainForm strips that last
        /// character before creating the folders.
        /// </summary>
        public string ProgDataUserPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen\\HMExplorer\\HM PreCom EMC\\";
        public string ProgDataCommonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellefen\\HMExplorer\\HM PreCom EMC\\";
        public string UserDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Bellefen\\HMExplorer\\HM PreCom EMC\\";
        /// <summary>
        /// Starts equal to UserDataPath. MainForm_SettingsLoad points it at the Datasets subfolder
        /// of the results path from Global.set when that results folder exists.
        /// </summary>
        public string UserDataPathDatasets = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Bellefen\\HMExplorer\\HM PreCom EMC\\";
        /// <summary>
        /// Folder that holds Global.set, the binary file read in the second stage of
        /// MainForm_SettingsLoad.
        /// </summary>
        public string SettingsPathGlobal = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen\\HMExplorer\\GlobalSettings\\";
        
        //HM Device
        public TalteVan.HMDevice device;
        /// <summary>
        /// Replaced in every constructor: the parameterless one installs a
        /// SimulateMivomexCollection, and the others take the caller's collection.
        /// </summary>
        private MivomexIOCollection HCollection = new MivomexIOCollection();
        
        //Required forms
        public Measurement measurement;
        public HPlotter plotter;
        public Peaklist peaklist;
        public Markerlist markerlist;
        
        //Version
        private const string Version = "2.02";
        private const double FWVersion = 2.022;
        /// <summary>
        /// Ini file in ProgDataUserPath, read at startup and rewritten by MainForm_SettingsSave.
        /// </summary>
        private const string SettingsFileName = "teldara_settings.ini";
        
        //Language
        public ResourceManager resourcemanager;
        private string Message_SaveChanges;
        /// <summary>
        /// Culture code such as de-DE. InitMainForm and the Global.set reader keep only de-DE,
        /// en-US, es-ES and fr-FR and turn anything else into en-US.
        /// </summary>
        public string Langauge;

        //Explorer Support
        public List<string> PathsForOpenSaveDialog;
        public string NameOfThisSoftware;
        
        //Status messages
        private string toolStripPeakSplitButton_Demod_ON;
        private string toolStripPeakSplitButton_Demod_OFF;
        private string Message_Ready;
        private string Message_FrequencyFromLoaded;
        private string Message_DemoMode;
        private string Message_DeviceConnectionError;
        private string Message_FileReadError;
        private string Message_NoPeaksDefined;
        private string Message_MeasurementRunning;
        public string Message_OldFirmware;
        private string Message_Preamplifier;
        private string Message_ClearAllPeaksAndMarkers;

        public bool DemoMode;
        public bool Saved;
        
        /// <summary>
        /// Built from zedPlotter and resourcemanager near the end of InitMainForm, after both
        /// exist.
        /// </summary>
        private GraphSettings gr;

        //Controls
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainerHorz;
        private SplitContainer splitContainerVertLower;
        private StatusStrip statusStripMain;
        private Panel LowerMainpanel;
        public DataGridView dataGridViewPeaks;
        public DataGridView dataGridViewMarker;
        private PictureBox pictureBox;
        private MenuStrip MainmenuStrip;
        private ToolStrip MaintoolStrip;
        private ToolStripMenuItem toolStripMenuItem_Data;
        private ToolStripMenuItem toolStripMenuItem_Data_NewMeasurement;
        private ToolStripMenuItem toolStripMenuItem_Data_Load;
        private ToolStripMenuItem toolStripMenuItem_Data_Load_Measurement;
        private ToolStripMenuItem toolStripMenuItem_Data_Load_ForegroundTrace;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem_Data_Save;
        private ToolStripMenuItem toolStripMenuItem_Data_Save_Measurement;
        private ToolStripMenuItem toolStripMenuItem_Data_Save_ForegroundTace;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem_Data_Exit;
        private ToolStripMenuItem toolStripMenuItem_Device;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripMainButton_StopMeasure;
        private ToolStripButton toolStripMainButton_StartFinalmeasure;
        private ToolStrip PeaktoolStrip;
        private ToolStrip MarkertoolStrip;
        private ToolStripLabel toolStripPeaksLabel_PeakWidth;
        private ToolStripLabel toolStripPeaksLabel_PeakNumber;
        private ToolStripButton toolStripPeaksButton_PeakDetect;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton toolStripPeaksButton_PeakAddManual;
        private ToolStripButton toolStripMarkersButton_MarkerAdd;
        private ToolStripButton toolStripMarkersButton_MarkerToHighest;
        private ToolStripButton toolStripMarkersButton_MarkerToNext;
        private ToolStripButton toolStripMainButton_NewMeasurement;
        private ToolStripButton toolStripMainButton_Open;
        private ToolStripButton toolStripMainButton_Save;
        private ToolStripButton toolStripMainButton_Print;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripMainButton_Help;
        private ToolStripButton toolStripMainButton_PlotterZoomIN;
        private ToolStripButton toolStripMainButton_PlotterZoomOUT;
        private ToolStripButton toolStripMainButton_PlotterZoomFULL;
        private ToolStripButton toolStripMainButton_PlotterZoomHAND;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripMainButton_PlotterDotsLine;
        private ToolStripButton toolStripMainButton_PlotterLinLog;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItem_Measurement;
        private ToolStripMenuItem toolStripMenuItem_Measurement_New;
        private ToolStripMenuItem toolStripMenuItem_Measurement_Save;
        private ToolStripMenuItem toolStripMenuItem_Measurement_Load;
        private ToolStripMenuItem toolStripMenuItem_Measurement_StartPremeasure;
        private ToolStripMenuItem toolStripMenuItem_Measurement_StartFinalmeasure;
        private ToolStripMenuItem toolStripMenuItem_Measurement_MeasurementSetup;
        private ToolStripMenuItem toolStripMenuItem_Language;
        private ToolStripMenuItem toolStripMenuItem_Help;
        private ToolStripMenuItem toolStripMenuItem_Help_ShowHelp;
        private ToolStripMenuItem toolStripMenuItem_Language_German;
        private ToolStripMenuItem toolStripMenuItem_Language_English;
        private ToolStripMenuItem toolStripMenuItem_Language_Spanish;
        private ToolStripMenuItem toolStripMenuItem_Language_France;
        private ToolStripMenuItem toolStripMenuItem_Data_Load_BackgroundTrace;
        private ToolStripMenuItem toolStripMenuItem_Data_Save_BackgroundTrace;
        private ToolStripMenuItem toolStripMenuItem_Help_About;
        private ToolStripButton toolStripMainButton_Restart;
        private ToolStripMenuItem toolStripMenuItem_Data_Print;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem toolStripMenuItem_Measurement_Stop;
        private ToolStripMenuItem toolStripMenuItem_Measurement_Restart;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripLabel toolStripMarkersLabel_Markers;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSplitButton toolStripPeakSplitButton_Demod;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Type;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Type_FM;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Type_AM;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_1s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_2s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_3s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_5s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_7s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Duration_10s;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_10;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_20;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_30;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_40;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_50;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_60;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_70;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_80;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_90;
        private ToolStripMenuItem toolStripPeakSplitButton_Demod_Volume_100;
        private ToolStripLabel toolStripPeaksLabel_Peaks;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripStatusLabel statusStripMainLabel_Message;
        private ToolStripProgressBar ProgressBar;
        private ToolStripStatusLabel statusStripMainLabel_Percentage;
        public ZedGraphControl zedPlotter;
        private System.ComponentModel.BackgroundWorker Updatethread;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem toolStripMenuItem_Data_Demo;
        private ToolStripStatusLabel statusStripMainLabel_Limits;
        private ToolStripStatusLabel statusStripMainLabel_Limits_Limit1;
        private ToolStripStatusLabel statusStripMainLabel_Limits_Limit2;
        private ToolStripStatusLabel placeholder1;
        private ToolStripSplitButton toolStripMainButton_StartPremeasure;
        private ToolStripMenuItem toolStripMainButton_StartPremeasure_SelectPEAK;
        private ToolStripMenuItem toolStripMainButton_StartPremeasure_SelectAVG;
        private ToolStripMenuItem toolStripMainButton_StartPremeasure_SelectRMS;
        public ToolStripTextBox toolStripPeaksTextBox_PeakWidth;
        public ToolStripTextBox toolStripPeaksTextBox_PeakNumber;
        private ToolStripMenuItem toolStripMenuItem_Peak;
        private ToolStripMenuItem toolStripMenuItem_Peak_Add;
        private ToolStripMenuItem toolStripMenuItem_Peak_Remove;
        private ToolStripMenuItem toolStripMenuItem_Marker;
        private ToolStripMenuItem toolStripMenuItem_Marker_Add;
        private ToolStripMenuItem toolStripMenuItem_Marker_ToHighest;
        private ToolStripMenuItem toolStripMenuItem_Marker_ToNext;
        private ToolStripMenuItem toolStripMenuItem_Marker_Remove;
        private ToolStripStatusLabel statusStripMainLabel_Traces;
        private ToolStripStatusLabel statusStripMainLabe_Traces_Fore;
        private ToolStripStatusLabel statusStripMainLabel_Traces_Back;
        private ToolStripStatusLabel placeholder2;
        private ToolStripMenuItem toolStripMenuItem_Trace;
        private ToolStripMenuItem toolStripMenuItem_Trace_Swap;
        private ToolStripMenuItem toolStripMenuItem_Peak_Search;
        private ToolStripMenuItem toolStripMenuItem_Peak_ToMarkerlist;
        private ToolStripMenuItem toolStripMenuItem_Marker_ToPeaklist;
        private ToolStripMenuItem toolStripMenuItem_Peak_Clear;
        private ToolStripMenuItem toolStripMenuItem_Marker_Clear;
        private ContextMenuStrip contextMenuStrip_Peaks;
        private ToolStripMenuItem toolStripMenuItem_PeaksContext_Add;
        private ToolStripMenuItem toolStripMenuItem_PeaksContext_Search;
        private ToolStripMenuItem toolStripMenuItem_PeaksContext_ToMarkerlist;
        private ToolStripMenuItem toolStripMenuItem_PeaksContext_Remove;
        private ToolStripMenuItem toolStripMenuItem_PeaksContext_Clear;
        private ContextMenuStrip contextMenuStrip_Marker;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_Add;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_ToHighest;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_ToNext;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_AddToPeaks;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_Remove;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_Clear;
        private ToolStripMenuItem toolStripMenuItem_MarkerContext_SetRef;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_Index;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_Frequency;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_Level;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_DeltaLimit;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_DeltaRef;
        private DataGridViewCheckBoxColumn dataGridviewMarker_column_IsRef;
        private DataGridViewTextBoxColumn dataGridviewMarker_column_Comment;
        private ToolStripMenuItem toolStripMenuItem_Data_Wizard;
        private ToolStripButton toolStripButton1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem_Peak_Copy;
        private ToolStripMenuItem toolStripMenuItem_Marker_Copy;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_Source;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_Freqeuncy;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_Level;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_LevelF;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_DeltaLimit;
        private DataGridViewCheckBoxColumn dataGridviewPeaks_column_FinalMeasure;
        private DataGridViewTextBoxColumn dataGridviewPeaks_column_Comment;
        private ToolStripButton toolStripButton_Scale;
        private ToolStripMenuItem commentToolStripMenuItem;
        private ToolStripContainer toolStripContainer1;
        private ContextMenuStrip contextMenuPlotter;
        private ToolStripMenuItem showAllToolStripMenuItem;
        private ToolStripMenuItem peakSearchToolStripMenuItem;
        private ToolStripMenuItem addMarkerToolStripMenuItem;
        private ToolStripMenuItem addPeakToolStripMenuItem;
        private ToolStripMenuItem saveAsPictureToolStripMenuItem;
        private ToolStripMenuItem ansichtToolStripMenuItem;
        private ToolStripMenuItem peakdetektorToolStripMenuItem;
        private ToolStripMenuItem markerToolStripMenuItem;
        private ToolStripMenuItem detectorQPEAKToolStripMenuItem;
        private ToolStripContainer toolStripContainer2;
        private ToolStripContainer toolStripContainer3;

        /// <summary>
        /// Used without real hardware: the device object is created and the IO collection is a
        /// simulated one that receives this form.
        /// </summary>
        public MainForm()
        {
            device = new TalteVan.HMDevice();
            HCollection = new SimulateMivomexCollection(this);
            InitMainForm();
        }

        /// <summary>
        /// Opens the form on a given io: the new device receives it through ChooseDevice and is
        /// marked busy before the UI is built.
        /// </summary>
        public MainForm(MivomexIOCollection col, MivomexIO io)
        {
            HCollection = col;
            device = new TalteVan.HMDevice();
            device.ChooseDevice(io);
            device.IsBusy = true;

            InitMainForm();
        }

        /// <summary>
        /// Takes the caller's collection but chooses no io for the device.
        /// </summary>
        public MainForm(MivomexIOCollection col)
        {
            HCollection = col;
            device = new TalteVan.HMDevice();

            InitMainForm();
        }

        /// <summary>
        /// Shared by all constructors and run after device and HCollection are set. The order
        /// matters: controls first; then the plotter, the measurement and the two lists that wrap
        /// the grids; then language and title. The saved settings come last so they override the
        /// defaults set here.
        /// </summary>
        public void InitMainForm()
        {
            // Must come first, because control fields such as zedPlotter, the grids and the menu
            // items are null until it runs.
            InitializeComponent();
            // Turns the embedded bitmap resource into the window icon through its icon handle.
            this.Icon = System.Drawing.Icon.FromHandle(CalraLin.Properties.Resources.MainIcon32.GetHicon());
            try
            {
                MessageBoxManager.Register();
            }
            catch (Exception ret)
            {
                // A failed registration is only written to the console, and startup continues.
                System.Console.WriteLine(ret.Message);
            }
            // Shown in the title bar together with Version.
            NameOfThisSoftware = "HM PreCom EMC";
            DemoMode = false;

            // CreateDirectory also creates any missing parent folders; the trailing separator is
            // removed from the path before the call.
            if (!Directory.Exists(ProgDataUserPath)) Directory.CreateDirectory(ProgDataUserPath.Remove(ProgDataUserPath.Length - 1, 1));
            // The common folder (/usr/share under Mono) is not writable for a plain user there.
            try { if (!Directory.Exists(ProgDataCommonPath)) Directory.CreateDirectory(ProgDataCommonPath.Remove(ProgDataCommonPath.Length - 1, 1)); } catch (UnauthorizedAccessException) { }

            // The English resource set is loaded first; SetLanguage below receives the chosen
            // code.
            resourcemanager = new ResourceManager("CalraLin.Lang_en", typeof(MainForm).Assembly);
            plotter = new HPlotter(zedPlotter);
            plotter.Init();
            measurement = new Measurement(this);
            // Both lists share the plotter and measurement created just above, and each wraps its
            // own grid and context menu, so these lines must follow plotter.Init and the
            // Measurement constructor.
            peaklist = new Peaklist(plotter, measurement, dataGridViewPeaks, this, contextMenuStrip_Peaks);
            markerlist = new Markerlist(plotter, measurement, dataGridViewMarker, this, contextMenuStrip_Marker);
           
            // A fresh form counts as saved, with nothing pending.
            Saved = true;

            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            // Example: a system culture of en-GB is not in the list below and falls back to en-US,
            // while de-DE is kept as is.
            Langauge = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            switch (Langauge)
            {
                case "de-DE":
                case "en-US":
                case "es-ES":
                case "fr-FR":
                    break;
                default:
                    Langauge = "en-US";
                    break;
            }
            SetLanguage(Langauge);

			// The demodulator button starts in its off state, with 2 s, volume 60 and FM
			// preselected in its menu.
			toolStripPeakSplitButton_Demod.Text = toolStripPeakSplitButton_Demod_OFF;
            toolStripPeakSplitButton_Demod_Duration_2s.Checked = true;
            toolStripPeakSplitButton_Demod_Volume_60.Checked = true;
            toolStripPeakSplitButton_Demod_Type_FM.Checked = true;
            toolStripMenuItem_Language_German.Checked = true;

            this.Text = NameOfThisSoftware + "  " + Version;

            gr = new GraphSettings(zedPlotter, resourcemanager);

            // Any letter b in the version string, such as 2.03b, shows a warning box; the current
            // value 2.02 contains none.
            if(Version.ToLower().Contains("b"))
            {
                MessageBox.Show("This is a beta version, not for customer use.\nIf you are customer please contact CustomerSupport@support.example because of a correct version.", "notice", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
            // Status-bar text colours, one for each limit line and each trace.
            statusStripMainLabel_Limits_Limit1.ForeColor = Color.Red;
            statusStripMainLabel_Limits_Limit2.ForeColor = Color.MediumVioletRed;
            statusStripMainLabe_Traces_Fore.ForeColor = Color.Blue;
            statusStripMainLabel_Traces_Back.ForeColor = Color.SkyBlue;

            toolStripMainButton_StartPremeasure_SelectPEAK.Checked = true;

            // Runs last so that the stored window, panel, plot and language settings replace the
            // defaults set above.
            MainForm_SettingsLoad();
        }

        /// <summary>
        /// Runs two independent stages, each in its own try block so that a failure in one does not
        /// stop the other: first the ini file, then Global.set. When both supply a language, the
        /// Global.set value is the one left in Langauge.
        /// </summary>
        private void MainForm_SettingsLoad()
        {
            try
            {
                // Created before any file check, so the list exists but stays empty when
                // Global.set is missing or fails to read.
                PathsForOpenSaveDialog = new List<string>();

                // Without an ini file, the form keeps the layout and size from
                // InitializeComponent.
                if (File.Exists(ProgDataUserPath + SettingsFileName))
                {
                    HConfiguration.CfgFile cfg = new HConfiguration.CfgFile(ProgDataUserPath + SettingsFileName);
                    // The stored values are the negated visibility saved by MainForm_SettingsSave,
                    // matching the setters' collapse sense. For example, PanelMarker=True means
                    // the marker panel was hidden, and ToolsMarker = true hides it again.
                    ToolsPeakdetektor = cfg.getValue_Bool("0", "PanelPeakdetektor");
                    ToolsMarker = cfg.getValue_Bool("0", "PanelMarker");
                    // When both panels are shown, or both report hidden, the vertical splitter is
                    // centred: an 800-pixel-wide container gets 400. The saved X value further
                    // down then replaces this distance.
                    if(ToolsMarker == ToolsPeakdetektor) splitContainerVertLower.SplitterDistance = splitContainerVertLower.Width / 2;
                    // Only stored here, not applied; a language read from Global.set below
                    // replaces it.
                    Langauge = cfg.getValue_String("0", "lang");
                    // Compared with the WindowState name written by MainForm_SettingsSave. Any
                    // other saved state, such as Normal or Minimized, restores the saved position
                    // and size instead.
                    if (cfg.getValue_String("0", "full_screen") == "Maximized")
                    {
                        this.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        int startx = cfg.getValue_INT32("0", "startX");
                        int starty = cfg.getValue_INT32("0", "startY");
                        this.Location = new Point(startx, starty);
                        this.Width = cfg.getValue_INT32("0", "Width");
                        // Covers zero or negative stored sizes: a Width of 0 becomes 300, and a
                        // Height of -5 becomes 200.
                        if (Width <= 0) this.Width = 300;
                        this.Height = cfg.getValue_INT32("0", "Height");
                        if (Height <= 0) this.Height = 200;
                    }
                    this.toolStripMainButton_PlotterLinLog.Checked = cfg.getValue_Bool("0", "log");
                    this.toolStripMainButton_PlotterDotsLine.Checked = cfg.getValue_Bool("0", "points");
                    // Y is the horizontal splitter's distance and X the vertical one's, both as
                    // saved by MainForm_SettingsSave.
                    this.splitContainerHorz.SplitterDistance = cfg.getValue_INT32("0", "Y");
                    splitContainerVertLower.SplitterDistance = cfg.getValue_INT32("0", "X");
     
                }
                
            }
            catch
            {
                // Any exception in this block shows a single message box; values already applied
                // before the failure stay in place.
                MessageBox.Show("Programm - Benutzereinstellungen konnten nicht geladen werden");
            }
            
            try
            {
                // Global.set holds five serialized strings in a fixed order: three paths, then the
                // results path, then the language code.
                if (File.Exists(SettingsPathGlobal + "Global.set"))
                {
                    Stream opening = File.OpenRead(SettingsPathGlobal + "Global.set");
                    if (opening != null)
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        // Limits deserialization to System.String. Any other type in the stream
                        // throws and ends up in the catch below, which leaves the ini-based
                        // settings untouched.
                        formatter.Binder = new StringOnlyBinder();

                        string newSinglePath  = (string)formatter.Deserialize(opening);
                        string newAvgPath     = (string)formatter.Deserialize(opening);
                        string newRMSPath     = (string)formatter.Deserialize(opening);
                        string newResultsPath = (string)formatter.Deserialize(opening);
                        // The results path is used only if that folder already exists. Its text is
                        // joined to Datasets without a separator, so it must end with one:
                        // D:\Results\ gives D:\Results\Datasets.
                        if (Directory.Exists(newResultsPath))
                        {
                            UserDataPath = newResultsPath;
                            // CreateDirectory does nothing when the Datasets folder already
                            // exists.
                            Directory.CreateDirectory(newResultsPath + "Datasets");
                            UserDataPathDatasets = newResultsPath + "Datasets";
                        }
                        // The language is checked against the same four codes as in InitMainForm
                        // and applied at once.
                        Langauge = (string)formatter.Deserialize(opening);
                        switch (Langauge)
                        {
                            case "de-DE":
                            case "en-US":
                            case "es-ES":
                            case "fr-FR":
                                break;
                            default:
                                Langauge = "en-US";
                                break;
                        }
                        SetLanguage(Langauge);

                        opening.Close();
                        // Requests a repaint so the newly translated texts appear.
                        this.Invalidate();

                        // List order is 0 to 2 for the first three paths, 3 for the results path
                        // and 4 for its Datasets folder. These entries are added even when the
                        // results folder did not exist.
                        PathsForOpenSaveDialog.Add(newSinglePath);
                        PathsForOpenSaveDialog.Add(newAvgPath);
                        PathsForOpenSaveDialog.Add(newRMSPath);
                        PathsForOpenSaveDialog.Add(newResultsPath);
                        PathsForOpenSaveDialog.Add(newResultsPath + "Datasets");
                    }
                    // Runs whenever Global.set exists and repaints the form immediately.
                    this.Refresh();
                }
            }
            catch(Exception ret)
            {
                // Errors here, including rejected types, only go to the console.
                System.Console.Write(ret.Message);
            }
        }

        /// <summary>
        /// Binder given to BinaryFormatter, which asks it for the Type behind each type name found
        /// in the stream.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Accepts only the exact full name System.String; every other name throws
                // SerializationException and ends deserialization.
                if (typeName == typeof(string).FullName) return typeof(string);
                throw new SerializationException("Unexpected type in settings file: " + typeName);
            }
        }

        /// <summary>
        /// Writes the current window, plot and panel state to the ini file that
        /// MainForm_SettingsLoad reads, storing every value as text under section 0.
        /// </summary>
        private void MainForm_SettingsSave()
        {
            // An empty file is created first so that it exists when CfgFile opens it; Close
            // releases the stream that File.Create returns.
            if (!File.Exists(ProgDataUserPath + SettingsFileName)) File.Create(ProgDataUserPath + SettingsFileName).Close();

            if (File.Exists(ProgDataUserPath + SettingsFileName))
            {
                HConfiguration.CfgFile cfg = new HConfiguration.CfgFile(ProgDataUserPath + SettingsFileName);
                // Langauge holds the code most recently set by startup or by a language menu
                // click.
                cfg.setValue("0", "lang", Langauge);
                cfg.setValue("0", "log", this.toolStripMainButton_PlotterLinLog.Checked.ToString());
                cfg.setValue("0", "points", this.toolStripMainButton_PlotterDotsLine.Checked.ToString());
                cfg.setValue("0", "Y", this.splitContainerHorz.SplitterDistance.ToString());
                cfg.setValue("0", "X", this.splitContainerVertLower.SplitterDistance.ToString());
                cfg.setValue("0", "startY", this.Location.Y.ToString());
                cfg.setValue("0", "startX", this.Location.X.ToString());
                cfg.setValue("0", "Width", this.Width.ToString());
                cfg.setValue("0", "Height", this.Height.ToString());
                // Saves the enum name, such as Maximized or Normal, and the loader checks only for
                // Maximized. Location, Width and Height are saved in every case.
                cfg.setValue("0", "full_screen", this.WindowState.ToString());
                // Negated to match the setters, where true collapses: a visible marker panel is
                // saved as False and restored as shown.
                cfg.setValue("0", "PanelMarker", (!this.ToolsMarker).ToString());
                cfg.setValue("0", "PanelPeakdetektor", (!this.ToolsPeakdetektor).ToString());


                cfg.Save();
            }
        }


        /// <summary>
        /// Each language handler checks the clicked menu item, stores the culture code and applies
        /// it through SetLanguage. The code reaches the ini file on the next MainForm_SettingsSave.
        /// </summary>
        private void toolStripMenuItem_Language_German_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem s = (ToolStripMenuItem)sender;
            s.Checked = true;
            Langauge = "de-DE";
            SetLanguage(Langauge);
        }

        private void toolStripMenuItem_Language_English_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem s = (ToolStripMenuItem)sender;
            s.Checked = true;
            Langauge = "en-US";
            SetLanguage(Langauge);
        }

        private void toolStripMenuItem_Language_Spanish_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem s = (ToolStripMenuItem)sender;
            s.Checked = true;
            Langauge = "es-ES";
            SetLanguage(Langauge);
        }

        private void toolStripMenuItem_Language_France_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem s = (ToolStripMenuItem)sender;
            s.Checked = true;
            Langauge = "fr-FR";
            SetLanguage(Langauge);
        }
    }
}
