using System;
using System.Linq;
using Power;
using TalteVan.Poweranalyzer;
using Xunit;

namespace Tests.Power
{
    public class WorkerTests
    {
        [Fact]
        public void Connect_reads_the_settings_of_the_analyzer()
        {
            using (PowerRig rig = new PowerRig())
            {
                rig.Connect();
                HMC8015SettingsClass s = rig.Worker.Settings;
                Assert.Equal("HMC8015", s.Model);
                Assert.Equal(1.2f, s.Version);
                Assert.Contains(HMC8015OptionType.HMC8015_OPT_C001_RACK32, s.Options);
                Assert.Equal(300f, s.RangeVoltage);
                Assert.Equal(new[] { PowerMeasurementItemType.URMS, PowerMeasurementItemType.IRMS, PowerMeasurementItemType.P, PowerMeasurementItemType.FU }, s.Measument);
                Assert.Equal(AcqModeType.AC, s.AcqMode);
                Assert.False(s.PropertysIsChanged);
            }
        }
    }
}
