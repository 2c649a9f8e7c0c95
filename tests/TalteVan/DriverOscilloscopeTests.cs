/*
 * Tests the oscilloscope driver's screenshot, waveform, CSV export and configuration round trip
 * against the instrument that DriverStandIn serves for each model, plus one test on the Trace
 * class alone. Async jobs deliver their results in events that the tests capture and poll with
 * WaitFor. The synchronous readers are called on an opened IO, and their results are compared with
 * the async read or with what the instrument was set to. The CSV test fills in the driver's modal
 * dialog from a WinForms timer whose ticks run inside the dialog's message loop.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalteVan;
using TalteVan.Oscilloscope;
using Xunit;

namespace Tests.TalteVan
{
    public class DriverOscilloscopeTests
    {
        [Fact]
        public void ScreenshotStopsTheRunningScopeAndStartsItAgain()
        {
            using (DriverStandIn s = new DriverStandIn("HMO3524"))
            {
                HOscilloscope osc = s.Device.Oscilloscope;
                Assert.Equal(5.527, osc.GetFirmware(), 3);
                ImageReadyEventArgs ready = null;
                osc.ImageProgressReady += (o, e) => ready = e;
                osc.IO.Open();
                osc.GetImage(ImageFormat.PNG);
                DriverStandIn.WaitFor(() => ready != null);
                Assert.False(ready.Cancelled);
                Assert.Equal(new Size(160, 96), ready.Image.Size);
                // Reading the acquisition state after the image shows that the scope is running
                // again. The raw reply keeps its newline, so the expected value is RUN followed by
                // a newline.
                osc.IO.Write(":ACQ:STAT?\n");
                System.Threading.Thread.Sleep(200);
                Assert.Equal("RUN\n", osc.IO.ReadExisting());
            }
        }

        [Fact]
        public void WaveformAsyncAndSyncGiveTheSameSamples()
        {
            using (DriverStandIn s = new DriverStandIn("HMO1024"))
            {
                HOscilloscope osc = s.Device.Oscilloscope;
                TraceReadyEventArgs ready = null;
                osc.TraceProgressReady += (o, e) => ready = e;
                osc.GetCurve(TraceChannel.CH2, TraceFormat.BYTE, TracePoints.DEF, TraceType.NORMAL);
                DriverStandIn.WaitFor(() => ready != null);
                Assert.False(ready.Cancelled);
                double[] x = null, raw = null;
                // x and raw are passed as null, and GetTrace fills them.
                ready.Curve.GetTrace(ref x, ref raw);
                Assert.Equal(2000, raw.Length);

                osc.IO.Open();
                // The synchronous read gives 1999 points against the 2000 raw samples of the async
                // read, so the loop runs over the shorter array.
                PointF[] volts = osc.TraceGetByte("CH2", true);
                // The scope scales (raw - YREF) * YINC + YOR with YREF 128, YINC 0.04, YOR 0, XINC 1 us.
                Assert.Equal(raw.Length - 1, volts.Length);
                // For example, a raw sample of 153 gives (153 - 128) * 0.04 = 1.0 V, and point 10
                // sits at 10 * 1 us.
                for (int i = 0; i < volts.Length; i++)
                    Assert.Equal((raw[i] - 128) * 0.04, volts[i].Y, 3);
                Assert.Equal(1e-6 * 10, volts[10].X, 9);
            }
        }

        [Fact]
        public void TraceCopiedAsFloatsAndWrittenAsCsv()
        {
            Trace t = new Trace(TraceBorder.NONE, TraceChannel.CH1, TraceFormat.ASC, TracePoints.DEF, TraceType.NORMAL);
            t.SetCurve(new[] { 0.0, 0.5 }, new[] { 1.25, -2.0 }, 1, 0, 0, 1, 0, 0);
            float[] x = new float[2], y = new float[2];
            // Here the caller sizes the float arrays to the two points before GetTrace copies into
            // them.
            t.GetTrace(ref x, ref y);
            Assert.Equal(new[] { 0.5f, -2f }, new[] { x[1], y[1] });
            // The first argument is the decimal mark and the second the field separator, so 0.5
            // becomes 0,5 and 1.25 becomes 1,25. The header line has no newline, while each data
            // line ends with one.
            Assert.Equal(new[] { "t;V", "0;1,25\n", "0,5;-2\n" }, t.GetTraceAsCSV(',', ';'));
        }

        [Fact]
        public void CsvTraceOfTheChannelChosenInTheDialog()
        {
            using (DriverStandIn s = new DriverStandIn("HMO3524"))
            {
                HOscilloscope osc = s.Device.Oscilloscope;
                string[] offered = null;
                // SettingsCSV shows a modal dialog and returns only when it closes. The timer
                // therefore looks for the form every 200 ms, fills it in and clicks OK, then stops
                // itself.
                Timer t = new Timer { Interval = 200 };
                t.Tick += (o, e) =>
                {
                    Form f = Application.OpenForms.OfType<Form_SettingsCSV>().FirstOrDefault();
                    if (f == null) return;
                    t.Stop();
                    CheckedListBox list = (CheckedListBox)f.Controls.Find("checkedListBox1", true)[0];
                    offered = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    // Items 2 and 3 are CH3 and CH4. Only CH3 ends up in Channel[0], and
                    // Channel[1] stays empty.
                    list.SetItemChecked(2, true);
                    list.SetItemChecked(3, true);   // single mode keeps only the first
                    ((Button)f.Controls.Find("Button_OK", true)[0]).PerformClick();
                };
                t.Start();
                Assert.Equal(DialogResult.OK, osc.SettingsCSV("en", false));
                Assert.Equal(new[] { "CH1", "CH2", "CH3", "CH4" }, offered);
                Assert.Equal("CH3", osc.Channel[0]);
                Assert.Equal("", osc.Channel[1]);

                string[] lines = osc.TraceGetCSV(osc.Channel[0], osc.Memory);
                Assert.Equal(2000, lines.Length);
                // Each line holds time and value separated by a comma, with the time in exponent
                // form and the value to three decimals.
                Assert.Equal("0.000000E+00,0.000", lines[0]);

                // A reply shorter than 1024 bytes is read too.
                s.Instrument.TracePoints = 20;
                // Running the read on a task with a 20 s wait turns a hang into a failed assertion
                // instead of a stuck test run.
                System.Threading.Tasks.Task<string[]> shortTrace = System.Threading.Tasks.Task.Run(() => osc.TraceGetCSV("CH1", true));
                Assert.True(shortTrace.Wait(20000), "TraceGetCSV hangs");
                Assert.Equal(20, shortTrace.Result.Length);
            }
        }

        [Fact]
        public void SettingsReadAndWrittenBack()
        {
            using (DriverStandIn s = new DriverStandIn("HMO3524"))
            {
                HOscilloscope osc = s.Device.Oscilloscope;
                osc.IO.Open();
                byte[] saved = osc.GetConfiguration();
                Assert.Contains("TRIG:A:MODE AUTO", new string(saved.Select(b => (char)b).ToArray()));
                // XOR with 0x55 changes every byte while keeping the length; for example, 0x54
                // becomes 0x01. The equal read-back therefore shows the blob was stored and
                // returned byte for byte.
                byte[] changed = saved.Select(b => (byte)(b ^ 0x55)).ToArray();
                Assert.True(osc.SetConfiguration(changed));
                Assert.Equal(changed, osc.GetConfiguration());
            }
        }
    }
}
