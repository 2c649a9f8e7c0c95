/*
 * Drives the curve list editor through its toolbar and menus. The tests remove a confirmed curve,
 * combine checked curves by sum or product, export a curve to CSV and import it back, and reload
 * the list in a later session. Each test builds an Editor in a using block, fills it with Add, and
 * clicks items by control name. A dialog that a click opens modally is answered by Dialog.Answer
 * or Dialog.When, and that answer must be set up before the click.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriraRel;
using Xunit;

namespace Tests.PriraRel
{
    public class ListTests
    {
        [Fact]
        public void RemoveAsksAndRemovesTheSelectedCurve()
        {
            using (Editor editor = new Editor())
            {
                editor.Add("a", 1);
                editor.Add("b", 2);
                editor.Add("c", 3);
                // Row 1 is "b". The Yes answer is queued before the click because the confirmation
                // opens while Click runs.
                editor.Select(1);
                Dialog.Answer("Yes");
                editor.Click("tRemove");

                Assert.Equal(new[] { "a", "c" }, editor.Curves.Select(c => c.Name).ToArray());
                Assert.Equal("Curve \"b\" removed.", editor.State);
                // The selection stays on index 1, which after the removal is the row of "c".
                Assert.Equal(1, editor.Grid.SelectedRows[0].Index);
            }
        }

        /// <summary>
        /// For the sum, "one" [1,2] and "two" [3,4,5] give 1+3=4 and 2+4=6, and where only "two"
        /// has a point the result keeps its 5, so [4,6,5]. The product gives 1·3=3, 2·4=8 and again
        /// 5. "three" is never checked and takes no part.
        /// </summary>
        [Theory]
        [InlineData("tSume", new double[] { 4, 6, 5 })]
        [InlineData("tProdukt", new double[] { 3, 8, 5 })]
        public void SumAndProductOfTheCheckedCurvesIsSavedAsANewCurve(string mode, double[] result)
        {
            using (Editor editor = new Editor())
            {
                editor.Add("one", 1, 2);
                editor.Add("two", 3, 4, 5);
                editor.Add("three", 7);
                // Entering the mode checks the selected curve; Space checks another.
                editor.Select(0);
                editor.Click(mode);
                Assert.True(editor.Grid.Columns["IsSelected"].Visible);
                editor.Select(1);
                // The form's private key handler is invoked by reflection with Space, as a key
                // press on the grid would call it, and checks row 1.
                typeof(FreqArbitraryForm).GetMethod("dataGridView1_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(editor.Form, new object[] { editor.Grid, new KeyEventArgs(Keys.Space) });
                Assert.Equal(new[] { "one", "two" }, editor.Curves.SelectedCurves().Select(c => c.Name).ToArray());

                Dialog.Answer("Yes");
                // A second click in the same mode, confirmed with Yes, adds the result as "New
                // curve" after the three originals, clears every check and hides the check column
                // again.
                editor.Click(mode);

                Assert.Equal(4, editor.Curves.Count);
                Assert.Equal("New curve", editor.Curves[3].Name);
                Assert.Equal(result, editor.Curves[3].Points);
                Assert.Empty(editor.Curves.SelectedCurves());
                Assert.False(editor.Grid.Columns["IsSelected"].Visible);
            }
        }

        [Fact]
        public void ExportedCsvIsImportedAgain()
        {
            using (Editor editor = new Editor())
            {
                editor.Add("wave", 0.25, -1.5, 3);
                editor.Curves[0].Frequency = 1234.5f;
                string file = Path.Combine(editor.Dir, "wave.csv");
                Dialog.When("DialogForm", f =>
                {
                    ComboBox name = Dialog.All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    name.Text = file;
                    return Dialog.Press(f, "Save");
                });
                editor.Click("exportToolStripMenuItem");
                // The expected layout is the frequency and point count as '#' header lines split
                // by ';', then a "v" line, then one point per line.
                Assert.Equal(new[] { "#Frequency;1234.5", "#Pointscount;3", "v", "0.25", "-1.5", "3" }, File.ReadAllLines(file));

                Dialog.When("CurveImportForm", f =>
                {
                    Dialog.All(f).OfType<TextBox>().First().Text = file;
                    return Dialog.Press(f, "OK");
                });
                editor.Click("importToolStripMenuItem1");

                // Import appends rather than replaces, so the curve read back is the second one.
                Assert.Equal(2, editor.Curves.Count);
                Assert.Equal("wave", editor.Curves[1].Name);
                Assert.Equal(new[] { 0.25, -1.5, 3 }, editor.Curves[1].Points);
                Assert.Equal(1234.5f, editor.Curves[1].Frequency);
            }
        }

        [Fact]
        public void TheListIsKeptBetweenRuns()
        {
            using (Editor first = new Editor())
            {
                first.Add("kept", 1, 2, 3);
                first.Curves[0].Frequency = 5000;
                // The first editor is closed before a second one opens on the same directory. The
                // second must then show the curve with its points and frequency, and exactly one
                // grid row.
                first.Close();
                using (Editor second = new Editor(dir: first.Dir))
                {
                    Assert.Equal(1, second.Curves.Count);
                    Assert.Equal("kept", second.Curves[0].Name);
                    Assert.Equal(new double[] { 1, 2, 3 }, second.Curves[0].Points);
                    Assert.Equal(5000f, second.Curves[0].Frequency);
                    Assert.Equal(1, second.Grid.Rows.Count);
                }
            }
        }
    }
}
