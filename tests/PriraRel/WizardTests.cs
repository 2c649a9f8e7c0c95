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
                FreqCurveForList curve = NewCurve(editor, kind, f =>
                {
                    // The formula panel calculates on its button; trapezoid and digital on their timers.
                    if (kind == 5) Dialog.Press(f, "Calculate");
                    if (kind == 6)
                    {
                        Dialog.All(f).OfType<RichTextBox>().First().Text = "Hi";
                        Dialog.Press(f, "Refresh");
                    }
                });

                Assert.Equal(before + 1, editor.Curves.Count);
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
        /// The digital panel with a bit longer than the wizard's point limit, or with no stop bit and
        /// no data: the panel's timer recalculates without an exception and the wizard goes on.
        /// </summary>
        [Theory]
        [InlineData(2000, 1, "Hi", 21 * 2000)]
        [InlineData(32, 0, "", 0)]
        public void DigitalFrameShorterThanABitOrEmpty(int pointsPerBit, int stopBits, string data, int count)
        {
            using (Editor editor = new Editor())
            {
                FreqCurveForList curve = NewCurve(editor, 6, f =>
                {
                    ((NumericUpDown)Dialog.All(f).First(c => c.Name == "nPunkteProBit")).Value = pointsPerBit;
                    ((NumericUpDown)Dialog.All(f).First(c => c.Name == "nStopbits")).Value = stopBits;
                    Dialog.All(f).OfType<RichTextBox>().First().Text = data;
                    if (data != "") Dialog.Press(f, "Refresh");
                });
                Assert.Equal(count, curve.Count);
            }
        }

        /// <summary>
        /// Even parity over 8 data bits of the hex value 1FF: the 8 ones sent need a 0 parity bit,
        /// drawn at the start bit's level (0 V) after the idle bit, the start bit and 8 data bits.
        /// </summary>
        [Fact]
        public void DigitalParityCountsOnlyTheSentDataBits()
        {
            using (Editor editor = new Editor())
            {
                FreqCurveForList curve = NewCurve(editor, 6, f =>
                {
                    ((ComboBox)Dialog.All(f).First(c => c.Name == "comboBox_format")).SelectedItem = "HEX";
                    ((ComboBox)Dialog.All(f).First(c => c.Name == "comboBox_parity")).SelectedItem = "Even";
                    Dialog.All(f).OfType<RichTextBox>().First().Text = "1FF";
                    Dialog.Press(f, "Refresh");
                });
                Assert.Equal(12 * 32, curve.Count);
                Assert.Equal(0, curve.Points[10 * 32]);
            }
        }

        /// <summary>
        /// The trapezoid with logarithmic rising and falling edges, plain or inverted: every point
        /// lies between its levels -1 and 1.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TrapezoidWithLogarithmicEdgesStaysBetweenItsLevels(bool inverted)
        {
            using (Editor editor = new Editor())
            {
                FreqCurveForList curve = NewCurve(editor, 2, f =>
                {
                    foreach (string box in new[] { "cRiseLog", "cFallLog" })
                        ((CheckBox)Dialog.All(f).First(c => c.Name == box)).Checked = true;
                    foreach (string box in new[] { "cRiseLogInv", "cFallLogInv" })
                        ((CheckBox)Dialog.All(f).First(c => c.Name == box)).Checked = inverted;
                });
                Assert.All(curve.Points, p => Assert.InRange(p, -1, 1));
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
                            foreach (int m in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                                Dialog.Send(calc, m, IntPtr.Zero, (IntPtr)0x50005);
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

        /// <summary>
        /// A new curve of the given kind through the wizard: fill sets the panel up once, the panel's
        /// timer runs a few ticks, then OK. Returns the curve added last.
        /// </summary>
        static FreqCurveForList NewCurve(Editor editor, int kind, Action<Form> fill)
        {
            int ticks = 0;
            Dialog.When("FreqCurveWizardForm", f =>
            {
                ComboBox type = Dialog.All(f).OfType<ComboBox>().First();
                if (type.SelectedIndex != kind) { type.SelectedIndex = kind; return false; }
                if (ticks == 0) fill(f);
                if (++ticks < 6) return false;
                return Dialog.Press(f, "OK");
            });
            editor.Click("addToolStripMenuItem");
            return editor.Curves.Last();
        }
    }
}
