using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriraRel;
using Tests.Explorer;
using Xunit;

namespace Tests.PriraRel
{
    public class WizardTests
    {
        [Theory]
        [InlineData(0, "SIN ")]
        [InlineData(1, "Test ")]
        [InlineData(2, "Test ")]
        [InlineData(3, "Noise ")]
        [InlineData(4, "Spektrum")]
        [InlineData(5, "sin(20 * (x - 250)")]
        [InlineData(6, "Digital 8N1")]
        public void NewCurveOfEachKindThroughTheWizard(int kind, string name)
        {
            using (Editor editor = new Editor())
            {
                int before = editor.Curves.Count;
                int ticks = 0;
                Dialog.When("FreqCurveWizardForm", f =>
                {
                    ComboBox type = Dialog.All(f).OfType<ComboBox>().First();
                    if (type.SelectedIndex != kind) { type.SelectedIndex = kind; return false; }
                    // The formula panel calculates on its button; trapezoid and digital on their timers.
                    if (kind == 5 && ticks == 0) Dialog.Press(f, "Calculate");
                    if (kind == 6 && ticks == 0)
                    {
                        Dialog.All(f).OfType<RichTextBox>().First().Text = "Hi";
                        Dialog.Press(f, "Refresh");
                    }
                    if (++ticks < 6) return false;
                    return Dialog.Press(f, "OK");
                });
                editor.Click("addToolStripMenuItem");

                Assert.Equal(before + 1, editor.Curves.Count);
                FreqCurveForList curve = editor.Curves.Last();
                Assert.StartsWith(name, curve.Name);
                Assert.True(curve.Count > 0);
                Assert.Contains(curve.Name, editor.State);
                int levels = curve.Points.Distinct().Count();
                if (kind == 1 || kind == 6) Assert.Equal(2, levels);
                else Assert.True(levels > 2);
                // Two 8N1 frames (a stop bit, then start, 8 data and a stop bit each) of 32 points per bit.
                if (kind == 6) Assert.Equal(21 * 32, curve.Count);
                else Assert.Equal(250000f, curve.Frequency);
            }
        }

        /// <summary>
        /// In the explorer as Program.Main runs it, the formula panel's Calculate clicked (through the
        /// window procedure, as a user's click) on a formula without its ')': the parser's message is
        /// shown and the explorer goes on.
        /// </summary>
        [Fact]
        public void InvalidFormulaShowsTheParsersMessageAndTheExplorerStays()
        {
            string message = null;
            using (ExplorerHost host = new ExplorerHost())
            {
                host.WriteGlobalSet("en-US");
                host.WriteIni(false);
                Dialog.When("MainForm", explorer =>
                {
                    using (Editor editor = new Editor())
                    {
                        Dialog.When("FreqCurveWizardForm", f =>
                        {
                            ComboBox type = Dialog.All(f).OfType<ComboBox>().First();
                            if (type.SelectedIndex != 5) { type.SelectedIndex = 5; return false; }
                            Dialog.All(f).OfType<TextBox>().First().Text = "0.5*sin(2*pi*x/100";
                            Dialog.When("MessageBoxForm", box =>
                            {
                                message = Dialog.Field<string>(box, "msgbox_text");
                                box.Close();
                                f.Close();
                                return true;
                            });
                            Button calc = Dialog.All(f).OfType<Button>().First(b => b.Text == "Calculate");
                            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
                            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                            MethodInfo send = xplat.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null,
                                new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
                            foreach (int m in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                                send.Invoke(null, new object[] { calc.Handle, Enum.ToObject(msg, m), IntPtr.Zero, (IntPtr)0x50005 });
                            return true;
                        });
                        editor.Click("addToolStripMenuItem");
                    }
                    // Thrown from the timer, out of Main: an explorer that ended would not end Main's loop.
                    Assert.True(explorer.Visible, "The explorer ended");
                    Application.ExitThread();
                    return true;
                });
                try
                {
                    typeof(HMExplorer.MainForm).Assembly.GetType("HMExplorer.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
                finally
                {
                    // Main's handler would stay on Application for the other tests.
                    typeof(Application).GetField("ThreadException", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
            Assert.Equal("Missing ')' at 18", message);
        }
    }
}
