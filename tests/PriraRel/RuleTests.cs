/*
 * Checks the formula parser's precedence, functions and division by zero, the formula panel's
 * handling of a zero divisor inside its range, and import of a CSV whose frequency uses a decimal
 * comma.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriraRel;
using Xunit;

namespace Tests.PriraRel
{
    public class RuleTests
    {
        [Fact]
        public void FormulaKeepsPrecedenceAndRepeatsThePointBeforeADivisionByZero()
        {
            CurveFormulaMathParser parser = new CurveFormulaMathParser();
            // Here 2^2=4, then 3*4=12, then 2+12=14, so power binds before product and product
            // before sum.
            Assert.Equal(14, parser.Parse("2 + 3 * 2 ^ 2", true));
            Assert.Equal(-1, parser.Parse("cos(pi)", true), 10);
            Assert.Throws<DivideByZeroException>(() => parser.Parse("1/(3-3)", true));

            // The formula panel's own formula divides by zero at x = 250, the 250th point.
            FreqCurveFormula formula = new FreqCurveFormula();
            formula.Fomula = "sin(20 * (x - 250) * 2 * pi / 500) / (x - 250)";
            formula.RefreshEventArgs();
            // Index 249 takes the value of index 248, and every point stays finite and below 1 in
            // magnitude.
            Assert.Equal(formula.Curve.Points[248], formula.Curve.Points[249]);
            Assert.True(formula.Curve.Points.All(p => !double.IsNaN(p) && Math.Abs(p) < 1));
        }

        [Fact]
        public void ImportReadsAFrequencyExportedWithADecimalComma()
        {
            using (Editor editor = new Editor())
            {
                string file = Path.Combine(editor.Dir, "de.csv");
                // Only the frequency uses a comma while the points keep a period; all must be read
                // as 1234.5, 0.5 and -0.5.
                File.WriteAllLines(file, new[] { "#Frequency;1234,5", "#Pointscount;2", "v", "0.5", "-0.5" });
                Dialog.When("CurveImportForm", f =>
                {
                    Dialog.All(f).OfType<TextBox>().First().Text = file;
                    return Dialog.Press(f, "OK");
                });
                editor.Click("importToolStripMenuItem1");
                Assert.Equal(1234.5f, editor.Curves.Last().Frequency);
                Assert.Equal(new[] { 0.5, -0.5 }, editor.Curves.Last().Points);
            }
        }
    }
}
