/*
 * Drives the spectrum analyzer driver against an instrument reached over LAN: EMC scans over a
 * frequency grid, a scan stopped midway, receiver-mode readings and settings, and a swept trace.
 * The scan tests set Measurement, subscribe to the progress and ready events, call
 * StartMeasurement and wait with DriverStandIn.WaitFor. The receiver tests open the IO themselves
 * and cross-check driver calls against raw queries sent through Ask.
 */
using System;
using System.Linq;
using System.Threading;
using BriviNor;
using TalteVan;
using TalteVan.SpectrumAnalyzer;
using Xunit;

namespace Tests.TalteVan
{
    public class DriverSpectrumanalyzerTests
    {
        /// <summary>
        /// Sends a raw query on the driver's own IO and returns whatever arrived within 150 ms. The
        /// first ReadExisting drops leftover input so the reply isn't mixed with an earlier one,
        /// and the trailing newline is trimmed; a reply slower than the sleep comes back short.
        /// </summary>
        static string Ask(MivomexIO io, string query)
        {
            io.ReadExisting();
            io.Write(query + "\n");
            Thread.Sleep(150);
            return io.ReadExisting().TrimEnd('\n');
        }

        /// <summary>
        /// Builds a scan from start to stop in steps of step; the point counts asserted below show
        /// that both ends are included.
        /// </summary>
        static HMSMeasurement Grid(ulong start, ulong stop, ulong step)
        {
            // MeasTime in seconds; the caller names the model and the firmware (CalraLin's Measurement does).
            return new HMSMeasurement { Device = DeviceType.HMS3010, Frimwareversion = 2.0, MeasTime = 0.01f, Unit = Unit.dbuV,
                                        StartFrequency = start, StopFrequency = stop, StepFrequency = step };
        }

        [Fact]
        public void EmcScanFillsEveryFrequencyOfTheGrid()
        {
            using (DriverStandIn s = new DriverStandIn("HMS3010"))
            {
                HSpectrumanalyzer hms = s.Device.Spectrumanalyzer;
                hms.Measurement = Grid(150000, 1000000, 50000);
                MeasurementReadyEventArgs ready = null;
                int reported = 0;
                hms.MeasurementProgressChanged += (o, e) => reported += e.Frequency.Length;
                hms.MeasurementProgressReady += (o, e) => ready = e;
                Assert.True(hms.StartMeasurement());
                DriverStandIn.WaitFor(() => ready != null, 30000);
                Assert.Equal(MeasurementResult.Finished, ready.Measurement.Result);
                // The grid from 150000 to 1000000 in steps of 50000 has (1000000 - 150000) / 50000
                // + 1 = 18 points; reported also reaching 18 means each frequency came in exactly
                // one progress chunk.
                Assert.Equal(18, ready.Measurement.Spectrum.Length);
                Assert.All(ready.Measurement.Spectrum, p => Assert.True(p.Applied));
                Assert.Equal(18, reported);
                // The receiver reads the same level at a frequency of the grid.
                hms.IO.Open();
                HMSpectrumPoint one = hms.ReceiverValue(500000, 10);
                // Index 7 of the grid is 150000 + 7 × 50000 = 500000, the frequency just read in
                // receiver mode.
                Assert.Equal(ready.Measurement.Spectrum[7].Level, one.Level);
            }
        }

        [Fact]
        public void EmcScanReadsPastAnEmptyLine()
        {
            using (DriverStandIn s = new DriverStandIn("HMS3010"))
            {
                HSpectrumanalyzer hms = s.Device.Spectrumanalyzer;
                hms.Measurement = Grid(150000, 1000000, 50000);
                // Makes the instrument put an empty line into its scan reply; the driver must read
                // past it and still apply every point.
                s.Instrument.ScanEmptyLine = true;
                MeasurementReadyEventArgs ready = null;
                hms.MeasurementProgressChanged += (o, e) => { };
                hms.MeasurementProgressReady += (o, e) => ready = e;
                Assert.True(hms.StartMeasurement());
                DriverStandIn.WaitFor(() => ready != null, 30000);
                Assert.Equal(MeasurementResult.Finished, ready.Measurement.Result);
                Assert.All(ready.Measurement.Spectrum, p => Assert.True(p.Applied));
            }
        }

