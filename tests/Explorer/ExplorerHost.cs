using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BriviNor;
using Dalsavik;
using HMExplorer;

namespace Tests.Explorer
{
    /// <summary>
    /// Runs the explorer with its settings in a temp folder (XDG_CONFIG_HOME is %AppData% under
    /// Mono) and removes everything it wrote afterwards.
    /// </summary>
    sealed class ExplorerHost : IDisposable
    {
        // The explorer appends "\\Bellefen-Prisator\\..." to %AppData%: under Mono these are names
        // inside Root, beside its folder "cfg".
        static readonly string Root = Path.Combine(Path.GetTempPath(), "hmexplorer-tests" + Process.GetCurrentProcess().Id);
        public static readonly string Config = Path.Combine(Root, "cfg");
        // The folders the first start makes under My Documents ($HOME under Mono).
        public static readonly string Documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Bellefen-Prisator");
        static readonly string[] PersonalDirs = { Documents, Path.Combine(Documents, "HMExplorer"), Path.Combine(Documents, "HMExplorer", "Screenshots"),
            Path.Combine(Documents, "HMExplorer", "Device Settings"), Path.Combine(Documents, "HMExplorer", "Curve"), Path.Combine(Documents, "HMExplorer", "HM PreCom EMC") };
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly List<string> created = new List<string>();
        readonly Timer watchdog = new Timer { Interval = 500 };
        readonly Dictionary<Form, DateTime> modal = new Dictionary<Form, DateTime>();
        public MainForm Form;
        public InstrumentStandIn.InstrumentStandIn Instrument;

