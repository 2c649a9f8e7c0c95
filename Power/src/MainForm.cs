/*
 * Runs the main window of a power-analyzer module. The constructor builds the controls, restores
 * the log folder and language from a shared settings file, attaches this form to the events of one
 * bgPowerWorker and hands that worker to each view before a device is chosen. SelectConnection
 * binds the chosen instrument to the worker and starts a settings read. The read and write
 * progress handlers, the start and completion handlers and IsDeviceConnected together keep the
 * Start, Stop, range and logging buttons matched to what the worker reports. The Start handler
 * builds the measurement list from the device options and arms two operation events before
 * StartMeasument; the receive handler then updates the rate spinner, range labels, register labels
 * and error button. The static methods at the end give the explorer a label, version, description,
 * device list and icons without needing a form instance.
 */
namespace Power
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using CalraLin;
    using TalteVan;
    using TalteVan.Poweranalyzer;
    using BriviNor;

    /// <summary>
    /// Main window of the module. It connects to one power analyzer, hands the shared worker to
    /// every view and keeps the start, stop, range and logging buttons in step with the connection
    /// state.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// With io set, the connection is tried without asking the user; with null,
        /// SelectConnection shows this form and opens the device dialog. The worker is a field, so
        /// every view wired below gets the same instance and reads the same Settings object.
        /// </summary>
        public MainForm(BriviNor.MivomexIOCollection col, BriviNor.MivomexIO io)
        {
            // InitializeComponent has to run first, because every control used below is created
            // there, including the WPF parts stored in wpfParts.
            this.InitializeComponent();
            // The icon is made from the handle of the MainIcon32 bitmap resource; SelectConnection
            // gives the device dialog its icon the same way.
            base.Icon = System.Drawing.Icon.FromHandle(Power.Properties.Resources.MainIcon32.GetHicon());
            // GetInfoForExplorer ignores the language, so calling it before LoadFolder sets
            // Language still gives the final title.
            base.Text = GetInfoForExplorer(this.Language)[0] + " " + GetInfoForExplorer(this.Language)[1];
            // The designer texts of these three labels are cleared. The progress, start and
            // receive handlers fill them later.
            this.MeasurementsPerSecondLabel.Text = "";
            this.lOPERRegister.Text = "";
            this.lQUESTRegister.Text = "";
            // The interface collection is kept because SelectConnection passes it to the device
            // dialog whenever the user has to choose.
            this.interfaces = col;
            // This replaces the field default, which lists the HMC8015 only, with the list parsed
            // from the Devices resource string. GetSupportedDevices hands the same string to the
            // explorer.
            this.SuppDevices = BriviNor.DeviceToEnum.ConvertStringToEnums(Power.Properties.Resources.Devices);
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(this.SettingsPath))
            {
                Directory.CreateDirectory(this.SettingsPath);
            }
            // This must run before SelectConnection, because the device dialog takes its labels
            // from rm, which LoadFolder sets through LoadLanguage.
            this.LoadFolder();
            // Without a log folder from Global.set the logs go to the module's own folder.
            if (this.Curve == "")
            {
                // Curve is the log folder. bRecord_Click copies it into the recorder's StreamPath
                // on every call, so this fallback reaches the recorder at the first call below.
                this.Curve = this.SettingsPath;
            }
            // Handlers are attached before SelectConnection, so the settings read it starts
            // reports its progress to this form.
            this.Worker.MeasurementIsStarted += new MeasurementIsStartedEventHandler(this.Worker_MeasurementIsStarted);
            this.Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(this.Worker_MeasurementIsReceived);
            this.Worker.MeasurementIsCompleted += new MeasurementIsCompletedEventHandler(this.Worker_MeasurementIsCompleted);
            this.Worker.SettingsReadProgressIsChanged += new SettingsReadProgressEventHandler(this.Worker_SettingsReadProgressIsChanged);
            this.Worker.SettingsWriteProgressIsChanged += new SettingsWriteProgressEventHandler(this.Worker_SettingsWriteProgressIsChanged);
            // The device object is created after the handlers are attached and before
            // SelectConnection, which calls ChooseDevice on it.
            this.device = new TalteVan.HMDevice();
            this.SelectConnection(io);
            
            // From here on each consumer gets the same worker instance, so all views work on the
            // one Worker.Settings object.
            this.Recoder.Worker = this.Worker;
            this.Trendchart.Worker = this.Worker;
            // The trend chart control needs both the chart object and the worker; the designer
            // leaves both null.
            this.TrendChartControl.Trendchart = this.Trendchart;
            this.TrendChartControl.Worker = this.Worker;
            // Adding the control raises ControlAdded, which resizes the graph panel's children.
            this.flowLayoutPanel1.Controls.Add(this.InrushControl1);
            // InrushControl1 is a field and not a designer control, so it becomes the last child
            // of the graph panel. It stays visible until HandleGUILayout applies tInrushVisible,
            // which starts unchecked.
            this.InrushControl1.Worker = this.Worker;
            this.waveformControl1.Worker = this.Worker;
            this.numericListControl1.Worker = this.Worker;
            this.hmC8015SettingsControl1.Worker = this.Worker;
            // debugSettings hides itself instead of closing when the user closes it, so this
            // handler can uncheck tDebugVisible when the window goes away.
            this.debugSettings.Worker = this.Worker;
            this.debugSettings.VisibleChanged += new EventHandler(this.debugSettings_VisibleChanged);
            // The register window is handled the same way: its visibility is copied into
            // tRegistersVisible.
            this.EventRegisters.Worker = this.Worker;
            this.EventRegisters.VisibleChanged += new EventHandler(this.EventRegisters_VisibleChanged);
            // bRecord starts unchecked, so this call clears the logging label, sets the recorder's
            // path and file name, and turns StartRecord off.
            this.bRecord_Click(this.bRecord, new EventArgs());
            // The error button stays hidden until ShowError reports the first error.
            this.toolStripDropDownButton1.Visible = false;
            // This applies the designer's starting toggles. Trend chart, harmonics and waveform
            // are on and inrush is off, so the numeric list gets a fixed 215 px and the graph
            // column gets the rest.
            this.HandleGUILayout();
        }

        /// <summary>
        /// This constructor has no preselected interface, so the user always has to pick a device
        /// in the dialog.
        /// </summary>
        public MainForm(BriviNor.MivomexIOCollection col)
            : this(col, null)
        {
        }

        /// <summary>
        /// With io null, the form is shown and the user picks a supported device; a cancelled
        /// dialog leaves the form disconnected.
        /// </summary>
        public void SelectConnection(BriviNor.MivomexIO io)
        {
            if (io == null)
            {
                // Show makes the main window visible before the modal dialog opens. When the
                // constructor calls this method, this is where the window first appears.
                base.Show();
                // The dialog gets the stored interface collection and only the device types in
                // SuppDevices.
                SelectDeviceForm form = new SelectDeviceForm(this.interfaces, this.SuppDevices);
                // The dialog is centred horizontally on the pointer, with its top edge at the
                // pointer.
                form.Location = new Point(MousePosition.X - (form.Width / 2), MousePosition.Y);
                form.Icon = System.Drawing.Icon.FromHandle(Power.Properties.Resources.MainIcon32.GetHicon());
                // The dialog title is the module label alone, index 0 of GetInfoForExplorer,
                // without the version.
                form.Text = GetInfoForExplorer(this.Language)[0];
                // The button captions come from rm, so LoadLanguage must have run before this
                // point.
                form.Label_Cancel = this.rm.GetString("Cancel");
                form.Label_OK = this.rm.GetString("OK");
                form.Label_Select = this.rm.GetString("SelectDevice");
                form.ShowDialog();
                // The code checks the dialog's own Result property, not the value ShowDialog
                // returns. Any result other than OK leaves io null.
                if (form.Result == DialogResult.OK)
                {
                    io = form.SelectedItem.MivomexIO;
                }
            }
            // An instrument that does not answer as the HMC8015 leaves the form disconnected.
            if (io != null && !this.device.ChooseDevice(io))
            {
                io = null;
            }
            if (io != null)
            {
                // The worker is bound to device.MivomexIO, the same object that
                // MainForm_FormClosing later marks as not busy and closes.
                this.Worker.Device = this.device.MivomexIO;
                // IsBusy is set before the settings read starts. MainForm_FormClosing clears it
                // again before closing the connection.
                this.device.Poweranalyzer.IO.IsBusy = true;
                this.Worker.StartReadSettings();
                // With state false, Start is shown and the range, record and stop buttons stay
                // disabled until the settings read reports 100 percent.
                this.IsDeviceConnected(false, false);
            }
            else
            {
                // With no device, IsDeviceConnected(false, ...) leaves Start enabled and shown. A
                // later Start click then finds no worker device and opens the dialog again.
                this.IsDeviceConnected(false, true);
            }
        }

        /// <summary>
        /// Null and any language other than the four listed fall back to the English resources.
        /// </summary>
        private void LoadLanguage()
        {
            // Language holds either the field default en-US or the fifth value read from
            // Global.set.
            string language = this.Language;
            if (language != null)
            {
                // en-US skips the four tests below and reaches the English manager at the end. An
                // unlisted code, for example it-IT, fails all four tests and ends there too.
                if (!(language == "en-US"))
                {
                    if (language == "de-DE")
                    {
                        // Each manager is given an embedded resource base name. The constructor
                        // only records the name; a missing resource fails only when a string is
                        // first looked up.
                        this.rm = new System.Resources.ResourceManager("Power.Language_de", typeof(MainForm).Assembly);
                        return;
                    }
                    if (language == "es-ES")
                    {
                        this.rm = new System.Resources.ResourceManager("Power.Language_es", typeof(MainForm).Assembly);
                        return;
                    }
                    else if (language == "fr-FR")
                    {
                        this.rm = new System.Resources.ResourceManager("Power.Language_fr", typeof(MainForm).Assembly);
                        return;
                    }
                    else if (language == "ru-RU")
                    {
                        this.rm = new System.Resources.ResourceManager("Power.Language_ru", typeof(MainForm).Assembly);
                        return;
                    }
                }
                this.rm = new System.Resources.ResourceManager("Power.Language_en", typeof(MainForm).Assembly);
            }
            else
            {
                this.rm = new System.Resources.ResourceManager("Power.Language_en", typeof(MainForm).Assembly);
            }
        }

        /// <summary>
        /// Restores the log folder and language from Global.set, then builds the resource manager.
        /// Without the file, the defaults "" and "en-US" stay; errors only go to the console.
        /// </summary>
        private void LoadFolder()
        {
            try
            {
                // Global.set is read from SettingsPathGlobal. This form does not create that
                // folder, so when it is missing the defaults stay.
                if (File.Exists(this.SettingsPathGlobal + "Global.set"))
                {
                    System.Console.WriteLine("Start to load settings from Global.set");
                    Stream stream = File.OpenRead(this.SettingsPathGlobal + "Global.set");
                    if (stream != null)
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        // The binder throws for every type it is asked to resolve, so any record
                        // that needs type binding ends the load in the catch below.
                        formatter.Binder = new StringOnlyBinder();

                        // The reads must stay in the order the file was written. The first, second
                        // and fourth values are read only to move past them; the third is the log
                        // folder and the fifth the language.
                        formatter.Deserialize(stream);
                        formatter.Deserialize(stream);
                        // The cast throws if the third record is not a string. The catch then only
                        // prints the message, and Curve keeps its default.
                        this.Curve = (string)formatter.Deserialize(stream);
                        formatter.Deserialize(stream);
                        this.Language = (string)formatter.Deserialize(stream);

                        stream.Close();
                        
                        // At construction time the form is not yet shown when Invalidate and
                        // Refresh run.
                        this.Invalidate();
                    }

                    this.Refresh();
                }
                // This sits after the file read so a language from Global.set is used. An
                // exception from the read skips this line.
                this.LoadLanguage();
            }
            catch (Exception exception)
            {
                // Only the message text is written, with no line break. Values read before the
                // failure are kept.
                System.Console.Write(exception.Message);
            }
        }

        /// <summary>
        /// This binder's one override throws with the type name, so the message that LoadFolder's
        /// catch prints names the record type it met.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in settings file: " + typeName);
            }
        }

        /// <summary>
        /// This method is attached to FormClosing in InitializeComponent. Setting e.Cancel is the
        /// only way this form refuses to close.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while the worker runs, so communication has to be stopped first.
            if (this.Worker.IsBusy)
            {
                e.Cancel = true;
                MessageBox.Show("Please stop communication with device bevor closing");
            }
            else
            {
                // The check on MivomexIO skips closing the interface when the device holds none.
                if ((this.device != null) && (this.device.MivomexIO != null))
                {
                    // IsBusy is cleared before Close, undoing the flag set in SelectConnection.
                    this.device.MivomexIO.IsBusy = false;
                    this.device.MivomexIO.Close();
                }
                this.EventRegisters.Close();
                this.debugSettings.Close();
            }
        }

        /// <summary>
        /// The worker raises this while it writes Settings to the device: 0 marks the start and 100
        /// the end.
        /// </summary>
        private void Worker_SettingsWriteProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            // e.Percent has to lie inside the progress bar's range, which keeps the default 0 to
            // 100.
            this.toolStripProgressBar1.Value = e.Percent;
            if (e.Percent == 100)
            {
                // At 100 the buttons switch to the running layout: Stop, record and range are
                // enabled, and Start is disabled and hidden.
                this.IsDeviceConnected(true, false);
                this.toolStripProgressBar1.Visible = false;
                this.MeasurementsPerSecondLabel.Text = "Write device settings is ready";
            }
            else if (e.Percent == 0)
            {
                // At 0, Start is enabled and shown while the range, record and stop buttons are
                // disabled. Unlike the read handler, this handler does not disable Start
                // afterwards.
                this.IsDeviceConnected(false, true);
                this.MeasurementsPerSecondLabel.Text = "Write device settings";
                this.toolStripProgressBar1.Visible = true;
            }
            // lUpdating is hidden on every progress step. Only the receive handler shows it again,
            // when a rate window closes.
            this.lUpdating.Visible = false;
            this.ShowError(e.ScpiError, e.Step);
        }

        private void Worker_SettingsReadProgressIsChanged(object sender, SettingsProgressEventArgs e)
        {
            this.toolStripProgressBar1.Value = e.Percent;
            // At 100 percent, Start is re-enabled after IsDeviceConnected(true) switched it off.
            // At 0 it is disabled after IsDeviceConnected(false) switched it on.
            if (e.Percent == 100)
            {
                this.IsDeviceConnected(true, false);
                this.MeasurementsPerSecondLabel.Text = "Read device settings is ready";
                this.toolStripProgressBar1.Visible = false;
                this.bStart.Enabled = true;
            }
            else if (e.Percent == 0)
            {
                this.IsDeviceConnected(false, true);
                this.MeasurementsPerSecondLabel.Text = "Read device settings";
                this.toolStripProgressBar1.Visible = true;
                this.bStart.Enabled = false;
            }
            this.lUpdating.Visible = false;
            this.ShowError(e.ScpiError, e.Step);
        }

        /// <summary>
        /// The worker raises this when its loop ends. The Start handler counts on it firing after
        /// the settings read it started.
        /// </summary>
        private void Worker_MeasurementIsCompleted(object sender, MeasurementIsCompletedEventArgs e)
        {
            // This enables and shows Start and disables Stop, record and both range pairs, so the
            // form is ready for a new start.
            this.IsDeviceConnected(false, false);
            this.MeasurementsPerSecondLabel.Text = "Communication is stopped";
            // Buttons and status text are reset before the error is shown, so they show the
            // stopped state either way.
            if (e.Error != null)
            {
                MessageBox.Show("Worker finished with exception\n" + e.Error.Message);
                return;
            }
            if (this.StartAfterConnectionIsClosed)
            {
                // The flag is cleared before the restart so the restart cannot trigger itself
                // again.
                this.StartAfterConnectionIsClosed = false;
                // bStart is passed as sender and the handler does not read it. Because
                // Worker.Device is set by now, the handler goes on to build the measurement list.
                this.startToolStripMenuItem_Click(this.bStart, new EventArgs());
            }
        }

        /// <summary>
        /// This runs for each received measurement. e.Operation and e.Questioanable carry the two
        /// register states that are shown at the end.
        /// </summary>
        private void Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            // Only updating events drive the rate counter and the range labels. Other events still
            // reach the inrush, error and register steps below.
            if (e.Operation.IsUpdatingEvent)
            {
                // Each window longer than 500 ms advances the spinner one step (- \ | /) and shows
                // the rate. It then zeroes the counter so the block below restarts the stopwatch.
                if (this.Timer.ElapsedMilliseconds > 500L)
                {
                    // Text[0] needs a non-empty label. Any character outside the spinner set
                    // restarts the cycle at "-".
                    switch (this.MeasurementsPerSecondLabel.Text[0])
                    {
                        // For example, a label reading "- 12 Meas/s" starts with '-' and becomes
                        // "\", and the new rate is then added after it.
                        case '-':
                            this.MeasurementsPerSecondLabel.Text = @"\";
                            break;

                        case '\\':
                            this.MeasurementsPerSecondLabel.Text = "|";
                            break;

                        case '/':
                            this.MeasurementsPerSecondLabel.Text = "-";
                            break;

                        case '|':
                            this.MeasurementsPerSecondLabel.Text = "/";
                            break;

                        default:
                            this.MeasurementsPerSecondLabel.Text = "-";
                            break;
                    }
                    // The rate is the events counted over the elapsed window; for example 260
                    // events in 520 ms gives 500 Meas/s. {0:00} pads to at least two digits.
                    this.MeasurementsPerSecondLabel.Text = this.MeasurementsPerSecondLabel.Text + string.Format(" {0:00} Meas/s", Math.Round((double)((((float)this.TimerCounter) / ((float)this.Timer.ElapsedMilliseconds)) * 1000f), 0));
                    // lUpdating is shown here once per finished window. Each settings progress
                    // report hides it again.
                    this.lUpdating.Visible = true;
                    this.TimerCounter = 0;
                    this.Timer.Stop();
                }
                // This runs after the check above, so the event that closes a window also opens
                // the next one and is counted in it.
                if (this.TimerCounter == 0)
                {
                    this.Timer.Reset();
                    this.Timer.Start();
                }
                this.TimerCounter++;

                // The range labels show each item's ValueString, formatted by the measurement,
                // with the unit added.
                this.lVoltageRange.Text = e.Measurement[PowerMeasurementItemType.URAN].ValueString + " V";
                this.lCurrentRange.Text = e.Measurement[PowerMeasurementItemType.IRAN].ValueString + " A";
            }
            // An inrush event checks the Inrush button, and its CheckedChanged handler then shows
            // the inrush view.
            if (e.Operation.IsInrushEvent && !this.tInrushVisible.Checked)
            {
                this.tInrushVisible.Checked = true;
            }
            // This runs for every received measurement, not only updating events. The filter in
            // ShowError keeps ordinary frames out of the list.
            this.ShowError(e.ScpiError, e.ScpiError.ScpiCommand);
            // Register values are shown in binary, left-padded to 16 digits; for example 5 becomes
            // 0000000000000101. Wider values are not cut.
            this.lOPERRegister.Text = string.Format("Operation : {0}", Convert.ToString((int)e.Operation.ActualStateRegister, 2).PadLeft(0x10, '0'));
            // The designer leaves both register labels hidden, and this handler only updates their
            // text. A register value that is negative as an int comes out as 32 two's-complement
            // digits.
            this.lQUESTRegister.Text = string.Format("Questioanable : {0}", Convert.ToString((int)e.Questioanable.ActualStateRegister, 2).PadLeft(0x10, '0'));
        }

        /// <summary>
        /// Zeroing the counter makes the first updating event restart the rate stopwatch.
        /// </summary>
        private void Worker_MeasurementIsStarted(object sender, MeasurementIsStartedEventArgs e)
        {
            this.TimerCounter = 0;
            // This switches to the running layout: Start is hidden, and Stop, record and both
            // range pairs are enabled.
            this.IsDeviceConnected(true, false);
        }

        /// <summary>
        /// Both progress handlers and the receive handler call this. Each drop-down entry takes its
        /// command text from the stored ScpiError itself.
        /// </summary>
        public void ShowError(ScpiError er, string cmd)
        {
            // Codes 0x7fffffff and 0 are both skipped. Any other code is kept in ScpiErrorList
            // until cleared and is shown on the status button.
            if (er.Code != 0x7fffffff)
            {
                if (er.Code != 0)
                {
                    // Duplicates are kept, so the same code reported in several frames adds one
                    // entry per frame.
                    this.ScpiErrorList.Add(er);
                    this.toolStripDropDownButton1.ForeColor = Color.White;
                    this.toolStripDropDownButton1.BackColor = Color.Red;
                    // The button shows only the latest error; the whole list is built in its
                    // drop-down when it opens.
                    this.toolStripDropDownButton1.Text = er.Time.ToLongTimeString() + " : " + er.Description;
                    this.toolStripDropDownButton1.Visible = true;
                }
            }
        }

        /// <summary>
        /// Visible follows Enabled for Start and Stop. A later change to bStart.Enabled alone, as
        /// in the settings progress handlers, leaves the visibility set here.
        /// </summary>
        private void IsDeviceConnected(bool state, bool DisableInvert)
        {
            // Start is the only control whose enabled state is the opposite of state. The range,
            // record and stop buttons follow state directly.
            this.bStart.Enabled = !state;

            this.bVoltagerangeDown.Enabled = state;
            this.bVoltagerangeUp.Enabled = state;

            this.tCurrentrangeDown.Enabled = state;
            this.tCurrentrangeUp.Enabled = state;

            // For example, IsDeviceConnected(true, ...) leaves Stop as the only one of Start and
            // Stop that is shown, with range and record enabled.
            this.bRecord.Enabled = state;
            this.bStop.Enabled = state;
            this.bStart.Visible = this.bStart.Enabled;
            this.bStop.Visible = this.bStop.Enabled;
        }

        /// <summary>
        /// This is attached to bStart.Click, and the completion handler also calls it for a
        /// deferred start.
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no device yet, the selection dialog opens; if it is cancelled, nothing is
            // started.
            if (this.Worker.Device == null)
            {
                this.SelectConnection(null);

                if (this.Worker.Device == null)
                {
                    return;
                }

                // This is set only when a device was picked here. The settings read has just
                // started; the next MeasurementIsCompleted clears the flag and calls this handler
                // again, once the options are known.
                this.StartAfterConnectionIsClosed = true;
                return;
            }

            List<PowerMeasurementItemType> Types = new List<PowerMeasurementItemType>();
            Types.AddRange(Enum.GetValues(typeof(PowerMeasurementItemType)) as PowerMeasurementItemType[]);
            Types.Remove(PowerMeasurementItemType.EMPTY);
            // Types of options the device lacks are replaced by NoData rather than removed, so the
            // array keeps one slot per remaining enum value in Enum.GetValues order.
            foreach (PowerMeasurementOptionItemStruct item in PowerMeasurementItemList.Options)
            {
                // Worker.Settings.Options holds the device's option codes. A missing option blanks
                // every type that its item lists.
                if (!this.Worker.Settings.Options.Contains(item.Option))
                {
                    foreach (PowerMeasurementItemType type in item.Types)
                    {
                        // The inner scan replaces every matching slot. A type covered by two
                        // missing options is simply blanked twice.
                        for (int j = 0; j < Types.Count; j++)
                        {
                            if (Types[j] == type)
                            {
                                // The placeholder is EMPTY, the same value removed above. A type
                                // whose option is missing keeps its index but carries EMPTY.
                                Types[j] = PowerMeasurementItemType.EMPTY;
                            }
                        }
                    }
                }
            }
            this.Worker.Settings.Measument = Types.ToArray();
            this.Worker.Settings.DataFomat = DataFomatType.BIN;

            // Both register sets are zeroed first. Then only updating (on rise) and inrush (on
            // fall) are enabled, and the receive handler acts on exactly these two events.
            this.Worker.Settings.QuestioanableRegister.ActualStateEventRegister = 0;
            this.Worker.Settings.QuestioanableRegister.ActualStateRegister = 0;
            this.Worker.Settings.QuestioanableRegister.EnableEventRegister = 0;
            this.Worker.Settings.QuestioanableRegister.NTRansition = 0;
            this.Worker.Settings.QuestioanableRegister.PTRansition = 0;

            this.Worker.Settings.OperationRegister.ActualStateEventRegister = 0;
            this.Worker.Settings.OperationRegister.ActualStateRegister = 0;
            this.Worker.Settings.OperationRegister.EnableEventRegister = 0;
            this.Worker.Settings.OperationRegister.NTRansition = 0;
            this.Worker.Settings.OperationRegister.PTRansition = 0;
            this.Worker.Settings.OperationRegister.EnableUpdating = true;
            this.Worker.Settings.OperationRegister.ConditionalUpdating = HMC8015ConditionalEventRegisterEnum.Rise;
            this.Worker.Settings.OperationRegister.EnableInrush = true;
            this.Worker.Settings.OperationRegister.ConditionalInrush = HMC8015ConditionalEventRegisterEnum.Fall;

            // The buttons are not changed here. Worker_MeasurementIsStarted switches them when the
            // worker reports the start.
            this.Worker.StartMeasument();
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Logging is ended first: bRecord_Click sees StartRecord still true, clears it and
            // opens the log folder before the worker is stopped.
            if (this.Recoder.StartRecord)
            {
                // Checked is cleared in code because bRecord_Click reads the checked state and
                // does not toggle it.
                this.bRecord.Checked = false;
                this.bRecord_Click(this.bRecord, new EventArgs());
            }

            this.Worker.StopMeasument();
        }

        /// <summary>
        /// This runs after CheckOnClick has toggled bRecord.Checked. The constructor and the stop
        /// handler also call it, after setting Checked in code.
        /// </summary>
        private void bRecord_Click(object sender, EventArgs e)
        {
            // Path and file name are set again on every call, also when logging is switched off,
            // so the next start gets a fresh name.
            this.Recoder.StreamPath = this.Curve;
            // The name is local time to the second, as yyyy_MM_dd_HHmmss, so two clicks in the
            // same second give the same name.
            this.Recoder.StreamFileName = string.Format("{0:yyyy}_{0:MM}_{0:dd}_{0:HH}{0:mm}{0:ss}", DateTime.Now);
            bool flag = false;
            if (this.bRecord.Checked == true)
            {
                // The extension is the lower-cased name of StreamFormat; for example, an enum
                // value named Xyz gives ".xyz".
                this.lLoggig.Text = string.Format("Logging to {0}.{1}", this.Recoder.StreamFileName, this.Recoder.StreamFormat.ToString().ToLower());
            }
            else
            {
                this.lLoggig.Text = "";
                // flag marks the switch from logging to not logging; only then is the log folder
                // opened in the shell.
                if (this.Recoder.StartRecord)
                {
                    flag = true;
                }
            }
            // This must follow the check above, which reads StartRecord before it changes.
            this.Recoder.StartRecord = this.bRecord.Checked;
            if (flag)
            {
                Process.Start(this.Recoder.StreamPath);
            }
        }

        private void showGraphs_CheckChanged(object sender, EventArgs e)
        {
            this.HandleGUILayout();
        }

        /// <summary>
        /// This runs from the constructor and from the CheckedChanged event of each of the four
        /// graph toggles.
        /// </summary>
        private void HandleGUILayout()
        {
            // ShowWaveform and ShowHarmonics are copied first, because the visibility test below
            // reads them back from the control.
            this.waveformControl1.ShowWaveform = this.tWaveform.Checked;
            this.InrushControl1.Visible = this.tInrushVisible.Checked;
            this.TrendChartControl.Visible = this.tTrendChart.Checked;
            this.waveformControl1.ShowHarmonics = this.tHarmonics.Checked;
            // One control draws both waveform and harmonics, so it is hidden only when both are
            // off.
            if (!this.waveformControl1.ShowWaveform && !this.waveformControl1.ShowHarmonics)
            {
                this.waveformControl1.Visible = false;
            }
            else
            {
                this.waveformControl1.Visible = true;
            }
            // With every graph off, the numeric list takes the full width and the graph column
            // shrinks to 0. Otherwise the list is fixed at 215 px and the graphs take the rest.
            if (((!this.tWaveform.Checked && !this.tInrushVisible.Checked) && !this.tTrendChart.Checked) && !this.tHarmonics.Checked)
            {
                this.flowLayoutPanel1.Visible = false;
                // Each column index is looked up from the control's cell, so the styles follow the
                // controls if they move in the table.
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.NummericList)].SizeType = SizeType.Percent;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.NummericList)].Width = 100f;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.flowLayoutPanel1)].SizeType = SizeType.Absolute;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.flowLayoutPanel1)].Width = 0f;
            }
            else
            {
                this.flowLayoutPanel1.Visible = true;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.NummericList)].SizeType = SizeType.Absolute;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.NummericList)].Width = 215f;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.flowLayoutPanel1)].SizeType = SizeType.Percent;
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.flowLayoutPanel1)].Width = 100f;
            }
            // The graph column width has just changed, so the children are resized to fit it. The
            // panel's Resize event also calls this method.
            this.RefreshGraphflowLayoutPanel();
        }

        private void bVoltagerangeUp_Click(object sender, EventArgs e)
        {
            // The range step goes out as a queued SCPI command. Manual stepping turns autorange
            // off between StopTracking and StartTracking, and PropertysIsChanged is then set
            // directly.
            this.Worker.Settings.ScpiCommands.Add(string.Format("CHAN:VOLT:RANG UPP"));
            this.Worker.Settings.StopTracking();
            this.Worker.Settings.AutorangeVoltage = false;
            this.Worker.Settings.StartTracking();
            this.Worker.Settings.PropertysIsChanged = true;
        }

        private void bVoltagerangeDown_Click(object sender, EventArgs e)
        {
            // This is the same sequence as the upward voltage step, with the LOW keyword.
            this.Worker.Settings.ScpiCommands.Add(string.Format("CHAN:VOLT:RANG LOW"));
            this.Worker.Settings.StopTracking();
            this.Worker.Settings.AutorangeVoltage = false;
            this.Worker.Settings.StartTracking();
            this.Worker.Settings.PropertysIsChanged = true;
        }

        private void tCurrentrangeUp_Click(object sender, EventArgs e)
        {
            // This is the same sequence on the current channel: AutorangeCurrent is cleared in
            // place of AutorangeVoltage.
            this.Worker.Settings.ScpiCommands.Add(string.Format("CHAN:CURR:RANG UPP"));
            this.Worker.Settings.StopTracking();
            this.Worker.Settings.AutorangeCurrent = false;
            this.Worker.Settings.StartTracking();
            this.Worker.Settings.PropertysIsChanged = true;
        }

        private void tCurrentrangeDown_Click(object sender, EventArgs e)
        {
            this.Worker.Settings.ScpiCommands.Add(string.Format("CHAN:CURR:RANG LOW"));
            this.Worker.Settings.StopTracking();
            this.Worker.Settings.AutorangeCurrent = false;
            this.Worker.Settings.StartTracking();
            this.Worker.Settings.PropertysIsChanged = true;
        }

        private void EventRegisters_VisibleChanged(object sender, EventArgs e)
        {
            // The window's visibility is copied back into the toggle after each show or hide.
            this.tRegistersVisible.Checked = this.EventRegisters.Visible;
        }

        private void debugSettings_VisibleChanged(object sender, EventArgs e)
        {
            this.tDebugVisible.Checked = this.debugSettings.Visible;
        }

        /// <summary>
        /// This is attached to tDevice.CheckStateChanged, not Click, so it also runs when the state
        /// is changed in code.
        /// </summary>
        private void bDevice_Click(object sender, EventArgs e)
        {
            if (this.tDevice.Checked)
            {
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.elementHostSettings)].SizeType = SizeType.Absolute;
                // 250 px matches the designer width of the settings host.
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.elementHostSettings)].Width = 250f;
            }
            else
            {
                // AutoSize lets the column shrink while the host is hidden; 250 px is used while
                // it is shown.
                this.tableLayoutPanel1.ColumnStyles[this.tableLayoutPanel1.GetColumn(this.elementHostSettings)].SizeType = SizeType.AutoSize;
            }
            this.elementHostSettings.Visible = this.tDevice.Checked;
        }

        /// <summary>
        /// The menu is rebuilt on each opening and stays empty when there are no errors. "Clear" is
        /// inserted last at index 0 so it sits on top, above a separator, and gets the handler.
        /// </summary>
        private void toolStripDropDownButton1_DropDownOpening(object sender, EventArgs e)
        {
            this.toolStripDropDownButton1.DropDownItems.Clear();
            if (this.ScpiErrorList.Count > 0)
            {
                foreach (ScpiError error in this.ScpiErrorList)
                {
                    // Each line uses ErrorString and the command stored in the error, while the
                    // button text uses Description.
                    this.toolStripDropDownButton1.DropDownItems.Add(error.Time.ToLongTimeString() + " : " + error.ErrorString + " : " + error.ScpiCommand);
                }
                this.toolStripDropDownButton1.DropDownItems.Insert(0, new ToolStripSeparator());
                this.toolStripDropDownButton1.DropDownItems.Insert(0, new ToolStripButton("Clear"));
                this.toolStripDropDownButton1.DropDownItems[0].Click += new EventHandler(this.ClearScpiErrorList_Click);
            }
        }

        private void ClearScpiErrorList_Click(object sender, EventArgs e)
        {
            // Clearing restores the default colours and hides the button until ShowError adds the
            // next error.
            this.ScpiErrorList.Clear();
            this.toolStripDropDownButton1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripDropDownButton1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripDropDownButton1.Text = "";
            this.toolStripDropDownButton1.Visible = false;
        }

        /// <summary>
        /// The selection opens only when no device is set; an existing connection is kept.
        /// </summary>
        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Worker.Device == null)
            {
                this.SelectConnection(null);
            }
        }

        /// <summary>
        /// This is also attached to the form's Load event, so the child sizes are applied once when
        /// the form loads.
        /// </summary>
        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
            this.RefreshGraphflowLayoutPanel();
        }

        /// <summary>
        /// This is also attached to ControlRemoved, so removing a graph resizes the remaining ones.
        /// </summary>
        private void flowLayoutPanel1_ControlAdded(object sender, ControlEventArgs e)
        {
            this.RefreshGraphflowLayoutPanel();
        }

        /// <summary>
        /// Every child gets the panel width, hidden ones too. The height is shared among the
        /// visible children, less 10 px each.
        /// </summary>
        private void RefreshGraphflowLayoutPanel()
        {
            foreach (Control control in this.flowLayoutPanel1.Controls)
            {
                control.Width = this.flowLayoutPanel1.Width;
            }
            int num = 0;
            foreach (Control control2 in this.flowLayoutPanel1.Controls)
            {
                if (control2.Visible)
                {
                    num++;
                }
            }
            // With nothing visible, the height is split as if all but one control were shown.
            if (num == 0)
            {
                // For example, three children that are all hidden give num 2.
                num = this.flowLayoutPanel1.Controls.Count - 1;
            }
            // Integer division happens first; for example 570 px with two visible controls gives
            // 285 - 10 = 275.
            float num2 = (this.flowLayoutPanel1.Height / num) - 10;
            foreach (Control control3 in this.flowLayoutPanel1.Controls)
            {
                // Hidden children get the same height, so they already fit when they are shown.
                control3.Height = (int)num2;
            }
        }

        private void tDebugVisible_Click(object sender, EventArgs e)
        {
            // Show is called whatever the toggle's state; the VisibleChanged handler then sets the
            // check.
            this.debugSettings.Show();
        }

        private void tRegistersVisible_Click(object sender, EventArgs e)
        {
            this.EventRegisters.Show();
        }

        protected override void Dispose(bool disposing)
        {
            // The InitializeComponent shown here never assigns components, so disposal goes
            // straight to the base class.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The language argument is not used. Index 0 is the label resource and index 1 is Version.
        /// </summary>
        public static string[] GetInfoForExplorer(string language)
        {
            // Version is the private constant below. The constructor's title joins both entries
            // with a space, for example the label followed by " 0.3".
            return new string[] { Power.Properties.Resources.Label, Version };
        }

        public static string GetSupportedDevices(string language)
        {
            // This is the same string the constructor parses into SuppDevices.
            return Power.Properties.Resources.Devices;
        }

        /// <summary>
        /// en-US gets Description_EN; null and unlisted languages get the plain Description
        /// resource.
        /// </summary>
        public static string GetModulDescription(string language)
        {
            string key = language;
            if (key != null)
            {
                // Unlike LoadLanguage, en-US has its own resource here.
                if (key == "en-US")
                {
                    return Power.Properties.Resources.Description_EN;
                }
                if (key == "de-DE")
                {
                    return Power.Properties.Resources.Description_DE;
                }
                if (key == "es-ES")
                {
                    return Power.Properties.Resources.Description_ES;
                }
                else if (key == "fr-FR")
                {
                    return Power.Properties.Resources.Description_FR;
                }
                else if (key == "ru-RU")
                {
                    return Power.Properties.Resources.Description_RU;
                }
            }
            return Power.Properties.Resources.Description;
        }

        public static Image[] GetModulImages(string language)
        {
            // Index 1 is the same MainIcon32 resource that the form and the device dialog use for
            // their icons.
            return new Image[] { Power.Properties.Resources.MainIcon64, Power.Properties.Resources.MainIcon32 };
        }

        private const string Version = "0.3";

        /// <summary>
        /// Only the Start handler sets this, when it had to pick a device. The completion handler
        /// clears it before it restarts.
        /// </summary>
        private bool StartAfterConnectionIsClosed;
        /// <summary>
        /// Counts updating events since the rate stopwatch was last restarted.
        /// </summary>
        private int TimerCounter;

        /// <summary>
        /// The constructor creates this. ChooseDevice on it decides whether a chosen interface is
        /// accepted.
        /// </summary>
        private TalteVan.HMDevice device;
        /// <summary>
        /// LoadLanguage sets this field. SelectConnection reads the dialog captions from it.
        /// </summary>
        private System.Resources.ResourceManager rm;
        private BriviNor.MivomexIOCollection interfaces;

        /// <summary>
        /// The auxiliary windows, the worker, the recorder and the chart are created with the form,
        /// so they exist before the constructor attaches any handler.
        /// </summary>
        private EventRegisterForm EventRegisters = new EventRegisterForm();
        private DeviceSettingsDebugForm debugSettings = new DeviceSettingsDebugForm();
        private bgPowerWorker Worker = new bgPowerWorker();
        private PowerMeasurementRecorder Recoder = new PowerMeasurementRecorder();
        private TrendchartClass Trendchart = new TrendchartClass();

        /// <summary>
        /// This is only the initial capacity; the list grows until the user clears it.
        /// </summary>
        private List<ScpiError> ScpiErrorList = new List<ScpiError>(0x80);

        private InrushControl InrushControl1 = new InrushControl();

        /// <summary>
        /// This times each rate window in the receive handler, which resets and starts it whenever
        /// TimerCounter is 0.
        /// </summary>
        private Stopwatch Timer = new Stopwatch();

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel MeasurementsPerSecondLabel;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip tMeasurement;
        private ToolStripButton bStart;
        private ToolStripButton bStop;
        private ToolStrip tSettings;
        private ToolStripButton tDevice;
        private ToolStripButton tHarmonics;
        private ToolStripButton tWaveform;
        private ToolStripButton tInrushVisible;
        private ToolStripButton tTrendChart;
        private ToolStripButton tDebugVisible;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripButton bRecord;
        private ToolStripStatusLabel lLoggig;
        private ToolStripStatusLabel lOPERRegister;
        private ToolStripStatusLabel lQUESTRegister;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel lVoltageRange;
        private ToolStripButton bVoltagerangeUp;
        private ToolStripButton bVoltagerangeDown;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel2;
        private ToolStripLabel lCurrentRange;
        private ToolStripButton tCurrentrangeUp;
        private ToolStripButton tCurrentrangeDown;
        private FlowLayoutPanel flowLayoutPanel1;
        // The four WPF parts are kept behind properties over one object array, so that the type
        // loads without WPF (Mono) and the explorer can call the static methods below.
        private object[] wpfParts = new object[4];
        private System.Windows.Forms.Integration.ElementHost NummericList { get { return (System.Windows.Forms.Integration.ElementHost)wpfParts[0]; } set { wpfParts[0] = value; } }
        private System.Windows.Forms.Integration.ElementHost elementHostSettings { get { return (System.Windows.Forms.Integration.ElementHost)wpfParts[1]; } set { wpfParts[1] = value; } }
        private WaveformControl waveformControl1;
        private HMC8015SettingsControl hmC8015SettingsControl1 { get { return (HMC8015SettingsControl)wpfParts[2]; } set { wpfParts[2] = value; } }
        private TrendchartControl TrendChartControl;
        private ToolStripStatusLabel lUpdating;
        private ToolStripButton tRegistersVisible;
        private NumericListControl numericListControl1 { get { return (NumericListControl)wpfParts[3]; } set { wpfParts[3] = value; } }
        /// <summary>
        /// This is the log folder. It stays empty unless Global.set supplies one, and in that case
        /// the constructor falls back to SettingsPath.
        /// </summary>
        private string Curve = "";
        /// <summary>
        /// The module folder lies under the roaming application data folder; the constructor
        /// creates it if it is missing.
        /// </summary>
        private string SettingsPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Bellefen-Prisator\HMExplorer\Power\";
        /// <summary>
        /// LoadFolder looks for Global.set in this folder and only reads from it.
        /// </summary>
        private string SettingsPathGlobal = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Bellefen-Prisator\HMExplorer\GlobalSettings\";
        /// <summary>
        /// This default holds until the constructor parses the Devices resource.
        /// </summary>
        private DeviceType[] SuppDevices = new DeviceType[] { DeviceType.HMC8015 };
        /// <summary>
        /// This default language stays when Global.set is absent or its read fails before the fifth
        /// value.
        /// </summary>
        private string Language = "en-US";


        /// <summary>
        /// Builds the layout: the settings host, numeric list and graph panel sit in three table
        /// columns, the status strip is at the bottom, the view toggles are in a vertical strip on
        /// the left and the measurement toolbar is on top. The wiring here matters to the handlers
        /// above. tDevice uses CheckStateChanged, the graph toggles use CheckedChanged, and the
        /// form's Load and the panel's ControlRemoved reuse the graph panel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.NummericList = new System.Windows.Forms.Integration.ElementHost();
            this.numericListControl1 = new Power.NumericListControl();
            this.elementHostSettings = new System.Windows.Forms.Integration.ElementHost();
            this.hmC8015SettingsControl1 = new Power.HMC8015SettingsControl();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.TrendChartControl = new Power.TrendchartControl();
            this.waveformControl1 = new Power.WaveformControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lUpdating = new System.Windows.Forms.ToolStripStatusLabel();
            this.MeasurementsPerSecondLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lLoggig = new System.Windows.Forms.ToolStripStatusLabel();
            this.lOPERRegister = new System.Windows.Forms.ToolStripStatusLabel();
            this.lQUESTRegister = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tSettings = new System.Windows.Forms.ToolStrip();
            this.tDevice = new System.Windows.Forms.ToolStripButton();
            this.tTrendChart = new System.Windows.Forms.ToolStripButton();
            this.tHarmonics = new System.Windows.Forms.ToolStripButton();
            this.tWaveform = new System.Windows.Forms.ToolStripButton();
            this.tInrushVisible = new System.Windows.Forms.ToolStripButton();
            this.tDebugVisible = new System.Windows.Forms.ToolStripButton();
            this.tRegistersVisible = new System.Windows.Forms.ToolStripButton();
            this.tMeasurement = new System.Windows.Forms.ToolStrip();
            this.bStart = new System.Windows.Forms.ToolStripButton();
            this.bStop = new System.Windows.Forms.ToolStripButton();
            this.bRecord = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.lVoltageRange = new System.Windows.Forms.ToolStripLabel();
            this.bVoltagerangeUp = new System.Windows.Forms.ToolStripButton();
            this.bVoltagerangeDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.lCurrentRange = new System.Windows.Forms.ToolStripLabel();
            this.tCurrentrangeUp = new System.Windows.Forms.ToolStripButton();
            this.tCurrentrangeDown = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tSettings.SuspendLayout();
            this.tMeasurement.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.NummericList, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.elementHostSettings, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1044, 576);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // NummericList
            // 
            this.NummericList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NummericList.Location = new System.Drawing.Point(259, 3);
            this.NummericList.Name = "NummericList";
            this.NummericList.Size = new System.Drawing.Size(204, 570);
            this.NummericList.TabIndex = 2;
            this.NummericList.Text = "hostNumeric";
            this.NummericList.Child = this.numericListControl1;
            // 
            // elementHostSettings
            // 
            this.elementHostSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHostSettings.Location = new System.Drawing.Point(3, 3);
            this.elementHostSettings.Name = "elementHostSettings";
            this.elementHostSettings.Size = new System.Drawing.Size(250, 570);
            this.elementHostSettings.TabIndex = 4;
            this.elementHostSettings.Text = "elementHost1";
            this.elementHostSettings.Child = this.hmC8015SettingsControl1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.TrendChartControl);
            this.flowLayoutPanel1.Controls.Add(this.waveformControl1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(469, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(614, 570);
            this.flowLayoutPanel1.TabIndex = 5;
            this.flowLayoutPanel1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.flowLayoutPanel1_ControlAdded);
            this.flowLayoutPanel1.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.flowLayoutPanel1_ControlAdded);
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // TrendChartControl
            // 
            this.TrendChartControl.Enabled = false;
            this.TrendChartControl.Location = new System.Drawing.Point(3, 3);
            this.TrendChartControl.Name = "TrendChartControl";
            this.TrendChartControl.Size = new System.Drawing.Size(566, 295);
            this.TrendChartControl.TabIndex = 3;
            this.TrendChartControl.Trendchart = null;
            this.TrendChartControl.Worker = null;
            // 
            // waveformControl1
            // 
            this.waveformControl1.Location = new System.Drawing.Point(575, 3);
            this.waveformControl1.Name = "waveformControl1";
            this.waveformControl1.ShowHarmonics = false;
            this.waveformControl1.ShowWaveform = true;
            this.waveformControl1.Size = new System.Drawing.Size(560, 353);
            this.waveformControl1.TabIndex = 4;
            this.waveformControl1.Worker = null;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lUpdating,
            this.MeasurementsPerSecondLabel,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1,
            this.toolStripDropDownButton1,
            this.toolStripStatusLabel2,
            this.lLoggig,
            this.lOPERRegister,
            this.lQUESTRegister});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1073, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lUpdating
            // 
            this.lUpdating.Name = "lUpdating";
            this.lUpdating.Size = new System.Drawing.Size(63, 17);
            this.lUpdating.Text = "Updating";
            // 
            // MeasurementsPerSecondLabel
            // 
            this.MeasurementsPerSecondLabel.Name = "MeasurementsPerSecondLabel";
            this.MeasurementsPerSecondLabel.Size = new System.Drawing.Size(91, 17);
            this.MeasurementsPerSecondLabel.Text = "--- Sampel/s";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(250, 16);
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(253, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(76, 20);
            this.toolStripDropDownButton1.Text = "No Error";
            this.toolStripDropDownButton1.DropDownOpening += new System.EventHandler(this.toolStripDropDownButton1_DropDownOpening);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(253, 17);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // lLoggig
            // 
            this.lLoggig.Name = "lLoggig";
            this.lLoggig.Size = new System.Drawing.Size(70, 17);
            this.lLoggig.Text = "IsLogging";
            // 
            // lOPERRegister
            // 
            this.lOPERRegister.Name = "lOPERRegister";
            this.lOPERRegister.Size = new System.Drawing.Size(70, 17);
            this.lOPERRegister.Text = "Operation";
            this.lOPERRegister.Visible = false;
            // 
            // lQUESTRegister
            // 
            this.lQUESTRegister.Name = "lQUESTRegister";
            this.lQUESTRegister.Size = new System.Drawing.Size(91, 17);
            this.lQUESTRegister.Text = "Questionable";
            this.lQUESTRegister.Visible = false;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1044, 576);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.tSettings);
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(1073, 637);
            this.toolStripContainer1.TabIndex = 3;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tMeasurement);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tSettings
            // 
            this.tSettings.Dock = System.Windows.Forms.DockStyle.None;
            this.tSettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tDevice,
            this.tTrendChart,
            this.tHarmonics,
            this.tWaveform,
            this.tInrushVisible,
            this.tDebugVisible,
            this.tRegistersVisible});
            this.tSettings.Location = new System.Drawing.Point(0, 0);
            this.tSettings.Name = "tSettings";
            this.tSettings.Size = new System.Drawing.Size(29, 576);
            this.tSettings.Stretch = true;
            this.tSettings.TabIndex = 0;
            this.tSettings.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            // 
            // tDevice
            // 
            this.tDevice.Checked = true;
            this.tDevice.CheckOnClick = true;
            this.tDevice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tDevice.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tDevice.Image = ((System.Drawing.Image)(resources.GetObject("tDevice.Image")));
            this.tDevice.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tDevice.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tDevice.Name = "tDevice";
            this.tDevice.Size = new System.Drawing.Size(27, 28);
            this.tDevice.Text = "Device";
            this.tDevice.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
            this.tDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tDevice.ToolTipText = "Device settings";
            this.tDevice.CheckStateChanged += new System.EventHandler(this.bDevice_Click);
            // 
            // tTrendChart
            // 
            this.tTrendChart.Checked = true;
            this.tTrendChart.CheckOnClick = true;
            this.tTrendChart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tTrendChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tTrendChart.Image = ((System.Drawing.Image)(resources.GetObject("tTrendChart.Image")));
            this.tTrendChart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tTrendChart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tTrendChart.Name = "tTrendChart";
            this.tTrendChart.Size = new System.Drawing.Size(27, 28);
            this.tTrendChart.Text = "Trendchart";
            this.tTrendChart.ToolTipText = "Show Trendchart";
            this.tTrendChart.CheckedChanged += new System.EventHandler(this.showGraphs_CheckChanged);
            // 
            // tHarmonics
            // 
            this.tHarmonics.Checked = true;
            this.tHarmonics.CheckOnClick = true;
            this.tHarmonics.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tHarmonics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tHarmonics.Image = ((System.Drawing.Image)(resources.GetObject("tHarmonics.Image")));
            this.tHarmonics.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tHarmonics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tHarmonics.Name = "tHarmonics";
            this.tHarmonics.Size = new System.Drawing.Size(27, 28);
            this.tHarmonics.Text = "Harmonics";
            this.tHarmonics.ToolTipText = "Show Harmonics";
            this.tHarmonics.CheckedChanged += new System.EventHandler(this.showGraphs_CheckChanged);
            // 
            // tWaveform
            // 
            this.tWaveform.Checked = true;
            this.tWaveform.CheckOnClick = true;
            this.tWaveform.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tWaveform.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tWaveform.Image = ((System.Drawing.Image)(resources.GetObject("tWaveform.Image")));
            this.tWaveform.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tWaveform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tWaveform.Name = "tWaveform";
            this.tWaveform.Size = new System.Drawing.Size(27, 28);
            this.tWaveform.Text = "Waveform";
            this.tWaveform.ToolTipText = "Show Waveform";
            this.tWaveform.CheckedChanged += new System.EventHandler(this.showGraphs_CheckChanged);
            // 
            // tInrushVisible
            // 
            this.tInrushVisible.CheckOnClick = true;
            this.tInrushVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tInrushVisible.Image = ((System.Drawing.Image)(resources.GetObject("tInrushVisible.Image")));
            this.tInrushVisible.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tInrushVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tInrushVisible.Name = "tInrushVisible";
            this.tInrushVisible.Size = new System.Drawing.Size(27, 28);
            this.tInrushVisible.Text = "Inrush";
            this.tInrushVisible.ToolTipText = "Show Inrush";
            this.tInrushVisible.CheckedChanged += new System.EventHandler(this.showGraphs_CheckChanged);
            // 
            // tDebugVisible
            // 
            this.tDebugVisible.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tDebugVisible.CheckOnClick = true;
            this.tDebugVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tDebugVisible.Image = global::Power.Properties.Resources.bookmark_81;
            this.tDebugVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tDebugVisible.Name = "tDebugVisible";
            this.tDebugVisible.Size = new System.Drawing.Size(27, 20);
            this.tDebugVisible.Text = "Log";
            this.tDebugVisible.Click += new System.EventHandler(this.tDebugVisible_Click);
            // 
            // tRegistersVisible
            // 
            this.tRegistersVisible.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tRegistersVisible.CheckOnClick = true;
            this.tRegistersVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tRegistersVisible.Image = global::Power.Properties.Resources.option_48_V1_451;
            this.tRegistersVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tRegistersVisible.Name = "tRegistersVisible";
            this.tRegistersVisible.Size = new System.Drawing.Size(27, 20);
            this.tRegistersVisible.Text = "Events Settings";
            this.tRegistersVisible.Click += new System.EventHandler(this.tRegistersVisible_Click);
            // 
            // tMeasurement
            // 
            this.tMeasurement.Dock = System.Windows.Forms.DockStyle.None;
            this.tMeasurement.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tMeasurement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bStart,
            this.bStop,
            this.bRecord,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.lVoltageRange,
            this.bVoltagerangeUp,
            this.bVoltagerangeDown,
            this.toolStripSeparator2,
            this.toolStripLabel2,
            this.lCurrentRange,
            this.tCurrentrangeUp,
            this.tCurrentrangeDown});
            this.tMeasurement.Location = new System.Drawing.Point(0, 0);
            this.tMeasurement.Name = "tMeasurement";
            this.tMeasurement.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tMeasurement.Size = new System.Drawing.Size(1073, 39);
            this.tMeasurement.Stretch = true;
            this.tMeasurement.TabIndex = 2;
            // 
            // bStart
            // 
            this.bStart.Image = ((System.Drawing.Image)(resources.GetObject("bStart.Image")));
            this.bStart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bStart.Name = "bStart";
            this.bStart.Size = new System.Drawing.Size(67, 36);
            this.bStart.Text = "Start";
            this.bStart.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.bStart.ToolTipText = "Start communication";
            this.bStart.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // bStop
            // 
            this.bStop.Image = ((System.Drawing.Image)(resources.GetObject("bStop.Image")));
            this.bStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(67, 36);
            this.bStop.Text = "Stop";
            this.bStop.ToolTipText = "Stop communication";
            this.bStop.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // bRecord
            // 
            this.bRecord.CheckOnClick = true;
            this.bRecord.Image = ((System.Drawing.Image)(resources.GetObject("bRecord.Image")));
            this.bRecord.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bRecord.Name = "bRecord";
            this.bRecord.Size = new System.Drawing.Size(87, 36);
            this.bRecord.Text = "Logging";
            this.bRecord.ToolTipText = "Start logging to file";
            this.bRecord.Click += new System.EventHandler(this.bRecord_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.AutoSize = false;
            this.toolStripLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabel1.Font = new System.Drawing.Font("Courier New", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(101, 36);
            this.toolStripLabel1.Text = "Range";
            this.toolStripLabel1.ToolTipText = "Voltage";
            // 
            // lVoltageRange
            // 
            this.lVoltageRange.AutoSize = false;
            this.lVoltageRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lVoltageRange.Font = new System.Drawing.Font("Courier New", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lVoltageRange.Name = "lVoltageRange";
            this.lVoltageRange.Size = new System.Drawing.Size(101, 36);
            this.lVoltageRange.Text = "--- V";
            // 
            // bVoltagerangeUp
            // 
            this.bVoltagerangeUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bVoltagerangeUp.Image = ((System.Drawing.Image)(resources.GetObject("bVoltagerangeUp.Image")));
            this.bVoltagerangeUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bVoltagerangeUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bVoltagerangeUp.Name = "bVoltagerangeUp";
            this.bVoltagerangeUp.Size = new System.Drawing.Size(28, 36);
            this.bVoltagerangeUp.Text = "toolStripButton1";
            this.bVoltagerangeUp.ToolTipText = "Voltage range upper";
            this.bVoltagerangeUp.Click += new System.EventHandler(this.bVoltagerangeUp_Click);
            // 
            // bVoltagerangeDown
            // 
            this.bVoltagerangeDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bVoltagerangeDown.Image = ((System.Drawing.Image)(resources.GetObject("bVoltagerangeDown.Image")));
            this.bVoltagerangeDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bVoltagerangeDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bVoltagerangeDown.Name = "bVoltagerangeDown";
            this.bVoltagerangeDown.Size = new System.Drawing.Size(28, 36);
            this.bVoltagerangeDown.Text = "toolStripButton2";
            this.bVoltagerangeDown.ToolTipText = "Voltage range lower";
            this.bVoltagerangeDown.Click += new System.EventHandler(this.bVoltagerangeDown_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.AutoSize = false;
            this.toolStripLabel2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabel2.Font = new System.Drawing.Font("Courier New", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(101, 36);
            this.toolStripLabel2.Text = "Range";
            this.toolStripLabel2.ToolTipText = "Current";
            // 
            // lCurrentRange
            // 
            this.lCurrentRange.AutoSize = false;
            this.lCurrentRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lCurrentRange.Font = new System.Drawing.Font("Courier New", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lCurrentRange.Name = "lCurrentRange";
            this.lCurrentRange.Size = new System.Drawing.Size(101, 36);
            this.lCurrentRange.Text = "--- A";
            // 
            // tCurrentrangeUp
            // 
            this.tCurrentrangeUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tCurrentrangeUp.Image = ((System.Drawing.Image)(resources.GetObject("tCurrentrangeUp.Image")));
            this.tCurrentrangeUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tCurrentrangeUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tCurrentrangeUp.Name = "tCurrentrangeUp";
            this.tCurrentrangeUp.Size = new System.Drawing.Size(28, 36);
            this.tCurrentrangeUp.Text = "toolStripButton1";
            this.tCurrentrangeUp.ToolTipText = "Current range upper";
            this.tCurrentrangeUp.Click += new System.EventHandler(this.tCurrentrangeUp_Click);
            // 
            // tCurrentrangeDown
            // 
            this.tCurrentrangeDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tCurrentrangeDown.Image = ((System.Drawing.Image)(resources.GetObject("tCurrentrangeDown.Image")));
            this.tCurrentrangeDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tCurrentrangeDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tCurrentrangeDown.Name = "tCurrentrangeDown";
            this.tCurrentrangeDown.Size = new System.Drawing.Size(28, 36);
            this.tCurrentrangeDown.Text = "toolStripButton2";
            this.tCurrentrangeDown.ToolTipText = "Current range lower";
            this.tCurrentrangeDown.Click += new System.EventHandler(this.tCurrentrangeDown_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1073, 637);
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.flowLayoutPanel1_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tSettings.ResumeLayout(false);
            this.tSettings.PerformLayout();
            this.tMeasurement.ResumeLayout(false);
            this.tMeasurement.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
