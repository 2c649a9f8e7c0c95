/*
 * After GetDeviceInfo the demo connection must identify itself as the scope model, and
 * ChooseDevice must then create the oscilloscope driver and no spectrum analyzer driver.
 */
using BriviNor;
using global::TalteVan;
using Xunit;

namespace Tests.TalteVan
{
    public class IoDemoTests
    {
        [Fact]
        public void DemoConnectionIsIdentifiedAndItsDriverChosen()
        {
            MivomexIO io = new MivomexIO_Demo();
            io.GetDeviceInfo();
            Assert.Equal("HMO3524", io.Name);
            Assert.Equal(DeviceType.HMO3524, io.Instrument);

            HMDevice device = new HMDevice();
            Assert.True(device.ChooseDevice(io));
            Assert.NotNull(device.Oscilloscope);
            Assert.Null(device.Spectrumanalyzer);
        }
    }
}
