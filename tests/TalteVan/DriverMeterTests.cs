/*
 * Runs one test body for both meter models by binding the name, firmware and settings calls to
 * Func delegates chosen by the model string. It checks that a settings block written with
 * SetConfiguration reads back unchanged, and a separate fact checks how a measurement item list is
 * parsed.
 */
using System;
using System.Linq;
using TalteVan.Poweranalyzer;
using Xunit;

namespace Tests.TalteVan
{
    /// <summary>Multimeter HMC8012 and power analyzer HMC8015: identify, firmware, settings get and set.</summary>
    public class DriverMeterTests
    {
        [Theory]
        [InlineData("HMC8012", 1.4)]
        [InlineData("HMC8015", 1.2)]
        public void IdentifyFirmwareAndSettingsWrittenBack(string model, double firmware)
        {
            using (DriverStandIn s = new DriverStandIn(model))
            {
                Func<string> name; Func<double> fw; Func<byte[]> get; Func<byte[], bool> set;
                if (model == "HMC8012")
                {
                    name = s.Device.Multimeter.GetName; fw = s.Device.Multimeter.GetFirmware;
                    get = s.Device.Multimeter.GetConfiguration; set = s.Device.Multimeter.SetConfiguration;
                }
                else
                {
                    name = s.Device.Poweranalyzer.GetName; fw = s.Device.Poweranalyzer.GetFirmware;
                    get = s.Device.Poweranalyzer.GetConfiguration; set = s.Device.Poweranalyzer.SetConfiguration;
                }
                Assert.Equal(model, s.Device.Name);
                Assert.Equal(model, name());
                Assert.Equal(firmware, fw(), 3);   // leaves the port open, as the settings calls need

                byte[] saved = get();
                Assert.NotEmpty(saved);
                // 300 bytes of i * 7 truncated to a byte, so the values wrap: i = 37 gives 259,
                // which is stored as 3.
                byte[] changed = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
                Assert.True(set(changed));
                Assert.Equal(changed, get());
            }
        }

        [Fact]
        public void QuotedEmptyItemOfThePowerAnalyzerRead()
        {
            // The reply is a quoted, comma-separated list ending in a newline, and the short token
            // EMPT must map to EMPTY.
            Assert.Equal(new[] { PowerMeasurementItemType.URMS, PowerMeasurementItemType.EMPTY },
                         PowerMeasurementItemList.ParseTypes("\"URMS\",\"EMPT\"\n"));
        }
    }
}
