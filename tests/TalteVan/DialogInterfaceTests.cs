using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviNor;
using Xunit;

namespace Tests.TalteVan
{
    /// <summary>Drives a modal dialog the way a user does: a timer finds it once it is shown.</summary>
    static class Ui
    {
        public static void WhenShown(string formType, Action<Form> act, int timeoutMs = 30000)
        {
            Timer t = new Timer { Interval = 100 };
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == formType && x.Visible);
                if (f == null && DateTime.Now < end) return;
                t.Stop();
                if (f != null) act(f);
                // a dialog still open here has failed the test: close it so that the test ends
                foreach (Form o in Application.OpenForms.Cast<Form>().ToArray()) if (o.GetType().Name == formType) o.Close();
            };
            t.Start();
        }
        public static T Find<T>(Control c, string name) where T : Control { return (T)c.Controls.Find(name, true).Single(); }
    }

    public class DialogInterfaceTests : IDisposable
    {
        // ISettings' default LAN port, which the dialog's first scan probes
        readonly InstrumentStandIn.InstrumentStandIn device = new InstrumentStandIn.InstrumentStandIn();
        readonly string dir = Path.Combine(Path.GetTempPath(), "si" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public DialogInterfaceTests()
        {
            device.Start("HMO3524", 50000);
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            device.Stop();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReturnsTheLanConnectionChosenSavesItAndAutoconnectsFromTheSettings()
        {
            string[] items = null;
            Ui.WhenShown("Form_SelectInterface", f =>
            {
                ListBox list = Ui.Find<ListBox>(f, "listBox_interface");
                items = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                Ui.Find<TextBox>(f, "textBox_LAN_IP").Text = "127.0.0.1";
                Ui.Find<TextBox>(f, "textBox_LAN_Port").Text = "50000";
                list.SelectedItem = items.Single(s => s.StartsWith("LAN"));
                Ui.Find<Button>(f, "SelectInterface_Button_OK").PerformClick();
            });
            MivomexIO io = new MivomexIO().SelectInterface("en-US", false, 0, true, dir);

            Assert.Contains("LAN [HMO3524]", items);      // the scan names the instrument behind each entry
            MivomexIO_Ethernet lan = Assert.IsType<MivomexIO_Ethernet>(io);
            Assert.Equal("HMO3524", lan.Name);
            Assert.Equal("127.0.0.1", lan.IP);
            Assert.Equal(50000, lan.Port);
            Assert.Equal("LAN [HMO3524]", new HConfiguration.CfgFile(dir + "default.cfg").getValue_String("0", "LastPort"));

            // autoconnect: the dialog stays hidden and connects to the saved entry on its own
            Ui.WhenShown("Form_SelectInterface", f => { }, 15000);
            MivomexIO again = new MivomexIO().SelectInterface("en-US", true, 0, true, dir);
            Assert.IsType<MivomexIO_Ethernet>(again);
            Assert.Equal("HMO3524", again.Name);
        }

        [Fact]
        public void CancelReturnsNothing()
        {
            Ui.WhenShown("Form_SelectInterface", f => Ui.Find<Button>(f, "SelectInterface_Button_Abbrechen").PerformClick());
            Assert.Null(new MivomexIO().SelectInterface("en-US", false, 0, true, dir));
        }
    }
}
