/*
 * Supports the Terminal tests with a device collection filled by hand, a connection that never
 * opens, and a Harness. Harness creates the Terminal form the way its host does, redirects
 * settings and temporary files into a fresh temp folder, and reaches private fields and handlers
 * by reflection. Pump and OnDialogs keep the Windows Forms message loop turning, so modal dialogs
 * and asynchronous replies are handled while a test waits. Dispose closes the form, stops each
 * instrument started through Lan and restores the environment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriviNor;
using Xunit;

namespace Tests.Terminal
{
    /// <summary>Stands in for the explorer's device list until the explorer lands.</summary>
    public class TestCollection : MivomexIOCollection
    {
        public List<MivomexIO> Devices = new List<MivomexIO>();
        /// <summary>
        /// Ignores the device filter and wraps every entry of Devices in list order, so menu
        /// positions match the order in which a test added them.
        /// </summary>
        public override MivomexIOCollectionItem[] GetItems(DeviceType[] OnlyThisDevices)
        {
            return Devices.Select(d => new MivomexIOCollectionItem(d)).ToArray();
        }
    }

    /// <summary>A link that never opens, as an instrument that is switched off.</summary>
    public class DeadIO : MivomexIO
    {
        public DeadIO() { Name = "Dead"; }
        public override string[] GetParameter() { return new string[] { "none" }; }
    }

    /// <summary>Opens the Terminal the way the explorer does, with settings and temp files in a temp folder.</summary>
    public class Harness : IDisposable
    {
        public string Dir = Path.Combine(Path.GetTempPath(), "term" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the harness is created, so Dispose can put back the caller's value after the
        /// constructor redirects it.
        /// </summary>
        string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        public global::Terminal.TerminalForm Form;
        List<global::InstrumentStandIn.InstrumentStandIn> standIns = new List<global::InstrumentStandIn.InstrumentStandIn>();

        /// <summary>The instrument stand-in posing as the model, reached over LAN as the explorer found it.</summary>
        public MivomexIO Lan(string model)
        {
            // The instrument is started on port 0 and its actual port is read back through Port;
            // it is kept in standIns so Dispose can stop it.
            global::InstrumentStandIn.InstrumentStandIn s = new global::InstrumentStandIn.InstrumentStandIn();
            s.Start(model, 0);
            standIns.Add(s);
            MivomexIO_Ethernet io = new MivomexIO_Ethernet();
            io.SetParameter("127.0.0.1", s.Port);
            io.GetDeviceInfo();
            return io;
        }

        public Harness()
        {
            Directory.CreateDirectory(Dir);
            // Points the config folder into Dir, so settings written by the form in one Open are
            // read back by the next one and removed with the folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "cfg"));
        }

        public global::Terminal.TerminalForm Open(MivomexIOCollection col, MivomexIO io)
        {
            // As the explorer: the module is the type of Terminal.dll with a static GetInfoForExplorer.
            Type module = typeof(global::Terminal.TerminalForm).Assembly.GetTypes()
                .Single(t => t.GetMethod("GetInfoForExplorer", BindingFlags.Static | BindingFlags.Public) != null);
            // The form has a constructor taking only the collection and one that also takes a
            // connection; a null io picks the first.
            Form = (global::Terminal.TerminalForm)(io == null ? Activator.CreateInstance(module, col) : Activator.CreateInstance(module, col, io));
            // Set after construction and before Show, so files the form receives go to Dir/tmp.
            Set("AppTempPath", Path.Combine(Dir, "tmp") + "/");
            Form.Show();
            return Form;
        }

        public T Get<T>(string field) { return (T)Field(field).GetValue(Form); }
        public void Set(string field, object value) { Field(field).SetValue(Form, value); }
        static FieldInfo Field(string name)
        {
            return typeof(global::Terminal.TerminalForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>Calls one of the form's event handlers as its menu item or button would.</summary>
        public void Click(string handler, object sender = null, EventArgs e = null)
        {
            typeof(global::Terminal.TerminalForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Form, new object[] { sender, e ?? EventArgs.Empty });
        }

        public string Log { get { return Get<RichTextBox>("rOutput").Text; } }

        /// <summary>
        /// Unlike DriverStandIn.WaitFor, this doesn't assert: it returns false after ms
        /// milliseconds, so a test can also use it just to let the loop run, as Pump(() =&gt;
        /// false, 200) does.
        /// </summary>
        public static bool Pump(Func<bool> until, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public void Send(string text)
        {
            Get<TextBox>("tInput").Text = text;
            // Calls the input box's key handler with Return, as pressing Enter would.
            Click("tInput_KeyDown", null, new KeyEventArgs(Keys.Return));
        }

        /// <summary>Answers the next modal dialogs in turn: each action gets the dialog form once it is up.</summary>
        public static System.Windows.Forms.Timer OnDialogs(params Action<Form>[] actions)
        {
            Queue<Action<Form>> todo = new Queue<Action<Form>>(actions);
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // The Tag marks a dialog as already answered, so a dialog still open on the next
                // tick doesn't use up the next action.
                if (dlg == null || dlg.Tag as string == "done") return;
                dlg.Tag = "done";
                todo.Dequeue()(dlg);
                if (todo.Count == 0) t.Stop();
            };
            t.Start();
            return t;
        }

        /// <summary>Types a file name into Mono's file dialog and presses its Save/Open button.</summary>
        public static Action<Form> FileName(string path)
        {
            return dlg =>
            {
                List<Control> all = All(dlg).ToList();
                // Takes the first editable drop-down combo box as the file name box; the button
                // match accepts labels both with and without the underscore prefix.
                ComboBox name = all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                all.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open" || b.Text == "_Save" || b.Text == "_Open").PerformClick();
            };
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                // A dialog raised on close, such as the offer to remove received files, is
                // answered No so that Close doesn't block the test.
                System.Windows.Forms.Timer t = OnDialogs(d => d.DialogResult = DialogResult.No);
                Form.Close();
                Form.Dispose();
                t.Stop();
            }
            Application.DoEvents();
            foreach (global::InstrumentStandIn.InstrumentStandIn s in standIns) s.Stop();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
