using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviNor;
using Dalsavik;
using HMExplorer;
using Xunit;

namespace Tests.Explorer
{
    public class ExplorerTests
    {
        [Fact]
        public void FirstStartAsksForTheLanguageAndWritesGlobalSet()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                ExplorerHost.OnDialog("FormSelectLanguage", f =>
                {
                    ((FormSelectLanguage)f).lLanguage.SelectedIndex = 1;
                    ((FormSelectLanguage)f).bOK.PerformClick();
                });
                MainForm m = x.Start();
                Assert.True(File.Exists(ExplorerHost.GlobalSet));
                Assert.Equal("de-DE", m.Language);
                Assert.NotNull(m.rm);
                Assert.True(m.Visible);
                Assert.Equal("adddevice", x.Items[0].Item.Name);
            }
        }

        [Fact]
        public void ListsTheDemoConnectionAndTheModulesBesideTheExeAndScansPorts()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(true);
                x.Start();
                HItem demo = x.Items.Single(h => h.Type == ItemType.Device);
                Assert.Equal(ConnectionType.DEMO, demo.IO.ConnectionsType);
                Assert.Equal("HMO3524", demo.IO.Name);
                Assert.Equal(DeviceType.Virtual_Device, demo.SupportedDevices[0]);
                HItem modul = x.Find("Test module");
                Assert.Equal(ItemType.Modul, modul.Type);
                Assert.Equal(DeviceType.All, modul.SupportedDevices[0]);
                Assert.Contains(demo.Item, x.List.Items.Cast<ListViewItem>());
                Assert.Contains(modul.Item, x.List.Items.Cast<ListViewItem>());

                x.Click("scanMainMenu");
                Assert.True(ExplorerHost.WaitFor(() => x.Get<ToolStripMenuItem>("scanMainMenu").Enabled));
                Assert.Contains(demo, x.Items);
            }
        }
    }
}
