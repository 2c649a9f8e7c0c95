/*
 * Event handlers of the main form. Menu, toolbar and context-menu clicks funnel into a few private
 * routines that change the shared measurement, peaklist and markerlist, mark the data unsaved,
 * push data to the plotter through RefreshPlot and re-enable items through UpdateControls.
 * Measurements run asynchronously: the progress and finished events, wired in MainForm_Load,
 * redraw at a limited rate and, on finish, recompute peak deltas and may start a pending restart.
 * The device menu is rebuilt on each opening, and CheckFirmware admits an analyzer only when its
 * firmware reaches FWVersion. Texts come from a resource table keyed by control names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using BriviNor;
using TalteVan;
using TalteVan.SpectrumAnalyzer;
using ZedGraph;

namespace CalraLin
{
    /// <summary>
    /// The handlers that InitializeComponent wires, and the language and control state.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// These device types fill the Device menu; HCollection.GetItems is asked only for
        /// connections of these kinds.
        /// </summary>
        private static readonly DeviceType[] SpectrumAnalyzers = { DeviceType.HMS3000, DeviceType.HMS3010, DeviceType.HMS1000, DeviceType.HMS1010, DeviceType.HMS1010E, DeviceType.HMS1000E, DeviceType.HMS };
        private const string MeasurementFilter = "Measurement (*.emc)|*.emc";
        private const string TraceFilter = "Trace (*.trc)|*.trc";
        /// <summary>
        /// Set through SetPeaksContextMenuClickedOnRow. It is read when the peaks context menu
        /// opens, so row-specific items are enabled only after a click on a row.
        /// </summary>
        private bool PeaksContextMenuClickedOnRow;
        /// <summary>
        /// The firmware version read by CheckFirmware; StartPremeasure passes it on to the
        /// measurement.
        /// </summary>
        private double firmware;
        /// <summary>
        /// Set by RestartMeasurement and consumed once in measurement_Finished, which then starts a
        /// new pre-measurement.
        /// </summary>
        private bool restartPending;
        /// <summary>
        /// Demodulation length in seconds and volume value; the Duration and Volume menu handlers
        /// change them.
        /// </summary>
        private int demodDuration = 2;
        private int demodVolume = 60;
        /// <summary>
        /// A new worker is made for each demodulation. IsBusy blocks a second start, and
        /// SetLanguage uses it to pick the button text.
        /// </summary>
        private BackgroundWorker demodWorker;
        /// <summary>
        /// The plot frequency captured when the plot context menu opens, so the later click acts
        /// where the menu was opened, not where the mouse is then.
        /// </summary>
        private double contextFreq;
        /// <summary>
        /// Time of the last progress redraw. It starts at DateTime.MinValue, so the first progress
        /// event always draws.
        /// </summary>
        private DateTime lastDraw;
        /// <summary>File of the measurement, null until it is saved or loaded.</summary>
        public string MeasurementFile;
        /// <summary>
        /// Both messages are filled by SetLanguage and used for the device menu and the no-device
        /// status.
        /// </summary>
        private string Message_AddDevice;
        private string Message_NoDevice;

        #region language
        /// <summary>
        /// Loads the language table (CalraLin.Lang_de for German, Lang_en for the others) and sets
        /// the messages and every text that the table names.
        /// </summary>
        public void SetLanguage(string lang)
        {
            // Only the prefix picks the table: "de-AT" loads Lang_de, and every other language,
            // including es-ES and fr-FR, loads Lang_en.
            resourcemanager = new ResourceManager(lang.StartsWith("de") ? "CalraLin.Lang_de" : "CalraLin.Lang_en", typeof(MainForm).Assembly);
            // The messages are cached as strings here, so a later language change must run this
            // again. A missing key gives "" through T.
            Message_SaveChanges = T("Message_SaveChanges");
            toolStripPeakSplitButton_Demod_ON = T("Demod_ON");
            toolStripPeakSplitButton_Demod_OFF = T("Demod_OFF");
            Message_Ready = T("Message_Ready");
            Message_FrequencyFromLoaded = T("Message_FrequencyFromLoaded");
            Message_DemoMode = T("Message_DemoMode");
            Message_DeviceConnectionError = T("Message_DeviceConnectionError");
            Message_FileReadError = T("Message_FileReadError");
            Message_NoPeaksDefined = T("Message_NoPeaksDefined");
            Message_MeasurementRunning = T("Message_MeasurementRunning");
            Message_OldFirmware = T("Message_OldFirmware");
            Message_Preamplifier = T("Message_Preamplifier");
            Message_ClearAllPeaksAndMarkers = T("Message_ClearAllPeaksAndMarkers");
            Message_AddDevice = T("Message_AddDevice");
            Message_NoDevice = T("Message_NoDevice");

            // Every tool strip, menu and context menu is translated by item name, recursing into
            // submenus. Items without an entry keep their designer text.
            foreach (ToolStrip ts in new ToolStrip[] { MainmenuStrip, MaintoolStrip, PeaktoolStrip, MarkertoolStrip, statusStripMain, contextMenuStrip_Peaks, contextMenuStrip_Marker, contextMenuPlotter })
                SetTexts(ts.Items);
            foreach (DataGridView g in new DataGridView[] { dataGridViewPeaks, dataGridViewMarker })
                foreach (DataGridViewColumn c in g.Columns)
                {
                    string s = T(c.Name);
                    // The same keep-on-empty rule applies to grid headers, so a column without a
                    // resource key keeps its header.
                    if (s != "") c.HeaderText = s;
                }
            // The check marks compare whole culture names, so "de-AT" loads German text but checks
            // no language item.
            toolStripMenuItem_Language_German.Checked = lang == "de-DE";
            toolStripMenuItem_Language_English.Checked = lang == "en-US";
            toolStripMenuItem_Language_Spanish.Checked = lang == "es-ES";
            toolStripMenuItem_Language_France.Checked = lang == "fr-FR";
            // Keeps the demodulation button text in step with a worker that is still playing.
            toolStripPeakSplitButton_Demod.Text = demodWorker != null && demodWorker.IsBusy ? toolStripPeakSplitButton_Demod_ON : toolStripPeakSplitButton_Demod_OFF;
            // peaklist may not exist yet on the first call. When it does, its own texts are
            // refreshed and its grid repainted.
            if (peaklist != null)
            {
                peaklist.ActualizeLanguage();
                dataGridViewPeaks.Invalidate();
            }
        }

        private string T(string key)
        {
            // A missing key comes back as null and is turned into "", which callers test for
            // before overwriting a text.
            string s = Calraro.Common.GetString(key, resourcemanager);
            return s ?? "";
        }

        private void SetTexts(ToolStripItemCollection items)
        {
            foreach (ToolStripItem it in items)
            {
                string s = T(it.Name);
                if (s != "") it.Text = s;
                // Recurses into drop-down items, so nested menus of any depth are translated.
                if (it is ToolStripDropDownItem) SetTexts(((ToolStripDropDownItem)it).DropDownItems);
            }
        }

        public void SetPeaksContextMenuClickedOnRow(bool b)
        {
            PeaksContextMenuClickedOnRow = b;
        }
        #endregion

        #region state
        /// <summary>
        /// An analyzer counts as connected only when the device object exists and holds an
        /// analyzer; the device object alone is not enough.
        /// </summary>
        private bool Connected { get { return device != null && device.Spectrumanalyzer != null; } }

        /// <summary>
        /// Enables the items for what there is: a measurement, an instrument, a running measurement.
        /// </summary>
        private void UpdateControls()
        {
            // The item states follow from three facts: a measurement exists, an analyzer is
            // connected, and a measurement is running. Starting needs all of the first two and no
            // run, and the final measurement also needs at least one peak.
            bool exists = measurement.Exists, run = measurement.Running;
            bool canMeasure = exists && Connected && !run;
            toolStripMainButton_StartPremeasure.Enabled = toolStripMenuItem_Measurement_StartPremeasure.Enabled = canMeasure;
            toolStripMainButton_StartFinalmeasure.Enabled = toolStripMenuItem_Measurement_StartFinalmeasure.Enabled = canMeasure && peaklist.GetPeaksCount() > 0;
            toolStripMainButton_StopMeasure.Enabled = toolStripMenuItem_Measurement_Stop.Enabled = run;
            toolStripMainButton_Restart.Enabled = toolStripMenuItem_Measurement_Restart.Enabled = run;
            toolStripMenuItem_Measurement_MeasurementSetup.Enabled = commentToolStripMenuItem.Enabled = exists && !run;
            toolStripMenuItem_Data_Save.Enabled = toolStripMenuItem_Measurement_Save.Enabled = toolStripMainButton_Save.Enabled = exists && !run;
            toolStripMenuItem_Data_Save_ForegroundTace.Enabled = toolStripMenuItem_Data_Save_BackgroundTrace.Enabled = exists && !run;
            // Print and CSV export need only a measurement, so they stay available during a run.
            toolStripMenuItem_Data_Print.Enabled = toolStripMainButton_Print.Enabled = toolStripButton1.Enabled = exists;
            toolStripMenuItem_Trace.Enabled = toolStripMenuItem_Trace_Swap.Enabled = exists && !run;
            toolStripMenuItem_Peak.Enabled = toolStripMenuItem_Marker.Enabled = exists;
            // New and Load are refused only while measuring, so they work before any measurement
            // exists.
            toolStripMenuItem_Data_NewMeasurement.Enabled = toolStripMenuItem_Measurement_New.Enabled = toolStripMainButton_NewMeasurement.Enabled = !run;
            toolStripMenuItem_Data_Load.Enabled = toolStripMenuItem_Measurement_Load.Enabled = toolStripMainButton_Open.Enabled = !run;
            toolStripMainButton_PlotterZoomIN.Enabled = toolStripMainButton_PlotterZoomOUT.Enabled = toolStripMainButton_PlotterZoomFULL.Enabled = exists;
            toolStripMainButton_PlotterZoomHAND.Enabled = toolStripButton_Scale.Enabled = exists;
            toolStripMainButton_PlotterDotsLine.Enabled = toolStripMainButton_PlotterLinLog.Enabled = exists;
            dataGridViewPeaks.Visible = dataGridViewMarker.Visible = exists;
            splitContainerVertLower.Panel1.Enabled = splitContainerVertLower.Panel2.Enabled = exists;
            // The progress bar and the percentage are visible only while a measurement runs.
            ProgressBar.Visible = ProgressBar.Enabled = statusStripMainLabel_Percentage.Visible = run;
            statusStripMainLabel_Traces.Visible = statusStripMainLabe_Traces_Fore.Visible = exists;
            // The background label is shown only when a background trace has points.
            statusStripMainLabel_Traces_Back.Visible = exists && measurement.Background_Freqs.Count > 0;
            // Demodulation drives the analyzer itself, so it needs a connected, idle instrument.
            toolStripPeakSplitButton_Demod.Enabled = Connected && !run;
        }

        private void Status(string s)
        {
            statusStripMainLabel_Message.Text = s;
        }

        /// <summary>
        /// Asks whether to save unsaved changes; false when the user cancels.
        /// </summary>
        private bool AskSave()
        {
            // Returns true without asking when nothing could be lost. Yes saves, and a cancelled
            // save dialog makes SaveMeasurement return false, so the calling close, new or load is
            // abandoned. No discards and returns true.
            if (Saved || !measurement.Exists) return true;
            DialogResult r = MessageBox.Show(this, Message_SaveChanges, NameOfThisSoftware, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (r == DialogResult.Cancel) return false;
            if (r == DialogResult.Yes) return SaveMeasurement(false);
            return true;
        }

        private void RefreshPlot()
        {
            // Pushes both traces to the plot. A limit line index of 0 shows none, and any higher
            // value indexes LimitLines directly. The peak and marker lists then re-plot themselves
            // against the new trace.
            plotter.SetSpectrum(measurement.freqPool.Frequencies, measurement.spectrum.Levels);
            plotter.SetBackground(measurement.Background_Freqs, measurement.Background_Levels);
            plotter.SetLimitLine(measurement.LLBS1.Selected > 0 ? measurement.LimitLines[measurement.LLBS1.Selected] : null);
            peaklist.UpdatePlotter();
            markerlist.Recalc();
        }

        private static void CheckOnly(object sender)
        {
            // Acts like a radio group among sibling menu items, leaving separators alone; sender
            // must be a ToolStripMenuItem or the cast throws.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            foreach (ToolStripItem it in item.Owner.Items)
                if (it is ToolStripMenuItem) ((ToolStripMenuItem)it).Checked = it == item;
        }
        #endregion

        #region form
        private void MainForm_Load(object sender, EventArgs e)
        {
            AllowDrop = true;
            // Peaklist.SetReadonly decides per row (user peaks keep an editable frequency); a
            // read-only column would lock every row.
            dataGridviewPeaks_column_Freqeuncy.ReadOnly = false;
            // the language stored in the settings
            SetLanguage(Langauge);
            // The measurement events are subscribed once here; later measurements reuse these
            // handlers.
            measurement.PreMeasureProgress += new EventHandler(measurement_Progress);
            measurement.MeasureFinished += new EventHandler(measurement_Finished);
            UpdateControls();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // A device connected at start-up is checked for firmware at once, which also marks it
            // busy and names it in the status bar.
            Status(Message_Ready);
            // started from the explorer with an instrument
            if (Connected) CheckFirmware();
            UpdateControls();
        }

        /// <summary>
        /// A running measurement is stopped before the window closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops only when the close has not been cancelled by the time this handler runs.
            if (!e.Cancel && measurement.Running) measurement.Stop(device);
        }

        private void MainForm_FormClosing_1(object sender, FormClosingEventArgs e)
        {
            // Cancelling the save question keeps the window open, and the settings are saved only
            // when the close goes ahead.
            if (!AskSave())
            {
                e.Cancel = true;
                return;
            }
            MainForm_SettingsSave();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the busy mark that CheckFirmware set on the device.
            if (Connected) device.IsBusy = false;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MaintoolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Any toolbar click resets the status to ready, except during a measurement, whose
            // status must stay.
            if (!measurement.Running) Status(Message_Ready);
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and only while idle.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) && !measurement.Running ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first dropped file is loaded, after the usual save question.
            if (files != null && files.Length > 0 && !measurement.Running && AskSave()) LoadMeasurement(files[0]);
        }
        #endregion

        #region device
        private void toolStripMenuItem_Device_DropDownOpening(object sender, EventArgs e)
        {
            // The menu is rebuilt on every opening, so it shows the connections and busy states of
            // that moment.
            toolStripMenuItem_Device.DropDownItems.Clear();
            ToolStripMenuItem add = new ToolStripMenuItem(Message_AddDevice);
            add.Name = "toolStripMenuItem_Device_Add";
            add.Enabled = !measurement.Running;
            // AddNewDevice may return null when nothing was added. CheckFirmware runs anyway, so
            // the status shows the no-device message or the current device again.
            add.Click += delegate
            {
                MivomexIO io = HCollection.AddNewDevice();
                if (io != null) device.ChooseDevice(io);
                CheckFirmware();
            };
            toolStripMenuItem_Device.DropDownItems.Add(add);
            MivomexIOCollectionItem[] items = HCollection.GetItems(SpectrumAnalyzers);
            if (items.Length > 0) toolStripMenuItem_Device.DropDownItems.Add(new ToolStripSeparator());
            foreach (MivomexIOCollectionItem it in items)
            {
                MivomexIO io = it.MivomexIO;
                // The label is the connection name followed by its connection type in brackets.
                ToolStripMenuItem mi = new ToolStripMenuItem(io.Name + " (" + io.ConnectionsType + ")", it.Image);
                mi.Checked = Connected && device.MivomexIO == io;
                // The current device stays selectable although it is marked busy. Other
                // connections are enabled only when they are not busy, and none while measuring.
                mi.Enabled = !measurement.Running && (mi.Checked || !io.IsBusy);
                mi.Click += delegate
                {
                    // The current device's busy mark is released before switching, so it can be
                    // chosen again later.
                    if (Connected) device.IsBusy = false;
                    device.ChooseDevice(io);
                    CheckFirmware();
                };
                toolStripMenuItem_Device.DropDownItems.Add(mi);
            }
        }

        private void toolStripMenuItem_Device_DropDownClosed(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// The program needs the analyzer firmware FWVersion; an older one is not used.
        /// </summary>
        private void CheckFirmware()
        {
            // The firmware check compares with <, so a version equal to FWVersion passes. An older
            // analyzer has its device sub-objects cleared and a warning shown. An accepted one is
            // marked busy and named in the status, with the demo note in demo mode.
            if (Connected)
            {
                firmware = device.Spectrumanalyzer.GetFirmware();
                if (firmware < FWVersion)
                {
                    device.ClearAllSubClasses();
                    MessageBox.Show(this, Message_OldFirmware, NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    device.IsBusy = true;
                    Status(device.Name + (DemoMode ? " - " + Message_DemoMode : ""));
                }
            }
            else Status(Message_NoDevice);
            UpdateControls();
        }

        private void toolStripMenuItem_Data_Demo_Click(object sender, EventArgs e)
        {
            if (measurement.Running) return;
            // Toggling demo mode always releases and clears the current device, so leaving demo
            // mode ends with no device connected.
            DemoMode = !DemoMode;
            toolStripMenuItem_Data_Demo.Checked = DemoMode;
            if (Connected) device.IsBusy = false;
            device.ClearAllSubClasses();
            if (DemoMode)
            {
                // the DEMO connection posing as a spectrum analyzer
                MivomexIO io = new MivomexIO_Demo();
                io.SetParameter();
                // This name is what CheckFirmware shows in the status bar for the demo connection.
                io.Name = "HMS3010";
                device.ChooseDevice(io);
            }
            CheckFirmware();
        }
        #endregion

        #region measurement
        private void NewMeasurement()
        {
            // Refuses with a message box rather than silently while a measurement runs.
            if (measurement.Running)
            {
                MessageBox.Show(this, Message_MeasurementRunning, NameOfThisSoftware);
                return;
            }
            if (!AskSave()) return;
            // SetupForm edits a clone, so Cancel leaves measurement.Setup unchanged.
            SetupForm f = new SetupForm(measurement.Setup, T("toolStripMenuItem_Measurement_MeasurementSetup"), T("Message_InvalidInput"));
            if (f.ShowDialog(this) != DialogResult.OK) return;
            // Peaks, markers and the background trace are emptied before measurement.New.
            // MeasurementFile is set to null, so the next plain save asks for a file.
            peaklist.ClearAll();
            markerlist.ClearAll();
            measurement.Background_Freqs.Clear();
            measurement.Background_Levels.Clear();
            measurement.New(f.Setup);
            MeasurementFile = null;
            // A fresh empty measurement counts as saved, so AskSave will not ask about it.
            Saved = true;
            RefreshPlot();
            // ZoomFull comes after RefreshPlot, so auto-scaling fits the new data.
            plotter.ZoomFull();
            UpdateControls();
        }

        private void NewMeasurement_DatatoolStripMenuItem_Click(object sender, EventArgs e) { NewMeasurement(); }
        private void new_MeasurementToolStripMenuItem_Click(object sender, EventArgs e) { NewMeasurement(); }
        private void NewMeasurement_toolStripButton_Click(object sender, EventArgs e) { NewMeasurement(); }
        private void toolStripMenuItem_Data_Wizard_Click(object sender, EventArgs e) { NewMeasurement(); }

        private void toolStripMenuItem_Measurement_MeasurementSetup_Click(object sender, EventArgs e)
        {
            if (measurement.Running) return;
            SetupForm f = new SetupForm(measurement.Setup, T("toolStripMenuItem_Measurement_MeasurementSetup"), T("Message_InvalidInput"));
            if (f.ShowDialog(this) != DialogResult.OK) return;
            MeasurementSetup o = measurement.Setup;
            // Only a change of start, stop or step discards measured data, peaks and markers; for
            // example, a start moved from 150e3 to 200e3 does. Any other change just takes the
            // edited copy and keeps the data.
            if (o.StartFrequency != f.Setup.StartFrequency || o.StopFrequency != f.Setup.StopFrequency || o.StepFrequency != f.Setup.StepFrequency)
            {
                // another frequency grid: the measured values don't fit it any more
                peaklist.ClearAll();
                markerlist.ClearAll();
                measurement.New(f.Setup);
                RefreshPlot();
                plotter.ZoomFull();
            }
            else measurement.Setup = f.Setup;
            // Marked unsaved whenever OK was pressed, even if nothing was changed.
            Saved = false;
            UpdateControls();
        }

        private void commentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CommentForm f = new CommentForm(measurement.Setup.Comment, commentToolStripMenuItem.Text);
            if (f.ShowDialog(this) != DialogResult.OK) return;
            measurement.Setup.Comment = f.textBox.Text;
            Saved = false;
        }

        private void StartPremeasure()
        {
            // The checks run in order: idle with a measurement, connected, preamplifier present
            // when the setup wants one, analyzer accepted the start. Each failure returns with
            // only a status or warning and leaves the data alone.
            if (measurement.Running || !measurement.Exists) return;
            if (!Connected)
            {
                Status(Message_NoDevice);
                return;
            }
            if (measurement.Setup.Preamplifier && !device.Spectrumanalyzer.CheckPreamplifier())
            {
                MessageBox.Show(this, Message_Preamplifier, NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!measurement.StartPremeasure(device, firmware))
            {
                Status(Message_DeviceConnectionError);
                return;
            }
            // Runs only after the analyzer accepted the start, so a failed start keeps the
            // existing peaks.
            peaklist.ClearDetected();
            RefreshPlot();
            plotter.ZoomFull();
            Status(Message_MeasurementRunning);
            Saved = false;
            UpdateControls();
        }

        private void toolStripMainButton_StartPremeasure_ButtonClick(object sender, EventArgs e) { StartPremeasure(); }
        private void startPremeasure_MeasurementToolStripMenuItem_Click(object sender, EventArgs e) { StartPremeasure(); }

        private void SelectDetector(object sender, Detector d)
        {
            CheckOnly(sender);
            // Sets the detector on the measurement and moves the check mark to the clicked item.
            measurement.Detector = d;
        }

        private void toolStripMainButton_StartPremeasure_SelectPEAK_Click(object sender, EventArgs e) { SelectDetector(sender, Detector.PEAK); }
        private void toolStripMainButton_StartPremeasure_SelectAVG_Click(object sender, EventArgs e) { SelectDetector(sender, Detector.AVG); }
        private void toolStripMainButton_StartPremeasure_SelectRMS_Click(object sender, EventArgs e) { SelectDetector(sender, Detector.RMS); }
        private void detectorQPEAKToolStripMenuItem_Click(object sender, EventArgs e) { SelectDetector(sender, Detector.QPEAK); }

        private void measurement_Progress(object sender, EventArgs e)
        {
            // the points come one by one: the plot is redrawn at most ten times a second
            if ((DateTime.Now - lastDraw).TotalMilliseconds >= 100)
            {
                // lastDraw moves only when drawing. With events every 30 ms, the events at 30, 60
                // and 90 ms after a draw are skipped and the one at 120 ms redraws.
                plotter.SetSpectrum(measurement.freqPool.Frequencies, measurement.spectrum.Levels);
                lastDraw = DateTime.Now;
            }
            // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped to the
            // default 0..100: 100.7 gives 100 and -0.5 gives 0. The label text is not clamped.
            ProgressBar.Value = Math.Max(0, Math.Min(100, (int)measurement.Percentage));
            statusStripMainLabel_Percentage.Text = ((int)measurement.Percentage).ToString() + " %";
        }

        private void measurement_Finished(object sender, EventArgs e)
        {
            // At the end of a run the whole plot is refreshed, including background, limit line,
            // peaks and markers.
            RefreshPlot();
            switch (measurement.LastError)
            {
                case MeasurementError.NONE: Status(Message_Ready); break;
                case MeasurementError.FWIsTooOld: Status(Message_OldFirmware); break;
                default: Status(Message_DeviceConnectionError); break;
            }
            // A connection failure result overrides whatever status the error switch set.
            if (measurement.LastResult == MeasurementResult.ConnectionFail) Status(Message_DeviceConnectionError);
            // Deltas to the limits are recomputed before the rows are locked, so the locked rows
            // show current values.
            peaklist.CalcDeltaLimits();
            peaklist.SetReadonly();
            UpdateControls();
            // The flag is cleared before StartPremeasure, which checks everything again. A restart
            // after a final measurement therefore still begins a pre-measurement, and nothing
            // starts if the device is gone.
            if (restartPending)
            {
                restartPending = false;
                StartPremeasure();
            }
        }

        private void StartFinalmeasure()
        {
            // Peaks whose GetPeakFreq is negative are left out. rows keeps each peak's grid index
            // beside its frequency, so the two lists stay parallel: peaks 0..2 with row 1 negative
            // give rows {0, 2}.
            if (measurement.Running || !Connected) return;
            List<int> rows = new List<int>();
            List<double> freqs = new List<double>();
            for (int i = 0; i < peaklist.GetPeaksCount(); i++)
            {
                double f = peaklist.GetPeakFreq(i);
                if (f < 0) continue;
                rows.Add(i);
                freqs.Add(f);
            }
            if (rows.Count == 0)
            {
                Status(Message_NoPeaksDefined);
                return;
            }
            measurement.StartFinalmeasure(device, rows, freqs);
            Status(Message_MeasurementRunning);
            Saved = false;
            UpdateControls();
        }

        private void MeasureFinalStart_toolStripButton_Click(object sender, EventArgs e) { StartFinalmeasure(); }
        private void startFinalmeasure_MeasurementToolStripMenuItem_Click(object sender, EventArgs e) { StartFinalmeasure(); }

        private void StopMeasurement()
        {
            if (measurement.Running) measurement.Stop(device);
        }

        private void MeasureAbort_toolStripButton_Click(object sender, EventArgs e) { StopMeasurement(); }
        private void toolStripMenuItem_Measurement_Stop_Click(object sender, EventArgs e) { StopMeasurement(); }

        /// <summary>
        /// Stops the running pre-measurement; it starts again once the analyzer has stopped.
        /// </summary>
        private void RestartMeasurement()
        {
            // Does nothing when no measurement runs, so the flag is set only when a finish event
            // will follow.
            if (!measurement.Running) return;
            restartPending = true;
            measurement.Stop(device);
        }

        private void MeasureRestart_toolStripButton_Click(object sender, EventArgs e) { RestartMeasurement(); }
        private void toolStripMenuItem_Measurement_Restart_Click(object sender, EventArgs e) { RestartMeasurement(); }
        #endregion

        #region demodulation
        /// <summary>
        /// Listens to the selected peak (or the first one): the analyzer goes to receiver mode on
        /// its frequency and plays the demodulated signal for the chosen duration and volume.
        /// </summary>
        private void toolStripPeakSplitButton_Demod_ButtonClick(object sender, EventArgs e)
        {
            // Refuses when no analyzer is connected, a measurement runs, or a previous
            // demodulation is still playing.
            if (!Connected || measurement.Running || (demodWorker != null && demodWorker.IsBusy)) return;
            if (peaklist.GetPeaksCount() == 0)
            {
                Status(Message_NoPeaksDefined);
                return;
            }
            // Uses the selected grid row's peak, otherwise the first peak in the list.
            double f = dataGridViewPeaks.SelectedRows.Count > 0 ? peaklist.GetFrequencyOfSelectedItem() : peaklist.blPeaks[0].Frequency;
            string type = toolStripPeakSplitButton_Demod_Type_AM.Checked ? "AM" : "FM";
            string volume = demodVolume.ToString();
            // Seconds become milliseconds: the default of 2 gives 2000.
            int duration = demodDuration * 1000;
            // The worker uses only these captured locals, which are read on the UI thread before
            // it starts, and touches no controls.
            MeasurementSetup s = measurement.Setup;
            HSpectrumanalyzer sa = device.Spectrumanalyzer;
            demodWorker = new BackgroundWorker();
            demodWorker.DoWork += delegate
            {
                // The connection is opened for the worker's commands only, and the finally block
                // closes it even if a command throws.
                sa.IO.Open();
                try
                {
                    sa.ReciverModeSetFINAL(s.Unit, s.RBW, s.ReferenceLevel, s.Preamplifier);
                    // The frequency is truncated to whole hertz by the ulong cast. MeasTime is
                    // multiplied by 1000 and truncated, so 0.05 becomes 50.
                    sa.ReceiverValue((ulong)f, (int)(s.MeasTime * 1000));
                    sa.Demodualtion(volume, type, duration);
                }
                finally
                {
                    sa.IO.Close();
                }
            };
            // BackgroundWorker raises the completion event on the thread that started it, so the
            // button and items can be updated here directly.
            demodWorker.RunWorkerCompleted += delegate
            {
                toolStripPeakSplitButton_Demod.Text = toolStripPeakSplitButton_Demod_OFF;
                UpdateControls();
            };
            // The ON text is set before the worker starts, so SetLanguage sees a busy worker and a
            // matching label.
            toolStripPeakSplitButton_Demod.Text = toolStripPeakSplitButton_Demod_ON;
            demodWorker.RunWorkerAsync();
        }

        private void toolStripPeakSplitButton_Demod_Type_FM_Click(object sender, EventArgs e) { CheckOnly(sender); }
        private void toolStripPeakSplitButton_Demod_Type_AM_Click(object sender, EventArgs e) { CheckOnly(sender); }
        /// <summary>
        /// Stores the whole seconds and moves the check mark within the duration submenu; Volume
        /// below does the same for volume.
        /// </summary>
        private void Duration(object sender, int s) { CheckOnly(sender); demodDuration = s; }
        private void toolStripPeakSplitButton_Demod_Duration_1s_Click(object sender, EventArgs e) { Duration(sender, 1); }
        private void toolStripPeakSplitButton_Demod_Duration_2s_Click(object sender, EventArgs e) { Duration(sender, 2); }
        private void toolStripPeakSplitButton_Demod_Duration_3s_Click(object sender, EventArgs e) { Duration(sender, 3); }
        private void toolStripPeakSplitButton_Demod_Duration_5s_Click(object sender, EventArgs e) { Duration(sender, 5); }
        private void toolStripPeakSplitButton_Demod_Duration_7s_Click(object sender, EventArgs e) { Duration(sender, 7); }
        private void toolStripPeakSplitButton_Demod_Duration_10s_Click(object sender, EventArgs e) { Duration(sender, 10); }
        private void Volume(object sender, int v) { CheckOnly(sender); demodVolume = v; }
        private void toolStripPeakSplitButton_Demod_Volume_10_Click(object sender, EventArgs e) { Volume(sender, 10); }
        private void toolStripPeakSplitButton_Demod_Volume_20_Click(object sender, EventArgs e) { Volume(sender, 20); }
        private void toolStripPeakSplitButton_Demod_Volume_30_Click(object sender, EventArgs e) { Volume(sender, 30); }
        private void toolStripPeakSplitButton_Demod_Volume_40_Click(object sender, EventArgs e) { Volume(sender, 40); }
        private void toolStripPeakSplitButton_Demod_Volume_50_Click(object sender, EventArgs e) { Volume(sender, 50); }
        private void toolStripPeakSplitButton_Demod_Volume_60_Click(object sender, EventArgs e) { Volume(sender, 60); }
        private void toolStripPeakSplitButton_Demod_Volume_70_Click(object sender, EventArgs e) { Volume(sender, 70); }
        private void toolStripPeakSplitButton_Demod_Volume_80_Click(object sender, EventArgs e) { Volume(sender, 80); }
        private void toolStripPeakSplitButton_Demod_Volume_90_Click(object sender, EventArgs e) { Volume(sender, 90); }
        private void toolStripPeakSplitButton_Demod_Volume_100_Click(object sender, EventArgs e) { Volume(sender, 100); }
        #endregion

        #region files
        private string AskFile(bool save, string filter)
        {
            // Returns null on cancel. It starts in the dataset folder when that exists, otherwise
            // in the user's documents.
            FileDialog d = save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            d.Filter = filter;
            d.InitialDirectory = Directory.Exists(UserDataPathDatasets) ? UserDataPathDatasets : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return d.ShowDialog(this) == DialogResult.OK ? d.FileName : null;
        }

        public void LoadMeasurement(string path)
        {
            try
            {
                // Load fills the peak and marker lists as well. If it throws, MeasurementFile and
                // Saved keep their old values and only an error box appears; UpdateControls runs
                // either way.
                measurement.Load(path, peaklist, markerlist);
                MeasurementFile = path;
                Saved = true;
                RefreshPlot();
                plotter.ZoomFull();
                Status(Message_FrequencyFromLoaded);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(this, Message_FileReadError, NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateControls();
        }

        private void LoadMeasurement()
        {
            // Nothing happens while measuring or when the user cancels the save question.
            if (measurement.Running || !AskSave()) return;
            string path = AskFile(false, MeasurementFilter);
            if (path != null) LoadMeasurement(path);
        }

        /// <summary>
        /// Saves to the measurement's file, or asks for one (always with saveAs).
        /// </summary>
        private bool SaveMeasurement(bool saveAs)
        {
            // Asks for a path when saveAs is set or the measurement has no file yet. A cancelled
            // dialog returns false, which aborts the caller through AskSave.
            string path = saveAs || MeasurementFile == null ? AskFile(true, MeasurementFilter) : MeasurementFile;
            if (path == null) return false;
            measurement.Save(path, peaklist, markerlist);
            MeasurementFile = path;
            Saved = true;
            return true;
        }

        private void toolStripMenuItem_Data_Load_Measurement_Click(object sender, EventArgs e) { LoadMeasurement(); }
        private void toolStripMenuItem_Measurement_Load_Click(object sender, EventArgs e) { LoadMeasurement(); }
        private void toolStripMainButton_Open_Click(object sender, EventArgs e) { LoadMeasurement(); }
        private void toolStripMenuItem_Data_Save_Measurement_Click(object sender, EventArgs e) { SaveMeasurement(true); }
        private void toolStripMenuItem_Measurement_Save_Click(object sender, EventArgs e) { SaveMeasurement(false); }
        private void toolStripMainButton_Save_Click(object sender, EventArgs e) { SaveMeasurement(false); }

        /// <summary>
        /// The lists passed in are filled in place, so they must be the measurement's own lists for
        /// the data to reach it.
        /// </summary>
        private void LoadTrace(List<double> f, List<double> l)
        {
            string path = AskFile(false, TraceFilter);
            if (path == null) return;
            try
            {
                Measurement.LoadTrace(path, f, l);
            }
            catch (Exception)
            {
                MessageBox.Show(this, Message_FileReadError, NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The reference test tells whether the foreground list was loaded. A foreground trace
            // loaded with no measurement creates one that counts as saved; a background trace, or
            // any load into an existing measurement, marks it unsaved.
            if (!measurement.Exists && f == measurement.freqPool.Frequencies)
            {
                measurement.Exists = true;
                Saved = true;
            }
            else Saved = false;
            RefreshPlot();
            plotter.ZoomFull();
            UpdateControls();
        }

        private void Foreground_Load_DataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (measurement.Running) return;
            LoadTrace(measurement.freqPool.Frequencies, measurement.spectrum.Levels);
        }

        private void Background_Load_DataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (measurement.Running || !measurement.Exists) return;
            LoadTrace(measurement.Background_Freqs, measurement.Background_Levels);
        }

        private void Foreground_Save_DataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = AskFile(true, TraceFilter);
            if (path != null) Measurement.SaveTrace(path, measurement.freqPool.Frequencies, measurement.spectrum.Levels);
        }

        private void Background_Save_DataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = AskFile(true, TraceFilter);
            if (path != null) Measurement.SaveTrace(path, measurement.Background_Freqs, measurement.Background_Levels);
        }

        private void toolStripMenuItem_Trace_Swap_Click(object sender, EventArgs e)
        {
            if (measurement.Running) return;
            // Swaps through copies. The lists are emptied and refilled rather than reassigned, so
            // the list objects the measurement owns stay the same, which the reference test in
            // LoadTrace depends on.
            List<double> f = new List<double>(measurement.freqPool.Frequencies), l = new List<double>(measurement.spectrum.Levels);
            measurement.freqPool.Frequencies.Clear(); measurement.freqPool.Frequencies.AddRange(measurement.Background_Freqs);
            measurement.spectrum.Levels.Clear(); measurement.spectrum.Levels.AddRange(measurement.Background_Levels);
            measurement.Background_Freqs.Clear(); measurement.Background_Freqs.AddRange(f);
            measurement.Background_Levels.Clear(); measurement.Background_Levels.AddRange(l);
            Saved = false;
            RefreshPlot();
            UpdateControls();
        }

        /// <summary>
        /// The spectrum as CSV (separator and decimal mark of the user's culture).
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            string path = AskFile(true, "CSV (*.csv)|*.csv");
            if (path == null) return;
            // The culture's list separator is used, so a German culture writes ";" with decimal
            // commas, and spreadsheet programs in that culture split the columns.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            using (StreamWriter w = new StreamWriter(path, false, Encoding.UTF8))
            {
                w.WriteLine("Frequency [Hz]" + sep + "Level [" + measurement.Unit + "]");
                for (int i = 0; i < measurement.freqPool.Count; i++)
                    w.WriteLine(measurement.freqPool.Frequencies[i].ToString() + sep + measurement.spectrum.Levels[i].ToString());
            }
        }

        /// <summary>
        /// Prints the plot with the comment of the measurement.
        /// </summary>
        private void Print()
        {
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = NameOfThisSoftware;
            doc.PrintPage += delegate(object s, PrintPageEventArgs e)
            {
                // The plot image is scaled to the margin width with its aspect kept: 800x600 on a
                // 650-wide margin gives 650x487 by integer division. Math.Max guards a zero-width
                // image.
                Rectangle r = e.MarginBounds;
                using (Image img = zedPlotter.GetImage())
                    e.Graphics.DrawImage(img, r.Left, r.Top, r.Width, r.Width * img.Height / Math.Max(1, img.Width));
                // The comment is drawn three text lines above the bottom margin, and a missing
                // comment prints as nothing.
                e.Graphics.DrawString(measurement.Setup.Comment ?? "", Font, Brushes.Black, r.Left, r.Bottom - 3 * Font.Height);
            };
            PrintDialog pd = new PrintDialog();
            pd.Document = doc;
            pd.UseEXDialog = true;
            if (pd.ShowDialog(this) == DialogResult.OK) doc.Print();
        }

        private void toolStripMenuItem_Data_Print_Click(object sender, EventArgs e) { Print(); }
        private void toolStripMainButton_Print_Click(object sender, EventArgs e) { Print(); }
        #endregion

        #region view
        private void ansichtToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The check marks are refreshed from the panel states each time the menu opens.
            peakdetektorToolStripMenuItem.Checked = ToolsPeakdetektor;
            markerToolStripMenuItem.Checked = ToolsMarker;
        }

        // The setters take the collapsed state.
        private void peakdetektorToolStripMenuItem_Click(object sender, EventArgs e) { ToolsPeakdetektor = !peakdetektorToolStripMenuItem.Checked; }
        private void markerToolStripMenuItem_Click(object sender, EventArgs e) { ToolsMarker = !markerToolStripMenuItem.Checked; }

        private void toolStripMenuItem_Help_Click(object sender, EventArgs e) { }

        private void toolStripMenuItem_Help_ShowHelp_Click(object sender, EventArgs e)
        {
            // The help file is looked up next to the program's executable.
            Help.ShowHelp(this, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HM PreCom EMC.chm"));
        }

        private void toolStripMainButton_Help_Click(object sender, EventArgs e) { toolStripMenuItem_Help_ShowHelp_Click(sender, e); }

        private void toolStripMenuItem_Help_About_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, NameOfThisSoftware + "  " + Version, toolStripMenuItem_Help_About.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region plot
        /// <summary>
        /// Zoom in halves the visible x span and zoom out doubles it, both about the middle.
        /// </summary>
        private void toolStripMainButton_PlotterZoomIN_Click(object sender, EventArgs e) { plotter.Zoom(0.5); }
        private void toolStripMainButton_PlotterZoomOUT_Click(object sender, EventArgs e) { plotter.Zoom(2.0); }
        private void toolStripMainButton_PlotterZoomFULL_Click(object sender, EventArgs e) { plotter.ZoomFull(); }
        /// <summary>
        /// The hand follows the toolbar button's checked state.
        /// </summary>
        private void toolStripMainButton_PlotterZoomHAND_Click(object sender, EventArgs e) { plotter.SetHand(toolStripMainButton_PlotterZoomHAND.Checked); }
        private void toolStripMainButton_PlotterDotsLine_CheckedChanged(object sender, EventArgs e) { plotter.SetDots(toolStripMainButton_PlotterDotsLine.Checked); }
        private void toolStripMainButton_PlotterLinLog_CheckedChanged(object sender, EventArgs e) { plotter.SetLog(toolStripMainButton_PlotterLinLog.Checked); }
        private void showAllToolStripMenuItem_Click(object sender, EventArgs e) { plotter.ZoomFull(); }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            gr.ReadScale();
            gr.ShowDialog(this);
        }

        private void saveAsPictureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = AskFile(true, "PNG (*.png)|*.png");
            if (path != null) plotter.SaveAsPicture(path);
        }

        /// <summary>
        /// Frequency under the mouse on the plot, clamped to the measured span.
        /// </summary>
        private double FreqAtMouse()
        {
            // Converts the screen position to client and then to data coordinates; the y value is
            // not used. The result is clamped into the measured span, so with 150e3..30e6 a
            // pointer at 40e6 gives 30e6.
            Point p = zedPlotter.PointToClient(Control.MousePosition);
            double x, y;
            zedPlotter.GraphPane.ReverseTransform(p, out x, out y);
            if (measurement.freqPool.Count > 0)
            {
                x = Math.Max(measurement.freqPool.Frequencies[0], Math.Min(measurement.freqPool.GetLastFreq(), x));
            }
            return x;
        }

        private double NearestPoolFreq(double f)
        {
            // Returns the grid frequency with the smallest distance: with 100, 200 and 300 and f =
            // 260, the result is 300. On an empty grid f comes back unchanged.
            double best = f, d = double.MaxValue;
            foreach (double p in measurement.freqPool.Frequencies)
                if (Math.Abs(p - f) < d) { d = Math.Abs(p - f); best = p; }
            return best;
        }

        private void contextMenuPlotter_Opening(object sender, CancelEventArgs e)
        {
            // The frequency is taken when the menu opens. Add and search items need both a
            // frequency grid and measured levels.
            contextFreq = FreqAtMouse();
            bool data = measurement.freqPool.Count > 0 && measurement.spectrum.Count > 0;
            addMarkerToolStripMenuItem.Enabled = addPeakToolStripMenuItem.Enabled = peakSearchToolStripMenuItem.Enabled = data;
        }

        private void addMarkerToolStripMenuItem_Click(object sender, EventArgs e) { markerlist.AddAt(contextFreq); Saved = false; }

        private void addPeakToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Peaks are snapped to a measured frequency before adding, while markers get the raw
            // mouse position.
            peaklist.AddPeakAt(NearestPoolFreq(contextFreq));
            Saved = false;
            UpdateControls();
        }

        private void zedPlotter_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            // A mouse zoom re-enables the show-all button whenever a measurement exists.
            toolStripMainButton_PlotterZoomFULL.Enabled = measurement.Exists;
        }

        private string zedPlotter_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            PointPair p = curve[iPt];
            // The tooltip shows megahertz with three decimals: 123456789 Hz shows as "123.457
            // MHz". The current culture's decimal mark is used.
            return curve.Label.Text + ": " + (p.X / 1e6).ToString("0.000") + " MHz, " + p.Y.ToString("0.00") + " " + measurement.Unit;
        }

        /// <summary>
        /// A double-click on the plot sets a marker there.
        /// </summary>
        private void zedPlotter_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on an empty plot is ignored.
            if (measurement.freqPool.Count == 0) return;
            markerlist.AddAt(FreqAtMouse());
            Saved = false;
        }

        /// <summary>
        /// +/- zoom, Home shows all, left/right move the selected marker by one point, and Alt
        /// held switches to the hand.
        /// </summary>
        private void zedPlotter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Add:
                case Keys.Oemplus: plotter.Zoom(0.5); break;
                case Keys.Subtract:
                case Keys.OemMinus: plotter.Zoom(2.0); break;
                case Keys.Home: plotter.ZoomFull(); break;
                case Keys.Left:
                case Keys.Right:
                    // Moves the selected marker one grid point. With no selection or an empty
                    // grid, the key is left unhandled.
                    int row = markerlist.GetSelectedIndex();
                    if (row < 0 || measurement.freqPool.Count == 0) break;
                    // IndexOf needs the marker frequency to lie exactly on the grid: at index 5,
                    // Left gives 4. A frequency off the grid gives -1, so Right jumps to index 0
                    // and Left does nothing.
                    int i = measurement.freqPool.Frequencies.IndexOf(markerlist.blMarkers[row].frequency) + (e.KeyCode == Keys.Left ? -1 : 1);
                    if (i >= 0 && i < measurement.freqPool.Count)
                    {
                        markerlist.blMarkers[row].frequency = measurement.freqPool.Frequencies[i];
                        // The level comes from the foreground trace at the same index, and Recalc
                        // then updates the marker values.
                        markerlist.blMarkers[row].level = measurement.spectrum.Levels[i];
                        markerlist.Recalc();
                    }
                    // The arrow key is marked handled even at either end of the grid.
                    e.Handled = true;
                    break;
            }
            // Holding Alt switches to the hand once; PressedAlt keeps key repeats from calling
            // SetHand again, and KeyUp restores the toolbar button's choice.
            if (e.Alt && !PressedAlt)
            {
                PressedAlt = true;
                plotter.SetHand(true);
            }
        }

        private void zedPlotter_KeyUp(object sender, KeyEventArgs e)
        {
            if (PressedAlt && !e.Alt)
            {
                PressedAlt = false;
                plotter.SetHand(toolStripMainButton_PlotterZoomHAND.Checked);
            }
        }
        #endregion

        #region peaks
        private void PeakDetect_toolStripButton_Click(object sender, EventArgs e)
        {
            int width, number;
            // Both the peak width and the peak count must be integers of at least 1.
            if (!int.TryParse(toolStripPeaksTextBox_PeakWidth.Text, out width) || !int.TryParse(toolStripPeaksTextBox_PeakNumber.Text, out number) || width < 1 || number < 1)
            {
                MessageBox.Show(this, T("Message_InvalidInput"), NameOfThisSoftware, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The search runs on the measurement first, and the list then takes over the peaks it
            // found.
            measurement.PeakSearch(width, number);
            peaklist.AddPeaksToList(1);
            Saved = false;
            UpdateControls();
        }

        private void toolStripMenuItem_Peak_Search_Click(object sender, EventArgs e) { PeakDetect_toolStripButton_Click(sender, e); }
        private void toolStripMenuItem_PeaksContext_Search_Click(object sender, EventArgs e) { PeakDetect_toolStripButton_Click(sender, e); }

        private void AddPeak()
        {
            peaklist.AddCustomPeak();
            Saved = false;
            // UpdateControls follows because the peak count enables or disables the final
            // measurement.
            UpdateControls();
        }

        private void AddPeakManual_toolStripButton_Click(object sender, EventArgs e) { AddPeak(); }
        private void toolStripMenuItem_Peak_Add_Click(object sender, EventArgs e) { AddPeak(); }
        private void toolStripMenuItem_PeaksContext_Add_Click(object sender, EventArgs e) { AddPeak(); }

        private void RemovePeak()
        {
            // an open edit in the grid goes first: Mono's grid would keep the removed row's cell current and throw on the next move
            dataGridViewPeaks.CancelEdit();
            peaklist.RemoveSelected();
            Saved = false;
            UpdateControls();
        }

        private void toolStripMenuItem_Peak_Remove_Click(object sender, EventArgs e) { RemovePeak(); }
        private void toolStripMenuItem_PeaksContext_Remove_Click(object sender, EventArgs e) { RemovePeak(); }

        private void ClearPeaks()
        {
            // Any open edit is cancelled first, as in RemovePeak.
            dataGridViewPeaks.CancelEdit();
            peaklist.ClearAll();
            Saved = false;
            UpdateControls();
        }

        private void toolStripMenuItem_Peak_Clear_Click(object sender, EventArgs e) { ClearPeaks(); }
        private void toolStripMenuItem_PeaksContext_Clear_Click(object sender, EventArgs e) { ClearPeaks(); }

        private void PeakToMarkerlist()
        {
            // Needs a selected row; otherwise nothing happens.
            if (dataGridViewPeaks.SelectedRows.Count == 0) return;
            markerlist.AddAt(peaklist.GetFrequencyOfSelectedItem());
            Saved = false;
        }

        private void toolStripMenuItem_Peak_ToMarkerlist_Click(object sender, EventArgs e) { PeakToMarkerlist(); }
        private void toolStripMenuItem_PeaksContext_ToMarkerlist_Click(object sender, EventArgs e) { PeakToMarkerlist(); }

        /// <summary>
        /// The peak list as tab-separated text (with a header line).
        /// </summary>
        public string GetPeaksText()
        {
            StringBuilder sb = new StringBuilder();
            // The column headers are separated by tabs, and the last one ends the line with CRLF;
            // the position comes from the column's index in the collection.
            foreach (DataGridViewColumn c in dataGridViewPeaks.Columns) sb.Append(c.HeaderText).Append(c.Index < dataGridViewPeaks.Columns.Count - 1 ? "\t" : "\r\n");
            foreach (Peaklist.Peak p in peaklist.blPeaks)
                sb.AppendFormat("{0}\t{1}\t{2:0.00}\t{3:0.00}\t{4:0.00}\t{5}\t{6}\r\n", p.Source, p.Frequency, p.Level, p.LevelF, p.Delta, p.FinalMeasure, p.Comment);
            return sb.ToString();
        }

        private void copyToolStripMenuItem2_Click(object sender, EventArgs e) { Clipboard.SetText(GetPeaksText()); }
        private void copyToolStripMenuItem_Click(object sender, EventArgs e) { Clipboard.SetText(GetPeaksText()); }

        private void contextMenuStrip_Peaks_Opening(object sender, CancelEventArgs e)
        {
            // Remove and to-marker need a right-click on a row. Add and search need an idle
            // measurement, and clear and copy need at least one peak.
            toolStripMenuItem_PeaksContext_Remove.Enabled = toolStripMenuItem_PeaksContext_ToMarkerlist.Enabled = PeaksContextMenuClickedOnRow;
            toolStripMenuItem_PeaksContext_Add.Enabled = toolStripMenuItem_PeaksContext_Search.Enabled = measurement.Exists && !measurement.Running;
            toolStripMenuItem_PeaksContext_Clear.Enabled = copyToolStripMenuItem.Enabled = peaklist.GetPeaksCount() > 0;
        }

        /// <summary>
        /// The FinalMeasure check box takes effect at once.
        /// </summary>
        private void dataGridViewPeaks_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A check-box change stays pending in the grid until it is committed, so it is
            // committed here for the peak list to see the new value at once.
            if (e.RowIndex >= 0 && dataGridViewPeaks.Columns[e.ColumnIndex] == dataGridviewPeaks_column_FinalMeasure)
            {
                dataGridViewPeaks.CommitEdit(DataGridViewDataErrorContexts.Commit);
                Saved = false;
            }
        }
        #endregion

        #region markers
        /// <summary>
        /// Marker actions mark the data unsaved. The ones that add peaks also call UpdateControls,
        /// because the peak count enables the final measurement.
        /// </summary>
        private void AddMarker() { markerlist.Add(); Saved = false; }
        private void MarkerAdd_toolStripButton_Click(object sender, EventArgs e) { AddMarker(); }
        private void toolStripMenuItem_Marker_Add_Click(object sender, EventArgs e) { AddMarker(); }
        private void toolStripMenuItem_MarkerContext_Add_Click(object sender, EventArgs e) { AddMarker(); }
        private void MarkerToHighest_toolStripButton_Click(object sender, EventArgs e) { markerlist.ToHighest(); Saved = false; }
        private void toolStripMenuItem_Marker_ToHighest_Click(object sender, EventArgs e) { markerlist.ToHighest(); Saved = false; }
        private void toolStripMenuItem_MarkerContext_ToHighest_Click(object sender, EventArgs e) { markerlist.ToHighest(); Saved = false; }
        private void MarkerToNext_toolStripButton_Click(object sender, EventArgs e) { markerlist.ToNext(); Saved = false; }
        private void toolStripMenuItem_Marker_ToNext_Click(object sender, EventArgs e) { markerlist.ToNext(); Saved = false; }
        private void toolStripMenuItem_MarkerContext_ToNext_Click(object sender, EventArgs e) { markerlist.ToNext(); Saved = false; }
        private void setRefToolStripMenuItem_Click(object sender, EventArgs e) { markerlist.SetRef(); Saved = false; }
        private void toolStripMenuItem_Marker_ToPeaklist_Click(object sender, EventArgs e) { markerlist.ToPeaklist(); Saved = false; UpdateControls(); }
        private void toolStripMenuItem_MarkerContext_AddToPeaks_Click(object sender, EventArgs e) { markerlist.ToPeaklist(); Saved = false; UpdateControls(); }
        private void toolStripMenuItem_Marker_Remove_Click(object sender, EventArgs e) { markerlist.RemoveSelected(); Saved = false; }
        private void toolStripMenuItem_MarkerContext_Remove_Click(object sender, EventArgs e) { markerlist.RemoveSelected(); Saved = false; }
        private void toolStripMenuItem_Marker_Clear_Click(object sender, EventArgs e) { markerlist.ClearAll(); Saved = false; }
        private void toolStripMenuItem_MarkerContext_Clear_Click(object sender, EventArgs e) { markerlist.ClearAll(); Saved = false; }
        private void copyToolStripMenuItem1_Click(object sender, EventArgs e) { markerlist.Copy(); }

        /// <summary>
        /// The IsRef check box makes its marker the reference at once.
        /// </summary>
        private void dataGridViewMarker_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The check box is committed first, and then that row is made the reference marker.
            if (e.RowIndex >= 0 && dataGridViewMarker.Columns[e.ColumnIndex] == dataGridviewMarker_column_IsRef)
            {
                dataGridViewMarker.CommitEdit(DataGridViewDataErrorContexts.Commit);
                markerlist.SetRef(e.RowIndex);
                Saved = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// The setup of a measurement in a property grid.
    /// </summary>
    public class SetupForm : Form
    {
        public MeasurementSetup Setup;
        public PropertyGrid grid = new PropertyGrid();
        public Button button_OK = new Button(), button_Cancel = new Button();

        public SetupForm(MeasurementSetup setup, string title, string invalid)
        {
            // The grid edits a clone, which the caller reads from Setup after OK; Cancel discards
            // it.
            Setup = setup.Clone();
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 380);
            grid.SetBounds(5, 5, 350, 330);
            grid.SelectedObject = Setup;
            button_OK.SetBounds(190, 345, 75, 25);
            button_OK.Text = "OK";
            button_OK.Click += delegate
            {
                // Refuses a zero step, a start not below stop (30e6..1e6 is refused) and a
                // measuring time that is not positive. Setting DialogResult closes the modal form.
                if (Setup.StepFrequency == 0 || Setup.StartFrequency >= Setup.StopFrequency || Setup.MeasTime <= 0)
                {
                    MessageBox.Show(this, invalid, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            button_Cancel.SetBounds(275, 345, 75, 25);
            button_Cancel.Text = "Cancel";
            button_Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { grid, button_OK, button_Cancel });
            // No AcceptButton is set, so Enter in the property grid does not press OK.
            CancelButton = button_Cancel;
        }
    }

    /// <summary>
    /// The comment of a measurement.
    /// </summary>
    public class CommentForm : Form
    {
        public TextBox textBox = new TextBox();
        public Button button_OK = new Button();

        public CommentForm(string comment, string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 200);
            textBox.Multiline = true;
            textBox.SetBounds(5, 5, 350, 155);
            textBox.Text = comment;
            button_OK.SetBounds(280, 168, 75, 25);
            button_OK.Text = "OK";
            // With no AcceptButton, Enter adds a new line in the multiline box. Closing by the
            // window's close box returns Cancel, and the caller then keeps the old comment.
            button_OK.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { textBox, button_OK });
            AcceptButton = null;
        }
    }
}
