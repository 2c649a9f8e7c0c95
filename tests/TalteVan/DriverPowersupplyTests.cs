/*
 * Tests the power supply driver against the instrument that DriverStandIn serves for each model.
 * The tests cover the limits read by Init, firmware parsing under a comma culture, arbitrary and
 * EasyArb table uploads, and a screenshot. Upload tests check what the driver sent by selecting
 * the target channel and then querying the instrument with Ask on the shared IO. Dialog settings
 * are entered by a WinForms timer that finds the modal form while SetSettingsForTransfer waits, so
 * the settings are in place before TransferArbitraryCurve runs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviNor;
using TalteVan;
using TalteVan.Powersupply;
using Xunit;

namespace Tests.TalteVan
{
    public class DriverPowersupplyTests
    {
        /// <summary>
        /// Clears stale input, sends the line, waits 150 ms and strips trailing newlines. It is
        /// also used for commands that give no reply, where the result is ignored.
        /// </summary>
        static string Ask(MivomexIO io, string query)
        {
            io.ReadExisting();
            io.Write(query + "\n");
            Thread.Sleep(150);
            return io.ReadExisting().TrimEnd('\n');
        }

        // ChooseDevice runs Init, which reads the limits of each channel the model has; the
        // name and firmware queries leave the port closed as they found it.
        [Theory]
        [InlineData("HMP2020", 2, 32.05, 10.01, 2.511)]
        [InlineData("HMP2030", 3, 32.05, 10.01, 2.511)]
        [InlineData("HMP4040", 4, 32.05, 10.01, 2.511)]
        [InlineData("HMC8042", 2, 32.05, 3.01, 1.234)]
        [InlineData("NGE102", 1, 32.05, 3.01, 1.234)]
        [InlineData("NGL202", 2, 20.05, 6.01, 1.234)]
        public void InitReadsTheLimitsOfEachChannel(string model, int channels, double volt, double curr, double firmware)
        {
            using (DriverStandIn s = new DriverStandIn(model))
            {
                HPowersupply ps = s.Device.Powersupply;
                // One entry per channel is expected, all with the same voltage limit. Only the
                // first channel's current limit is checked.
                Assert.Equal(Enumerable.Repeat(volt, channels), ps.MaxVoltageAtChannel);
                Assert.Equal(curr, ps.MaxCurrentAtChannel[0]);
                Assert.Equal(firmware, ps.GetFirmware(), 3);
                Assert.Contains(model, ps.GetName());
                Assert.False(ps.IO.IsOpen());
            }
        }

        // The version in *IDN? is written with a point, whatever the culture of the program.
        [Theory]
        [InlineData("HMC8042")]
        [InlineData("NGE102")]
        [InlineData("NGL202")]
        public void FirmwareReadUnderACommaCulture(string model)
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal mark, so a parse that follows the thread culture
            // would not read the firmware as 1.234.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // The finally block restores the thread's culture, so later tests on this thread run
            // under the original culture.
            try
            {
                using (DriverStandIn s = new DriverStandIn(model))
                    Assert.Equal(1.234, s.Device.Powersupply.GetFirmware(), 3);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        // The table goes to the channel, repetitions, fixed value and output chosen in the dialog.
        [Theory]
        [InlineData("HMP4040", "0.500,1.5000,0.50,1.000,1.5000,1.00")]
        [InlineData("HMC8043", "0.500,1.5000,0.50,0,1.000,1.5000,1.00,1")]
        [InlineData("NGE103", "0.500,1.5000,0.50,1.000,1.5000,1.00")]
        public void ArbitraryCurveWithTheSettingsOfTheDialog(string model, string table)
        {
            using (DriverStandIn s = new DriverStandIn(model))
            {
                HPowersupply ps = s.Device.Powersupply;
                // SetSettingsForTransfer blocks in a modal dialog. The timer's ticks run inside
                // that dialog's message loop, find the form and fill it in.
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
                t.Tick += (o, e) =>
                {
                    SetSettingsForTransfer f = Application.OpenForms.OfType<SetSettingsForTransfer>().FirstOrDefault();
                    if (f == null) return;
                    t.Stop();
                    // Channel, repetitions and fixed value, then output on, as the dialog lists them.
                    Control[] all = f.Controls[0].Controls.Cast<Control>().ToArray();
                    NumericUpDown[] n = all.OfType<NumericUpDown>().ToArray();
                    // The dialog gets channel 2, 3 repetitions and fixed value 1.5. These match
                    // the INST OUT2 selection, the ARB:REP? reply of 3 and the 1.5000 column
                    // checked below.
                    n[0].Value = 2;
                    n[1].Value = 3;
                    n[2].Value = 1.5m;
                    all.OfType<CheckBox>().First().Checked = true;
                    f.AcceptButton.PerformClick();
                };
                t.Start();
                Assert.Equal(DialogResult.OK, ps.SetSettingsForTransfer(false, "en"));

                ps.IO.Open();
                // Each point appears as its voltage, then 1.5000 from the dialog's fixed value in
                // place of the zeros passed here, then its duration; for example, the first point
                // gives 0.500,1.5000,0.50. In the eight-field table, a fourth field carries the
                // byte value 0 or 1.
                Assert.True(ps.TransferArbitraryCurve(new[] { 0.5f, 1f }, new[] { 0f, 0f }, new[] { 0.5f, 1f }, new byte[] { 0, 1 }));
                // Gives the instrument time to take the upload before it is queried.
                Thread.Sleep(300);
                // ARB settings are read for the selected channel, so channel 2 is selected first,
                // and the reply is ignored.
                Ask(ps.IO, "INST OUT2");
                Assert.Equal(table, Ask(ps.IO, "ARB:DATA?"));
                Assert.Equal("3", Ask(ps.IO, "ARB:REP?"));
                Assert.Equal("1", Ask(ps.IO, "ARB:STAT?"));
                Assert.Equal("1", Ask(ps.IO, "OUTP?"));
            }
        }

        // Each family prepares, loads and starts the EasyArb table with its own commands.
        [Theory]
        [InlineData("HMP2030", "1.000,0.5000,0.10,2.000,0.5000,0.20")]
        [InlineData("HMC8041", "1.000,0.5000,0.10,0,2.000,0.5000,0.20,1")]
        [InlineData("NGM201", "1.000,0.5000,0.100,0,2.000,0.5000,0.200,1")]
        [InlineData("NGE102", "1.000,0.5000,00100,2.000,0.5000,00200")]
        public void EasyArbCurveLoadedAndStarted(string model, string table)
        {
            using (DriverStandIn s = new DriverStandIn(model))
            {
                HPowersupply ps = s.Device.Powersupply;
                EasyArbCurvePoint[] p =
                {
                    new EasyArbCurvePoint { V = 1, A = 0.5, Duration = 0.1, I = false },
                    new EasyArbCurvePoint { V = 2, A = 0.5, Duration = 0.2, I = true },
                };
                CurveTransferringReadyEventArgs done = null;
                LoadingError error = LoadingError.NONE;
                ps.CurveTransferringProgressReady += (o, e) => done = e;
                // Errors arrive only as progress-changed events at the Error stage; the last one
                // is kept and must stay NONE.
                ps.CurveTransferringProgressChanged += (o, e) => { if (e.Stage == TransferringCurveStage.Error) error = e.Error; };
                Assert.True(ps.TransferEasyArbCurve(p, 1, ChannelOutputState.On, 4, true));
                // Waits up to 30 s instead of the default 20 s for the upload, which prepares,
                // loads and starts the table.
                DriverStandIn.WaitFor(() => done != null, 30000);
                Assert.False(done.Cancelled);
                Assert.Equal(LoadingError.NONE, error);

                ps.IO.Open();
                Ask(ps.IO, "INST OUT1");
                Assert.Equal(table, Ask(ps.IO, "ARB:DATA?"));
                Assert.Equal("4", Ask(ps.IO, "ARB:REP?"));
                Assert.Equal("1", Ask(ps.IO, "OUTP?"));
            }
        }

        [Fact]
        public void Screenshot()
        {
            using (DriverStandIn s = new DriverStandIn("HMP2020"))
            {
                HPowersupply ps = s.Device.Powersupply;
                ImageReadyEventArgs shot = null;
                ps.ImageProgressReady += (o, e) => shot = e;
                ps.IO.Open();
                // BMP is requested here, and the image must still come out at 160 by 96, as the
                // GIF and PNG screenshots do in the other test files.
                ps.GetImage(ImageFormat.BMP);
                DriverStandIn.WaitFor(() => shot != null);
                Assert.False(shot.Cancelled);
                Assert.Equal(new Size(160, 96), shot.Image.Size);
            }
        }
    }
}
