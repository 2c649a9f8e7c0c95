/*
 * Tests the function generator driver against the instrument that DriverStandIn starts for the
 * model and connects through ChooseDevice. Async jobs (curve transfer, curve read and screenshot)
 * report through events; the tests capture each event into a local and poll it with WaitFor.
 * Settings the driver wrote are checked by querying the instrument directly with Ask on the same
 * IO. Each test builds its own DriverStandIn, so no port or instrument state carries over between
 * tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using BriviNor;
using TalteVan;
using TalteVan.Functiongenerator;
using Xunit;

namespace Tests.TalteVan
{
    public class DriverFunctiongeneratorTests
    {
        /// <summary>
        /// Drains whatever is still in the receive buffer first, so an earlier reply cannot be
        /// taken for this one. It then waits a fixed 150 ms, so a slower reply comes back cut short
        /// or empty. Trailing newlines are trimmed so results compare against bare values.
        /// </summary>
        static string Ask(MivomexIO io, string query)
        {
            io.ReadExisting();
            io.Write(query + "\n");
            Thread.Sleep(150);
            return io.ReadExisting().TrimEnd('\n');
        }

        [Fact]
        public void CurveTransferredWithItsScalingComesBackNormalised()
        {
            using (DriverStandIn s = new DriverStandIn("HMF2550"))
            {
                HFunctiongenerator fg = s.Device.Functiongenerator;
                float[] values = new float[100];
                for (int i = 0; i < values.Length; i++) values[i] = 4 + 2 * (float)Math.Sin(2 * Math.PI * i / 100 + 0.5);
                // Forcing the extremes to exactly 6 and 2 makes the span 4 and the midpoint 4,
                // which the event and the VOLT queries must report. The sine alone never lands
                // exactly on its peaks at integer steps. expected maps 6 to 1 and 2 to -1.
                values[10] = 6; values[60] = 2;
                float[] expected = new float[100];
                for (int i = 0; i < values.Length; i++) expected[i] = (values[i] - 4) / 2;

                CurveTransferringReadyEventArgs sent = null;
                ((ITransferringCurve)fg).CurveTransferringProgressReady += (o, e) => sent = e;
                fg.TransferCurve(values, 1000f);
                DriverStandIn.WaitFor(() => sent != null);
                Assert.Equal(4f, sent.Amplitude, 4);
                Assert.Equal(4f, sent.Offset, 4);
                Assert.Equal(100u, sent.Points);

                // Ask needs an open port, and the port is closed again before GetCurve runs.
                fg.IO.Open();
                Assert.Equal("1000", Ask(fg.IO, "FREQ?"));
                Assert.Equal("4", Ask(fg.IO, "VOLT?"));
                Assert.Equal("4", Ask(fg.IO, "VOLT:OFFS?"));
                fg.IO.Close();

                CurveReadyEventArgs read = null;
                fg.CurveProgressReady += (o, e) => read = e;
                fg.GetCurve();
                DriverStandIn.WaitFor(() => read != null);
                Assert.False(read.Cancelled);
                Assert.Equal(100, read.Y.Length);
                for (int i = 0; i < 100; i++)
                    Assert.Equal(expected[i], read.Y[i], 3);

                // A constant curve is all 0 around its level, not NaN.
                float[] level = { 3, 3, 3 };
                // With all values equal the span is 0, yet the call returns 0, 3, 3 and overwrites
                // the input array in place with zeros.
                Assert.Equal(new float[] { 0, 3, 3 }, fg.ScaleY(level));
                Assert.Equal(new float[] { 0, 0, 0 }, level);
            }
        }

        // A link may pause inside a reply: after a chunk that ends on a data byte 10, or in the header.
        [Fact]
        public void TraceReadOverALinkThatPausesInTheReply()
        {
            using (DriverStandIn s = new DriverStandIn("HMF2550"))
            {
                HFunctiongenerator fg = s.Device.Functiongenerator;
                fg.IO.Open();
                // The header #18 gives one length digit and 8 data bytes, read as four big-endian
                // 16-bit values. Divided by 32768 they give 0.5, about 0.0003 (rounded to 0), -0.5
                // and 0.
                fg.IO.Write("DATA #18\x40\0\0\n\xC0\0\0\n\n");    // 16384, 10, -16384, 10
                // A split after 7 bytes ends the first chunk on the data byte 0x0A, after #18 and
                // three data bytes. The reader therefore has to count bytes from the header
                // instead of stopping at a newline.
                s.Instrument.TraceSplit = 7;
                s.Instrument.TracePause = 300;
                PointF[] trace = fg.TraceGetByte();
                Assert.Equal(new[] { 0.5f, 0f, -0.5f, 0f }, trace.Select(p => (float)Math.Round(p.Y, 3)));

                // A header cut by a long pause is a failed read, reported through the event.
                s.Instrument.TraceSplit = 2;
                s.Instrument.TracePause = 5000;
                CurveReadyEventArgs read = null;
                fg.CurveProgressReady += (o, e) => read = e;
                fg.GetCurve();
                DriverStandIn.WaitFor(() => read != null);
                Assert.NotNull(read.Error);
                Assert.Empty(read.Y);
            }
        }

        [Fact]
        public void ScreenshotAndOutputOnOff()
        {
            using (DriverStandIn s = new DriverStandIn("HMF2550"))
            {
                HFunctiongenerator fg = s.Device.Functiongenerator;
                Assert.Equal(2.302, fg.GetFirmware(), 3);
                ImageReadyEventArgs shot = null;
                fg.ImageProgressReady += (o, e) => shot = e;
                fg.IO.Open();
                fg.GetImage(ImageFormat.GIF);
                DriverStandIn.WaitFor(() => shot != null);
                Assert.Equal(new Size(160, 96), shot.Image.Size);

                // The output commands and Ask need an open port, so it is opened again after the
                // image job.
                fg.IO.Open();
                fg.SetOutputON();
                Assert.Equal("ON", Ask(fg.IO, "OUTP?"));
                fg.SetOutputOFF();
                Assert.Equal("OFF", Ask(fg.IO, "OUTP?"));
            }
        }
    }
}
