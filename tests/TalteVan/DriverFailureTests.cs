/*
 * Checks that the asynchronous driver jobs, screenshots and curve transfers, still raise their
 * Ready event when the link can't be used, flagged Cancelled and carrying no result. Each test
 * builds one or two DriverStandIn objects, subscribes to the driver's events, starts the job and
 * then polls with DriverStandIn.WaitFor. WaitFor pumps Windows Forms messages, so events that the
 * workers post to the test thread get delivered. The last test works at the IO level and checks
 * that a pending ReadTo returns once the instrument closes the connection.
 */
using System;
using BriviNor;
using TalteVan;
using TalteVan.Powersupply;
using Xunit;

namespace Tests.TalteVan
{
    /// <summary>Jobs whose port is closed or can't be opened end with their Ready event and an error.</summary>
    public class DriverFailureTests
    {
        [Fact]
        public void ScreenshotFromAClosedPortEndsCancelledWithoutImage()
        {
            using (DriverStandIn scope = new DriverStandIn("HMO3524"))
            using (DriverStandIn supply = new DriverStandIn("HMP4030"))
            {
                // Both stay null until their handler runs, and the wait below polls until both are
                // set, so a job that never reports makes the test time out instead of passing.
                ImageReadyEventArgs a = null, b = null;
                scope.Device.Oscilloscope.ImageProgressReady += (o, e) => a = e;
                supply.Device.Powersupply.ImageProgressReady += (o, e) => b = e;
                scope.Device.Oscilloscope.GetImage(ImageFormat.BMP);
                supply.Device.Powersupply.GetImage(ImageFormat.BMP);
                DriverStandIn.WaitFor(() => a != null && b != null);
                Assert.True(a.Cancelled);
                Assert.Null(a.Image);
                Assert.True(b.Cancelled);
                Assert.Null(b.Image);
            }
        }

        [Fact]
        public void TransferToALostLinkReportsTheErrorStage()
        {
            using (DriverStandIn gen = new DriverStandIn("HMF2525"))
            using (DriverStandIn supply = new DriverStandIn("HMC8043"))
            {
                // The link is lost: without an address the LAN IO can't open again.
                ((MivomexIO_Ethernet)gen.IO).IP = null;
                ((MivomexIO_Ethernet)supply.IO).IP = null;
                ITransferringCurve g = (ITransferringCurve)gen.Device.Functiongenerator;
                TransferringCurveStage? gs = null, ss = null;
                CurveTransferringReadyEventArgs gr = null, sr = null;
                // Keeps only the first stage that reaches 100 percent, so a later report can't
                // overwrite it; the assertions require that stage to be Error.
                g.CurveTransferringProgressChanged += (o, e) => { if (gs == null && e.Percentage == 100) gs = e.Stage; };
                g.CurveTransferringProgressReady += (o, e) => gr = e;
                supply.Device.Powersupply.CurveTransferringProgressChanged += (o, e) => { if (ss == null && e.Percentage == 100) ss = e.Stage; };
                supply.Device.Powersupply.CurveTransferringProgressReady += (o, e) => sr = e;
                gen.Device.Functiongenerator.TransferCurve(new float[] { 0, 1, 0, -1 }, 100f);
                supply.Device.Powersupply.TransferEasyArbCurve(new[] { new EasyArbCurvePoint { V = 1, A = 1, Duration = 1 } }, 1, ChannelOutputState.On, 1, false);
                DriverStandIn.WaitFor(() => gr != null && sr != null);
                Assert.Equal(TransferringCurveStage.Error, gs);
                Assert.Equal(TransferringCurveStage.Error, ss);
                Assert.True(gr.Cancelled);
                Assert.True(sr.Cancelled);
            }
        }

        [Fact]
        public void ReadToEndsWhenTheInstrumentClosesTheLink()
        {
            using (DriverStandIn scope = new DriverStandIn("HMO3524"))
            {
                Assert.True(scope.IO.Open());
                scope.Instrument.Stop();
                // The read runs on a pool thread so the test can bound it: Task.Wait returns false
                // if ReadTo is still blocked after 10 seconds.
                System.Threading.Tasks.Task<string> read = System.Threading.Tasks.Task.Run(() => scope.IO.ReadTo('\n'));
                Assert.True(read.Wait(10000), "ReadTo still waits on the closed link");
            }
        }
    }
}
