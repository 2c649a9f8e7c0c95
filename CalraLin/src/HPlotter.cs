/*
 * Holds one ZedGraph pane with five curves: limit line, peaks, markers, foreground trace and
 * background trace. Each curve draws from a point list owned here. The Set methods clear and
 * refill these lists in place, so the curves made in Init keep showing the newest data. Init must
 * run before SetDots, because SetDots uses the curve objects Init creates. Most changing methods
 * end in Refresh, which rescales the axes and repaints. GraphSettings is a separate dialog that
 * reads and writes both axis ranges on the same control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ZedGraph;

namespace CalraLin
{
    /// <summary>
    /// The spectrum plot: foreground trace (the measured spectrum), background trace, peaks,
    /// markers and the selected limit line on one ZedGraph pane.
    /// </summary>
    public class HPlotter
    {
        /// <summary>
        /// The ZedGraph control the plotter draws on; the form and GraphSettings reach its pane
        /// through it.
        /// </summary>
        public ZedGraphControl zed;
        /// <summary>
        /// The curve objects are created by Init and stay null until then, so style changes need
        /// Init to have run first.
        /// </summary>
        private LineItem curveSpectrum, curveBackground, curvePeaks, curveMarkers, curveLimit;
        /// <summary>
        /// Each list is bound to its curve in Init. The lists are only cleared and refilled, never
        /// replaced, so the curves stay attached to them.
        /// </summary>
        private PointPairList spectrum = new PointPairList();
        private PointPairList background = new PointPairList();
        private PointPairList peaks = new PointPairList();
        private PointPairList markers = new PointPairList();
        private PointPairList limit = new PointPairList();
        /// <summary>
        /// These fields hold the last values given to SetDots and SetLog; Zoom reads Log to choose
        /// geometric or arithmetic centring.
        /// </summary>
        public bool Dots;
        public bool Log;

        public HPlotter(ZedGraphControl z)
        {
            zed = z;
        }

        public void Init()
        {
            GraphPane pane = zed.GraphPane;
            pane.Title.Text = "";
            pane.XAxis.Title.Text = "f [Hz]";
            pane.YAxis.Title.Text = "Level";
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            // Clearing first lets Init run again without stacking duplicate curves; the point
            // lists keep their points and show again at once.
            pane.CurveList.Clear();
            curveLimit = pane.AddCurve("Limit", limit, Color.Red, SymbolType.None);
            curvePeaks = pane.AddCurve("Peaks", peaks, Color.Green, SymbolType.Diamond);
            // Peaks and markers are drawn as filled symbols only, with no connecting line between
            // them.
            curvePeaks.Line.IsVisible = false;
            curvePeaks.Symbol.Fill = new Fill(Color.Green);
            curveMarkers = pane.AddCurve("Marker", markers, Color.DarkOrange, SymbolType.TriangleDown);
            curveMarkers.Line.IsVisible = false;
            curveMarkers.Symbol.Fill = new Fill(Color.DarkOrange);
            curveSpectrum = pane.AddCurve("Foreground", spectrum, Color.Blue, SymbolType.None);
            curveBackground = pane.AddCurve("Background", background, Color.SkyBlue, SymbolType.None);
            pane.Legend.IsVisible = false;
            zed.IsShowPointValues = true;
            // visible before the form shows and never hidden: Mono does not place a ZedGraph window that starts hidden
            zed.Visible = true;
            Refresh();
        }

        public void Refresh()
        {
            // AxisChange recomputes the auto-scaled ranges from the current points, and Invalidate
            // schedules the repaint; both are needed to see new data.
            zed.AxisChange();
            zed.Invalidate();
        }

        /// <summary>
        /// Pairs f[i] with l[i] up to the shorter list: with 5 frequencies and 3 levels only 3
        /// points are plotted. A NaN level becomes PointPair.Missing, which ZedGraph leaves out, so
        /// the trace shows a gap there.
        /// </summary>
        private static void Fill(PointPairList pl, List<double> f, List<double> l)
        {
            pl.Clear();
            for (int i = 0; i < f.Count && i < l.Count; i++)
                pl.Add(f[i], double.IsNaN(l[i]) ? PointPair.Missing : l[i]);
        }

        public void SetSpectrum(List<double> f, List<double> l)
        {
            Fill(spectrum, f, l);
            Refresh();
        }

        public void SetBackground(List<double> f, List<double> l)
        {
            Fill(background, f, l);
            Refresh();
        }

        public void SetLimitLine(LimitLine ll)
        {
            limit.Clear();
            // A null limit line just empties the curve. Points pair Freqs[i] with Levels[i] by
            // index.
            if (ll != null) for (int i = 0; i < ll.Freqs.Count; i++) limit.Add(ll.Freqs[i], ll.Levels[i]);
            Refresh();
        }

        /// <summary>
        /// Level of the foreground trace at the point nearest to f.
        /// </summary>
        public double LevelAt(double f)
        {
            // Scans linearly for the smallest |X - f|, and the strict < keeps the earlier point on
            // a tie. With points at 100, 200 and 300 and f = 240, the distance of 40 to 200 wins.
            // On an empty trace the result stays PointPair.Missing.
            double best = double.MaxValue, lvl = PointPair.Missing;
            foreach (PointPair p in spectrum)
            {
                if (Math.Abs(p.X - f) < best) { best = Math.Abs(p.X - f); lvl = p.Y; }
            }
            return lvl;
        }

        #region peaks
        public void AddPeak(double f)
        {
            // The peak keeps the frequency as given, but its level is read from the nearest
            // foreground point.
            peaks.Add(f, LevelAt(f));
            Refresh();
        }

        public void MovePeak(int idx, double f, double lvl)
        {
            // An index out of range is ignored without a repaint.
            if (idx < 0 || idx >= peaks.Count) return;
            peaks[idx].X = f;
            peaks[idx].Y = lvl;
            Refresh();
        }

        public int GetPeak(double f, double lvl)
        {
            // Matches on exact frequency only and returns the first such peak; -1 means none.
            for (int i = 0; i < peaks.Count; i++)
                if (peaks[i].X == f) return i;
            return -1;
        }

        public void RemovePeak(double f, double lvl)
        {
            int i = GetPeak(f, lvl);
            // Removes at most one peak and repaints even when nothing matched.
            if (i >= 0) peaks.RemoveAt(i);
            Refresh();
        }

        public void ClearPeaks()
        {
            peaks.Clear();
            Refresh();
        }
        #endregion

        public void SetMarkers(List<double> f, List<double> l)
        {
            Fill(markers, f, l);
            Refresh();
        }

        #region view
        public void SetDots(bool dots)
        {
            Dots = dots;
            // Only the two traces switch between line and dots; peaks, markers and the limit line
            // keep their style.
            foreach (LineItem c in new LineItem[] { curveSpectrum, curveBackground })
            {
                c.Line.IsVisible = !dots;
                c.Symbol.Type = dots ? SymbolType.Circle : SymbolType.None;
                c.Symbol.Size = 2;
                // The fill takes the curve's own colour so the 2-pixel dots look solid.
                c.Symbol.Fill = new Fill(c.Color);
            }
            Refresh();
        }

        public void SetLog(bool log)
        {
            Log = log;
            zed.GraphPane.XAxis.Type = log ? AxisType.Log : AxisType.Linear;
            Refresh();
        }

        /// <summary>
        /// Zooms by factor around the middle of the x axis (factor &lt; 1 zooms in).
        /// </summary>
        public void Zoom(double factor)
        {
            Scale x = zed.GraphPane.XAxis.Scale;
            if (Log)
            {
                // On a log axis the centre is the geometric mean and the span is counted in
                // decades. For 1e6..1e8 with factor 0.5: mid = 1e7, span = 2 * 0.5 / 2 = 0.5
                // decades, so the new range is about 3.16e6..3.16e7.
                double mid = Math.Sqrt(x.Min * x.Max), span = Math.Log10(x.Max / x.Min) * factor / 2;
                x.Min = mid / Math.Pow(10, span);
                x.Max = mid * Math.Pow(10, span);
            }
            else
            {
                // On a linear axis the range is scaled about its middle: 0..100 with factor 2
                // gives mid 50, half 100 and a new range of -50..150.
                double mid = (x.Min + x.Max) / 2, half = (x.Max - x.Min) * factor / 2;
                x.Min = mid - half;
                x.Max = mid + half;
            }
            Refresh();
        }

        public void ZoomFull()
        {
            // Drops any stacked mouse zooms, then turns auto-scaling back on for both axes so the
            // AxisChange in Refresh fits all data again after manual ranges.
            zed.ZoomOutAll(zed.GraphPane);
            GraphPane pane = zed.GraphPane;
            pane.XAxis.Scale.MinAuto = true; pane.XAxis.Scale.MaxAuto = true;
            pane.YAxis.Scale.MinAuto = true; pane.YAxis.Scale.MaxAuto = true;
            Refresh();
        }

        /// <summary>
        /// Hand: the left mouse button pans instead of zooming a rectangle.
        /// </summary>
        public void SetHand(bool hand)
        {
            // In hand mode the left button pans and rectangle zoom is off. Otherwise the middle
            // button pans and the left button zooms. Pan needs no modifier key either way, and no
            // repaint is needed.
            zed.PanButtons = hand ? MouseButtons.Left : MouseButtons.Middle;
            zed.PanModifierKeys = Keys.None;
            zed.ZoomButtons = hand ? MouseButtons.None : MouseButtons.Left;
        }

        public void SaveAsPicture(string path)
        {
            // Renders the pane at the control's size and always writes PNG, whatever the file
            // extension.
            zed.GetImage().Save(path, System.Drawing.Imaging.ImageFormat.Png);
        }
        #endregion
    }

    /// <summary>
    /// The scale dialog of the plot: the range of both axes.
    /// </summary>
    public class GraphSettings : Form
    {
        private ZedGraphControl zed;
        public TextBox textBox_XMin = new TextBox(), textBox_XMax = new TextBox(), textBox_YMin = new TextBox(), textBox_YMax = new TextBox();
        public Button button_OK = new Button(), button_Cancel = new Button();
        private System.Windows.Forms.Label[] labels = new System.Windows.Forms.Label[4];

        /// <summary>
        /// Builds four label/box rows and two buttons. OK closes only when Apply accepts the input;
        /// otherwise it shows the resource message and the dialog stays open. Cancel closes through
        /// its DialogResult.
        /// </summary>
        public GraphSettings(ZedGraphControl z, ResourceManager rm)
        {
            zed = z;
            Text = "Scale";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 160);
            string[] names = { "X min [Hz]", "X max [Hz]", "Y min", "Y max" };
            TextBox[] boxes = { textBox_XMin, textBox_XMax, textBox_YMin, textBox_YMax };
            for (int i = 0; i < 4; i++)
            {
                labels[i] = new System.Windows.Forms.Label();
                // The rows sit 26 px apart: labels at y = 12, 38, 64 and 90, with boxes 2 px
                // higher.
                labels[i].SetBounds(10, 12 + i * 26, 90, 20);
                labels[i].Text = names[i];
                boxes[i].SetBounds(110, 10 + i * 26, 120, 20);
                Controls.Add(labels[i]);
                Controls.Add(boxes[i]);
            }
            button_OK.SetBounds(70, 122, 75, 25);
            button_OK.Text = "OK";
            button_OK.Click += delegate
            {
                if (Apply()) { DialogResult = DialogResult.OK; Close(); }
                else MessageBox.Show(this, Calraro.Common.GetString("Message_InvalidInput", rm), Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            };
            button_Cancel.SetBounds(155, 122, 75, 25);
            button_Cancel.Text = Calraro.Common.GetString("Cancel", rm);
            // Falls back to an English label when the resource lookup gives nothing.
            if (string.IsNullOrEmpty(button_Cancel.Text)) button_Cancel.Text = "Cancel";
            button_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            AcceptButton = button_OK;
            CancelButton = button_Cancel;
        }

        /// <summary>
        /// Fills the boxes with the present scale.
        /// </summary>
        public void ReadScale()
        {
            GraphPane p = zed.GraphPane;
            // ToString uses the current culture, as does TryParse in Apply, so the values
            // round-trip in the same culture.
            textBox_XMin.Text = p.XAxis.Scale.Min.ToString();
            textBox_XMax.Text = p.XAxis.Scale.Max.ToString();
            textBox_YMin.Text = p.YAxis.Scale.Min.ToString();
            textBox_YMax.Text = p.YAxis.Scale.Max.ToString();
        }

        public bool Apply()
        {
            double x0, x1, y0, y1;
            // Rejects text that does not parse and any range whose minimum is not below its
            // maximum, without touching the axes: X 5e6..1e6 is refused.
            if (!double.TryParse(textBox_XMin.Text, out x0) || !double.TryParse(textBox_XMax.Text, out x1) ||
                !double.TryParse(textBox_YMin.Text, out y0) || !double.TryParse(textBox_YMax.Text, out y1) || x0 >= x1 || y0 >= y1)
                return false;
            GraphPane p = zed.GraphPane;
            // Setting Min and Max directly gives a fixed range until ZoomFull turns auto-scaling
            // back on.
            p.XAxis.Scale.Min = x0; p.XAxis.Scale.Max = x1;
            p.YAxis.Scale.Min = y0; p.YAxis.Scale.Max = y1;
            zed.AxisChange();
            zed.Invalidate();
            return true;
        }
    }
}
