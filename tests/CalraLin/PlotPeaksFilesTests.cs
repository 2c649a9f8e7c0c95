/*
 * GUI tests that drive MainForm through its named menu and toolbar items on a synthetic spectrum,
 * then check the peak list, marker list, plot curves, written files and view panels. Each test
 * starts with LoadSpectrum, which writes a 100-line "frequency;level" trace file and loads it as
 * the foreground. The helpers Click, Call, Field, Item, WhenOpen, WhenFileDialog and Pump come
 * from CalraLinTestBase. A dialog answer set up with WhenFileDialog or WhenOpen is registered
 * before the click that opens the dialog, because that click blocks until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalraLin;
using Xunit;

namespace Tests.CalraLin
{
    /// <summary>
    /// Peaks, markers, plot, files and view on a spectrum loaded as foreground trace (100 points
    /// from 1 MHz in 100 kHz steps, peaks of 70, 60 and 50 at the points 50, 20 and 80).
    /// </summary>
    public class PlotPeaksFilesTests : CalraLinTestBase
    {
        /// <summary>
        /// The fixture is handed to the base class, and its Root directory is where Tmp places
        /// every file these tests write.
        /// </summary>
        public PlotPeaksFilesTests(CalraLinFixture f) : base(f) { }

        private string Tmp(string name) { return Path.Combine(fx.Root, name); }

        /// <summary>
        /// Frequency in Hz of point i: F(0) is 1,000,000, F(50) is 6,000,000 and F(99) is
        /// 10,900,000, so neighbouring points are 100 kHz apart.
        /// </summary>
        private static double F(int i) { return 1000000 + i * 100000; }

        private void LoadSpectrum()
        {
            Start();
            string trc = Tmp("fore.trc");
            // Levels are 70 at point 50, 60 at point 20 and 50 at point 80. Every other point gets
            // 20 + i % 3, a ripple of 20 to 22 (for example i = 7 gives 21). Both numbers are
            // written in invariant culture, so the separator between them is always ';' and never
            // a decimal comma.
            File.WriteAllLines(trc, Enumerable.Range(0, 100).Select(i =>
                F(i).ToString(CultureInfo.InvariantCulture) + ";" + (i == 50 ? 70 : i == 20 ? 60 : i == 80 ? 50 : 20 + (i % 3)).ToString(CultureInfo.InvariantCulture)));
            WhenFileDialog(trc);
            Click("toolStripMenuItem_Data_Load_ForegroundTrace");
            // Both checks confirm that the load consumed all 100 lines and made the plot visible,
            // which every later assertion depends on.
            Assert.Equal(100, form.measurement.spectrum.Count);
            Assert.True(form.zedPlotter.Visible);
        }

        private DataGridView Peaks { get { return form.dataGridViewPeaks; } }

        /// <summary>
        /// Curves are looked up by label; the tests use "Peaks", "Marker", "Background" and
        /// "Foreground".
        /// </summary>
        private ZedGraph.IPointList Curve(string label) { return form.zedPlotter.GraphPane.CurveList[label].Points; }

        [Fact]
        public void Peaks_SearchAddRemoveCopyToMarkersClear_AndEditingMovesThePlotPeak()
        {
            LoadSpectrum();
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakWidth").Text = "5";
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakNumber").Text = "2";
            Click("toolStripPeaksButton_PeakDetect");
            // A width of 5 and a count of 2 keep only the two highest peaks, listed by level: 70
            // at F(50), then 60 at F(20). The 50 at F(80) is left out.
            Assert.Equal(new[] { F(50), F(20) }, form.peaklist.blPeaks.Select(p => p.Frequency));
            Assert.Equal(2, Curve("Peaks").Count);

            // a user peak, then its frequency typed into the grid: the plot peak follows
            Click("toolStripPeaksButton_PeakAddManual");
            // Source 2 is the value the manually added peak carries; it is the third row, so its
            // index is 2.
            Assert.Equal(2, form.peaklist.blPeaks[2].Source);
            // The column name is spelled exactly as it is in the form.
            Peaks.CurrentCell = Peaks.Rows[2].Cells["dataGridviewPeaks_column_Freqeuncy"];
            Assert.True(Peaks.BeginEdit(true), "begin");
            // Mono's grid parses the text itself (no CellParsing), so a plain value in Hz
            Peaks.EditingControl.Text = "7990000";
            Assert.True(Peaks.EndEdit());
            Assert.Equal(F(70), form.peaklist.blPeaks[2].Frequency);
            // The plot point at the peak's Index must take the new frequency, so the grid edit
            // reaches the curve and not only the list.
            Assert.Equal(F(70), Curve("Peaks")[form.peaklist.blPeaks[2].Index].X);

            Peaks.ClearSelection();
            // Row 1 is the 60 peak at F(20), which becomes the only marker.
            Peaks.Rows[1].Selected = true;
            Click("toolStripMenuItem_Peak_ToMarkerlist");
            Assert.Equal(F(20), form.markerlist.blMarkers.Single().frequency);
            Click("toolStripMenuItem_Peak_Remove");
            // Remove acts on the selected row, so three peaks become two, and the curve keeps
            // pace.
            Assert.Equal(2, form.peaklist.GetPeaksCount());
            Assert.Equal(2, Curve("Peaks").Count);

            Click("toolStripMenuItem_Peak_Copy");
            // The frequency is formatted with the current culture here, because no culture is
            // passed.
            Assert.Contains(F(50).ToString(), Clipboard.GetText());
            Click("toolStripMenuItem_Peak_Clear");
            Assert.Equal(0, form.peaklist.GetPeaksCount());
            Assert.Equal(0, Curve("Peaks").Count);
        }

        [Fact]
        public void Peaks_EditedUserPeakRemovedThenClear_LeavesGridUsable()
        {
            LoadSpectrum();
            Click("toolStripPeaksButton_PeakAddManual");
            Click("toolStripPeaksButton_PeakAddManual");
            Peaks.CurrentCell = Peaks.Rows[1].Cells["dataGridviewPeaks_column_Freqeuncy"];
            Assert.True(Peaks.BeginEdit(true));
            // The edit is left open with no EndEdit, so the row is removed while it still holds
            // uncommitted text; the grid must still allow the next edit and Clear.
            Peaks.EditingControl.Text = "7990000";
            Click("toolStripMenuItem_Peak_Remove");
            Assert.Equal(1, Peaks.Rows.Count);
            // the next click on the other peak's frequency opens its edit, then Clear
            Peaks.CurrentCell = Peaks.Rows[0].Cells["dataGridviewPeaks_column_Freqeuncy"];
            Assert.True(Peaks.BeginEdit(true));
            Click("toolStripMenuItem_Peak_Clear");
            Assert.Equal(0, Peaks.Rows.Count);
        }

        [Fact]
        public void Peaks_SearchedAgainBesideAUserPeak_EditingMovesItsOwnPlotPeak()
        {
            LoadSpectrum();
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakWidth").Text = "5";
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakNumber").Text = "2";
            Click("toolStripPeaksButton_PeakDetect");
            Click("toolStripPeaksButton_PeakAddManual");
            // A second detection runs while a user peak exists; the assertion expects the user
            // peak to end up first.
            Click("toolStripPeaksButton_PeakDetect");
            Assert.Equal(2, form.peaklist.blPeaks[0].Source);
            Peaks.CurrentCell = Peaks.Rows[0].Cells["dataGridviewPeaks_column_Freqeuncy"];
            Assert.True(Peaks.BeginEdit(true));
            Peaks.EditingControl.Text = "7990000";
            Assert.True(Peaks.EndEdit());
            // Both sides are sorted because the order of points on the plot need not match the
            // list order. The edit must move only the user peak's own point.
            Assert.Equal(form.peaklist.blPeaks.Select(p => p.Frequency).OrderBy(f => f), Enumerable.Range(0, 3).Select(i => Curve("Peaks")[i].X).OrderBy(f => f));
        }

        [Fact]
        public void Peaks_SeveralRowsDeletedByKey_LeaveNoPlotPeaks()
        {
            LoadSpectrum();
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakWidth").Text = "5";
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakNumber").Text = "3";
            Click("toolStripPeaksButton_PeakDetect");
            Peaks.ClearSelection();
            Peaks.Rows[0].Selected = true;
            Peaks.Rows[1].Selected = true;
            // The key-down goes straight to the grid, so the grid's own Delete handling runs on
            // both selected rows instead of a menu item.
            Tests.PriraRel.Dialog.Send(Peaks, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero); // WM_KEYDOWN
            // The condition never holds, so messages are pumped for the full 200 ms; 3 peaks minus
            // 2 deleted leaves 1.
            Pump(() => false, 200);
            Assert.Equal(1, form.peaklist.GetPeaksCount());
            Assert.Equal(1, Curve("Peaks").Count);
        }

        [Fact]
        public void Markers_AddHighestNextRefToPeaksRemoveCopyClear()
        {
            LoadSpectrum();
            // The first marker lands on the highest level, 70 at F(50). Each ToNext then steps to
            // the next lower peak: 60 at F(20), then 50 at F(80).
            Click("toolStripMarkersButton_MarkerAdd");
            Markerlist.Marker m = form.markerlist.blMarkers.Single();
            Assert.Equal(F(50), m.frequency);
            Click("toolStripMarkersButton_MarkerToNext");
            Assert.Equal(F(20), m.frequency);
            Click("toolStripMarkersButton_MarkerToNext");
            Assert.Equal(F(80), m.frequency);
            Click("toolStripMenuItem_MarkerContext_SetRef");
            Click("toolStripMenuItem_Marker_Add");
            Assert.Equal(2, Curve("Marker").Count);
            form.dataGridViewMarker.ClearSelection();
            form.dataGridViewMarker.Rows[1].Selected = true;
            // 20 is 70 at F(50) minus the 50 of the reference marker at F(80).
            Assert.Equal(20.0, form.markerlist.blMarkers[1].deltaRef);
            Click("toolStripMenuItem_Marker_ToNext");
            Click("toolStripMenuItem_Marker_ToHighest");
            Assert.Equal(F(50), form.markerlist.blMarkers[1].frequency);
            // Only the selected second marker is copied, giving a single peak at F(50).
            Click("toolStripMenuItem_Marker_ToPeaklist");
            Assert.Equal(F(50), form.peaklist.blPeaks.Single().Frequency);

            Click("toolStripMenuItem_Marker_Copy");
            Assert.Contains(F(80).ToString(), Clipboard.GetText());
            Click("toolStripMenuItem_Marker_Remove");
            // Removing the selected second marker leaves the reference at F(80).
            Assert.Equal(F(80), form.markerlist.blMarkers.Single().frequency);
            Click("toolStripMenuItem_Marker_Clear");
            Assert.Empty(form.markerlist.blMarkers);
            Assert.Equal(0, Curve("Marker").Count);
        }

        [Fact]
        public void Plot_ZoomHandScaleDotsLogPictureCursorDoubleClickKeys()
        {
            LoadSpectrum();
            ZedGraph.Scale x = form.zedPlotter.GraphPane.XAxis.Scale;
            double span = x.Max - x.Min;
            Click("toolStripMainButton_PlotterZoomIN");
            // Zoom in halves the span; the last argument is the number of decimal places compared.
            Assert.Equal(span / 2, x.Max - x.Min, 3);
            Click("toolStripMainButton_PlotterZoomOUT");
            Click("toolStripMainButton_PlotterZoomOUT");
            // Two zoom-outs from half the span give span / 2 * 2 * 2, twice the original.
            Assert.Equal(span * 2, x.Max - x.Min, 3);
            Click("toolStripMainButton_PlotterZoomFULL");
            Assert.Equal(span, x.Max - x.Min, 3);
            Click("toolStripMainButton_PlotterZoomHAND");
            Assert.Equal(MouseButtons.Left, form.zedPlotter.PanButtons);
            Click("toolStripMainButton_PlotterDotsLine");
            Assert.True(form.plotter.Dots);
            Click("toolStripMainButton_PlotterLinLog");
            Assert.Equal(ZedGraph.AxisType.Log, form.zedPlotter.GraphPane.XAxis.Type);

            // The handler runs when the scale dialog opens. It sets the Y range and confirms, so
            // 90 becomes the Y maximum.
            WhenOpen<GraphSettings>(g =>
            {
                g.textBox_YMin.Text = "-10";
                g.textBox_YMax.Text = "90";
                g.button_OK.PerformClick();
            });
            Click("toolStripButton_Scale");
            Assert.Equal(90, form.zedPlotter.GraphPane.YAxis.Scale.Max);
            Click("showAllToolStripMenuItem");
            Assert.True(form.zedPlotter.GraphPane.YAxis.Scale.MaxAuto);

            string png = Tmp("plot.png");
            WhenFileDialog(png);
            Click("saveAsPictureToolStripMenuItem");
            // Loading the file back proves that a readable image was written.
            using (Image img = Image.FromFile(png)) Assert.True(img.Width > 0);

            ZedGraph.CurveItem spectrum = form.zedPlotter.GraphPane.CurveList["Foreground"];
            // The private point-value handler is called by reflection for point 50. The text it
            // returns must show 6,000,000 Hz as "6.000 MHz" and the level 70 as "70.00".
            string shown = (string)typeof(MainForm).GetMethod("zedPlotter_PointValueEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { form.zedPlotter, form.zedPlotter.GraphPane, spectrum, 50 });
            Assert.Contains("6.000 MHz", shown);
            Assert.Contains("70.00", shown);

            // double-click in the middle of the plot sets a marker there; keys move it
            Click("toolStripMainButton_PlotterLinLog");
            // Over F(0) to F(99), the middle is about 5.95 MHz. The range F(45) to F(55) allows
            // for pixel rounding.
            form.zedPlotter.GraphPane.XAxis.Scale.Min = F(0);
            form.zedPlotter.GraphPane.XAxis.Scale.Max = F(99);
            form.zedPlotter.AxisChange();
            RectangleF r = form.zedPlotter.GraphPane.Chart.Rect;
            // The double-click handler is called with no coordinates, so the point comes from the
            // cursor position set here.
            Cursor.Position = form.zedPlotter.PointToScreen(new Point((int)(r.Left + r.Width / 2), (int)(r.Top + r.Height / 2)));
            Pump(() => false, 100);
            Call("zedPlotter_DoubleClick");
            double f = form.markerlist.blMarkers.Single().frequency;
            Assert.InRange(f, F(45), F(55));
            Call("zedPlotter_KeyDown", form.zedPlotter, new KeyEventArgs(Keys.Right));
            // Right moves the marker by one point, 100 kHz.
            Assert.Equal(f + 100000, form.markerlist.blMarkers.Single().frequency);
            x = form.zedPlotter.GraphPane.XAxis.Scale;
            Call("zedPlotter_KeyDown", form.zedPlotter, new KeyEventArgs(Keys.Add));
            // Add halves the span: 9,900,000 Hz becomes 4,950,000 Hz.
            Assert.Equal(F(99) - F(0), 2 * (x.Max - x.Min), 3);
        }

        [Fact]
        public void Plot_ShowsTheSpectrumOnScreen()
        {
            LoadSpectrum();
            // Pumping lets the plot paint before the screen is captured.
            Pump(() => false, 200);
            // The plot rectangle is clipped to the primary screen, so CopyFromScreen reads only
            // on-screen pixels.
            Rectangle r = Rectangle.Intersect(form.zedPlotter.RectangleToScreen(form.zedPlotter.ClientRectangle), Screen.PrimaryScreen.Bounds);
            using (Bitmap b = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(b)) g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                // Each index i maps to x = i % width and y = i / width. The test passes if any
                // pixel is exactly Blue, the colour the spectrum is expected to be drawn in.
                Assert.Contains(Enumerable.Range(0, b.Width * b.Height), i => b.GetPixel(i % b.Width, i / b.Width).ToArgb() == Color.Blue.ToArgb());
            }
        }

        [Fact]
        public void Scale_MinAboveMax_IsRefusedWithMessage()
        {
            LoadSpectrum();
            string shown = null;
            WhenOpen<GraphSettings>(g =>
            {
                g.textBox_XMin.Text = "9000000";
                g.textBox_XMax.Text = "1000000";
                // The message box handler is registered before OK. It records the text and closes
                // the box; Cancel then closes the dialog the refused OK left open.
                WhenOpen(m => m.GetType().Name == "MessageBoxForm", m => { shown = Field<string>(m, "msgbox_text"); m.Close(); });
                g.button_OK.PerformClick();
                g.button_Cancel.PerformClick();
            });
            Click("toolStripButton_Scale");
            Assert.Equal("Invalid input", shown);
        }

        [Fact]
        public void Files_SaveLoadDropTracesSwapCsvPrint()
        {
            LoadSpectrum();
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakWidth").Text = "5";
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakNumber").Text = "3";
            Click("toolStripPeaksButton_PeakDetect");
            Click("toolStripMarkersButton_MarkerAdd");
            Click("toolStripMarkersButton_MarkerToNext");
            // A copy of the levels, used to compare after each save/load round trip.
            List<double> levels = form.measurement.spectrum.Levels.ToList();

            // background trace: save the foreground as a trace, load it as background, swap
            string trc = Tmp("saved.trc");
            WhenFileDialog(trc);
            // The item name is spelled as it is in the form.
            Click("toolStripMenuItem_Data_Save_ForegroundTace");
            WhenFileDialog(trc);
            Click("toolStripMenuItem_Data_Load_BackgroundTrace");
            Assert.Equal(levels, form.measurement.Background_Levels);
            Assert.Equal(100, Curve("Background").Count);
            // Changing one background level makes the swap visible in both directions.
            form.measurement.Background_Levels[0] = 99;
            Click("toolStripMenuItem_Trace_Swap");
            Assert.Equal(99, form.measurement.spectrum.Levels[0]);
            Assert.Equal(levels[0], form.measurement.Background_Levels[0]);
            // Swapping back leaves 99 in the background, which the saved file's first line then
            // shows after F(0) in invariant culture.
            Click("toolStripMenuItem_Trace_Swap");
            string back = Tmp("back.trc");
            WhenFileDialog(back);
            Click("toolStripMenuItem_Data_Save_BackgroundTrace");
            Assert.StartsWith(F(0).ToString(CultureInfo.InvariantCulture) + ";99", File.ReadAllLines(back)[0]);

            string csv = Tmp("spectrum.csv");
            WhenFileDialog(csv);
            Click("toolStripButton1");
            // One line per point plus one more.
            Assert.Equal(101, File.ReadAllLines(csv).Length);

            string emc = Tmp("m.emc");
            WhenFileDialog(emc);
            Click("toolStripMenuItem_Data_Save_Measurement");
            Assert.True(form.Saved);

            // a new measurement empties everything; loading brings spectrum, peaks and markers back
            NewMeasurement(1000000, 2000000, 100000);
            Assert.Equal(0, form.peaklist.GetPeaksCount());
            WhenFileDialog(emc);
            Click("toolStripMainButton_Open");
            Assert.Equal(levels, form.measurement.spectrum.Levels);
            // Peaks come back in detection order by level, and the marker comes back where one
            // ToNext from F(50) left it.
            Assert.Equal(new[] { F(50), F(20), F(80) }, form.peaklist.blPeaks.Select(p => p.Frequency));
            Assert.Equal(F(20), form.markerlist.blMarkers.Single().frequency);
            Assert.Equal(3, Curve("Peaks").Count);

            NewMeasurement(1000000, 2000000, 100000);
            DataObject drop = new DataObject(DataFormats.FileDrop, new[] { emc });
            // The drop handler is called directly with the saved .emc path as FileDrop data, and
            // must restore the same levels and three peaks.
            Call("MainForm_DragDrop", form, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal(levels, form.measurement.spectrum.Levels);
            Assert.Equal(3, form.peaklist.GetPeaksCount());
        }

        [Fact]
        public void Print_OpensThePrintDialog()
        {
            LoadSpectrum();
            bool shown = false;
            // The print dialog is recognised by its type name and cancelled, so nothing is
            // printed.
            WhenOpen(f => f.GetType().Name == "DialogForm", f =>
            {
                shown = true;
                f.DialogResult = DialogResult.Cancel;
                f.Close();
            });
            Click("toolStripMenuItem_Data_Print");
            Assert.True(shown);
        }

        [Fact]
        public void View_ShowHidePeakAndMarkerPanels_AndDemoModeItem()
        {
            LoadSpectrum();
            // The asserts tie Panel1 to the peak panel and Panel2 to the marker panel.
            SplitContainer lower = Field<SplitContainer>(form, "splitContainerVertLower");
            ToolStripMenuItem peaks = (ToolStripMenuItem)Item("peakdetektorToolStripMenuItem");
            ToolStripMenuItem markers = (ToolStripMenuItem)Item("markerToolStripMenuItem");
            // The handler syncs the check marks with the panel states, so it is called before each
            // read of Checked.
            Call("ansichtToolStripMenuItem_DropDownOpening");
            Assert.True(peaks.Checked && markers.Checked);
            peaks.PerformClick();
            Assert.True(lower.Panel1Collapsed);
            Call("ansichtToolStripMenuItem_DropDownOpening");
            Assert.False(peaks.Checked);
            peaks.PerformClick();
            markers.PerformClick();
            Assert.False(lower.Panel1Collapsed);
            Assert.True(lower.Panel2Collapsed);
            markers.PerformClick();
            Assert.False(lower.Panel2Collapsed);

            // demo mode: the DEMO connection posing as an HMS3010
            Click("toolStripMenuItem_Data_Demo");
            Assert.True(form.DemoMode);
            Assert.True(((ToolStripMenuItem)Item("toolStripMenuItem_Data_Demo")).Checked);
            Assert.NotNull(form.device.Spectrumanalyzer);
            Assert.Equal(BriviNor.ConnectionType.DEMO, form.device.Spectrumanalyzer.IO.ConnectionsType);
            Assert.True(Item("toolStripMainButton_StartPremeasure").Enabled);
            Click("toolStripMenuItem_Data_Demo");
            Assert.False(form.DemoMode);
            Assert.Null(form.device.Spectrumanalyzer);
        }
    }
}