        [Fact]
        public void StoppedScanEndsAborted()
        {
            using (DriverStandIn s = new DriverStandIn("HMS3010"))
            {
                HSpectrumanalyzer hms = s.Device.Spectrumanalyzer;
                // A 1 kHz step gives (30000000 - 150000) / 1000 + 1 = 29851 points, so the scan is
                // still running when the first chunk arrives and the stop lands mid-scan.
                hms.Measurement = Grid(150000, 30000000, 1000);
                MeasurementReadyEventArgs ready = null;
                int reported = 0;
                hms.MeasurementProgressChanged += (o, e) => reported += e.Frequency.Length;
                hms.MeasurementProgressReady += (o, e) => ready = e;
                Assert.True(hms.StartMeasurement());
                DriverStandIn.WaitFor(() => reported > 0, 30000);
                hms.StopMeasurement();
                DriverStandIn.WaitFor(() => ready != null, 30000);
                Assert.Equal(MeasurementResult.Aborted, ready.Measurement.Result);
                // After the stop, at least one point must remain unapplied.
                Assert.Contains(ready.Measurement.Spectrum, p => !p.Applied);
            }
        }

        [Fact]
        public void ReceiverModeReadingsDemodulationAndOptions()
        {
            using (DriverStandIn s = new DriverStandIn("HMS3010"))
            {
                HSpectrumanalyzer hms = s.Device.Spectrumanalyzer;
                Assert.Equal(2.03, hms.GetFirmware(), 3);
                Assert.Equal("MIVOMEX", hms.GetVendor());
                Assert.Equal(12345678, hms.GetSerialnummber());
                Assert.True(hms.CheckPreamplifier());
                Assert.True(hms.GetEmcOption());
                Assert.True(hms.Get3GOption());

                hms.IO.Open();
                Assert.True(hms.ReciverModeSetFINAL(Unit.dBm, RBW.CISPR120kHz, 0, false));
                Assert.Equal("DBM", Ask(hms.IO, ":AMPL:UNIT?"));
                HMSpectrumPoint p = hms.ReceiverValue(100000000, 10);
                Assert.Equal(100000000, p.Frequency);
                string pre = hms.ReciverModeGetPRE("100000000", 10);
                // The PRE reply is the frequency, a comma, the level in invariant format and a
                // newline, and it must equal the level ReceiverValue read at the same frequency.
                Assert.Equal("100000000," + p.Level.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n", pre);
                Assert.InRange(p.Level, -60, -40);   // a carrier at 100 MHz, in dBm

                hms.Demodualtion("50", "FM", 100);
                Assert.Equal("FM", Ask(hms.IO, ":RMOD:AUD:MOD?"));
                Assert.Equal("50", Ask(hms.IO, ":RMOD:AUD:VOL?"));
                // After Demodualtion, the modulation and volume take the passed values while the
                // demodulation switch reads OFF.
                Assert.Equal("OFF", Ask(hms.IO, ":RMOD:AUD:DEM?"));
            }
        }

        [Fact]
        public void SweptTraceOfTwoSegments()
        {
            using (DriverStandIn s = new DriverStandIn("HMS1010"))
            {
                HSpectrumanalyzer hms = s.Device.Spectrumanalyzer;
                CurveReadyEventArgs ready = null;
                hms.CurveProgressReady += (o, e) => ready = e;
                hms.GetCurveSWEEP(1000000, 3000000, 2, TraceFormat.CSV);
                DriverStandIn.WaitFor(() => ready != null, 30000);
                Assert.False(ready.Cancelled);
                // Expects 202 points, with the first and last X equal to the start and stop
                // frequencies.
                Assert.Equal(202, ready.X.Length);
                Assert.Equal(1000000, ready.X[0]);
                Assert.Equal(3000000, ready.X.Last());
                Assert.Equal(ready.X.Length, ready.Y.Length);
            }
        }
    }
}
