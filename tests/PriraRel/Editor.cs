using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviNor;
using PriraRel;

namespace Tests.PriraRel
{
    /// <summary>
    /// The editor opened as the explorer opens it, shown, with its settings folder (ApplicationData,
    /// read by Mono from XDG_CONFIG_HOME) in a temp folder.
    /// </summary>
    internal sealed class Editor : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "prirarel" + Guid.NewGuid().ToString("N"));
        private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        public FreqArbitraryForm Form;

        public Editor(MivomexIOCollection col = null, MivomexIO io = null, string dir = null)
        {
            if (dir != null) Dir = dir;
            Directory.CreateDirectory(Dir);
            // The module appends "\\Bellefen-Prisator\\..." to this folder; on Mono that names an entry beside it, so one level down.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "config"));
            Form = io == null ? new FreqArbitraryForm(col ?? new MivomexIOCollection())
                : new FreqArbitraryForm(col ?? new MivomexIOCollection(), io);
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(FreqArbitraryForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public FreqCurveList Curves { get { return Get<FreqCurveList>("CurveList"); } }
        public DataGridView Grid { get { return Get<DataGridView>("dataGridView1"); } }
        public string State { get { return Get<ToolStripStatusLabel>("lState").Text; } }

        public void Click(string item)
        {
            Get<ToolStripItem>(item).PerformClick();
            Application.DoEvents();
        }

        public void Select(int row)
        {
            Grid.ClearSelection();
            Grid.Rows[row].Selected = true;
        }

        /// <summary>Adds a curve to the list as the wizard would hand it over.</summary>
        public void Add(string name, params double[] points)
        {
            Curves.Add(new FreqCurveForList(name, points));
            typeof(FreqArbitraryForm).GetMethod("RefreshCheckList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null);
            Select(Grid.Rows.Count - 1);
        }

        public void Close()
        {
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
                Form = null;
            }
        }

        public void Dispose()
        {
            Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Drives a modal dialog from a UI timer: act runs on each tick with the first open form of
    /// type T (by type name) until it returns true. After the time-out every dialog is closed.
    /// </summary>
    internal static class Dialog
    {
        public static Timer When(string typeName, Func<Form, bool> act, int timeoutMs = 15000)
        {
            Timer timer = new Timer();
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
                // Stopped while act runs, since act may open a dialog of its own.
                timer.Stop();
                if (form != null && act(form))
                {
                    return;
                }
                timer.Start();
                if (DateTime.Now > end)
                {
                    timer.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        f.Close();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Answers a MessageBox with the button whose text holds answer.</summary>
        public static Timer Answer(string answer)
        {
            return When("MessageBoxForm", f => Press(f, answer));
        }

        public static bool Press(Control parent, string text)
        {
            Button button = All(parent).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null) return false;
            button.PerformClick();
            return true;
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Sends a window message through Mono's window procedure (XplatUI), as a user's click or key
        /// does, so that the control's own message handling runs.
        /// </summary>
        public static void Send(Control control, int message, IntPtr wParam, IntPtr lParam)
        {
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo send = xplat.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            send.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, message), wParam, lParam });
        }
    }
}
