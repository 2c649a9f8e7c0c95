using System;
using System.Drawing;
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
                // Without a Global.set the first start opens FormSelectLanguage, so the handler is
                // set up before Start; index 1 of its list is expected to be de-DE, as asserted
                // below.
                ExplorerHost.OnDialog("FormSelectLanguage", f =>
                {
                    ((FormSelectLanguage)f).lLanguage.SelectedIndex = 1;
                    ((FormSelectLanguage)f).bOK.PerformClick();
                });
                MainForm m = x.Start();
                Assert.True(File.Exists(ExplorerHost.GlobalSet));
                // The first start creates the folders under My Documents; the host noted
                // beforehand which were missing and deletes only those on Dispose.
                Assert.True(Directory.Exists(Path.Combine(ExplorerHost.Documents, "HMExplorer", "Curve")));
                Assert.Equal("de-DE", m.Language);
                Assert.NotNull(m.rm);
                Assert.True(m.Visible);
                // Items[0] is the add-device tile, which AddDeviceOnLan and the last context-menu
                // test rely on.
                Assert.Equal("adddevice", x.Items[0].Item.Name);
            }
        }

        [Fact]
        public void ListsTheDemoConnectionAndTheModulesBesideTheExeAndScansPorts()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                // Virtual=True in the ini produces the demo device, while USB, COM and GPIB stay
                // off, so no real port is probed.
                x.WriteIni(true);
                x.Start();
                // Single also asserts that the demo connection is the only item of type Device.
                HItem demo = x.Items.Single(h => h.Type == ItemType.Device);
                Assert.Equal(ConnectionType.DEMO, demo.IO.ConnectionsType);
                Assert.Equal("HMO3524", demo.IO.Name);
                Assert.Equal(DeviceType.Virtual_Device, demo.SupportedDevices[0]);
                // The Test module entry comes from TestModul in this test assembly, which lies
                // beside the explorer's exe; its GetSupportedDevices returns "All".
                HItem modul = x.Find("Test module");
                Assert.Equal(ItemType.Modul, modul.Type);
                Assert.Equal(DeviceType.All, modul.SupportedDevices[0]);
                Assert.Contains(demo.Item, x.List.Items.Cast<ListViewItem>());
                Assert.Contains(modul.Item, x.List.Items.Cast<ListViewItem>());

                // The test treats scanMainMenu becoming enabled again as the end of the scan; the
                // demo device must still be listed afterwards.
                x.Click("scanMainMenu");
                Assert.True(ExplorerHost.WaitFor(() => x.Get<ToolStripMenuItem>("scanMainMenu").Enabled));
                Assert.Contains(demo, x.Items);
            }
        }
    
        [Fact]
        public void AddsTheInstrumentOnLanThroughTheInterfaceDialog()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.Instrument = new InstrumentStandIn.InstrumentStandIn();
                x.Instrument.Start("HMO3524", 0);
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                x.AddDeviceOnLan();

                HItem dev = x.Find("HMO3524");
                Assert.Equal(ItemType.DeviceUser, dev.Type);
                Assert.Equal("HMO3524", dev.IO.Name);
                Assert.Equal(DeviceType.HMO3524, dev.SupportedDevices[0]);
                // Column 1 shows the connection type with the address typed into the dialog.
                Assert.Equal("LAN 127.0.0.1", dev.Item.SubItems[1].Text);
                Assert.Contains(dev.Item, x.List.Items.Cast<ListViewItem>());
            }
        }

        [Fact]
        public void LocksRefreshesShowsAndRemovesADevice()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(true);
                x.Start();
                HItem demo = x.Items.Single(h => h.Type == ItemType.Device);

                // Locking the scanned demo device turns it into a DeviceUser entry, and column 3
                // then reads "Device added manually".
                ContextMenuStrip menu = x.OpenContextMenu(demo);
                menu.Items["lockportAppToolStripMenuItem"].PerformClick();
                x.CloseContextMenu();
                Assert.Equal(ItemType.DeviceUser, demo.Type);
                Assert.Equal("Device added manually", demo.Item.SubItems[3].Text);

                // Each menu action opens and closes the context menu around the click, as the
                // Opening and Closing handlers set up the entry the item acts on.
                x.OpenContextMenu(demo);
                x.Click("refreshSmallMenu");
                x.CloseContextMenu();
                // Refresh reconnects the demo device and fills column 2 with the text asserted
                // here.
                Assert.True(demo.connect);
                Assert.Equal("012345678", demo.Item.SubItems[2].Text);

                string port = null;
                // The properties dialog is a plain Form, so the handler matches the type name
                // "Form"; its text box t1 shows the port, here the demo's virtual port.
                ExplorerHost.OnDialog("Form", f => { port = ExplorerHost.Control<TextBox>(f, "t1").Text; f.Close(); });
                x.OpenContextMenu(demo);
                x.Click("propertySmallMenu");
                x.CloseContextMenu();
                Assert.Equal("DEMO VirtualPort", port);

                x.OpenContextMenu(demo);
                x.Click("removeSmallMenu");
                x.CloseContextMenu();
                // Removing drops the entry from both the explorer's ItemsH list and the ListView.
                Assert.DoesNotContain(demo, x.Items);
                Assert.DoesNotContain(demo.Item, x.List.Items.Cast<ListViewItem>());
            }
        }

        [Fact]
        public void RefreshMarksAnInstrumentThatNoLongerAnswers()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument();
                HItem dev = x.Find("HMO3524");
                Assert.True(dev.connect);
                x.Instrument.Stop();
                string message = null;
                ExplorerHost.OnDialog("MessageBoxForm", f => { message = f.Text; f.Close(); });
                x.OpenContextMenu(dev);
                x.Click("refreshSmallMenu");
                x.CloseContextMenu();
                Assert.False(dev.connect);
                Assert.Equal("HMO3524_dis", dev.Item.ImageKey);
                Assert.NotNull(message);
            }
        }

        [Fact]
        public void StartsAModuleWithTheDeviceChosenInTheStartWithDialog()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument();
                HItem dev = x.Find("HMO3524");
                string[] offered = null;
                // The list FormStartWith offers for an HMO3524 is captured: TestGeneratorModul
                // supports only HMF2550, so "Generator module" must be missing.
                ExplorerHost.OnDialog("FormStartWith", f =>
                {
                    FormStartWith s = (FormStartWith)f;
                    offered = s.lModuls.Items.Cast<string>().ToArray();
                    s.lModuls.SelectedItem = "Test module";
                    s.bStart.PerformClick();
                });
                x.Form.StartAppOrDevice(dev.Item, false);
                Assert.Contains("Test module", offered);
                Assert.DoesNotContain("Generator module", offered);
                // One construction through the (col, io) constructor: LastIO is the device's IO,
                // and the ExplorerCollection's first item wraps that same IO.
                Assert.Equal(1, TestModul.Started);
                Assert.Same(dev.IO, TestModul.LastIO);
                Assert.IsType<ExplorerCollection>(TestModul.LastCol);
                Assert.Same(dev.IO, TestModul.LastCol.GetItems()[0].MivomexIO);
            }
        }

        [Fact]
        public void StartsAModuleWithADeviceFromBothContextMenus()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument();
                HItem dev = x.Find("HMO3524");
                HItem modul = x.Find("Test module");

                // Items[0] is the start-with entry; for a device its submenu lists modules, for a
                // module it lists devices, and both paths build TestModul with the same IO, so the
                // count goes from 1 to 2.
                ToolStripMenuItem startWith = (ToolStripMenuItem)x.OpenContextMenu(dev).Items[0];
                startWith.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Test module").PerformClick();
                x.CloseContextMenu();
                Assert.Equal(1, TestModul.Started);
                Assert.Same(dev.IO, TestModul.LastIO);

                startWith = (ToolStripMenuItem)x.OpenContextMenu(modul).Items[0];
                startWith.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "HMO3524").PerformClick();
                x.CloseContextMenu();
                Assert.Equal(2, TestModul.Started);
                Assert.Same(dev.IO, TestModul.LastIO);
            }
        }

        [Fact]
        public void StartsAModuleWhenADeviceIsDraggedOntoIt()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument();
                // Large icons are set before the bounds are read, so the centres used below fall
                // on the two tiles as laid out in that view.
                x.Click("largeIconMainMenu");
                HItem dev = x.Find("HMO3524");
                HItem modul = x.Find("Test module");
                Rectangle d = dev.Item.Bounds, m = modul.Item.Bounds;
                // A drag is simulated by calling the list's mouse handlers directly: down on the
                // device's centre, move and up on the module's centre.
                x.Call("MainListView_MouseDown", x.List, new MouseEventArgs(MouseButtons.Left, 1, d.X + d.Width / 2, d.Y + d.Height / 2, 0));
                x.Call("MainListView_MouseMove", x.List, new MouseEventArgs(MouseButtons.Left, 0, m.X + m.Width / 2, m.Y + m.Height / 2, 0));
                x.Call("MainListView_MouseUp", x.List, new MouseEventArgs(MouseButtons.Left, 1, m.X + m.Width / 2, m.Y + m.Height / 2, 0));
                Assert.Equal(1, TestModul.Started);
                Assert.Same(dev.IO, TestModul.LastIO);
            }
        }

        [Fact]
        public void StartsAModuleOnItsOwn()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                // Starting the module with no device still builds it, but LastIO stays null and
                // only the ExplorerCollection is passed.
                x.Form.StartAppOrDevice(x.Find("Test module").Item, false);
                Assert.Equal(1, TestModul.Started);
                Assert.Null(TestModul.LastIO);
                Assert.IsType<ExplorerCollection>(TestModul.LastCol);
            }
        }

        [Fact]
        public void SwitchesViewModesAndShowsOrHidesDevicesModulesAndTheMenu()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(true);
                x.Start();
                foreach (var v in new[] { Tuple.Create("largeIconMainMenu", View.LargeIcon), Tuple.Create("smallIconSmallMenu", View.SmallIcon),
                    Tuple.Create("detailsIconMainMenu", View.Details), Tuple.Create("titelIconSmallMenu", View.Tile) })
                {
                    x.Click(v.Item1);
                    // Each view menu item must set the ListView's View mode to its matching value.
                    Assert.Equal(v.Item2, x.List.View);
                }
                HItem demo = x.Items.Single(h => h.Type == ItemType.Device);
                // The device and module items act as toggles: hiding devices removes the demo
                // entry, hiding modules too leaves the list empty, and clicking both again brings
                // every entry back.
                Action<string> viewMenu = item => { x.Get<ToolStripMenuItem>("viewMainMenu").ShowDropDown(); x.Click(item); };
                viewMenu("deviceIconMainMenu");
                Assert.DoesNotContain(demo.Item, x.List.Items.Cast<ListViewItem>());
                viewMenu("modulsIconMainMenu");
                Assert.Equal(0, x.List.Items.Count);
                viewMenu("deviceIconMainMenu");
                viewMenu("modulsIconMainMenu");
                Assert.Contains(demo.Item, x.List.Items.Cast<ListViewItem>());
                Assert.Contains(x.Find("Test module").Item, x.List.Items.Cast<ListViewItem>());

                x.Click("hideMenuMainMenu");
                Assert.False(x.Get<MenuStrip>("pTopMenu").Visible);
                // With the top menu hidden, it is shown again from the context menu opened on
                // empty space, which a null entry selects.
                x.OpenContextMenu(null);
                x.Click("showMenuSmallMenu");
                Assert.True(x.Get<MenuStrip>("pTopMenu").Visible);
            }
        }

        [Fact]
        public void SmallIconsShowsEveryEntryApartAfterTheSavedSizeIsApplied()
        {
            // Mono steps the Small icons columns by the narrowest column's width.
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(true);
                x.Start();
                x.Click("smallIconMainMenu");
                Rectangle[] b = x.List.Items.Cast<ListViewItem>().Select(i => i.Bounds).ToArray();
                // More than two entries keeps the pairwise check from passing on a near-empty
                // list; each pair of bounds must not overlap.
                Assert.True(b.Length > 2);
                for (int i = 0; i < b.Length; i++)
                    for (int j = i + 1; j < b.Length; j++)
                        Assert.False(b[i].IntersectsWith(b[j]), b[i] + " " + b[j]);
            }
        }

        [Fact]
        public void SettingsDialogTurnsTheDemoConnectionOnForTheNextStart()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                Assert.DoesNotContain(x.Items, h => h.Type == ItemType.Device);
                // The settings dialog turns on the virtual connection and switches to de-DE; both
                // show at once in sVirtual and Language.
                ExplorerHost.OnDialog("FormSettings", f =>
                {
                    FormSettings s = (FormSettings)f;
                    s.cVirtual.Checked = true;
                    s.cLanguage.SelectedItem = "de-DE";
                    s.bOK.PerformClick();
                });
                x.Click("settingsMainMenu");
                Assert.True(x.Form.sVirtual);
                Assert.Equal("de-DE", x.Form.Language);
                // Exit closes the form and saves the settings; the next Start builds a new
                // MainForm that must read de-DE and the demo device back.
                x.Click("exitMainMenu");

                x.Start();
                Assert.Equal("de-DE", x.Form.Language);
                Assert.Equal(ConnectionType.DEMO, x.Items.Single(h => h.Type == ItemType.Device).IO.ConnectionsType);
            }
        }

        [Fact]
        public void TrayIconBringsTheWindowBackAndItsExitSavesTheSettings()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                // Minimising needs a window manager, which Xvfb alone has not: the window is put
                // into the tray as MainForm_Resize does it.
                NotifyIcon tray = x.Get<NotifyIcon>("notifyIcon1");
                x.Form.ShowInTaskbar = false;
                tray.Visible = true;
                // A left click on the tray icon must hide it and restore the window to the taskbar
                // in Normal state.
                x.Call("notifyIcon1_MouseClick", tray, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.False(tray.Visible);
                Assert.True(x.Form.ShowInTaskbar);
                Assert.Equal(FormWindowState.Normal, x.Form.WindowState);

                // settings.ini is deleted first, so the assertion only holds if the tray menu's
                // exit item writes the file anew and closes the form.
                File.Delete(ExplorerHost.Ini);
                tray.ContextMenuStrip.Items["lockToolStripMenuItem"].PerformClick();
                Assert.True(x.Form.IsDisposed);
                Assert.Contains("Tray=True", File.ReadAllText(ExplorerHost.Ini));
            }
        }

        [Fact]
        public void ExceptionBrowserShowsAReportOfHMExceptionCreator()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                // A really thrown exception is passed to HMExceptionCreator, which writes its
                // report into the Errors folder the exception browser reads.
                try { throw new InvalidOperationException("probe of the report"); }
                catch (Exception e) { HMExceptionCreator.Create(e, MainForm.SettingsPathGlobal + "Errors\\"); }
                x.Click("exceptonBrowserToolStripMenuItem");
                FormHMException b = Application.OpenForms.OfType<FormHMException>().Single();
                // Selecting the first report fills lValues, where one row must be Error.Message
                // carrying the thrown text.
                b.lFiles.SelectedIndex = 0;
                Assert.Contains(b.lValues.Items.Cast<ListViewItem>(), i => i.Text == "Error.Message" && i.SubItems[1].Text == "probe of the report");
            }
        }

        [Fact]
        public void AboutShowsTheExplorerVersion()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                string text = null;
                // The About dialog is closed from the handler after its label text is read; the
                // text must contain "HMExplorer".
                ExplorerHost.OnDialog("AboutExplorer", f => { text = ((AboutExplorer)f).lText.Text; f.Close(); });
                x.Click("aboutMainMenu");
                Assert.Contains("HMExplorer", text);
            }
        }

        [Fact]
        public void ExitSavesSettingsAndTheNextStartRestoresDevicesAndLayout()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.Instrument = new InstrumentStandIn.InstrumentStandIn();
                x.Instrument.Start("HMO3524", 0);
                x.WriteGlobalSet("en-US");
                x.WriteIni(false);
                x.Start();
                x.AddDeviceOnLan();
                x.Click("detailsIconMainMenu");
                x.Click("hideMenuMainMenu");
                x.Form.Size = new Size(640, 420);
                x.Click("exitMainMenu");
                Assert.Contains("Viewmode=Details", File.ReadAllText(ExplorerHost.Ini));

                x.Start();
                HItem dev = x.Find("HMO3524");
                Assert.Equal(ItemType.DeviceUser, dev.Type);
                Assert.Equal(x.Instrument.Port.ToString(), dev.IO.GetParameter()[1]);
                Assert.Equal(View.Details, x.List.View);
                Assert.False(x.Get<MenuStrip>("pTopMenu").Visible);
                Assert.Equal(new Size(640, 420), x.Form.Size);
            }
        }

        [Fact]
        public void DimsTheModulesThatDoNotFitTheSelectedDeviceAndShowsAnOpenedDevice()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument();
                HItem dev = x.Find("HMO3524"), fits = x.Find("Test module"), other = x.Find("Generator module");
                // Selecting the device dims modules that do not support it: the generator module
                // is disabled and its image key gets the suffix "2", and both return on
                // deselection. DoEvents lets the selection events run first.
                dev.Item.Selected = true;
                Application.DoEvents();
                Assert.False(other.Enabled);
                Assert.Equal(other.ModulName + "2", other.Item.ImageKey);
                Assert.True(fits.Enabled);
                dev.Item.Selected = false;
                Application.DoEvents();
                Assert.True(other.Enabled);
                Assert.Equal(other.ModulName, other.Item.ImageKey);

                // Opening the IO directly must switch the device's icon to "HMO3524_opened" within
                // 5 s; the IO is closed again before the host is disposed.
                dev.IO.Open();
                Assert.True(ExplorerHost.WaitFor(() => dev.Item.ImageKey == "HMO3524_opened", 5));
                dev.IO.Close();
            }
        }
    
        [Fact]
        public void TheAddDeviceTileOffersNoRefreshLeftFromADevicesMenu()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.WriteGlobalSet("en-US");
                x.WriteIni(true);
                x.Start();
                // Opening the menu on a device first shows refresh; opening it next on the
                // add-device tile must hide both refresh and remove again.
                x.OpenContextMenu(x.Items.Single(h => h.Type == ItemType.Device));
                x.CloseContextMenu();
                Assert.True(x.Get<ToolStripMenuItem>("refreshSmallMenu").Available);
                x.OpenContextMenu(x.Items[0]);
                Assert.False(x.Get<ToolStripMenuItem>("refreshSmallMenu").Available);
                Assert.False(x.Get<ToolStripMenuItem>("removeSmallMenu").Available);
            }
        }
    
        [Fact]
        public void ListsPowerAndStartsItLikeTheOtherModules()
        {
            // Power.dll's WPF types do not load under Mono: the module is listed all the same,
            // and starting it ends in a report and a message instead of its window.
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument("HMC8015");
                HItem power = x.Items.Single(h => h.ModulName == "Power.dll:Power.MainForm");
                Assert.Equal(DeviceType.HMC8015, power.SupportedDevices.Single());
                string message = null;
                // Mono's message box keeps its text in a field of its own.
                ExplorerHost.OnDialog("MessageBoxForm", f => { message = f.Text + "|" + Tests.PriraRel.Dialog.Field<string>(f, "msgbox_text"); f.Close(); });
                // The message box handler is registered before the start-with handler; the failed
                // start must show the title "HMExplorer" and a text that begins with the module
                // label and a colon.
                ExplorerHost.OnDialog("FormStartWith", f => { ((FormStartWith)f).lModuls.SelectedItem = power.ModulLabel; ((FormStartWith)f).bStart.PerformClick(); });
                x.Form.StartAppOrDevice(x.Find("HMC8015").Item, false);
                Assert.StartsWith("HMExplorer|" + power.ModulLabel + ": ", message);
                // The failed start also writes a .hmex report into the directory that
                // Path.GetDirectoryName gives for SettingsPathGlobal.
                Assert.NotEmpty(Directory.GetFiles(Path.GetDirectoryName(MainForm.SettingsPathGlobal), "*.hmex"));
            }
        }
    }
}
