using System;
using System.Linq;
using System.Windows.Forms;
using PriraRel;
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
    }
}
