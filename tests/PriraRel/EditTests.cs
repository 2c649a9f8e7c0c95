/*
 * Exercises the curve editor's pencil, line, zoom, amplitude and offset tools through its edit
 * dialog. Edit adds a 100-point curve, arms Dialog.When to run the test's steps once the edit form
 * is visible, then clicks tEdit, so the steps run from a timer tick while the dialog is open.
 * Mouse input is simulated: data coordinates are turned into pixels and Control's protected mouse
 * handlers are called by reflection. The asserts read the editor's curve list after the dialog has
 * saved.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriraRel;
using Xunit;
using ZedGraph;

namespace Tests.PriraRel
{
    public class EditTests
    {
        private static ZedGraphControl Graph(Form edit)
        {
            return Dialog.Field<ZedGraphControl>(edit, "zedGraphControl1");
        }

        private static void Press(Form edit, string button)
        {
            Dialog.Field<ToolStripButton>(edit, button).PerformClick();
        }

        /// <summary>A mouse event on the graph at the data point (x, y).</summary>
        private static void Mouse(Form edit, string handler, double x, double y)
        {
            ZedGraphControl graph = Graph(edit);
            // GeneralTransform maps axis values to pixels; truncating them to int puts the event
            // within a pixel of (x, y).
            PointF p = graph.GraphPane.GeneralTransform(x, y, CoordType.AxisXYScale);
            // The mouse handlers are protected, so reflection calls them on the graph directly,
            // without going through the window system.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(graph, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0) });
        }

        /// <summary>Opens the editor on a curve of 100 zeros (and one 1 for the scale), runs act in the edit form.</summary>
        private static Editor Edit(Action<Form> act)
        {
            Editor editor = new Editor();
            double[] points = new double[100];
            // The single 1 sets the Y scale to 0–1, so 0.5 lies at mid-height.
            points[99] = 1;
            editor.Add("flat", points);
            // Armed before the click, since the click does not return while the edit form is open.
            Dialog.When("FreqCurveEditForm", f => { act(f); return true; });
            editor.Click("tEdit");
            return editor;
        }

        [Fact]
        public void PencilDrawsAndSaveReplacesTheCurve()
        {
            using (Editor editor = Edit(f =>
            {
                Press(f, "tDraw");
                Mouse(f, "OnMouseDown", 50, 0.5);
                Mouse(f, "OnMouseMove", 50, 0.5);
                Mouse(f, "OnMouseUp", 50, 0.5);
                Press(f, "tSave");
            }))
            {
                Assert.Equal(1, editor.Curves.Count);
                FreqCurveForList curve = editor.Curves[0];
                Assert.Equal("flat", curve.Name);
                // Between one and five points near 0.5 allow for pixel rounding that touches
                // neighbouring x values.
                Assert.InRange(curve.Points.Count(p => Math.Abs(p - 0.5) < 0.05), 1, 5);
                Assert.Equal(100, curve.Count);
            }
        }

        [Fact]
        public void LineDrawsAndSaveAsNewAddsACopy()
        {
            using (Editor editor = Edit(f =>
            {
                Press(f, "tLineDraw");
                // A line from (10, 0) to (30, 1) passes halfway at x = 20, giving about 0.5 there.
                Mouse(f, "OnMouseDown", 10, 0);
                Mouse(f, "OnMouseMove", 10, 0);
                Mouse(f, "OnMouseMove", 30, 1);
                Mouse(f, "OnMouseUp", 30, 1);
                Press(f, "tSaveAsNew");
            }))
            {
                Assert.Equal(2, editor.Curves.Count);
                // Save as new leaves the original curve untouched and adds the copy under a '*'
                // prefix, which is then selected in the grid.
                Assert.Equal(0, editor.Curves[0].Points[20]);
                FreqCurveForList copy = editor.Curves[1];
                Assert.Equal("*flat", copy.Name);
                Assert.InRange(copy.Points[20], 0.4, 0.6);
                Assert.True(copy.Points[25] > copy.Points[11]);
                // Points before the line's start at x = 10 stay 0.
                Assert.Equal(0, copy.Points[5]);
                Assert.Equal(1, editor.Grid.SelectedRows[0].Index);
            }
        }

        [Fact]
        public void CursorZoomsAfterPencilAndLineAndResetRestores()
        {
            double zoomedMax = 0, restoredMax = 0;
            using (Editor editor = Edit(f =>
            {
                Press(f, "tLineDraw");
                // Line and pencil are armed before the cursor to check that the cursor tool takes
                // over from both.
                Press(f, "tDraw");
                Press(f, "tCursor");
                ZedGraphControl graph = Graph(f);
                // No move between: ZedGraph draws the drag frame with gdi32, which Mono lacks.
                Mouse(f, "OnMouseDown", 20, 0.8);
                // The drag from x = 20 to 40 zooms the X axis to about 20–40, so its max is near
                // 40.
                Mouse(f, "OnMouseUp", 40, 0.2);
                zoomedMax = graph.GraphPane.XAxis.Scale.Max;
                Dialog.Field<ToolStripMenuItem>(f, "resetToolStripMenuItem").PerformClick();
                restoredMax = graph.GraphPane.XAxis.Scale.Max;
                Press(f, "tSave");
            }))
            {
                Assert.InRange(zoomedMax, 39, 41);
                // Reset brings back the full range up to 99.
                Assert.True(restoredMax >= 99);
                // The drag zoomed and drew nothing.
                Assert.Equal(1, editor.Curves[0].Points.Sum());
            }
        }

        [Theory]
        [InlineData("tSave")]
        [InlineData("tSaveAsNew")]
        public void SaveKeepsTheFrequency(string button)
        {
            using (Editor editor = new Editor())
            {
                editor.Add("wizard", 0, 1, 0);
                editor.Curves[0].Frequency = 625000f;
                Dialog.When("FreqCurveEditForm", f => { Press(f, button); return true; });
                editor.Click("tEdit");
                // Last() is the replaced curve after tSave and the copy after tSaveAsNew, and both
                // must keep the frequency.
                Assert.Equal(625000f, editor.Curves.Last().Frequency);
            }
        }

        [Fact]
        public void AmplitudeScalesThePeakToTheValueEntered()
        {
            using (Editor editor = Edit(f =>
            {
                // Answers the number prompt with 2.5 and OK while the tAmplScale handler waits for
                // it.
                Dialog.When("NumberForm", n => { ((NumberForm)n).Value = 2.5m; Dialog.Field<Button>(n, "bOK").PerformClick(); return true; });
                Press(f, "tAmplScale");
                Press(f, "tSave");
            }))
            {
                // The peak of 1 becomes 2.5 and the zeros stay 0, so the tool multiplies.
                Assert.Equal(2.5, editor.Curves[0].Points.Max(), 5);
                Assert.Equal(0, editor.Curves[0].Points.Min());
            }
        }

        [Fact]
        public void OffsetShiftsEveryPoint()
        {
            using (Editor editor = Edit(f =>
            {
                Dialog.When("NumberForm", n => { ((NumberForm)n).Value = -0.25m; Dialog.Field<Button>(n, "bOK").PerformClick(); return true; });
                Press(f, "tOffset");
                Press(f, "tSave");
            }))
            {
                // An offset of -0.25 moves 1 to 0.75 and 0 to -0.25.
                Assert.Equal(0.75, editor.Curves[0].Points.Max(), 5);
                Assert.Equal(-0.25, editor.Curves[0].Points.Min(), 5);
            }
        }
    }
}