        public ExplorerHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
            // Also what a run that ended early (a crashed test host) left behind.
            foreach (string d in Directory.GetDirectories(Path.GetTempPath(), "hmexplorer-tests*"))
            {
                int pid;
                if (d == Root || (int.TryParse(d.Substring(d.LastIndexOf("tests") + 5), out pid) && !Process.GetProcesses().Any(p => p.Id == pid)))
                    Directory.Delete(d, true);
            }
            Directory.CreateDirectory(Config);
            foreach (string d in PersonalDirs)
                if (!Directory.Exists(d)) created.Add(d);
            TestModul.Reset();
            // A dialog no test expects would block the run: each modal window is closed after 15 s.
            watchdog.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (!modal.ContainsKey(f)) modal[f] = DateTime.Now;
                    else if ((DateTime.Now - modal[f]).TotalSeconds > 15) { Console.WriteLine("Closing " + f.GetType().Name + " " + f.Text); f.Close(); }
                }
            };
            watchdog.Start();
        }

        public static string GlobalSet { get { return MainForm.SettingsPathGlobal + "Global.set"; } }
        public static string Ini { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen-Prisator\\HMExplorer\\HMExplorer\\settings.ini"; } }

        /// <summary>Global.set as the first start writes it (5 strings, the language last).</summary>
        public void WriteGlobalSet(string lang)
        {
            Directory.CreateDirectory(MainForm.SettingsPathGlobal);
            using (Stream st = File.Create(GlobalSet))
                foreach (string s in new[] { "a", "b", "c", "d", lang }) new BinaryFormatter().Serialize(st, s);
        }

        /// <summary>settings.ini without the slow port probes; lan: "ip:port" of saved LAN devices.</summary>
        public void WriteIni(bool demo, params string[] lan)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Ini) == "" ? Config : Path.GetDirectoryName(Ini));
            List<string> l = new List<string> { "[0]", "Viewmode=Tile", "Skin=False", "menushow=True", "ScanAllPorts=True",
                "USB=False", "COM=False", "GPIB=False", "Virtual=" + demo, "Tray=True", "Width=700", "Height=450", "startX=0", "startY=0",
                "devicecount=" + (lan.Length + 1), "[ModulUser]", "modulcount=0" };
            for (int i = 0; i < lan.Length; i++)
                l.AddRange(new[] { "[" + (i + 1) + "]", "ConnectionType=LAN", "DeviceName=HMO3524", "IP=" + lan[i].Split(':')[0], "Port=" + lan[i].Split(':')[1] });
            File.WriteAllLines(Ini, l);
        }

        /// <summary>The instrument stand-in on 127.0.0.1, saved in settings.ini as a LAN device.</summary>
        public MainForm StartWithInstrument(string model = "HMO3524")
        {
            Instrument = new InstrumentStandIn.InstrumentStandIn();
            Instrument.Start(model, 0);
            WriteGlobalSet("en-US");
            WriteIni(false, "127.0.0.1:" + Instrument.Port);
            return Start();
        }

        public MainForm Start()
        {
            Form = new MainForm();
            Application.DoEvents();
            return Form;
        }

        public T Get<T>(string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Form);
        }
        public object Call(string method, params object[] args)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(Form, args);
        }
        public void Click(string menuItem)
        {
            Get<ToolStripMenuItem>(menuItem).PerformClick();
            Application.DoEvents();
        }
        public List<HItem> Items { get { return Get<List<HItem>>("ItemsH"); } }
        public ListView List { get { return Get<ListView>("MainListView"); } }
        public HItem Find(string text)
        {
            return Items.FirstOrDefault(h => h.Item.Text == text);
        }
        /// <summary>Selects an entry and opens the context menu on it (the menu's Opening handler).</summary>
        public ContextMenuStrip OpenContextMenu(HItem h)
        {
            foreach (ListViewItem i in List.SelectedItems.Cast<ListViewItem>().ToList()) i.Selected = false;
            if (h != null) h.Item.Selected = true;
            Call("ListViewFreeSpace_Opening", List, new System.ComponentModel.CancelEventArgs());
            return Get<ContextMenuStrip>("ListViewFreeSpace");
        }
        public void CloseContextMenu()
        {
            Call("ListViewFreeSpace_Closing", List, new ToolStripDropDownClosingEventArgs(ToolStripDropDownCloseReason.ItemClicked));
        }

        /// <summary>Waits (running the message loop) until cond holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> cond, int seconds = 20)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond() && sw.Elapsed.TotalSeconds < seconds) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            return cond();
        }

        /// <summary>
        /// Acts on the next dialog whose type name is typeName, from a timer that runs in the
        /// dialog's own message loop. After 30 s every modal window is closed, so no test hangs.
        /// </summary>
        static readonly List<Timer> dialogTimers = new List<Timer>();
        public static void OnDialog(string typeName, Action<Form> act, Func<Form, bool> ready = null)
        {
            Timer t = new Timer { Interval = 100 };
            dialogTimers.Add(t);
            Stopwatch sw = Stopwatch.StartNew();
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == typeName && (f.Visible || f.Modal) && (ready == null || ready(f)))
                    {
                        t.Stop(); t.Dispose();
                        act(f);
                        return;
                    }
                }
                if (sw.Elapsed.TotalSeconds > 30)
                {
                    t.Stop(); t.Dispose();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) f.Close();
                }
            };
            t.Start();
        }
        /// <summary>
        /// "Add device" through the interface dialog of TalteVan as a user does it: IP 127.0.0.1 and
        /// the stand-in's port, Refresh, the LAN entry that now shows the model, OK. The dialog's
        /// first scan probes the default LAN address (MIVOMEX_LAN_IP, port 50000), where nothing
        /// listens: its "Connection refused" box is closed.
        /// </summary>
        public void AddDeviceOnLan()
        {
            OnDialog("MessageBoxForm", f => f.Close());
            OnDialog("Form_SelectInterface", f =>
            {
                Control<TextBox>(f, "textBox_LAN_IP").Text = "127.0.0.1";
                Control<TextBox>(f, "textBox_LAN_Port").Text = Instrument.Port.ToString();
                Control<Button>(f, "Transfer_Button_Refresh").PerformClick();
                ListBox l = Control<ListBox>(f, "listBox_interface");
                l.SelectedIndex = l.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith("LAN [HMO3524]"));
                Control<Button>(f, "SelectInterface_Button_OK").PerformClick();
            }, f => Control<Button>(f, "Transfer_Button_Refresh").Enabled);
            Form.StartAppOrDevice(Items[0].Item, false);
        }

        public static T Control<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            watchdog.Stop();
            watchdog.Dispose();
            foreach (Timer t in dialogTimers) t.Dispose();
            dialogTimers.Clear();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f != Form) { f.Close(); f.Dispose(); }
            if (Form != null && !Form.IsDisposed) { Form.Close(); Form.Dispose(); }
            Application.DoEvents();
            if (Instrument != null) Instrument.Stop();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldXdg);
            try { Directory.Delete(Root, true); } catch (DirectoryNotFoundException) { }
            foreach (string d in created.AsEnumerable().Reverse()) if (Directory.Exists(d)) Directory.Delete(d, true);
        }
    }

    /// <summary>
    /// A module as the explorer finds it beside its exe (this test assembly lies there): the
    /// static explorer methods and the (col, io) / (col) constructors of the real modules.
    /// </summary>
    public class TestModul : Form
    {
        public static string[] GetInfoForExplorer(string language) { return new[] { "Test module", "1.0" }; }
        public static string GetSupportedDevices(string language) { return "All"; }
        public static string GetModulDescription(string language) { return "Module of the explorer tests"; }
        public static Image[] GetModulImages(string language) { return new Image[] { new Bitmap(64, 64), new Bitmap(32, 32) }; }

        public static int Started { get { return (int)(AppDomain.CurrentDomain.GetData("TestModul.Started") ?? 0); } }
        public static MivomexIO LastIO { get { return (MivomexIO)AppDomain.CurrentDomain.GetData("TestModul.IO"); } }
        public static MivomexIOCollection LastCol { get { return (MivomexIOCollection)AppDomain.CurrentDomain.GetData("TestModul.Col"); } }
        public static void Reset()
        {
            AppDomain.CurrentDomain.SetData("TestModul.Started", 0);
            AppDomain.CurrentDomain.SetData("TestModul.IO", null);
            AppDomain.CurrentDomain.SetData("TestModul.Col", null);
        }

        public TestModul(MivomexIOCollection col, MivomexIO io)
        {
            AppDomain.CurrentDomain.SetData("TestModul.Started", Started + 1);
            AppDomain.CurrentDomain.SetData("TestModul.IO", io);
            AppDomain.CurrentDomain.SetData("TestModul.Col", col);
        }
        public TestModul(MivomexIOCollection col) : this(col, null) { }
    }

    /// <summary>A module for function generators only.</summary>
    public class TestGeneratorModul : TestModul
    {
        public static new string[] GetInfoForExplorer(string language) { return new[] { "Generator module", "1.0" }; }
        public static new string GetSupportedDevices(string language) { return "HMF2550"; }
        public static new string GetModulDescription(string language) { return "Generator only"; }
        public static new Image[] GetModulImages(string language) { return TestModul.GetModulImages(language); }
        public TestGeneratorModul(MivomexIOCollection col, MivomexIO io) : base(col, io) { }
        public TestGeneratorModul(MivomexIOCollection col) : base(col) { }
    }
}
