/*
 * Implements an interactive SCPI terminal window. Typed or scripted commands go through a
 * TerminalBackgroundWorker to the selected MivomexIO device. Answers come back through its
 * DataReceived event into Worker_DataReceived, which reassembles packets in TempData and either
 * logs them to rOutput or writes them to files in AppTempPath. A script runner sends commands from
 * timer_Skript and waits after each query until the answer handler re-enables the timer. A side
 * tree is filled from embedded SCPI command lists chosen by device type, and settings are read in
 * the constructor and written on close in one fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using BriviNor;

using System.Resources;
using System.IO;

using System.Reflection;
using System.Runtime.InteropServices;
using System.Linq;

namespace Terminal
{
    public partial class TerminalForm : Form
    {
        /// <summary>
        /// Version string returned as the second element by GetInfoForExplorer.
        /// </summary>
        private const string Version = "2.1";

        #region static

        /// <summary>
        /// Returns a two-element array with the display name at index 0 and Version at index 1. The
        /// language argument is not consulted, so every language gets the same text. LoadLanguage
        /// uses index 0 as the window title.
        /// </summary>
        public static string[] GetInfoForExplorer(string language)
        {
            string[] ret = new string[ 2];
            ret[0] = "SCPI Terminal";
            ret[1] = Version;
            return ret;
        }
        /// <summary>
        /// Reports no device restriction; the language argument is ignored.
        /// </summary>
        public static string GetSupportedDevices(string language)
        {
            return "All";
        }
        public static string GetModulDescription(string language)
        {
            // Every listed culture and the default branch return the same text, so adding a
            // culture here changes nothing unless it returns a different value.
            switch (language)
            {
                case "en-US":
                case "de-DE":
                case "es-ES":
                case "fr-FR":
                case "ru-RU": return "Terminal";
                default: return "Terminal";
            }
        }
        public static System.Drawing.Image[] GetModulImages(string language)
        {
            // Images are ordered large then small: index 0 is the 64 pixel icon and index 1 the 32
            // pixel one.
            return new Image[2] { Terminal.Properties.Resources.MainIcon64, Terminal.Properties.Resources.MainIcon32 };
        }

        #endregion static

        #region private Variable

        /// <summary>
        /// Sends commands to the device in Worker.IO and raises DataReceived with raw byte chunks.
        /// Worker.IO is null while no device is selected, and SendData checks for that.
        /// </summary>
        private TerminalBackgroundWorker Worker = new TerminalBackgroundWorker();
        
        private List<string> OutputStrings = new List<string>(1024);
        /// <summary>
        /// Number of steps the user has walked back through OutputStringsHistory with the Up key. 0
        /// means nothing has been recalled yet, and SendData resets it to 0 after every send.
        /// </summary>
        private int OutputStringsHistoryIndex = 0;

        /// <summary>
        /// Commands sent so far, oldest first, without consecutive duplicates. The constructor
        /// seeds three common queries so Up works before anything is sent.
        /// </summary>
        private List<string> OutputStringsHistory = new List<string>();

        /// <summary>
        /// Custom DateTime format used to prefix every log line and status text. It is replaced
        /// only after timestampToolStripMenuItem_DropDownClosed proves that the new text formats
        /// without an exception.
        /// </summary>
        private string TimeStampFormat = "hh:mm:ss.fff";
        /// <summary>
        /// When true, RefreshDevice opens the matching SCPI tree on connect. It is toggled by the
        /// AutoSelect menu entry and persisted in the local settings.
        /// </summary>
        private bool OpenSCPITreeAutomatically = true;
        /// <summary>
        /// Last file name chosen in saveAllToolStripMenuItem_Click; its extension selects the
        /// dialog's initial filter.
        /// </summary>
        private string LastPath = "";
        /// <summary>
        /// When true, complete binary block answers are written to files in AppTempPath; when false
        /// they are printed as text using BinToAsciiFormat. The CheckedChanged handler of
        /// binToFileToolStripMenuItem keeps it in step with the menu.
        /// </summary>
        private bool BinToFile = true;
        /// <summary>
        /// Composite format applied to each byte of a binary answer, with the byte as argument 0.
        /// For example, "x{0:X2}" turns the bytes 10 and 255 into "x0AxFF".
        /// </summary>
        private string BinToAsciiFormat = "x{0:X2}";
        /// <summary>
        /// Folder for Terminal.set, the per-window settings file. It ends with a backslash because
        /// file names are appended to it directly.
        /// </summary>
        private string SettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VelreFen\\HMExplorer\\Terminal\\";
        /// <summary>
        /// Folder holding Global.set, which is only read here, to obtain the UI language.
        /// </summary>
        private string SettingsPathGlobal = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen-Prisator\\HMExplorer\\GlobalSettings\\";
        /// <summary>
        /// Destination folder for binary and CSV answers saved to file. It ends with the directory
        /// separator because file names are concatenated onto it; tempFolderToolStripMenuItem_Click
        /// keeps that rule by appending a backslash.
        /// </summary>
        private string AppTempPath = Path.Combine(Path.GetTempPath(), "Terminal") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Device collection passed in by the host; the Device menu is rebuilt from it each time it
        /// opens.
        /// </summary>
        private MivomexIOCollection DeviceList;
        /// <summary>
        /// Script engine bound to rScript. It is created last in the constructor, so handlers that
        /// can run earlier must tolerate null.
        /// </summary>
        private Skript Skript;
        /// <summary>
        /// True between answers: the next received chunk begins a new answer and is classified by
        /// its first byte in Worker_DataReceived.
        /// </summary>
        private bool StartNew = true;
        /// <summary>
        /// For binary answers, the bytes received so far minus the header length. It starts
        /// negative, so it reaches LengthOfData only once both payload and header bytes have
        /// arrived. The string branch reuses it to report the saved byte count.
        /// </summary>
        private int BinaryCounter = 0;
        /// <summary>
        /// Payload length announced in the binary block header; 0 when the header could not be
        /// parsed.
        /// </summary>
        private int LengthOfData = 0;
        /// <summary>
        /// Header size including the terminating newline; it is used only in the status text.
        /// </summary>
        private int LengthOfBinHeader = 0;
        /// <summary>
        /// Accumulates the raw bytes of the answer currently being received across DataReceived
        /// events. It is cleared when an answer completes.
        /// </summary>
        private List<byte> TempData = new List<byte>();
        /// <summary>
        /// Toggled by bPause. While it is true, timer_Skript ticks do nothing, so the script keeps
        /// its position.
        /// </summary>
        private bool Pause = false;
        /// <summary>
        /// Each entry is either "Category:Model,Model,...", which becomes a submenu whose items
        /// open that model's SCPI tree, or a single keyword, which becomes a top-level action item
        /// handled by its string Tag in ScpiTreeSelectedToolStripMenuItem_Click. Category and
        /// keyword text are looked up in the resources, so each needs a resource string.
        /// </summary>
        private string[] SCPIListe = new string[] { "Functiongenerator:HMF2525,HMF2550",
                                                    "Oscilloscope:HMO724,HMO722,HMO2024,HMO2024,HMO1002,HMO3004,HMO3002,HMO3524,HMO3522",
                                                    "Powersupply:HMP2020,HMP2030,HMP4030,HMP4040,HMC8041,HMC8042,HMC8043,NGL202,NGL201,NGM202,NGM201,NGP802,NGP822,NGP804,NGP814,NGP824",
                                                    "Spectrumanalyzer:HMS1000,HMS1010,HMS3010,HMS3000,HMS-X",
                                                    "Multimeter:HMC8012",
                                                    "Poweranalyzer:HMC8015",
                                                    "AutoSelect",
                                                    "Close"};


        /// <summary>
        /// Resource manager for the UI language; every user-visible string comes from it. It must
        /// be set before RefreshDevice or any handler runs, which LoadSettings guarantees.
        /// </summary>
        private ResourceManager rm;
        /// <summary>
        /// Times of the first and last packet of the current answer, set when an answer starts and
        /// when it completes.
        /// </summary>
        private DateTime FirstPaket, LastPaket;
        /// <summary>
        /// Kind of answer being received. It is decided from the first byte when StartNew is true
        /// and kept until the answer completes.
        /// </summary>
        private AnswerType Answer;
        /// <summary>
        /// BIN is a definite-length block starting with '#'. STRING is quoted text starting with a
        /// double quote. ASCII is anything else and ends at a newline.
        /// </summary>
        private enum AnswerType
        {
            BIN, ASCII, STRING
        }

        /// <summary>
        /// Restricts settings deserialization to the value types stored in the settings files
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Types are matched by full name only; the assembly name in the stream is ignored.
            /// </summary>
            private static readonly Type[] AllowedTypes = new Type[] { typeof(string), typeof(bool), typeof(int), typeof(Size), typeof(Point), typeof(FormWindowState) };

            /// <summary>
            /// Any type not in AllowedTypes raises SerializationException, which aborts
            /// deserialization; the callers' catch blocks then fall back to defaults.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type t in AllowedTypes)
                {
                    if (t.FullName == typeName)
                    {
                        return t;
                    }
                }
                throw new SerializationException(typeName);
            }
        }

        #endregion private Variable

        #region constructor

        /// <summary>
        /// InitializeComponent must come first so the controls exist. LoadSettings sets rm before
        /// LoadLokalSettings and RefreshDevice read strings from it. RefreshDevice runs after the
        /// local settings, so its device-specific choices override the saved BinToFile state. A
        /// null io leaves input disabled until a device is picked.
        /// </summary>
        public TerminalForm(MivomexIOCollection col, MivomexIO io)
        {
            this.InitializeComponent();
            this.lStatus.Text = "";
            // Builds the window icon from the 32 pixel bitmap resource via its native icon handle.
            this.Icon = Icon.FromHandle((Properties.Resources.ResourceManager.GetObject("MainIcon32") as Bitmap).GetHicon());
            // The SCPI tree and script panes start hidden; OpenScpiTree, the script menu items and
            // the SCPI menu reveal them.
            this.splitMain_SCPI.Panel2Collapsed = true;
            this.splitInput_Script.Panel2Collapsed = true;
            // Answers reach the form only through this subscription.
            this.Worker.DataReceived += new TerminalReciveDataEventHandler(Worker_DataReceived);
            this.DeviceList = col;
            this.OutputStringsHistory.Add("SYSTem:ELISt?");
            this.OutputStringsHistory.Add("SYSTem:ERRor?");
            this.OutputStringsHistory.Add("*IDN?");
            this.LoadSettings();
            this.LoadLokalSettings();
            RefreshDevice(io);
            // Passes rScript by reference so the script engine works on the editor's text.
            Skript = new Skript(ref rScript);
        }
        /// <summary>
        /// Used when no device is preselected; RefreshDevice(null) then disables sending.
        /// </summary>
        public TerminalForm(MivomexIOCollection col)
            : this(col, null)
        {
        }
        #endregion constructor

        #region private_settings

        /// <summary>
        /// Load Global Settings 
        /// </summary>
        void LoadSettings()
        {
            // Any failure, including a missing or unreadable Global.set or a rejected type, is
            // written to the console and ignored. The rm == null check after the try then makes
            // sure a language is always loaded.
            try
            {
                string Language = "";

                if (File.Exists(this.SettingsPathGlobal + "Global.set"))
                {
                    Stream stream = File.OpenRead(this.SettingsPathGlobal + "Global.set");
                    if (stream != null)
                    {
                        BinaryFormatter Formatter = new BinaryFormatter();
                        Formatter.Binder = new SettingsBinder();
                        // The first four stored values are read only to advance the stream; the
                        // fifth is the language culture name, such as "de-DE".
                        Formatter.Deserialize(stream);
                        Formatter.Deserialize(stream);
                        Formatter.Deserialize(stream);
                        Formatter.Deserialize(stream);

                        Language = (string)Formatter.Deserialize(stream);


                        stream.Close();
                        this.Invalidate();
                        this.Refresh();

                        // Runs only after a successful read. If it throws, the catch swallows the
                        // exception and the fallback below applies.
                        this.LoadLanguage(Language);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
            // rm is still null when the file was absent or reading failed, so the English default
            // is loaded.
            if (this.rm == null)
            {
                this.LoadLanguage("");
            }
        }
        void LoadLanguage(string Language)
        {
            // Only "en-US" and "de-DE" have their own resource sets. Any other value, including
            // the empty string from the fallback in LoadSettings, uses the English resources.
            switch (Language)
            {
                case "en-US":
                    this.rm = new ResourceManager("Terminal.Lang_en", typeof(TerminalForm).Assembly);
                    this.Text = TerminalForm.GetInfoForExplorer(Language)[0];
                    break;
                case "de-DE":
                    this.rm = new ResourceManager("Terminal.Lang_de", typeof(TerminalForm).Assembly);
                    this.Text = TerminalForm.GetInfoForExplorer(Language)[0];
                    break;
                default:
                    this.rm = new ResourceManager("Terminal.Lang_en", typeof(TerminalForm).Assembly);
                    this.Text = TerminalForm.GetInfoForExplorer(Language)[0];
                    break;
            }

            // Every captioned control and menu item is relabelled here. A new localized control
            // must be added to this list and needs a key in both resource sets.
            this.bSend.Text = this.rm.GetString("Send");
            this.exitToolStripMenuItem.Text = this.rm.GetString("Exit");
            this.saveAllToolStripMenuItem.Text = this.rm.GetString("Save");
            this.saveToolStripMenuItem.Text = this.rm.GetString("Save");
            this.contextmenu_save.Text = this.rm.GetString("Save");
            this.saveFormatedToolStripMenuItem.Text = this.rm.GetString("SaveFormat");
            this.saveFormatiertToolStripMenuItem.Text = this.rm.GetString("SaveFormat");
            this.sCPIToolStripMenuItem.Text = this.rm.GetString("SCPI");
            this.helpToolStripMenuItem.Text = this.rm.GetString("Help");
            this.openToolStripMenuItem.Text = this.rm.GetString("Open");
            this.newToolStripMenuItem.Text = this.rm.GetString("New");
            this.closeToolStripMenuItem.Text = this.rm.GetString("Close");
            this.clearToolStripMenuItem.Text = this.rm.GetString("Clear");
            this.clearToolStripMenuItem1.Text = this.rm.GetString("Clear");
            this.binToFileToolStripMenuItem.Text = this.rm.GetString("BinToFile");
            this.autoscrollToolStripMenuItem.Text = this.rm.GetString("Autoscroll");
            this.terminalToolStripMenuItem.Text = this.rm.GetString("Terminal");
            this.fileToolStripMenuItem.Text = this.rm.GetString("File");
            this.scriptToolStripMenuItem.Text = this.rm.GetString("Script");
            this.tempFolderToolStripMenuItem.Text = this.rm.GetString("TempFolder");
            this.deviceToolStripMenuItem.Text = this.rm.GetString("Device");

            this.bPlay.Text = this.rm.GetString("Play");
            this.bPause.Text = this.rm.GetString("Pause");
            this.bStop.Text = this.rm.GetString("Stop");
            this.timestampToolStripMenuItem.Text = this.rm.GetString("TimeStamp");
        }

        /// <summary>
        /// Load last Settings of this explorer
        /// </summary>
        private void LoadLokalSettings()
        {
            // Values must be read in exactly the order SaveLokalSettings writes them: Size,
            // Location, WindowState, autoscroll, BinToFile, byte format, auto-open flag, the two
            // splitter distances, then the timestamp format. Adding a field means appending it to
            // both methods.
            string path = this.SettingsPath + "Terminal.set";
            try
            {
                if (!Directory.Exists(this.SettingsPath))
                {
                    // Makes sure the folder exists so SaveLokalSettings can write on close.
                    Directory.CreateDirectory(this.SettingsPath);
                }

                if (File.Exists(path))
                {
                    Stream stream = File.OpenRead(path);
                    if (stream != null)
                    {
                        BinaryFormatter Formatter = new BinaryFormatter();
                        Formatter.Binder = new SettingsBinder();
                        this.Size = (Size)Formatter.Deserialize(stream);
                        this.Location = (Point)Formatter.Deserialize(stream);
                        // The stored WindowState is skipped, so the window always opens in its
                        // designer state.
                        Formatter.Deserialize(stream);
                        this.autoscrollToolStripMenuItem.Checked = (bool)Formatter.Deserialize(stream);
                        // Setting Checked raises CheckedChanged, whose handler copies the value
                        // into BinToFile. Setting the format text likewise updates
                        // BinToAsciiFormat through TextChanged.
                        this.binToFileToolStripMenuItem.Checked = (bool)Formatter.Deserialize(stream);
                        this.BinToAsciiFormatStripTextBox.Text = (string)Formatter.Deserialize(stream);
                        this.OpenSCPITreeAutomatically = (bool)Formatter.Deserialize(stream);

                        // A splitter distance outside the container's allowed range throws, and
                        // the exception lands in the catch below.
                        this.splitInput_Script.SplitterDistance = (int)Formatter.Deserialize(stream);
                        this.splitMain_SCPI.SplitterDistance = (int)Formatter.Deserialize(stream);
                        this.TimeStampFormat = (string)Formatter.Deserialize(stream);

                        stream.Close();
                        this.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any error, size, autoscroll, binary-to-file and byte format fall back to
                // defaults. Values read before the error, such as the splitter distances or
                // location, are kept.
                Console.Write(ex.Message);
                this.Size = new Size(500, 400);
                if (this.Parent != null)
                {
                    this.Location = this.Parent.Location;
                }
                this.autoscrollToolStripMenuItem.Checked = true;
                this.binToFileToolStripMenuItem.Checked = true;
                this.BinToAsciiFormatStripTextBox.Text = "{0:X2} ";
            }
        }

        /// <summary>
        /// Save Terminal Settings
        /// </summary>
        private void SaveLokalSettings()
        {
            // Called from TerminalForm_FormClosing; writes the same sequence LoadLokalSettings
            // reads. Failures are written only to the console.
            string path = this.SettingsPath + "Terminal.set";
            try
            {
                Directory.CreateDirectory(this.SettingsPath);

                if (!File.Exists(path))
                {
                    // Creates an empty file first so the File.Exists check below succeeds on the
                    // first run.
                    File.Create(path).Close();
                }
                if (File.Exists(path))
                {
                    Stream stream = File.Open(path, FileMode.OpenOrCreate);
                    if (stream != null)
                    {
                        BinaryFormatter Formatter = new BinaryFormatter();
                        // Serialized without a binder. Each stored type must stay within
                        // SettingsBinder.AllowedTypes, or the next load will reject it.
                        Formatter.Serialize(stream, this.Size);
                        Formatter.Serialize(stream, this.Location);
                        Formatter.Serialize(stream, this.WindowState);
                        Formatter.Serialize(stream, this.autoscrollToolStripMenuItem.Checked);
                        Formatter.Serialize(stream, this.binToFileToolStripMenuItem.Checked);
                        Formatter.Serialize(stream, this.BinToAsciiFormatStripTextBox.Text);
                        Formatter.Serialize(stream, this.OpenSCPITreeAutomatically);

                        Formatter.Serialize(stream, this.splitInput_Script.SplitterDistance);
                        Formatter.Serialize(stream, this.splitMain_SCPI.SplitterDistance);
                        Formatter.Serialize(stream, this.TimeStampFormat);

                        stream.Close();
                        this.Invalidate();
                    }
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        #endregion private_settings

        /// <summary>
        /// Single path for log lines: appends the text plus a newline to rOutput. Callers prefix
        /// lines with '&gt;' for sent commands, '&lt;' for answers and '#' for connection notices.
        /// </summary>
        public void OutputAddString(string s)
        {
            this.rOutput.AppendText(s + '\n');
        }

        #region Backgroud_Worker_DataRecived
        /// <summary>
        /// Reassembles one answer from successive chunks. Each chunk is appended to TempData; when
        /// StartNew is set, the first byte picks the answer type, and that type's branch decides
        /// when the answer is complete. Completion sets StartNew, clears TempData and, if a script
        /// is running, re-enables timer_Skript, which timer_Skript_Tick disables after sending a
        /// query.
        /// </summary>
        void Worker_DataReceived(object sender, TerminalReciveDataEventArg e)
        {
            this.TempData.AddRange(e.Data);

            if (this.StartNew)
            {
                this.FirstPaket = DateTime.Now;
                this.StartNew = false;
                // Classification reads index 0, so every event must carry at least one byte.
                switch ((char)this.TempData[0])
                {
                    // A definite-length block is '#', then one digit N giving how many length
                    // digits follow, then N digits giving the payload length. For example, "#3123"
                    // followed by 123 payload bytes and a newline gives N = 3 and LengthOfData =
                    // 123. The first 2 + 3 = 5 bytes are removed, BinaryCounter starts at -(3 + 2
                    // + 1) = -6, and LengthOfBinHeader = 6.
                    case '#':
                        this.Answer = AnswerType.BIN;
                        int DataLength = 0;
                        this.LengthOfData = 0;
                        this.BinaryCounter = 0;
                        string l = "";
                        try
                        {
                            l += (char)(this.TempData[1]);
                            // A non-digit after '#' leaves DataLength at 0, so no header is
                            // stripped and LengthOfData stays 0.
                            DataLength = int.Parse(l);
                        }
                        catch { DataLength = 0; }
                        if (DataLength > 0)
                        {
                            try
                            {
                                l = "";
                                for (int i = 0; i < DataLength; i++)
                                {
                                    l += (char)(this.TempData[(2 + i)]);
                                }
                                this.LengthOfData = int.Parse(l);
                                // Subtracting the header and newline length makes BinaryCounter
                                // count only payload bytes once whole chunks are added below.
                                this.BinaryCounter -= (DataLength + 2 + 1);
                            }
                            catch { this.LengthOfData = 0; }
                            // The header is stripped only when a positive length was parsed;
                            // TempData then begins with the payload.
                            if (this.LengthOfData > 0)
                            {
                                this.TempData.RemoveRange(0, 2 + DataLength);
                                this.LengthOfBinHeader = 2 + DataLength + 1;
                            }
                        }
                        break;
                    case '"':
                        this.Answer = AnswerType.STRING;
                        break;
                    default:
                        this.Answer = AnswerType.ASCII;
                        break;
                }
            }

            switch (this.Answer)
            {
                case AnswerType.ASCII:
                    this.lStatus.Text = DateTime.Now.ToString(this.TimeStampFormat) + " : " + this.rm.GetString("RxParameter");
                    // ASCII answers are complete once the last received byte is a newline. The
                    // newline is dropped and the rest is decoded as ASCII into one log line;
                    // otherwise the bytes stay in TempData until the next chunk.
                    if (this.TempData[this.TempData.Count - 1] == '\n')
                    {
                        this.TempData.RemoveAt(this.TempData.Count - 1);
                        this.LastPaket = DateTime.Now;
                        this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "< " + Encoding.ASCII.GetString(this.TempData.ToArray()));
                        this.StartNew = true;
                    }
                    break;
                case AnswerType.BIN:
                    // Continuing the header example, a single 129-byte chunk (5 header bytes, 123
                    // payload bytes, one newline) gives -6 + 129 = 123. That equals LengthOfData,
                    // so the answer is complete if the chunk ends in a newline.
                    this.BinaryCounter += e.Data.Length;
                    this.lStatus.Text = string.Format("{0} : {1} / {2} ({3})", DateTime.Now.ToString(this.TimeStampFormat), this.BinaryCounter, this.LengthOfData, this.LengthOfBinHeader);
                    // Both conditions are needed, because a newline byte can occur inside binary
                    // payload. The newline test looks at the last byte of the current chunk, not
                    // of TempData.
                    if ((e.Data[e.Data.Length - 1] == '\n') && (this.BinaryCounter >= this.LengthOfData))
                    {
                        this.LastPaket = DateTime.Now;

                        // Drops the trailing newline so only payload bytes are rendered or
                        // written.
                        this.TempData.RemoveAt(this.TempData.Count - 1);
                        if (!this.BinToFile)
                        {
                            string data = "";
                            // to ASCII
                            foreach (byte b in this.TempData)
                            {
                                // Builds the text by appending one formatted piece per byte.
                                data += String.Format(this.BinToAsciiFormat, b);
                            }
                            this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "< " + data);
                        }
                        else
                        {
                            // The name has the form
                            // year_month_day_hourminutesecondmilliseconds.hex. The first payload
                            // byte then swaps the extension: 'B' gives .bmp, 'G' gives .gif, 137
                            // gives .png, and anything else keeps .hex.
                            string path = this.AppTempPath + String.Format("{0:yyyy}_{0:MM}_{0:dd}_{0:HH}{0:mm}{0:ss}{0:fff}.hex", DateTime.Now);
                            switch ((char)this.TempData[0])
                            {
                                case 'B':
                                    path = path.Replace("hex", "bmp");
                                    break;
                                case 'G':
                                    path = path.Replace("hex", "gif");
                                    break;
                                case (char)137:
                                    path = path.Replace("hex", "png");
                                    break;
                            }
                            if (!Directory.Exists(AppTempPath)) { Directory.CreateDirectory(AppTempPath); }
                            if (Directory.Exists(AppTempPath))
                            {
                                // CreateNew throws an IOException if a file of that name already
                                // exists.
                                FileStream fs = File.Open(path, FileMode.CreateNew);
                                fs.Write(this.TempData.ToArray(), 0, this.TempData.Count);
                                fs.Close();
                            }
                            else
                            {
                                path = this.rm.GetString("CantSaveFile");
                            }
                            this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "< (" + this.BinaryCounter + " Bytes) file://" + path.Replace(" ", "%"));
                        }
                        this.BinaryCounter = 0;
                        this.StartNew = true;
                    }
                    break;
                case AnswerType.STRING:
                    this.lStatus.Text = DateTime.Now.ToString(this.TimeStampFormat) + " : " + this.rm.GetString("RxString");
                    // A quoted string is complete when TempData has more than two bytes and ends
                    // with a double quote followed by a newline. The leading quote and the
                    // trailing quote and newline are then removed, and the contents are written to
                    // a .csv file. For example, the 6 bytes "a,b" plus newline leave the 3 bytes
                    // a,b in the file.
                    if (this.TempData[this.TempData.Count - 1] == '\n' && this.TempData.Count>2 && this.TempData[this.TempData.Count - 2] == '\"')
                    {
                        this.TempData.RemoveAt(0);
                        this.TempData.RemoveAt(this.TempData.Count - 1);
                        this.TempData.RemoveAt(this.TempData.Count - 1);
                        this.LastPaket = DateTime.Now;
                        string path = this.AppTempPath + String.Format("{0:yyyy}_{0:MM}_{0:dd}_{0:HH}{0:mm}{0:ss}{0:fff}.csv", DateTime.Now);
                        if (!Directory.Exists(AppTempPath)) { Directory.CreateDirectory(AppTempPath); }
                        if (Directory.Exists(AppTempPath))
                        {
                            FileStream fs = File.Open(path, FileMode.CreateNew);
                            fs.Write(this.TempData.ToArray(), 0, this.TempData.Count);
                            fs.Close();
                            // BinaryCounter is reused to report the saved byte count in the log
                            // line and is reset right after.
                            this.BinaryCounter = this.TempData.Count;
                        }
                        else
                        {
                            path = " can not save to file";
                        }
                        this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "< (" + this.BinaryCounter + " Bytes) file://" + path.Replace(" ", "%"));
                        this.BinaryCounter = 0;
                        this.StartNew = true;
                    }
                    break;
            }

            // Runs only after a complete answer; partial answers leave TempData and the display
            // untouched.
            if (this.StartNew)
            {
                if (this.autoscrollToolStripMenuItem.Checked)
                {
                    this.rOutput.HideSelection = false;
                    // Appending with HideSelection off keeps the view scrolled to the end of the
                    // log.
                    this.rOutput.AppendText(rOutput.Lines[rOutput.Lines.Length - 1]);
                }
                else
                {
                    this.rOutput.HideSelection = true;
                }
                this.TempData.Clear();
                // Resumes a script that timer_Skript_Tick paused after sending a query, so the
                // next command is sent only after the answer has arrived.
                if (this.Skript.SkriptIsRunning)
                {
                    timer_Skript.Enabled = true;
                }
            }
        }
        #endregion Backgroud_Worker_DataRecived

        #region treeview

        /// <summary>
        /// List all devices connect to HMCExplorer
        /// </summary>
        private void TStripButton_Device_DropDownOpening(object sender, EventArgs e)
        {
            // Rebuilt on every opening so the menu reflects the current DeviceList; the item whose
            // MivomexIO equals Worker.IO is checked.
            this.deviceToolStripMenuItem.DropDown.Items.Clear();
            MivomexIOCollectionItem[] DevItems = DeviceList.GetItems(new DeviceType[1]);
            // With no devices the menu shows one hint item, whose click explains where devices are
            // added, and returns.
            if (DevItems.Length == 0)
            {
                ToolStripMenuItem ti = new ToolStripMenuItem(this.rm.GetString("Pleaseadddevice"));
                ti.Click += new EventHandler(TStripButton_AddDevice_ButtonClick);
                ti.ToolTipText = ti.Text;
                ti.ImageScaling = ToolStripItemImageScaling.None;
                this.deviceToolStripMenuItem.DropDown.Items.Add(ti);
                return;
            }
            ToolStripMenuItem item = new ToolStripMenuItem();
            for (int i = 0; i < DevItems.Length; i++)
            {
                item = new ToolStripMenuItem(DevItems[i].MivomexIO.Name);
                // The Tag carries the MivomexIO so ChangeDevice_Click can switch to it.
                item.Tag = DevItems[i].MivomexIO;
                item.Click += new EventHandler(this.ChangeDevice_Click);
                item.Image = DevItems[i].Image;
                // The tooltip shows the connection type and the first connection parameter.
                item.ToolTipText = DevItems[i].MivomexIO.ConnectionsType + " " + DevItems[i].MivomexIO.GetParameter()[0];
                item.ImageScaling = ToolStripItemImageScaling.None;
                if (this.Worker.IO == DevItems[i].MivomexIO)
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
                this.deviceToolStripMenuItem.DropDown.Items.Add(item);
            }
        }
        private void ChangeDevice_Click(object sender, EventArgs e)
        {
            // The Tag cast assumes the sender is one of the items built in
            // TStripButton_Device_DropDownOpening.
            RefreshDevice((MivomexIO)((ToolStripMenuItem)sender).Tag);

        }
        /// <summary>
        /// Makes io the active device, or disconnects when it is null. Connecting logs a '#' line,
        /// sends "*IDN?" so the device identifies itself, optionally opens its SCPI tree, and
        /// adjusts the binary-output menu items.
        /// </summary>
        private void RefreshDevice(MivomexIO io)
        {
            if (io != null)
            {
                this.Worker.IO = io;
                this.tInput.Enabled = true;
                this.bSend.Enabled = true;
                this.bPlay.Enabled = true;
                this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "# " + rm.GetString("ConnectToDevice"));
                SendData("*IDN?");
                if (OpenSCPITreeAutomatically)
                {
                    OpenScpiTree(Worker.IO.Instrument);
                }

                // For this device type the binary options are shown and BinToFile is turned off,
                // so binary blocks are printed as formatted bytes. For every other type, binary
                // blocks go to files and the format box is hidden. Changing Checked fires the
                // handler that updates BinToFile.
                if (this.Worker.IO.Instrument == DeviceType.HMC8015)
                {
                    this.binToFileToolStripMenuItem.Visible = true;
                    this.BinToAsciiFormatStripTextBox.Visible = true;
                    this.binToFileToolStripMenuItem.Checked = false;
                    this.autoscrollToolStripMenuItem.Visible = true;
                    this.toolStripSeparator6.Visible = true;
                }
                else
                {

                    this.binToFileToolStripMenuItem.Checked = true;
                    this.binToFileToolStripMenuItem.Visible = true;
                    this.BinToAsciiFormatStripTextBox.Visible = false;
                    this.autoscrollToolStripMenuItem.Visible = false;
                    this.toolStripSeparator6.Visible = false;
                }
            }
            else
            {
                this.Worker.IO = null;
                this.tInput.Enabled = false;
                this.bSend.Enabled = false;
                // SetButtonsStopped re-enables bSend and tInput, so they are disabled again
                // afterwards; bPlay is disabled so no script can run without a device.
                SetButtonsStopped();
                this.bPlay.Enabled = false;
                this.bSend.Enabled = false;
            }
        }

        /// <summary>
        /// Event-Func: Click on TSButton_AddDevice
        /// </summary>
        private void TStripButton_AddDevice_ButtonClick(object sender, EventArgs e)
        {
            MessageBox.Show(rm.GetString("you_can_add_new_device_at_the_mainwindow_of_HMExplorer"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion treeview

        #region Send ASCII/Binary/File
        private void bSend_Click(object sender, EventArgs e)
        {
            // Clears the box after sending so the next command starts empty.
            this.SendData(this.tInput.Text);
            this.tInput.Text = "";
        }
        /// <summary>
        /// Shared by manual input, script ticks and RefreshDevice. It returns early without a
        /// device, hands the text to the worker, logs it with '&gt;', records it in the history
        /// unless it equals the newest entry, and resets the Up/Down position. An empty string is
        /// still sent while bSend is enabled. During a script bSend is disabled, so empty script
        /// commands are skipped.
        /// </summary>
        private void SendData(string s)
        {
            if (s == "" && !this.bSend.Enabled)
            {
                return;
            }
            if (this.Worker.IO == null) { return; }
            this.Worker.Send(s);
            this.OutputAddString(DateTime.Now.ToString(this.TimeStampFormat) + " " + this.Worker.IO.Instrument + "> " + s);
            // Example: with "*IDN?" as the newest entry, sending "*IDN?" again adds nothing, while
            // sending "*RST" appends it.
            if ((this.OutputStringsHistory.Count <= 0) || ((this.OutputStringsHistory.Count > 0) && (this.OutputStringsHistory[OutputStringsHistory.Count - 1] != s)))
            {
                this.OutputStringsHistory.Add(s);
            }
            this.OutputStringsHistoryIndex = 0;
            this.lStatus.Text = DateTime.Now.ToString(this.TimeStampFormat) + " : " + rm.GetString("TxData");
        }

        /// <summary>
        /// Also wired to rOutput.KeyDown, so pressing Return in the log sends tInput's text too. Up
        /// walks back: at index 0 it shows the newest entry and the index becomes 1, and the next
        /// Up shows the entry before it. Down first decrements the index and then shows the entry
        /// at Count - index - 1.
        /// </summary>
        private void tInput_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    bSend_Click(this.bSend, new EventArgs());
                    break;
                case Keys.Up:
                    // This guard keeps the index inside the list, so Up stops once every entry has
                    // been shown.
                    if (this.OutputStringsHistoryIndex <= this.OutputStringsHistory.Count - 1)
                    {
                        this.tInput.Text = this.OutputStringsHistory[this.OutputStringsHistory.Count - (this.OutputStringsHistoryIndex++) - 1];
                    }
                    break;
                case Keys.Down:
                    // At index 0, Down does nothing.
                    if (this.OutputStringsHistoryIndex >= 1)
                    {
                        this.tInput.Text = this.OutputStringsHistory[this.OutputStringsHistory.Count - (--this.OutputStringsHistoryIndex) - 1];
                    }
                    break;
            }
        }

        #endregion Send ASCII/Binary/File

        #region MainWindow
        /// <summary>
        /// Stops the worker first, then offers to delete the saved answer files, then persists the
        /// settings. A failed deletion is reported per file and the loop continues.
        /// </summary>
        private void TerminalForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Worker.Stop();

            // Only files directly in AppTempPath are considered; subfolders are left alone.
            if (Directory.Exists(this.AppTempPath))
            {
                string[] Files = Directory.GetFiles(this.AppTempPath);
                if (Files.Length > 0)
                {
                    DialogResult res = MessageBox.Show(this.rm.GetString("RemoveTempFolder"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        foreach (string Filename in Files)
                        {
                            try
                            {
                                File.Delete(Filename);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this.rm.GetString("CantRemoveFile") + "\n" + ex.Message);
                            }
                        }
                    }
                }
            }

            this.SaveLokalSettings();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        #endregion MainWindow

        #region Main Menu

        #region file

        #region terminal

        /// <summary>
        /// Opens the script pane with a template and replaces any existing script text. The
        /// template language follows the "ActualLanguage" string of the loaded resources, not the
        /// system culture.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.splitInput_Script.Panel2Collapsed = false;
            if (this.rm.GetString("ActualLanguage") == "de-DE")
            {
                this.rScript.Text = Skript.StarttextDE;
            }
            else
            {
                this.rScript.Text = Skript.StarttextEN;
            }
        }

        /// <summary>
        /// Clears only the display; the command history and temp files are kept.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.rOutput.Text = "";
        }
        #endregion terminal
        #region script

        /// <summary>
        /// The null check covers TextChanged events raised before the constructor creates Skript.
        /// </summary>
        private void rScript_TextChanged(object sender, EventArgs e)
        {
            if (this.Skript != null)
                this.Skript.TextChangedAll();
        }

        /// <summary>
        /// Loads the whole file into rScript, which raises TextChanged and so calls
        /// Skript.TextChangedAll, then shows the script pane.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Script files (*.script) |*.script";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                StreamReader reader = new StreamReader(openFileDialog1.FileName);
                this.rScript.Text = reader.ReadToEnd();
                reader.Close();
                this.splitInput_Script.Panel2Collapsed = false;
            }
        }

        /// <summary>
        /// Writes rScript's text to the chosen file, replacing its contents.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog openFileDialog1 = new SaveFileDialog();
            openFileDialog1.Filter = "Script files (*.script) |*.script";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(openFileDialog1.FileName))
                {
                    FileStream fs = File.Create(openFileDialog1.FileName);
                    fs.Close();
                }
                StreamWriter writer = new StreamWriter(openFileDialog1.FileName);
                writer.Write(this.rScript.Text);
                writer.Close();
            }
        }

        /// <summary>
        /// Order matters: ReStart resets the script, SetButtonsPlay locks editing and shows the
        /// progress bar at 0, then the bar's range is set and the timer starts ticking every 10 ms.
        /// Pause is cleared so an earlier pause does not carry over.
        /// </summary>
        private void bPlay_Click(object sender, EventArgs e)
        {
            this.Skript.ReStart();
            this.SetButtonsPlay();
            this.ProgressBarSkript.Maximum = this.Skript.GetSkriptMaxLength();
            this.timer_Skript.Enabled = true;
            this.Pause = false;
        }
        /// <summary>
        /// Locks every control that could send commands, edit the script or change the device while
        /// a script runs. SetButtonsStopped reverses these settings and also stops the timer.
        /// </summary>
        private void SetButtonsPlay()
        {
            // set physical buttons
            this.bPlay.Enabled = false;
            this.bPause.Enabled = true;


            // set send buttons
            this.bSend.Enabled = false;
            this.tInput.Enabled = false;

            // set script buttons
            this.bStop.Enabled = true;
            this.rScript.Enabled = false;

            // set main buttons
            this.scriptToolStripMenuItem.Enabled = false;
            this.deviceToolStripMenuItem.Enabled = false;
            this.ProgressBarSkript.Visible = true;
            this.ProgressBarSkript.Value = 0;

            this.newToolStripMenuItem.Enabled = false;
            this.openToolStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// Also used by RefreshDevice(null), which then disables sending again.
        /// </summary>
        private void SetButtonsStopped()
        {
            this.bPlay.Enabled = true;
            this.bPause.Enabled = false;
            this.timer_Skript.Enabled = false;
            this.bSend.Enabled = true;
            this.tInput.Enabled = true;
            this.rScript.Enabled = true;
            this.ProgressBarSkript.Visible = false;
            this.scriptToolStripMenuItem.Enabled = true;
            this.deviceToolStripMenuItem.Enabled = true;
            this.newToolStripMenuItem.Enabled = true;
            this.openToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Sends one script command per tick. A command containing '?' is a query, so the timer is
        /// disabled until Worker_DataReceived sees the complete answer and re-enables it; other
        /// commands go out on every tick. The progress value must stay between 0 and the Maximum
        /// set in bPlay_Click, or the progress bar throws. When the script reports it is no longer
        /// running, the controls are restored.
        /// </summary>
        private void timer_Skript_Tick(object sender, EventArgs e)
        {
            if (!this.Pause)
            {
                if (this.Skript.SkriptIsRunning)
                {
                    string command = this.Skript.NextCommand();
                    SendData(command);
                    if (command.Contains('?'))
                    {
                        this.timer_Skript.Enabled = false;
                    }
                    this.ProgressBarSkript.Value = this.Skript.GetSkriptFortschritt();
                    if (!this.Skript.SkriptIsRunning)
                    {
                        this.SetButtonsStopped();
                    }
                }
                else
                {
                    this.SetButtonsStopped();
                }
            }
        }
        /// <summary>
        /// Only the flag flips. The timer keeps ticking but does nothing while paused, and the
        /// button text does not change.
        /// </summary>
        private void bPause_Click(object sender, EventArgs e)
        {
            this.Pause = !this.Pause;
        }
        private void bStop_Click(object sender, EventArgs e)
        {
            this.Skript.Stop();
            this.SetButtonsStopped();
        }
        #endregion script
        #endregion file
        #region example
        private void rOutput_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Undoes the '%' substitution made when the link was logged, then opens the file with
            // its associated application via Process.Start.
            string sPath = e.LinkText.Replace("%", " ");
            Process.Start(sPath);
        }
        #endregion example
        #region SCPI

        #region SCPI Liste im Menü auflisten
        /// <summary>
        /// Rebuilt from SCPIListe each time the menu opens. Entries with a colon become a category
        /// submenu with one item per model, each tagged with the DeviceType from DeviceToEnum and
        /// showing its icon. Keyword entries become top-level items tagged with the keyword string,
        /// and the AutoSelect item is a check item mirroring OpenSCPITreeAutomatically.
        /// </summary>
        private void sSCPITreeToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.sCPIToolStripMenuItem.DropDownItems.Clear();
            for (int i = 0; i < SCPIListe.Length; i++)
            {
                string s = SCPIListe[i];
                string[] parts = s.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                ToolStripMenuItem scpistart = null;
                if (parts.Length > 1)
                {
                    // Looks for an existing category item so that repeated categories share one
                    // submenu.
                    foreach (ToolStripMenuItem tool in this.sCPIToolStripMenuItem.DropDownItems)
                    {
                        if (tool.Text == parts[0])
                        {
                            scpistart = tool;
                            break;
                        }
                    }
                    if (scpistart == null)
                    {
                        scpistart = (ToolStripMenuItem)this.sCPIToolStripMenuItem.DropDownItems.Add(rm.GetString(parts[0]));
                    }
                    string[] devs = parts[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string d in devs)
                    {
                        scpistart.DropDownItems.Add(d);
                        scpistart.DropDownItems[scpistart.DropDownItems.Count - 1].Click += new EventHandler(ScpiTreeSelectedToolStripMenuItem_Click);
                        scpistart.DropDownItems[scpistart.DropDownItems.Count - 1].Tag = DeviceToEnum.ConvertStringToEnum(d);
                        scpistart.DropDownItems[scpistart.DropDownItems.Count - 1].Image = TalteVan.Icons.HMIcons.GetImage(DeviceToEnum.ConvertStringToEnum(d), true);
                    }
                }
                else
                {
                    scpistart = (ToolStripMenuItem)this.sCPIToolStripMenuItem.DropDownItems.Add(rm.GetString(parts[0]));
                    scpistart.Click += new EventHandler(ScpiTreeSelectedToolStripMenuItem_Click);
                    scpistart.Tag = parts[0];

                    // The comparison uses the localized text, so it matches whichever language is
                    // loaded.
                    if (scpistart.Text == rm.GetString("AutoSelect"))
                    {
                        scpistart.CheckOnClick = true;
                        scpistart.Checked = this.OpenSCPITreeAutomatically;
                    }
                }
            }
        }
        /// <summary>
        /// The Tag type decides the action. A DeviceType opens that tree; a string Tag makes the
        /// cast throw InvalidCastException and is then handled as a keyword. The pane is
        /// uncollapsed first, so "Close" collapses it again immediately afterwards.
        /// </summary>
        private void ScpiTreeSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.splitMain_SCPI.Panel2Collapsed = false;
            try
            {
                OpenScpiTree((DeviceType)((ToolStripItem)sender).Tag);
            }
            catch (InvalidCastException)
            {
                switch ((string)((ToolStripItem)sender).Tag)
                {
                    case "Close":
                        this.splitMain_SCPI.Panel2Collapsed = true;
                        break;
                    case "AutoSelect":
                        // CheckOnClick has already toggled Checked by the time Click is raised, so
                        // the new state is stored.
                        this.OpenSCPITreeAutomatically = ((ToolStripMenuItem)sender).Checked;
                        break;
                    default:
                        break;
                }
            }

        }
        /// <summary>
        /// Maps a device type to its embedded SCPI command list, loads the list into treeSCPI, then
        /// shows the tree pane. Types without a list clear the tree and leave the pane as it is. A
        /// new device family needs a case here and, to appear in the SCPI menu, an entry in
        /// SCPIListe.
        /// </summary>
        private void OpenScpiTree(DeviceType device)
        {
            switch (device)
            {
                case DeviceType.HMO722:
                case DeviceType.HMO724:
                case DeviceType.HMO1002:
                case DeviceType.HMO2024:
                case DeviceType.HMO3002:
                case DeviceType.HMO3004:
                case DeviceType.HMO3522:
                case DeviceType.HMO3524:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMO_SCPI));
                    break;
                case DeviceType.HMS1000:
                case DeviceType.HMS1010:
                case DeviceType.HMS3000:
                case DeviceType.HMS3010:
                case DeviceType.HMS:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMS_SCPI));
                    break;
                case DeviceType.HMP2020:
                case DeviceType.HMP2030:
                case DeviceType.HMP4040:
                case DeviceType.HMP4030:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMP_SCPI));
                    break;
                case DeviceType.HMC8041:
                case DeviceType.HMC8042:
                case DeviceType.HMC8043:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMC804x_SCPI));
                    break;
                case DeviceType.HMF2525:
                case DeviceType.HMF2550:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMF_SCPI));
                    break;
                case DeviceType.HMC8012:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMC8012_SCPI));
                    break;
                case DeviceType.HMC8015:
                    LoadSCPI(new MemoryStream(Properties.Resources.HMC8015_SCPI));
                    break;
                case DeviceType.NGL202:
                case DeviceType.NGL201:
                    LoadSCPI(new MemoryStream(Properties.Resources.NGL_SCPI));
                    break;
                case DeviceType.NGM202:
                case DeviceType.NGM201:
                    LoadSCPI(new MemoryStream(Properties.Resources.NGM_SCPI));
                    break;
                case DeviceType.NGP802:
                case DeviceType.NGP804:
                case DeviceType.NGP814:
                case DeviceType.NGP822:
                case DeviceType.NGP824:
                    LoadSCPI(new MemoryStream(Properties.Resources.NGP_SCPI));
                    break;
                default:
                    this.treeSCPI.Nodes.Clear();
                    return;
            }
            this.splitMain_SCPI.Panel2Collapsed = false;
        }
        #endregion SCPI Liste im Menü auflisten
        #region lade SCPI in Baum
        /// <summary>
        /// Wraps the resource bytes in a reader; errors are shown in a message box.
        /// </summary>
        private void LoadSCPI(Stream file)
        {
            try
            {
                StreamReader reader = new StreamReader(file);
                this.LoadSCPI(reader);
            }
            catch (Exception e) { MessageBox.Show(e.Message); }

        }
        /// <summary>
        /// Parses a delimited command list. The first line is a header used only to pick the
        /// separator: ';' if it contains one, otherwise ','. Each following line must contain the
        /// separator, and the first line without it, or the end of input, stops reading. Field 0 is
        /// the colon-separated command path and field 3, when present, the help text; the reader is
        /// closed at the end.
        /// </summary>
        private void LoadSCPI(StreamReader reader)
        {
            this.treeSCPI.Nodes.Clear();

            try
            {
                string line = reader.ReadLine();

                char split;
                // A null first line makes Contains throw; the outer catch reports the error and
                // the tree stays empty.
                if (line.Contains(';'))
                {
                    split = ';';
                }
                else if (line.Contains(','))
                {
                    split = ',';
                }
                else
                {
                    split = ',';
                }

                while (true)
                {
                    string strCom = "";
                    try
                    {
                        strCom = reader.ReadLine();
                        if ((strCom == null) || (!strCom.Contains(split.ToString())))
                        {
                            break;
                        }
                        else
                        {
                            // A leading ':' makes splitting field 0 on ':' always yield an empty
                            // element 0 with the first keyword at index 1, which AddCom relies on.
                            // For example, "SYST:ERR?;a;b;Reads the queue" gives s = ["", "SYST",
                            // "ERR?"] and info "Reads the queue".
                            if (!strCom.StartsWith(":")) { strCom = strCom.Insert(0, ":"); }
                            string[] sp = strCom.Split(split);
                            string[] s = sp[0].Split(':');

                            if (sp.Length < 4)
                            {
                                this.AddCom(s, "");
                            }
                            else
                            {
                                this.AddCom(s, sp[3]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A malformed line ends the load; nodes already added are kept.
                        Console.WriteLine(ex.Message);
                        MessageBox.Show("Read error, check the file => " + strCom);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            if (reader != null)
            {
                reader.Close();
            }
        }
        /// <summary>
        /// Walks or creates one tree node per keyword, starting at s[1]. Node keys equal their
        /// text, so lines sharing a prefix share nodes. Only the node for the last keyword receives
        /// info as its Tag, and a later line with the same path overwrites it. With s = ["",
        /// "SYST", "ERR?"], SYST is found or added at the root and ERR? under it carries the text.
        /// </summary>
        private bool AddCom(string[] s, string info)
        {
            try
            {
                TreeNode nodes;
                if (!this.treeSCPI.Nodes.ContainsKey(s[1]))
                {
                    this.treeSCPI.Nodes.Add(s[1], s[1]);
                    // A single-keyword path puts the help text on the root node itself.
                    if ((s.Length == 2) && (info != null))
                    {
                        this.treeSCPI.Nodes[this.treeSCPI.Nodes.Count - 1].Tag = info;
                    }
                    nodes = this.treeSCPI.Nodes[this.treeSCPI.Nodes.Count - 1];
                }
                else
                {
                    if ((s.Length == 2) && (info != null))
                    {
                        this.treeSCPI.Nodes[this.treeSCPI.Nodes.IndexOfKey(s[1])].Tag = info;
                    }

                    nodes = this.treeSCPI.Nodes[this.treeSCPI.Nodes.IndexOfKey(s[1])];
                }
                for (int i = 2; i < s.Length; i++)
                {
                    if (!nodes.Nodes.ContainsKey(s[i]))
                    {
                        nodes.Nodes.Add(s[i], s[i]);
                        if ((i == s.Length - 1) && (info != null))
                        {
                            nodes.Nodes[nodes.Nodes.Count - 1].Tag = info;
                        }
                        nodes = nodes.Nodes[nodes.Nodes.Count - 1];
                    }
                    else
                    {
                        if ((i == s.Length - 1) && (info != null))
                        {
                            nodes.Nodes[s[i]].Tag = info;
                        }
                        nodes = nodes.Nodes[s[i]];
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are shown and reported as false; LoadSCPI does not check the return
                // value.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Same path walk as the overload above, but without assigning help text.
        /// </summary>
        private bool AddCom(string[] s)
        {
            try
            {
                TreeNode nodes;
                if (!this.treeSCPI.Nodes.ContainsKey(s[1]))
                {
                    this.treeSCPI.Nodes.Add(s[1], s[1]);
                    nodes = this.treeSCPI.Nodes[this.treeSCPI.Nodes.Count - 1];
                }
                else
                {
                    nodes = this.treeSCPI.Nodes[this.treeSCPI.Nodes.IndexOfKey(s[1])];
                }
                for (int i = 2; i < s.Length; i++)
                {
                    if (!nodes.Nodes.ContainsKey(s[i]))
                    {
                        nodes.Nodes.Add(s[i], s[i]);
                        nodes = nodes.Nodes[nodes.Nodes.Count - 1];
                    }
                    else
                    {
                        nodes = nodes.Nodes[s[i]];
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion lade SCPI in Baum
        /// <summary>
        /// Shows the node's help text followed by its full command, built by walking up to the root
        /// and prefixing ':' plus each node's text. If the command contains '*', everything before
        /// it is dropped, so ":X:*Y" becomes "*Y".
        /// </summary>
        private void treeSCPI_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeSCPI.SelectedNode != null)
            {
                TreeNode selectnode = this.treeSCPI.SelectedNode;
                if (selectnode.Tag != null)
                {
                    rMoreInfo.Text = (string)selectnode.Tag;
                }
                else
                {
                    rMoreInfo.Text = "";
                }
                string data = "";
                while (selectnode != null)
                {
                    data = data.Insert(0, ":" + selectnode.Text);
                    selectnode = selectnode.Parent;
                }
                if (data.Contains("*"))
                {
                    data = data.Substring(data.IndexOf('*'));
                }
                this.rMoreInfo.Text += "\n\n" + data;
            }
        }
        #endregion SCPI

        /// <summary>
        /// Stops any running script, restores the controls and hides the script pane; the script
        /// text stays in rScript.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Skript.Stop();
            this.SetButtonsStopped();
            this.splitInput_Script.Panel2Collapsed = true;
        }


        /// <summary>
        /// Saves the log as plain text. The dialog filter comes from the resources; the FilterIndex
        /// choice assumes it lists text first and CSV second.
        /// </summary>
        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog _Dialog = new SaveFileDialog();

            _Dialog.Filter = rm.GetString("SaveFilterTXTCSV");
            if (this.LastPath.EndsWith(".csv"))
            {
                _Dialog.FilterIndex = 2;
            }
            else
            {
                _Dialog.FilterIndex = 1;
            }
            _Dialog.RestoreDirectory = true;
            _Dialog.FileName = this.LastPath;
            DialogResult res = _Dialog.ShowDialog();

            if (res != DialogResult.OK) { return; }
            rOutput.SaveFile(_Dialog.FileName, RichTextBoxStreamType.PlainText);
            this.LastPath = _Dialog.FileName;
        }



        /// <summary>
        /// Passes the log text to SpecialSave for reformatting. If Ausgangsdaten is empty after the
        /// dialog closes, no file dialog appears.
        /// </summary>
        private void saveFormatiertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpecialSave Special = new SpecialSave(this.rm);
            Special.Eingangsdaten = this.rOutput.Text;
            Special.ShowDialog();
            if (Special.Ausgangsdaten != "")
            {

                SaveFileDialog openFileDialog1 = new SaveFileDialog();
                openFileDialog1.Filter = this.rm.GetString("SaveFilterTXTCSV");
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (!File.Exists(openFileDialog1.FileName))
                    {
                        FileStream fs = File.Create(openFileDialog1.FileName);
                        fs.Close();
                    }
                    StreamWriter writer = new StreamWriter(openFileDialog1.FileName);
                    writer.Write(Special.Ausgangsdaten);
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Changes where answer files go for this session only; the new path is not saved with the
        /// settings. The appended backslash keeps the rule that AppTempPath ends with a separator.
        /// </summary>
        private void tempFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog _Dialog = new FolderBrowserDialog();
            _Dialog.SelectedPath = this.AppTempPath;
            _Dialog.ShowNewFolderButton = true;
            _Dialog.Description = this.rm.GetString("SelectNewTempFolder");
            DialogResult res = _Dialog.ShowDialog();

            if (res != DialogResult.OK) { return; }
            this.AppTempPath = _Dialog.SelectedPath + "\\";
        }

        /// <summary>
        /// Only leaf nodes react. FullPath joins node texts with the tree's path separator, by
        /// default a backslash, which is turned into ':', so nodes SYST and ERR? give "SYST:ERR?".
        /// Text before '*' is dropped as in treeSCPI_AfterSelect. The command fills tInput, and
        /// "Send " plus the command is inserted into the script at the caret.
        /// </summary>
        private void treeSCPI_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode n = this.treeSCPI.GetNodeAt(e.X, e.Y);
            if (n != null && n.FirstNode == null)
            {
                string node = n.FullPath;
                node = node.Replace('\\', ':');
                if (node.Contains('*'))
                {
                    node = node.Substring(node.IndexOf('*'));
                }
                this.tInput.Text = node;
                this.rScript.Text = this.rScript.Text.Insert(this.rScript.SelectionStart, "Send " + node);
            }
        }

        /// <summary>
        /// Starts a copy drag-and-drop with the dragged TreeNode as its data.
        /// </summary>
        private void treeSCPI_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        /// <summary>
        /// Wired to CheckedChanged, so it also runs when code sets Checked and keeps BinToFile in
        /// step. The format box is editable only when bytes are printed rather than saved.
        /// </summary>
        private void binToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.BinToFile = this.binToFileToolStripMenuItem.Checked;
            this.BinToAsciiFormatStripTextBox.Enabled = !this.binToFileToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Any text is accepted; an invalid composite format throws FormatException only when a
        /// binary answer is formatted with it.
        /// </summary>
        private void BinToAsciiFormatStripTextBox_TextChanged(object sender, EventArgs e)
        {
            this.BinToAsciiFormat = this.BinToAsciiFormatStripTextBox.Text;
        }

        private void TerminalForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the edit box with the active format each time the submenu opens, discarding
        /// unapplied edits.
        /// </summary>
        private void timestampToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.toolStripTextTimeStamp.Text = this.TimeStampFormat;

        }

        /// <summary>
        /// Validates the edited format by formatting the current time with it. Only if that
        /// succeeds does TimeStampFormat change; otherwise an error appears in the status bar and
        /// the old format stays.
        /// </summary>
        private void timestampToolStripMenuItem_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                DateTime.Now.ToString(this.toolStripTextTimeStamp.Text);
                this.TimeStampFormat = this.toolStripTextTimeStamp.Text;
            }
            catch
            {
                this.lStatus.Text = this.rm.GetString("TimeStampStringError");
            }
        }
        #endregion Main_Menu


    }
}
