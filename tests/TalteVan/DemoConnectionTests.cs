/*
 * Registers a handler that picks DemoDevice in the interface dialog, then lets
 * GetConnectionOneDevice open that dialog and queries the analyzer it returns. A unique temp
 * folder is passed to the connection and deleted afterwards.
 */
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
        // CalraLin connects through GetConnectionOneDevice("HMS", ...): the user picks DEMO in the
        // interface dialog and gets a spectrum analyzer whose receiver readings come from the Demo.
        [Fact]
        public void DemoPickedInTheDialogActsAsSpectrumAnalyzer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "demo" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            try
            {
                string[] offered = null;
                // The handler is registered first because GetConnectionOneDevice shows the dialog
                // modally, and the timer then acts from inside that dialog's message loop.
                Ui.WhenShown("Form_SelectInterface", f =>
                {
                    ListBox list = Ui.Find<ListBox>(f, "listBox_interface");
                    offered = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    list.SelectedItem = "DemoDevice";
                    Ui.Find<Button>(f, "SelectInterface_Button_OK").PerformClick();
                });
                HMDevice dev = new HMDevice();
                bool connected = dev.GetConnectionOneDevice("HMS", false, false, "en-US", 0, dir);
                Assert.True(connected);
                Assert.Contains("DemoDevice", offered);

                HSpectrumanalyzer hms = dev.Spectrumanalyzer;
                Assert.NotNull(hms);
                Assert.Equal("HMS3010", dev.Name);
                Assert.Equal(8.123, hms.GetFirmware(), 3);
                // The IO is opened before the receiver queries.
                hms.IO.Open();
                // At 100000000 Hz the level must lie between -3 and 3. The PRE reply for 150000
                // must begin with that frequency and a comma.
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
