/*
 * Drives the power module end to end against the analyzer that PowerRig serves locally. Each test
 * connects, starts a measurement and pumps the WinForms message loop until a condition set by a
 * worker event holds. It then stops and checks what the worker, a chart, the inrush view or the
 * recorder built from the received data. Handlers run on the test thread, so the flags they set
 * are read without locking. The order Connect, Start, Pump, Stop matters: Start filters items by
 * the options Connect read, and Stop waits for the completion event that Start cleared.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Power;
using TalteVan.Poweranalyzer;
using Xunit;
using ZedGraph;

namespace Tests.Power
{
    public class MeasuringTests
    {
        /// <summary>
        /// Flattens the control tree depth first: each child is followed by all of its descendants,
        /// so buttons and graphs nested in the chart's panels are found. A control with no children
        /// yields nothing.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            return c.Controls.OfType<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        [Fact]
        public void Start_measures_until_stop_and_releases_the_instrument()
        {
            using (PowerRig rig = new PowerRig())
            {
                bool started = false;
                rig.Worker.MeasurementIsStarted += (s, e) => started = true;
                rig.Connect();
                rig.Start();
                // Pump gives up silently after ten seconds, so the asserts below are what report a
                // stalled measurement.
                rig.Pump(() => rig.Received >= 5, 10000);
                Assert.True(started);
                Assert.True(rig.Received >= 5);
                Assert.True(rig.Worker.IsBusy);
                rig.Stop();
                // Stop has pumped until the completion event, so by now the worker is idle and the
                // connection must be closed.
                Assert.False(rig.Worker.IsBusy);
                Assert.False(rig.IO.IsOpen());
            }
        }

        [Fact]
        public void Measured_values_are_parsed_into_their_items()
        {
            using (PowerRig rig = new PowerRig())
            {
                PowerMeasurementItemList m = null;
                // Only updating events are kept, so an inrush or other operation cannot overwrite
                // m; the first one ends the wait.
                rig.Worker.MeasurementIsReceived += (s, e) => { if (e.Operation.IsUpdatingEvent) m = e.Measurement; };
                rig.Connect();
                rig.Start();
                rig.Pump(() => m != null, 10000);
                rig.Stop();
                Assert.NotNull(m);
                float u = m[PowerMeasurementItemType.URMS].Value, i = m[PowerMeasurementItemType.IRMS].Value;
                Assert.InRange(u, 229f, 231f);
                Assert.InRange(i, 1.7f, 2.3f);
                // P should equal U·I·cos 30°, the load's phase: for example 230 V × 2 A × 0.866 ≈
                // 398 W, compared to one decimal place.
                Assert.Equal(u * i * Math.Cos(Math.PI / 6), m[PowerMeasurementItemType.P].Value, 1);
                Assert.Equal(50f, m[PowerMeasurementItemType.FU].Value);
                // The range labels of the window read these items.
                Assert.Equal(300f, m[PowerMeasurementItemType.URAN].Value);
                Assert.Equal(5f, m[PowerMeasurementItemType.IRAN].Value);
            }
        }

        [Fact]
        public void Changed_settings_and_range_steps_are_written_while_measuring()
        {
            using (PowerRig rig = new PowerRig())
            {
                float uran = 0;
                rig.Worker.MeasurementIsReceived += (s, e) => { if (e.Operation.IsUpdatingEvent) uran = e.Measurement[PowerMeasurementItemType.URAN].Value; };
                rig.Connect();
                rig.Start();
                // Waits for an update that reports the 300 V range read at connect, so the later
                // step to 600 can be told apart.
                rig.Pump(() => uran == 300f, 10000);
                HMC8015SettingsClass s = rig.Worker.Settings;
                s.Limit1High = 240.5f;
                s.Limit1Source = PowerMeasurementItemType.IRMS;
                s.AcqMode = AcqModeType.DC;
                // MainForm.bVoltagerangeUp_Click
                s.ScpiCommands.Add(string.Format("CHAN:VOLT:RANG UPP"));
                s.StopTracking();
                s.AutorangeVoltage = false;
                s.StartTracking();
                s.PropertysIsChanged = true;
                // This is reset right after the change is flagged, and progress events are handled
                // only while Pump runs. So the wait below sees this write reach 100.
                rig.WritePercent = -1;
                // Both must hold: the write has finished and a later update shows the range
                // stepped from 300 to 600.
                rig.Pump(() => rig.WritePercent == 100 && uran == 600f, 10000);
                Assert.Equal(600f, uran);
                rig.Stop();
                // Read back from the instrument, as a new connection does.
                rig.Completed = false;
                rig.Worker.StartReadSettings();
                rig.Pump(() => rig.Completed, 20000);
                // Fetched again so that the asserts check what the read left in Worker.Settings,
                // not the object changed above.
                s = rig.Worker.Settings;
                Assert.Equal(240.5f, s.Limit1High);
                Assert.Equal(PowerMeasurementItemType.IRMS, s.Limit1Source);
                Assert.Equal(AcqModeType.DC, s.AcqMode);
                Assert.Equal(600f, s.RangeVoltage);
                Assert.False(s.AutorangeVoltage);
            }
        }

        [Fact]
        public void Trend_chart_collects_the_first_measured_item()
        {
            using (PowerRig rig = new PowerRig())
            using (Form f = new Form())
            {
                TrendchartClass trend = new TrendchartClass();
                TrendchartControl chart = new TrendchartControl();
                f.Controls.Add(chart);
                f.Show();
                trend.Worker = rig.Worker;
                chart.Trendchart = trend;
                chart.Worker = rig.Worker;
                rig.Connect();
                rig.Start();
                // MeasumentCounter counts the samples the trend chart took in; at five the first
                // curve has at least five points.
                rig.Pump(() => trend.MeasumentCounter >= 5, 10000);
                rig.Stop();
                CircularBuffer curve = trend.MeasumentCurves[0];
                // A new curve takes the first item of the settings as they were when the chart got
                // its worker (the read had not finished yet): the power.
                Assert.Equal(PowerMeasurementItemType.P, curve.Type);
                Assert.True(curve.Count >= 5);
                // The first curve plots power, about 398 W for this load, hence the 300–500 band.
                Assert.InRange(curve[curve.Count - 1].Y, 300, 500);
                ZedGraphControl z = All(chart).OfType<ZedGraphControl>().First();
                // The same instance: the graph plots the CircularBuffer directly, so new samples
                // reach the plot without a copy.
                Assert.Same(curve, z.GraphPane.CurveList[0].Points);
                // A second curve (the add button) starts on the first item measured now.
                Button add = All(chart).OfType<Button>().First(b => b.Name == "bAdd");
                add.PerformClick();
                // DoEvents processes any messages the click queued before the curve counts are
                // checked.
                Application.DoEvents();
                Assert.Equal(2, trend.MeasumentCurves.Count);
                // Start replaced Measument with every item type the options allow, so the new
                // curve follows that list's first entry and not the connect-time P.
                Assert.Equal(rig.Worker.Settings.Measument[0], trend.MeasumentCurves[1].Type);
                Assert.Equal(2, z.GraphPane.CurveList.Count);
            }
        }

        [Fact]
        public void Trend_chart_legend_names_a_quantity_picked_on_the_shared_axis()
        {
            using (PowerRig rig = new PowerRig())
            using (Form f = new Form())
            {
                TrendchartClass trend = new TrendchartClass();
                TrendchartControl chart = new TrendchartControl();
                f.Controls.Add(chart);
                f.Show();
                trend.Worker = rig.Worker;
                chart.Trendchart = trend;
                chart.Worker = rig.Worker;
                // The rig is never connected here, so only the chart's own handling of the
                // single-axis mode and the combo box is tested.
                All(chart).OfType<Button>().First(b => b.Name == "bOneAxis").PerformClick();
                All(chart).OfType<ComboBox>().First().SelectedItem = PowerMeasurementItemType.URMS;
                // A new item supplies the expected name and unit, so the label text is not written
                // out by hand.
                PowerMeasurementItem u = new PowerMeasurementItem(PowerMeasurementItemType.URMS);
                Assert.Equal(u.Name + " [" + u.Unit + "]", All(chart).OfType<ZedGraphControl>().First().GraphPane.CurveList[0].Label.Text);
            }
        }

        [Fact]
        public void Harmonics_rebuild_one_period_of_the_waveform()
        {
            using (PowerRig rig = new PowerRig())
            using (Form f = new Form())
            {
                WaveformControl wave = new WaveformControl();
                f.Controls.Add(wave);
                f.Show();
                wave.Worker = rig.Worker;
                // With both views on, the master pane holds a waveform pane and a harmonics pane,
                // told apart below by point count.
                wave.ShowHarmonics = true;
                wave.ShowWaveform = true;
                int updates = 0;
                rig.Worker.MeasurementIsReceived += (s, e) => { if (e.Operation.IsUpdatingEvent) updates++; };
                rig.Connect();
                rig.Start();
                rig.Pump(() => updates >= 2, 10000);
                rig.Stop();
                ZedGraphControl z = wave.Controls.OfType<ZedGraphControl>().First();
                // The waveform pane is the one whose first curve has 128 points, one period.
                GraphPane waveform = z.MasterPane.PaneList.First(p => p.CurveList[0].Points.Count == 128);
                IPointList u = waveform.CurveList[0].Points, i = waveform.CurveList[1].Points;
                double max = Enumerable.Range(0, u.Count).Max(k => u[k].Y);
                // 230 V rms with 3 % harmonics: the peak lies near 230 * sqrt(2).
                Assert.InRange(max, 310, 345);
                // The voltage's harmonics have phase 0, so u rises from t = 0 and peaks a quarter period
                // later; the inductive load's current lags by 30 degrees, still negative at t = 0.
                Assert.InRange(u[32].Y, 310, 340);
                Assert.True(i[0].Y < 0);
                // A period of 0.02 s (50 Hz) over 128 samples spaces them 0.02/128 s apart, so the
                // last X is 0.02 × 127/128 ≈ 0.01984 s, and t = 0 is not repeated.
                Assert.Equal(0.02 * 127 / 128, u[127].X, 4);
                GraphPane harmonics = z.MasterPane.PaneList.First(p => p != waveform);
                // The first harmonics point is the fundamental, about 230 V. Index 2 carries 1 %
                // of it, 2.3 V.
                Assert.InRange(harmonics.CurveList[0].Points[0].Y, 229, 231);
                Assert.Equal(230 * 0.01, harmonics.CurveList[0].Points[2].Y, 1);
            }
        }

        [Fact]
        public void Inrush_capture_is_fetched_and_drawn()
        {
            using (PowerRig rig = new PowerRig())
            using (Form f = new Form())
            {
                InrushControl inrush = new InrushControl();
                f.Controls.Add(inrush);
                f.Show();
                inrush.Worker = rig.Worker;
                bool seen = false;
                rig.Worker.MeasurementIsReceived += (s, e) => { if (e.Operation.IsInrushEvent) seen = true; };
                rig.Connect();
                rig.Start();
                rig.Pump(() => rig.Received >= 2, 10000);
                // HMC8015SettingsControl.InrushActivate_Click
                rig.Worker.Settings.InrushActivate = true;
                // First waits for the inrush event, then gives the worker up to three seconds to
                // clear InrushActivate after the capture is fetched.
                rig.Pump(() => seen, 10000);
                rig.Pump(() => !rig.Worker.Settings.InrushActivate, 3000);
                rig.Stop();
                Assert.True(seen);
                Assert.Equal(256, inrush.VoltageCurve.Curve.Count);
                // The capture has 256 samples, and the voltage peak must be near 230 × √2 ≈ 325 V.
                Assert.InRange(inrush.VoltageCurve.Curve.Max(p => p.Y), 320, 326);
                double imax = inrush.CurrentCurve.Curve.Max(p => p.Y);
                // The current peak must exceed 1.5 times the steady peak of about 2 A × √2 ≈ 2.83
                // A, which shows a real inrush was captured.
                Assert.True(imax > 1.5 * 2.83);
                Assert.Equal(2, inrush.Pane.CurveList.Count);
                // The maximum markers sit on the peaks, against the axis each curve is drawn on.
                TextObj mark = (TextObj)inrush.CurrentCurve.MarkerMax.Marker[0];
                // The current marker's Y is the curve's peak to three decimals; the voltage marker
                // is placed against the second Y axis.
                Assert.Equal(imax, mark.Location.Y, 3);
                Assert.Equal(CoordType.AxisXYScale, mark.Location.CoordinateFrame);
                Assert.Equal(CoordType.AxisXY2Scale, ((TextObj)inrush.VoltageCurve.MarkerMax.Marker[0]).Location.CoordinateFrame);
                Assert.Equal(4, inrush.Pane.GraphObjList.Count);
                Assert.False(rig.Worker.Settings.InrushActivate);
            }
        }

        [Fact]
        public void Logging_writes_a_csv_line_per_measurement()
        {
            // A unique temporary folder for each run, deleted in finally even when an assert
            // fails.
            string dir = Path.Combine(Path.GetTempPath(), "power-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (PowerRig rig = new PowerRig())
                {
                    PowerMeasurementRecorder rec = new PowerMeasurementRecorder();
                    rec.Worker = rig.Worker;
                    int updates = 0;
                    rig.Worker.MeasurementIsReceived += (s, e) => { if (e.Operation.IsUpdatingEvent) updates++; };
                    rig.Connect();
                    rig.Start();
                    rig.Pump(() => updates >= 1, 10000);
                    // MainForm.bRecord_Click, checked
                    rec.StreamPath = dir;
                    rec.StreamFileName = "2026_01_01_120000";
                    rec.StartRecord = true;
                    int first = updates;
                    // Three more updates after recording starts give the header plus at least
                    // three data lines, hence Length >= 4.
                    rig.Pump(() => updates >= first + 3, 10000);
                    rec.StartRecord = false;
                    rig.Stop();
                    string[] lines = File.ReadAllLines(Path.Combine(dir, "2026_01_01_120000.csv"));
                    Assert.StartsWith("SystemTime;URAN;IRAN;URMS;", lines[0]);
                    Assert.True(lines.Length >= 4);
                    // A data row has as many ';'-separated fields as the header.
                    Assert.Equal(lines[0].Split(';').Length, lines[1].Split(';').Length);
                }
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
