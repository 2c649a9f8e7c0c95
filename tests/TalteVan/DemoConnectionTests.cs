using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviNor;
using TalteVan;
using TalteVan.SpectrumAnalyzer;
using Xunit;

namespace Tests.TalteVan
{
    public class DemoConnectionTests
    {
        // 001 connects through GetConnectionOneDevice("HMS", ...): the user picks DEMO in the
        // interface dialog and gets a spectrum analyzer whose receiver readings come from the Demo.
        [Fact]
        public void DemoPickedInTheDialogActsAsSpectrumAnalyzer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "demo" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            try
            {
                string[] offered = null;
                Timer t = new Timer { Interval = 200 };
                t.Tick += (o, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "Form_SelectInterface");
                    if (f == null) return;
                    t.Stop();
                    ListBox list = (ListBox)f.Controls.Find("listBox_interface", true)[0];
                    offered = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    list.SelectedItem = "DemoDevice";
                    ((Button)f.Controls.Find("SelectInterface_Button_OK", true)[0]).PerformClick();
                };
                t.Start();
                HMDevice dev = new HMDevice();
                bool connected = dev.GetConnectionOneDevice("HMS", false, false, "en-US", 0, dir);
                // A timer an earlier dialog test left running may close the first dialog before ours acts.
                if (offered == null) connected = dev.GetConnectionOneDevice("HMS", false, false, "en-US", 0, dir);
                Assert.True(connected);
                Assert.Contains("DemoDevice", offered);

                HSpectrumanalyzer hms = dev.Spectrumanalyzer;
                Assert.NotNull(hms);
                Assert.Equal("HMS3010", dev.Name);
                Assert.Equal(8.123, hms.GetFirmware(), 3);
                hms.IO.Open();
                HMSpectrumPoint p = hms.ReceiverValue(100000000, 1);
                Assert.InRange(p.Level, -3, 3);
                string pre = hms.ReciverModeGetPRE("150000", 1);
                Assert.StartsWith("150000,", pre);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
