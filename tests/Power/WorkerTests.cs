/*
 * Checks that Connect fills the worker's settings with what the local analyzer reports, and that
 * the settings class parses replies and builds command text on its own, without a connection.
 */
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
                // The four-item list read at connect, before Start replaces it.
                Assert.Equal(new[] { PowerMeasurementItemType.URMS, PowerMeasurementItemType.IRMS, PowerMeasurementItemType.P, PowerMeasurementItemType.FU }, s.Measument);
                Assert.Equal(AcqModeType.AC, s.AcqMode);
                // A fresh read leaves nothing flagged as changed, so no write is pending.
                Assert.False(s.PropertysIsChanged);
            }
        }

        [Fact]
        public void Reading_the_settings_keeps_an_active_inrush_capture()
        {
            HMC8015SettingsClass s = new HMC8015SettingsClass();
            // bg_DoWorkReadSettings goes through the table in order: INR:ACT before the time and trigger.
            s.setDeviceSettings("InrushActivate", "1\n");
            s.setDeviceSettings("InrushTime", "0.016\n");
            s.setDeviceSettings("InrushTriggerMode", "VOLT\n");
            s.setDeviceSettings("InrushTriggerVoltageLevel", "10\n");
            // Setting the time and trigger after activation must not clear the active capture.
            Assert.True(s.InrushActivate);
        }

        [Fact]
        public void Settings_changed_before_the_options_are_read_are_written()
        {
            HMC8015SettingsClass s = new HMC8015SettingsClass();
            // Changed before any options are read; the command text must still include the mode.
            s.AcqMode = AcqModeType.AC;
            s.Limit1High = 240.5f;
            Assert.Contains("CHAN1:MODE AC", s.getDeviceSettings());
        }
    }
}
