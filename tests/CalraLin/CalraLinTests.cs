using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalraLin;
using TalteVan;
using Xunit;

namespace Tests.CalraLin
{
    /// <summary>
    /// Runs MainForm as Program.Main starts it, with the settings under a temporary
    /// XDG_CONFIG_HOME (ApplicationData under Mono) and the spectrum analyzer stand-in on LAN.
    /// </summary>
    public class CalraLinFixture : IDisposable
    {
        /// <summary>
        /// The process id keeps the root of separate test runs apart; everything under it,
        /// including each test's settings folder, is deleted in Dispose.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "calralin-tests-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// Read while the field is initialised, before the constructor overwrites the variable;
        /// Dispose writes it back, and a null here removes the variable again.
        /// </summary>
        private readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public CalraLinFixture()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
            // the interface dialog probes its default LAN address first: this machine
            Environment.SetEnvironmentVariable("MIVOMEX_LAN_IP", "127.0.0.1");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldXdg);
            // A failed delete, for example of a file still held open, is ignored so that cleanup
            // never fails a test; the folder is then left in the temp directory.
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }
    }

    public abstract class CalraLinTestBase : IClassFixture<CalraLinFixture>, IDisposable
    {
        protected readonly CalraLinFixture fx;
        protected MainForm form;
        protected InstrumentStandIn.InstrumentStandIn standIn;

        protected CalraLinTestBase(CalraLinFixture f)
        {
            fx = f;
            // settings of a first run in each test
            string config = Path.Combine(fx.Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(config);
            // The variable is process-wide and is not restored per test: the next test replaces
            // it, and the fixture's Dispose restores the original after the class.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
        }

        public virtual void Dispose()
        {
            // The form can already be disposed, as after the Exit menu item in
            // Settings_KeptBetweenRuns, so it is closed only when still alive; Saved is set before
            // Close.
            if (form != null && !form.IsDisposed)
            {
                form.Saved = true;
                form.Close();
                form.Dispose();
            }
            // Tests that never connect leave standIn null.
            if (standIn != null) standIn.Stop();
        }

        protected MainForm Start()
        {
            form = new MainForm();
            form.Show();
            // The condition is always false, so the loop runs the full 200 ms and the newly shown
            // form handles its pending messages before the test acts on it.
            Pump(() => false, 200);
            return form;
        }

        /// <summary>
        /// The condition is checked before each round, so one that already holds returns at once
        /// without DoEvents. A timeout returns silently, which is why callers assert the condition
        /// again afterwards. DoEvents is what fires the WhenOpen and message box timers while a
        /// test waits.
        /// </summary>
        protected static void Pump(Func<bool> until, int timeoutMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!until() && sw.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        protected static T Field<T>(object o, string name)
        {
            // Looks the field up on the runtime type, public or not. A wrong name gives null from
            // GetField and a NullReferenceException, and a wrong T gives an InvalidCastException,
            // so a renamed control fails the test loudly.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        protected ToolStripItem Item(string name) { return Field<ToolStripItem>(form, name); }

        protected void Click(string name)
        {
            ToolStripItem it = Item(name);
            // Checking Enabled first makes a click on a disabled item fail the test instead of
            // doing nothing.
            Assert.True(it.Enabled, name + " enabled");
            // A split button's main part raises ButtonClick, which PerformButtonClick fires;
            // PerformClick on it would only raise Click.
            if (it is ToolStripSplitButton) ((ToolStripSplitButton)it).PerformButtonClick(); else it.PerformClick();
            Application.DoEvents();
        }

        protected void Call(string handler, params object[] args)
        {
            // Handlers are found by name. With no arguments they get the form as sender and
            // EventArgs.Empty, which is the shape of a WinForms event handler.
            MethodInfo m = typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (args.Length == 0) args = new object[] { form, EventArgs.Empty };
            m.Invoke(form, args);
            Application.DoEvents();
        }

        /// <summary>
        /// Acts on the first visible form of type T (a modal dialog) once it is open.
        /// </summary>
        protected static void WhenOpen<T>(Action<T> act) where T : Form
        {
            WhenOpen(f => f is T, f => act((T)f));
        }

        protected static void WhenOpen(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, including inside a modal dialog's own
            // message loop. So act can run while ShowDialog still blocks the code that opened the
            // dialog.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 50;
            int ticks = 0;
            t.Tick += delegate
            {
                // OpenForms lists forms in opening order, so the first visible match is the oldest
                // one.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                // Polls every 50 ms and gives up after 301 ticks, about 15 seconds. On giving up,
                // act never runs and a dialog that opens later is not handled.
                if (f != null || ++ticks > 300)
                {
                    t.Stop();
                    t.Dispose();
                    if (f != null) act(f);
                }
            };
            t.Start();
        }

        /// <summary>
        /// Types a path into Mono's file dialog and presses its Open/Save button.
        /// </summary>
        protected static void WhenFileDialog(string path)
        {
            // The file dialog is recognised by its type name together with an editable combo box,
            // which is the file name box. The "&" of a mnemonic is stripped before comparing the
            // button text.
            WhenOpen(f => f.GetType().Name == "DialogForm" && All(f).OfType<ComboBox>().Any(c => c.DropDownStyle == ComboBoxStyle.DropDown), f =>
            {
                ComboBox name = All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                Button ok = All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                ok.PerformClick();
            });
        }

        protected static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Yields every descendant depth-first: a control comes before its own children, so
            // nested panels are searched too.
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>
        /// New measurement through Data -> New with the given grid in the setup dialog.
        /// </summary>
        protected void NewMeasurement(ulong start, ulong stop, ulong step)
        {
            // Registered before the click below, because the click opens SetupForm modally and
            // returns only after OK has closed it.
            WhenOpen<SetupForm>(f =>
            {
                f.Setup.StartFrequency = start;
                f.Setup.StopFrequency = stop;
                f.Setup.StepFrequency = step;
                f.Setup.MeasTime = 0.02f;
                f.button_OK.PerformClick();
            });
            Click("toolStripMenuItem_Data_NewMeasurement");
        }

        /// <summary>
        /// Starts the analyzer stand-in and connects it through Device -> connect: the interface
        /// dialog (autoconnect) takes the LAN interface stored in its settings file.
        /// </summary>
        protected void ConnectStandIn()
        {
            InstrumentStandIn.InstrumentStandIn s = new InstrumentStandIn.InstrumentStandIn();
            // Port 0 is passed, and the port in use is read back from Port when the settings file
            // is written.
            s.Start("HMS3010", 0);
            ConnectStandIn(s);
            Assert.NotNull(form.device.Spectrumanalyzer);
        }

        protected void ConnectStandIn(InstrumentStandIn.InstrumentStandIn s, List<string> boxTitles = null)
        {
            standIn = s;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VelreFen\\BrasaLia\\HM PreCom EMC\\";
            Directory.CreateDirectory(dir);
            // The stored LAN address, port and LastPort entry are what the interface dialog takes
            // on autoconnect, so no dialog needs to be filled in.
            File.WriteAllText(dir + "default.cfg", "[0]\nBaudrate=0\nHandshake=0\nParity=0\nStopbits=0\nIP=127.0.0.1\nPort=" + standIn.Port + "\nLastPort=LAN [HMS3010]\n");
            // Runs only while Add runs and is disposed right after. When a list is given, it
            // records the title of every message box it closes.
            System.Windows.Forms.Timer boxes = CloseMessageBoxes(boxTitles);
            // The opening handler is called directly because the test never opens the menu; after
            // it has run, the Add item is looked up among the drop-down items by name.
            Call("toolStripMenuItem_Device_DropDownOpening");
            ((ToolStripMenuItem)Item("toolStripMenuItem_Device")).DropDownItems["toolStripMenuItem_Device_Add"].PerformClick();
            boxes.Dispose();
            Call("toolStripMenuItem_Device_DropDownClosed");
        }

        /// <summary>
        /// The interface dialog's probe of its default LAN port (nothing listens there) reports
        /// the refused connection in a message box: closed while the dialog runs.
        /// </summary>
        protected static System.Windows.Forms.Timer CloseMessageBoxes(List<string> titles = null)
        {
            System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
            boxes.Interval = 50;
            boxes.Tick += delegate
            {
                // ToList copies the matching forms first, because closing a form changes OpenForms
                // while it would still be enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm").ToList()) { titles?.Add(f.Text); f.Close(); }
            };
            boxes.Start();
            return boxes;
        }

        protected void Premeasure()
        {
            Click("toolStripMainButton_StartPremeasure");
            // Asserting Running right after the click shows that the start button sets it before
            // returning; the wait then allows up to 60 seconds.
            Assert.True(form.measurement.Running);
            Pump(() => !form.measurement.Running, 60000);
            Assert.False(form.measurement.Running);
        }
    }

    public class MeasuringTests : CalraLinTestBase
    {
        public MeasuringTests(CalraLinFixture f) : base(f) { }

        [Fact]
        public void Connect_ThroughInterfaceDialog_ThenChooseAmongInstruments()
        {
            Start();
            standIn = new InstrumentStandIn.InstrumentStandIn();
            standIn.Start("HMS3010", 0);
            // first run: nothing stored, the dialog shows; LAN address typed, scanned, chosen
            WhenOpen(f => f.GetType().Name == "Form_SelectInterface", f =>
            {
                Field<TextBox>(f, "textBox_LAN_IP").Text = "127.0.0.1";
                Field<TextBox>(f, "textBox_LAN_Port").Text = standIn.Port.ToString();
                Field<Button>(f, "Transfer_Button_Refresh").PerformClick();
                ListBox list = Field<ListBox>(f, "listBox_interface");
                // Single throws unless Refresh listed exactly one entry with this name.
                list.SelectedItem = list.Items.Cast<string>().Single(i => i == "LAN [HMS3010]");
                Field<Button>(f, "SelectInterface_Button_OK").PerformClick();
            });
            System.Windows.Forms.Timer boxes = CloseMessageBoxes();
            Call("toolStripMenuItem_Device_DropDownOpening");
            ((ToolStripMenuItem)Item("toolStripMenuItem_Device")).DropDownItems["toolStripMenuItem_Device_Add"].PerformClick();
            boxes.Dispose();
            Call("toolStripMenuItem_Device_DropDownClosed");
            Assert.NotNull(form.device.Spectrumanalyzer);
            Assert.Equal("HMS3010", form.device.Name);
            Assert.True(Item("toolStripMenuItem_Measurement_New").Enabled);

            // the Device menu now lists the instrument, checked; choosing it keeps it
            Call("toolStripMenuItem_Device_DropDownOpening");
            ToolStripMenuItem dev = (ToolStripMenuItem)Item("toolStripMenuItem_Device");
            ToolStripMenuItem listed = dev.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.StartsWith("HMS3010"));
            Assert.True(listed.Checked);
            listed.PerformClick();
            Assert.NotNull(form.device.Spectrumanalyzer);
        }

        /// <summary>The analyzer stand-in with a firmware older than the program needs.</summary>
        private class OldFirmwareStandIn : InstrumentStandIn.InstrumentStandIn
        {
            public OldFirmwareStandIn()
            {
                // Start runs first, so FamilyCommand already holds the analyzer's handler when it
                // is wrapped. Every command except *IDN is passed on unchanged.
                Start("HMS3010", 0);
                Func<Command, bool> analyzer = FamilyCommand;
                FamilyCommand = c =>
                {
                    if (c.Header != "*IDN") return analyzer(c);
                    // Replaces the version in the analyzer identity, so the reply ends
                    // "HW50010003,SW02.010" instead of "SW02.030".
                    c.Reply(Identity.Replace("SW02.030", "SW02.010") + "\n");
                    return true;
                };
            }
        }

        [Fact]
        public void Connect_OldFirmware_IsRefused()
        {
            Start();
            List<string> boxes = new List<string>();
            ConnectStandIn(new OldFirmwareStandIn(), boxes);
            Assert.Null(form.device.Spectrumanalyzer);
            // The refusal shows as a message box titled with the program name, which the box
            // closer collected.
            Assert.Contains(form.NameOfThisSoftware, boxes);
            NewMeasurement(1000000, 2000000, 100000);
            // Even with a measurement present, the premeasure stays disabled because no analyzer
            // is connected.
            Assert.False(Item("toolStripMainButton_StartPremeasure").Enabled);
        }

        [Fact]
        public void NewMeasurement_WithSetup_ShowsEmptyPlot()
        {
            Start();
            NewMeasurement(1000000, 2000000, 100000);
            Assert.True(form.measurement.Exists);
            // 1 MHz to 2 MHz in 100 kHz steps, both ends included: (2000000 − 1000000) / 100000 +
            // 1 = 11 frequencies.
            Assert.Equal(11, form.measurement.freqPool.Count);
            Assert.True(form.zedPlotter.Visible);
            // no analyzer yet: nothing to measure with
            Assert.False(Item("toolStripMainButton_StartPremeasure").Enabled);
            Assert.True(Item("toolStripMenuItem_Measurement_MeasurementSetup").Enabled);
        }

        [Fact]
        public void NewMeasurement_StartAboveStop_IsRefusedWithMessage()
        {
            Start();
            string shown = null;
            WhenOpen<SetupForm>(f =>
            {
                f.Setup.StartFrequency = 2000000;
                f.Setup.StopFrequency = 1000000;
                // Registered inside the setup callback and before OK, because OK shows the message
                // box modally; after the box is closed, Cancel closes the setup dialog.
                WhenOpen(m => m.GetType().Name == "MessageBoxForm", m => { shown = Field<string>(m, "msgbox_text"); m.Close(); });
                f.button_OK.PerformClick();
                f.button_Cancel.PerformClick();
            });
            Click("toolStripMenuItem_Data_NewMeasurement");
            Assert.Equal("Invalid input", shown);
            Assert.False(form.measurement.Exists);
        }

        [Fact]
        public void Premeasure_EachDetector_DrawsSpectrumAsItComes()
        {
            Start();
            ConnectStandIn();
            NewMeasurement(26000000, 28000000, 50000);
            foreach (string det in new[] { "PEAK", "AVG", "RMS" })
            {
                Click("toolStripMainButton_StartPremeasure_Select" + det);
                int progress = 0, partial = 0;
                // Counts progress events, and those seen while some level is still NaN. A partial
                // count above zero shows the plot filled in before the scan ended.
                EventHandler h = delegate
                {
                    progress++;
                    if (form.measurement.spectrum.Levels.Any(double.IsNaN)) partial++;
                };
                form.measurement.PreMeasureProgress += h;
                Premeasure();
                form.measurement.PreMeasureProgress -= h;
                Assert.Equal(det, form.measurement.DeviceMeasurement.Detector.ToString());
                Assert.Equal(MeasurementResult.Finished, form.measurement.LastResult);
                Assert.True(progress > 1 && partial > 0, "drawn point by point");
                // 26 MHz to 28 MHz in 50 kHz steps: 2000000 / 50000 + 1 = 41 points.
                Assert.Equal(41, form.measurement.spectrum.Count);
                Assert.DoesNotContain(form.measurement.spectrum.Levels, double.IsNaN);
                // the carrier of the stand-in at 27.12 MHz is the highest point
                int max = form.measurement.spectrum.Levels.IndexOf(form.measurement.spectrum.Levels.Max());
                Assert.InRange(form.measurement.freqPool.Frequencies[max], 26900000, 27300000);
            }
            Assert.False(form.Saved);
        }

        [Fact]
        public void StopAndRestart_Premeasure()
        {
            Start();
            ConnectStandIn();
            // 1 MHz to 30 MHz in 1 kHz steps gives 29001 points, a scan long enough to be stopped
            // before it ends.
            NewMeasurement(1000000, 30000000, 1000);

            Click("toolStripMainButton_StartPremeasure");
            Pump(() => form.measurement.spectrum.Levels.Any(l => !double.IsNaN(l)), 20000);
            Click("toolStripMenuItem_Measurement_Restart");
            // stopped, then started again by itself
            Pump(() => form.measurement.LastResult == MeasurementResult.Aborted, 30000);
            Assert.Equal(MeasurementResult.Aborted, form.measurement.LastResult);
            Pump(() => form.measurement.Running, 5000);
            Assert.True(form.measurement.Running);

            Pump(() => form.measurement.spectrum.Levels.Any(l => !double.IsNaN(l)), 20000);
            Click("toolStripMainButton_StopMeasure");
            Pump(() => !form.measurement.Running, 30000);
            Assert.Equal(MeasurementResult.Aborted, form.measurement.LastResult);
            // A stopped scan leaves its unmeasured points NaN.
            Assert.Contains(form.measurement.spectrum.Levels, double.IsNaN);
            Assert.True(Item("toolStripMainButton_StartPremeasure").Enabled);
        }

        [Fact]
        public void Finalmeasure_AtPeaksMarkedForIt()
        {
            Start();
            ConnectStandIn();
            NewMeasurement(26000000, 28000000, 50000);
            Premeasure();
            // The text boxes are filled before PeakDetect, which then finds exactly two peaks.
            // Clearing FinalMeasure on the second one means the final measurement should pass it
            // by.
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakWidth").Text = "5";
            Field<ToolStripTextBox>(form, "toolStripPeaksTextBox_PeakNumber").Text = "2";
            Click("toolStripPeaksButton_PeakDetect");
            Assert.Equal(2, form.peaklist.GetPeaksCount());
            form.peaklist.blPeaks[1].FinalMeasure = false;

            Click("toolStripMainButton_StartFinalmeasure");
            Pump(() => !form.measurement.Running, 60000);
            Assert.Equal(3, form.peaklist.blPeaks[0].Source);
            Assert.InRange(form.peaklist.blPeaks[0].Frequency, 26900000, 27300000);
            Assert.True(form.peaklist.blPeaks[0].Level > 50);
            Assert.Equal(1, form.peaklist.blPeaks[1].Source);
        }

        [Fact]
        public void Demodulation_OfSelectedPeak_WithTypeDurationVolume()
        {
            Start();
            ConnectStandIn();
            NewMeasurement(26000000, 28000000, 50000);
            Premeasure();
            Click("toolStripPeaksButton_PeakDetect");
            Click("toolStripPeakSplitButton_Demod_Type_AM");
            Click("toolStripPeakSplitButton_Demod_Duration_1s");
            Click("toolStripPeakSplitButton_Demod_Volume_30");
            Assert.False(((ToolStripMenuItem)Item("toolStripPeakSplitButton_Demod_Type_FM")).Checked);
            Assert.False(((ToolStripMenuItem)Item("toolStripPeakSplitButton_Demod_Duration_2s")).Checked);

            ToolStripItem demod = Item("toolStripPeakSplitButton_Demod");
            string off = demod.Text;
            Click("toolStripPeakSplitButton_Demod");
            Assert.NotEqual(off, demod.Text);
            // Timed from after the click: the button text returns to its earlier value when
            // playing ends, which with the 1 s duration takes at least 1000 ms.
            Stopwatch sw = Stopwatch.StartNew();
            Pump(() => demod.Text == off, 20000);
            Assert.Equal(off, demod.Text);
            Assert.True(sw.ElapsedMilliseconds >= 1000, "played for the duration");
        }
    }

    public class ProgramTests : CalraLinTestBase
    {
        public ProgramTests(CalraLinFixture f) : base(f) { }

        [Fact]
        public void LanguageSwitch_GermanAndBack()
        {
            Start();
            ToolStripMenuItem de = (ToolStripMenuItem)Item("toolStripMenuItem_Language_German");
            ToolStripMenuItem en = (ToolStripMenuItem)Item("toolStripMenuItem_Language_English");
            Click("toolStripMenuItem_Language_German");
            Assert.Equal("Datei", Item("toolStripMenuItem_Data").Text);
            Assert.True(de.Checked);
            Assert.False(en.Checked);
            Click("toolStripMenuItem_Language_English");
            Assert.Equal("Data", Item("toolStripMenuItem_Data").Text);
            Assert.False(de.Checked);
            // Checks that the resource lookup gives English again after switching back.
            Assert.Equal("Detector", Calraro.Common.GetString("PeakSource_Detector", form.resourcemanager));
        }

        [Fact]
        public void Settings_KeptBetweenRuns()
        {
            Start();
            Click("toolStripMenuItem_Language_German");
            NewMeasurement(1000000, 2000000, 100000);
            Click("toolStripMainButton_PlotterLinLog");
            Assert.True(((ToolStripButton)Item("toolStripMainButton_PlotterLinLog")).Checked);
            Call("markerToolStripMenuItem_Click");   // hides the marker panel (item was checked)
            // Exit closes and disposes the form. XDG_CONFIG_HOME is unchanged within the test, so
            // the second Start reads the settings the first run stored.
            Click("toolStripMenuItem_Data_Exit");
            Assert.True(form.IsDisposed);

            Start();
            Assert.Equal("Datei", Item("toolStripMenuItem_Data").Text);
            Assert.True(((ToolStripButton)Item("toolStripMainButton_PlotterLinLog")).Checked);
            Assert.True(form.plotter.Log);
            // The collapsed panel is the marker panel hidden by the handler called above.
            Assert.True(Field<SplitContainer>(form, "splitContainerVertLower").Panel2Collapsed);
        }
    }
}
