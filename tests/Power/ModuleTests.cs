/*
 * Checks the module's static entry points that the explorer reads, and the event register form,
 * which edits the analyzer's operation register through the shared worker and shows its events.
 */
using System.Linq;
using System.Windows.Forms;
using BriviNor;
using Power;
using Xunit;

namespace Tests.Power
{
    public class ModuleTests
    {
        [Fact]
        public void Explorer_lists_the_module_for_the_HMC8015()
        {
            string[] info = MainForm.GetInfoForExplorer("en-US");
            Assert.Equal(new[] { "Power Module", "0.3" }, info);
            // The supported-device string must parse back to exactly one device type.
            Assert.Equal(new[] { DeviceType.HMC8015 }, DeviceToEnum.ConvertStringToEnums(MainForm.GetSupportedDevices("en-US")));
            Assert.Contains("HMC8015", MainForm.GetModulDescription("de-DE"));
            Assert.Equal(2, MainForm.GetModulImages("en-US").Length);
        }

        [Fact]
        public void Event_register_form_shows_events_and_writes_an_enabled_bit()
        {
            using (PowerRig rig = new PowerRig())
            using (EventRegisterForm form = new EventRegisterForm())
            {
                form.Worker = rig.Worker;
                rig.Connect();
                form.Show();
                SplitContainer split = form.Controls.OfType<SplitContainer>().First();
                DataGridView[] grids = { (DataGridView)split.Panel1.Controls[0], (DataGridView)split.Panel2.Controls[0] };
                rig.Start();
                bool updatingShown = false;
                // The assignment inside the condition keeps the last Event value seen, so the
                // assert below still reports it after a time-out.
                rig.Pump(() => (updatingShown = (bool)grids[0].Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Updating").Cells["Event"].Value), 10000);
                Assert.True(updatingShown);
                // The user enables the limit event.
                grids[0].Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Limit").Cells["Enable"].Value = true;
                rig.WritePercent = -1;
                rig.Pump(() => rig.WritePercent == 100, 10000);
                rig.Stop();
                rig.Completed = false;
                // Reading back from the analyzer checks that the bit was written to the device,
                // not only set locally. EnableUpdating stays set from Start.
                rig.Worker.StartReadSettings();
                rig.Pump(() => rig.Completed, 20000);
                Assert.True(rig.Worker.Settings.OperationRegister.EnableLimit);
                Assert.True(rig.Worker.Settings.OperationRegister.EnableUpdating);
                // After the read, the grid still shows the enabled bit.
                Assert.True((bool)grids[0].Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Limit").Cells["Enable"].Value);
            }
        }
    }
}
