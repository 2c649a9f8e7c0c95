/*
 * Ui opens no dialog itself. WhenShown starts a 100 ms WinForms timer that looks through
 * Application.OpenForms for a visible form of the given type name, runs the action on it once, and
 * then closes any form of that type still open, so a modal call returns. Tests therefore register
 * WhenShown before the call that shows the dialog. For each test, the DialogTests fixture starts a
 * StandIn as HMO3524 on port 50000, creates a unique temp folder and points XDG_CONFIG_HOME at it.
 * Dispose restores the variable, stops the StandIn and deletes the folder.
 */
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
        /// <summary>
        /// Once timeoutMs passes without the form, the action is skipped but the close step still
        /// runs.
        /// </summary>
        public static Timer WhenShown(string formType, Action<Form> act, int timeoutMs = 30000)
        {
            Timer t = new Timer { Interval = 100 };
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == formType && x.Visible);
                if (f == null && DateTime.Now < end) return;
                // The timer is stopped before act, so the action runs once even if it pumps
                // messages or enters another modal loop.
                t.Stop();
                if (f != null) act(f);
                // a dialog still open here has failed the test: close it so that the test ends
                foreach (Form o in Application.OpenForms.Cast<Form>().ToArray()) if (o.GetType().Name == formType) o.Close();
            };
            t.Start();
            // The timer is returned so a caller can stop it early, as the autoconnect guard does,
            // or dispose it with using.
            return t;
        }
        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one control has the name.
        /// </summary>
        public static T Find<T>(Control c, string name) where T : Control { return (T)c.Controls.Find(name, true).Single(); }
    }

    /// <summary>
    /// The interface dialog, and Form_SelectDevice and HMInterfaceControl (with HMControlPortSettings), which
    /// the library offers and no program of the suite opens: the tests open them as a program would.
    /// </summary>
    public class DialogTests : IDisposable
    {
        // ISettings' default LAN port, which the dialog's first scan probes
        readonly InstrumentStandIn.InstrumentStandIn device = new InstrumentStandIn.InstrumentStandIn();
        /// <summary>
        /// The trailing separator lets file names be appended directly, as in dir + "default.cfg".
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "si" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        // HMInterfaceControl makes its folder under ApplicationData, which is XDG_CONFIG_HOME under Mono
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public DialogTests()
        {
            device.Start("HMO3524", 50000);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            // The variable is restored even when it was null, which removes it again.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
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
            // The second argument is false here and true in the autoconnect call below; dir is the
            // folder whose default.cfg is checked afterwards.
            MivomexIO io = new MivomexIO().SelectInterface("en-US", false, 0, true, dir);

            Assert.Contains("LAN [HMO3524]", items);      // the scan names the instrument behind each entry
            MivomexIO_Ethernet lan = Assert.IsType<MivomexIO_Ethernet>(io);
            Assert.Equal("HMO3524", lan.Name);
            Assert.Equal("127.0.0.1", lan.IP);
            Assert.Equal(50000, lan.Port);
            // The chosen entry's text is saved as LastPort in section "0".
            Assert.Equal("LAN [HMO3524]", new HConfiguration.CfgFile(dir + "default.cfg").getValue_String("0", "LastPort"));

            // autoconnect: the dialog stays hidden and connects to the saved entry on its own
            Timer guard = Ui.WhenShown("Form_SelectInterface", f => { }, 15000);
            MivomexIO again = new MivomexIO().SelectInterface("en-US", true, 0, true, dir);
            guard.Stop();
            Assert.IsType<MivomexIO_Ethernet>(again);
            Assert.Equal("HMO3524", again.Name);
        }

        [Fact]
        public void CancelReturnsNothing()
        {
            // Cancel closes the dialog without a choice, so SelectInterface returns null.
            Ui.WhenShown("Form_SelectInterface", f => Ui.Find<Button>(f, "SelectInterface_Button_Abbrechen").PerformClick());
            Assert.Null(new MivomexIO().SelectInterface("en-US", false, 0, true, dir));
        }

        [Fact]
        public void ShortOverloadOpensTheDialog()
        {
            // The using disposes the timer after the parameterless call returns.
            using (Ui.WhenShown("Form_SelectInterface", f => Ui.Find<Button>(f, "SelectInterface_Button_Abbrechen").PerformClick()))
                new MivomexIO().SelectInterface();
        }

        [Fact]
        public void SelectDeviceGivesTheChosenConnectionNamedAfterTheChosenInstrumentAndSavesIt()
        {
            // "*Oscilloscopes" becomes the tree's group node with the two models under it. The 2
            // is the default.cfg section checked at the end.
            Form_SelectDevice form = new Form_SelectDevice(new[] { "*Oscilloscopes", "HMO3524", "HMO2524" }, new MivomexIO(), "en-US", 2, dir);
            // The list is filled at construction, before ShowDialog, including the scan's LAN
            // entry.
            string[] items = Ui.Find<ListBox>(form, "listBox_interface").Items.Cast<object>().Select(o => o.ToString()).ToArray();
            TreeView tree = Ui.Find<TreeView>(form, "treeView1");
            Assert.Contains("LAN [HMO3524]", items);
            Assert.Equal(new[] { "HMO3524", "HMO2524" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            Ui.WhenShown("Form_SelectDevice", f =>
            {
                Ui.Find<ListBox>(f, "listBox_interface").SelectedItem = "LAN [HMO3524]";
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Ui.Find<CheckBox>(f, "CheckBox_Geraet_immer_Waehlen").Checked = true;
                Ui.Find<Button>(f, "SelectInterface_Button_OK").PerformClick();
            });
            // ShowDialog blocks until the timer's action presses OK.
            form.ShowDialog();

            MivomexIO_Ethernet lan = Assert.IsType<MivomexIO_Ethernet>(form.IO);
            Assert.Equal("HMO3524", lan.Name);
            Assert.Equal(50000, lan.Port);
            HConfiguration.CfgFile cfg = new HConfiguration.CfgFile(dir + "default.cfg");
            // With the checkbox set, section 2 holds Saved=True and the chosen IP.
            Assert.Equal("True", cfg.getValue_String("2", "Saved"));
            Assert.Equal("127.0.0.1", cfg.getValue_String("2", "IP"));
        }

        [Fact]
        public void InterfaceControlListsTheSavedEntriesIdentifiesTheSelectedOneAndSavesTheList()
        {
            File.WriteAllText(dir + "SelectInterface.ini", "[General]\nInterfacesCount=1\n[interfaces]\n0=LAN;127.0.0.1;50000\n");
            HMInterfaceControl control = new HMInterfaceControl();
            control.Folder = dir;
            Form host = new Form();
            host.Controls.Add(control);
            // The host is shown before LoadSettings. The tree then holds the COM, USB and LAN
            // groups, with the saved entry as the single LAN child.
            host.Show();
            control.LoadSettings();
            TreeView tree = Ui.Find<TreeView>(control, "Tree");
            Assert.Equal(new[] { "COM", "USB", "LAN" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode lanNode = tree.Nodes[2].Nodes.Cast<TreeNode>().Single();

            tree.SelectedNode = lanNode;
            HMControlPortSettings settings = Ui.Find<HMControlPortSettings>(control, "InterfaceSettings");
            Assert.Equal("127.0.0.1", Ui.Find<TextBox>(settings, "tLANIP").Text);
            Assert.Null(control.IO);                 // nothing identified yet
            // Selecting the node only fills the IP box. Refresh asks the StandIn, sets IO and
            // renames the node with the model.
            Ui.Find<Button>(settings, "bRefresh").PerformClick();
            Assert.Equal("HMO3524", control.IO.Name);
            Assert.Equal(DeviceType.HMO3524, control.IO.Instrument);
            Assert.Equal("LAN [HMO3524]", lanNode.Text);

            control.SaveSettings();
            HConfiguration.CfgFile cfg = new HConfiguration.CfgFile(dir + "SelectInterface.ini");
            int count = cfg.getValue_INT32("General", "InterfacesCount");
            // The saved entry is searched among all InterfacesCount entries rather than at a fixed
            // index.
            Assert.Contains("LAN;127.0.0.1;50000", Enumerable.Range(0, count).Select(i => cfg.getValue_String("interfaces", i.ToString())));
            host.Close();
        }

        [Fact]
        public void RefreshAndPingBeforeAnyInterfaceIsAssignedDoNothing()
        {
            HMControlPortSettings settings = new HMControlPortSettings();
            Form host = new Form();
            host.Controls.Add(settings);
            host.Show();
            // With no Interface assigned, both clicks must return without an exception and leave
            // Interface null.
            Ui.Find<Button>(settings, "bRefresh").PerformClick();
            Ui.Find<Button>(settings, "bPing").PerformClick();
            Assert.Null(settings.Interface);
            host.Close();
        }

        [Fact]
        public void LoadingTheSettingsAgainListsEachSavedEntryOnce()
        {
            HMInterfaceControl control = new HMInterfaceControl();
            control.Folder = dir;
            File.WriteAllText(control.Folder + "SelectInterface.ini", "[General]\nInterfacesCount=1\n[interfaces]\n0=LAN;127.0.0.1;50000\n");
            // Loading from the file and then loading again must not list the same entry twice.
            control.LoadSettings(HMInterfaceControl.HState.FromFile);
            control.LoadSettings();
            Assert.Single(Ui.Find<TreeView>(control, "Tree").Nodes[2].Nodes.Cast<TreeNode>());
        }

        [Fact]
        public void InterfaceControlStartsWhenItsSettingsFolderCannotBeMade()
        {
            // A plain file named "config" means the folder under it cannot be created, so the
            // control falls back to DefaultFolder with a trailing backslash.
            File.WriteAllText(dir + "config", "");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir + "config" + Path.DirectorySeparatorChar + "home");
            HMInterfaceControl control = new HMInterfaceControl();
            Assert.Equal(control.DefaultFolder + "\\", control.Folder);
        }
    }
}
