/*
 * Drives the power analyzer from a single BackgroundWorker that runs one of three jobs at a time:
 * a measurement loop, a settings write, or a read back into a fresh settings object. Each Start
 * method does nothing while the worker is busy, swaps in its DoWork handler and passes Device and
 * Settings as a two-element object array. The jobs talk to the instrument through Query and
 * QueryBinary and report each result as a bgResult. bg_ProgressChanged turns each one into the
 * matching public event on the thread whose context started the worker. The measurement loop runs
 * the write job inline when settings change, and that job sets localMeasurement, which labels each
 * measurement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using BriviNor;
using TalteVan.Poweranalyzer;
using System.Diagnostics;

namespace Power
{
    public class bgPowerWorker
    {
        private BackgroundWorker bg = new BackgroundWorker();
        /// <summary>
        /// A copy of Settings.Measument taken by the write job; every measurement list is built
        /// from it.
        /// </summary>
        private PowerMeasurementItemType[] localMeasurement;
        public bgPowerWorker()
        {
            // Milliseconds that Query and QueryBinary wait for a complete reply; on GPIB each read
            // also gets a fixed 10 s adapter timeout.
            this.Timeout = 4000;
            this.bg.ProgressChanged += new ProgressChangedEventHandler(bg_ProgressChanged);
            this.bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_RunWorkerCompleted);
            this.bg.WorkerReportsProgress = true;
            // Required by StopMeasument, because CancelAsync throws without it.
            bg.WorkerSupportsCancellation = true;
            this.Settings = new HMC8015SettingsClass();
        }
        #region Events
        public event MeasurementIsReceivedEventHandler MeasurementIsReceived;
        public event MeasurementIsCompletedEventHandler MeasurementIsCompleted;
        public event MeasurementIsStartedEventHandler MeasurementIsStarted;
        public event SettingsWriteProgressEventHandler SettingsWriteProgressIsChanged;
        public event SettingsReadProgressEventHandler SettingsReadProgressIsChanged;
        #endregion
        #region Properties
        public HMC8015SettingsClass Settings { get; set; }
        /// <summary>
        /// Must be set before any Start method. The jobs open it if needed and close it when they
        /// end.
        /// </summary>
        public MivomexIO Device { get; set; }
        public int Timeout { get; set; }
        public bool IsBusy { get { return bg.IsBusy; } }
        #endregion
        #region public Methods
        /// <summary>
        /// Flags the register settings through SelectPropertyAsChanged before the loop starts. The
        /// loop calls the write job whenever Settings.PropertysIsChanged is true.
        /// </summary>
        public void StartMeasument()
        {
            if (bg.IsBusy)
            {
                return;
            }
            DeAttachDoWorks();
            bg.DoWork += new DoWorkEventHandler(bg_DoWork);
            Settings.SelectPropertyAsChanged("OperationRegister.EnableEventRegister");
            Settings.SelectPropertyAsChanged("OperationRegister.StateEventRegister");
            Settings.SelectPropertyAsChanged("OperationRegister.ConditionalUpdating");
            Settings.SelectPropertyAsChanged("QuestioanableRegister.EnableEventRegister");
            Settings.SelectPropertyAsChanged("QuestioanableRegister.StateEventRegister");
            Settings.SelectPropertyAsChanged("QuestioanableRegister.ConditionalUpdating");
            // Every DoWork handler casts e.Argument back in this order, device first and then
            // settings.
            bg.RunWorkerAsync(new object[] { Device, Settings });
        }
        /// <summary>
        /// Only requests cancellation. The loop ends at its next CancellationPending check, returns
        /// the instrument to local if RemoteLock is set and closes the device, and then
        /// MeasurementIsCompleted is raised.
        /// </summary>
        public void StopMeasument()
        {
            bg.CancelAsync();
        }

        public void StartWriteSettings()
        {
            if (bg.IsBusy)
            {
                return;
            }
            DeAttachDoWorks();
            bg.DoWork += new DoWorkEventHandler(bg_DoWorkWriteSettings);
            bg.RunWorkerAsync(new object[] { Device, Settings });
        }

        public void StartReadSettings()
        {
            if (bg.IsBusy)
            {
                return;
            }
            DeAttachDoWorks();
            bg.DoWork += new DoWorkEventHandler(bg_DoWorkReadSettings);
            bg.RunWorkerAsync(new object[] { Device, Settings });
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so whichever job ran last, no
        /// handler remains before the next one is added.
        /// </summary>
        private void DeAttachDoWorks()
        {
            bg.DoWork -= new DoWorkEventHandler(bg_DoWorkReadSettings);
            bg.DoWork -= new DoWorkEventHandler(bg_DoWorkWriteSettings);
            bg.DoWork -= new DoWorkEventHandler(bg_DoWork);
        }
        /// <summary>
        /// Runs after each of the three jobs, including one that threw. e.Error carries that
        /// exception, such as a communication timeout, to MeasurementIsCompleted, and the device is
        /// closed if the job left it open.
        /// </summary>
        void bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Device.IsOpen()) Device.Close();
            if (MeasurementIsCompleted != null) MeasurementIsCompleted(this, new MeasurementIsCompletedEventArgs(e.Error));
        }
        #endregion
        #region bgWorker Events
        void bg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every report from the jobs carries a bgResult, and its State picks the event.
            bgResult result = (bgResult)e.UserState;
            switch (result.State)
            {
             case bgState.bgMeasurement:
                    // Measurement reports never carry an exception. Instrument errors travel as a
                    // ScpiError built from the error reply and the step.
                    if (MeasurementIsReceived != null) MeasurementIsReceived(this, new MeasurementIsReceivedEventArgs(result.Measurement, result.FifoVoltage, result.FifoCurrent, result.Operation, result.Questioanable, null, new ScpiError(result.ScpiError, result.Step)));
                    break;
             case bgState.bgStarted:
                    if (MeasurementIsStarted != null) MeasurementIsStarted(this, new MeasurementIsStartedEventArgs(e.ProgressPercentage, null));
                    break;
             case bgState.bgSettingsWrite:
                    if (SettingsWriteProgressIsChanged != null) SettingsWriteProgressIsChanged(this, new SettingsProgressEventArgs(e.ProgressPercentage, result.Step, result.ScpiError, result.Error, result.Settings));
                    break;
             case bgState.bgSettingsRead:
                    // The read job fills a new settings object, which replaces this.Settings only
                    // with the 100 percent report. That report comes from the last SCPItoSettings
                    // entry, so it only happens when that entry is readable.
                    if (e.ProgressPercentage == 100) this.Settings = result.Settings;
                    if (SettingsReadProgressIsChanged != null) SettingsReadProgressIsChanged(this, new SettingsProgressEventArgs(e.ProgressPercentage, result.Step, result.ScpiError, result.Error, result.Settings));
                    break;
                default:
                    break;
            }
          
        }
        private void bg_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // These locals hide the Device and Settings properties; the inrush read-back and each
            // report below use this.Settings explicitly.
            MivomexIO Device = (MivomexIO)(((object[])(e.Argument))[0]);
            HMC8015SettingsClass Settings = (HMC8015SettingsClass)(((object[])(e.Argument))[1]);
            StatusByteRegisterClass status = new StatusByteRegisterClass();
            Stopwatch _t = new Stopwatch();
            // Declared outside the loop, so every later report repeats the last inrush capture
            // until a new inrush event replaces it.
            float[] fifoVoltage = new float[0];
            float[] fifoCurrent = new float[0];
           // Open
            if (!Device.IsOpen())
            {
                Device.Open();
            }
            // *OPC? makes the instrument answer with a line once the command is done, which gives
            // Query a reply to wait for. Commands that otherwise return nothing carry the same
            // suffix.
            if (Settings.RemoteLock)
            {
                Console.Write("SYstem:Local " + Query(Device, ":SYST:REM;*OPC?\n", Timeout));
            }
            // Raises MeasurementIsStarted.
            worker.ReportProgress(0, new bgResult(bgState.bgStarted, null, null,null, null, "", ""));
            // Read
            while (!worker.CancellationPending)
            {
                _t.Reset();
                _t.Start();
                // Clearing the status byte lets the polling loop run again on each pass.
                status.Register = 0;
                string scperr   = "";
                string stp   = "";
                // Polls *STB? until the operation or questionable summary bit or the
                // error/event-queue bit is set, or cancellation is requested. Pending setting
                // changes are written inside this loop, so they reach the instrument between
                // measurements.
                while (!status.IsOPERationStatus && !status.IsQUEStionableStatus && !worker.CancellationPending && !status.IsErrorOrEventQueue)
                {
                    if (Settings.PropertysIsChanged) bg_DoWorkWriteSettings(sender, e);
                    // Byte.Parse accepts the reply's trailing newline as white space.
                    status.Register = Byte.Parse(Query(Device, "*stb?\n", Timeout));
                }

                if (status.IsErrorOrEventQueue)
                {
                    // Reads one entry from the instrument's error queue.
                    scperr = Query(Device, ":SYST:ERR?\n", Timeout);
                    if (stp == "")
                    {
                        stp = "unknown command";
                    }
                }
                // Condition registers are read on every pass. Event registers are read only when
                // their summary bit is set, because reading a SCPI event register clears it;
                // otherwise they are reported as 0.
                Settings.OperationRegister.ActualStateRegister = UInt16.Parse(Query(Device, ":STATus:OPERation:CONDition?\n", Timeout));
                Settings.QuestioanableRegister.ActualStateRegister = UInt16.Parse(Query(Device, ":STATus:QUEStionable:CONDition?\n", Timeout));

                if (status.IsQUEStionableStatus)
                {
                    Settings.QuestioanableRegister.ActualStateEventRegister = UInt16.Parse(Query(Device, "STATus:QUEStionable:EVENt?\n", Timeout));
                }
                else
                {
                    Settings.QuestioanableRegister.ActualStateEventRegister = 0;
                }
                if (status.IsOPERationStatus)
                {
                    Settings.OperationRegister.ActualStateEventRegister = UInt16.Parse(Query(Device, ":STATus:OPERation:EVENt?\n", Timeout));
                }
                else
                {
                    Settings.OperationRegister.ActualStateEventRegister = 0;
                }
                // Labelled with the quantities from the last settings write. Values are filled
                // only when the operation register shows an update event.
                PowerMeasurementItemList theMeasurement = new PowerMeasurementItemList(this.localMeasurement);
                // Data are read only on an update event and only while no setting change or
                // cancellation is pending. The reply is ASCII text or a binary block, depending on
                // Settings.DataFomat.
                if (Settings.OperationRegister.IsUpdatingEvent && (!Settings.PropertysIsChanged) && (!worker.CancellationPending))
                {
                    DataFomatType dataFomat = Settings.DataFomat;

                    switch (dataFomat)
                    {
                        case DataFomatType.ASC:
                            {
                                string res = Query(Device, "CHAN:MEAS:DATA?\n", Timeout);
                                theMeasurement.Values = PowerMeasurementItemList.ParseValues(res);
                                break;
                            }
                        case DataFomatType.BIN:
                            {
                                byte[] res = QueryBinary(Device, "CHAN:MEAS:DATA?\n", Timeout);
                                theMeasurement.Values = PowerMeasurementItemList.ParseValues(res);
                                break;
                            }
                    }
                }
                // On an inrush event both inrush FIFOs are fetched, voltage first.
                if (Settings.OperationRegister.IsInrushEvent && (!Settings.PropertysIsChanged) && (!worker.CancellationPending))
                {
                     switch(Settings.DataFomat)
                        {
                            case DataFomatType.ASC:
                            {
                               string res = Query(Device, "CHAN:MEAS:INR:VOLT?\n", Timeout);
                               fifoVoltage= PowerMeasurementItemList.ParseValues(res);
                               string res1 = Query(Device, "CHAN:MEAS:INR:CURR?\n", Timeout);
                               fifoCurrent =PowerMeasurementItemList.ParseValues(res1);

                               break;
                            }
                            case DataFomatType.BIN:
                            {
                               byte[] res = QueryBinary(Device, "CHAN:MEAS:INR:VOLT?\n", Timeout);
                               fifoVoltage = PowerMeasurementItemList.ParseValues(res);
                               byte[] res1 = QueryBinary(Device, "CHAN:MEAS:INR:CURR?\n", Timeout);
                               fifoCurrent = PowerMeasurementItemList.ParseValues(res1);
                                break;
                            }
                        }
                     // While inrush capture is active, InrushActivate and InrushTime are read back
                     // from the instrument into this.Settings. String.Format puts the channel
                     // number into each command template.
                     if (this.Settings.InrushActivate)
                            {
                                foreach (SettingStruct setting in this.Settings.SCPItoSettings)
                                {
                                    if (setting.CanRead)
                                    {
                                        if (setting.Name == "InrushActivate" || setting.Name =="InrushTime")
                                        {
                                            string scpi =  String.Format(setting.SCPI + "?\n", this.Settings.Channel);
                                            string result = Query(Device, scpi, Timeout);
                                            this.Settings.setDeviceSettings(setting.Name, result);
                                        }
                                    }
                                }
                            }
                }
                // Reported on every pass that leaves the poll loop, whether or not data were read.
                worker.ReportProgress(0, new bgResult(bgState.bgMeasurement, theMeasurement, fifoVoltage, fifoCurrent, this.Settings, stp, scperr));
                // After each inrush event with auto trigger on, the capture is re-armed. The
                // command names channel 1 regardless of Settings.Channel.
                if (Settings.OperationRegister.IsInrushEvent && this.Settings.InrushAutoTrigger) {
                    Query(Device,"CHAN1:INR:ACT ON;*OPC?\n",Timeout);
                }
            }
            // After cancellation, returns the instrument to local control and then closes it.
            if (Settings.RemoteLock)
            {
                Console.Write("SYstem:Local " + Query(Device, ":SYST:LOC;*OPC?\n", Timeout));
            }
            Device.Close();
        }
        /// <summary>
        /// Runs either as its own job or inline from the measurement loop with the same arguments.
        /// WasOpened keeps the device open in the inline case.
        /// </summary>
        private void bg_DoWorkWriteSettings(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            MivomexIO Device = (MivomexIO)((object[])e.Argument)[0];
            HMC8015SettingsClass Settings = (HMC8015SettingsClass)((object[])e.Argument)[1];
            bool WasOpened = Device.IsOpen();
            string error="";
            Console.WriteLine("bg_DoWorkWriteSettings: start");
            if (!Device.IsOpen()) Device.Open();
            worker.ReportProgress(0, new bgResult(bgState.bgSettingsWrite, null, null, null, null, "Write settings", ""));
            // Each command is sent with *OPC? so Query waits until it is done. Then :SYST:ELIS? is
            // read and reported with the command as that step's error text.
            string[] commands = Settings.getDeviceSettings();
            for (int i = 0; i < commands.Length; i++)
            {
                Query(Device,commands[i] + ";*OPC?\n", Timeout);
                error = Query(Device, ":SYST:ELIS?\n", Timeout);
                // Progress is the share of commands sent; with 4 commands it reports 25, 50, 75
                // and 100.
                int progres = (int)((float)(i+1)/(float)commands.Length*100);
                worker.ReportProgress(progres,new bgResult(bgState.bgSettingsWrite,null,null,null, Settings, commands[i].Replace("\n",""), error.Replace("\n","")));
            }
            if (!WasOpened) Device.Close();
            // Clone gives the loop its own array, so later edits to Settings.Measument take effect
            // only at the next write.
            localMeasurement = (PowerMeasurementItemType[]) Settings.Measument.Clone();
            System.Threading.Thread.Sleep(1);
            Console.WriteLine("bg_DoWorkWriteSettings: end");
        }
        /// <summary>
        /// Reads every readable setting into a new HMC8015SettingsClass rather than the shared one
        /// and hands it over through the progress reports. It always closes the device at the end.
        /// </summary>
        private void bg_DoWorkReadSettings(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            MivomexIO Device = (MivomexIO)((object[])e.Argument)[0];
            HMC8015SettingsClass Settings = new HMC8015SettingsClass();
            if (!Device.IsOpen()) Device.Open();
            // :SYST:ELIST? is read first and reported at 0 percent as the error text.
            string error = Query(Device, ":SYST:ELIST?\n", Timeout);
            worker.ReportProgress(0, new bgResult(bgState.bgSettingsRead, null, null, null, null, ":SYST:ELIST?", error.Replace("\n", "")));
            for (int i = 0; i < Settings.SCPItoSettings.Length; i++)
            {
                SettingStruct setting = Settings.SCPItoSettings[i];
                if (setting.CanRead)
                {
                    // Each SCPI template gets the channel number and a trailing ? to form its
                    // query. setDeviceSettings then takes the raw reply under the setting's name.
                    string scpi =  String.Format(setting.SCPI + "?\n",Settings.Channel);
                    string result = Query(Device, scpi, Timeout);
                    Settings.setDeviceSettings(setting.Name, result);
                    int progres = (int)((float)(i + 1) / (float)Settings.SCPItoSettings.Length * 100);
                    worker.ReportProgress(progres, new bgResult(bgState.bgSettingsRead, null, null, null, Settings, (scpi + " " + result).Replace("\n", ""),""));
                }
            }

            Device.Close();
        }

        #endregion
        /// <summary>
        /// Sends cmd and returns one reply as ASCII text.
        /// </summary>
        private string Query(MivomexIO io, string cmd, int timeout)
        {
            string result = "";
            io.Write(cmd);
            System.Threading.Thread.Sleep(1);
                  
                // On GPIB a single read returns the whole reply, using the adapter's 10 s timeout
                // in place of timeout.
                if (io.ConnectionsType == ConnectionType.GPIB)
                {
                    MivomexIO_GPIB gpib = (MivomexIO_GPIB)io;
                    gpib.SetTimeout("10s");
                    result = Encoding.ASCII.GetString(gpib.ReadByteArray());
                  
                }
                else
                {
                    Stopwatch _t = new Stopwatch();
                    _t.Start();
                    // On other connections the arriving text is appended until it ends in a
                    // newline, so a reply split across reads is joined. The newline is returned
                    // with the reply.
                    while (_t.ElapsedMilliseconds < timeout)
                    {
                        if (io.BytesToRead() > 0)
                        {
                            
                            result += io.ReadExisting();
                            
                            if (result[result.Length - 1] == '\n')
                            {
                                return result;
                            }
                        }
                        System.Threading.Thread.Sleep(1);
                    }
                    // If no complete line arrives within timeout ms, an exception naming the
                    // command is thrown, and it reaches RunWorkerCompleted as e.Error.
                    if (_t.ElapsedMilliseconds > timeout)
                    {
                        throw new Exception("Communication timeout\nCommand: " + cmd);
                    }
                }
                return result;
        }
        /// <summary>
        /// Reads an IEEE 488.2 definite-length block (#, one digit n, n digits giving the byte
        /// count, the data, then one trailing byte) and returns only the data. Example: #3100
        /// followed by 100 data bytes and a newline is 106 bytes; countsize is 3, count is 100, and
        /// bytes 5 to 104 are returned.
        /// </summary>
        private byte[] QueryBinary(MivomexIO io, string cmd, int timeout)
        {
            io.Write(cmd);
            System.Threading.Thread.Sleep(1);
            List<Byte> data = new List<Byte>();
            byte countsize = 0;
            int count = 0;
            bool countsizeisread = false;
            bool iscountread = false;
            Stopwatch _t = new Stopwatch();
            _t.Start();
            while (_t.ElapsedMilliseconds < timeout)
            {

                if (io.ConnectionsType == ConnectionType.GPIB)
                {
                    MivomexIO_GPIB gpib = (MivomexIO_GPIB)io;
                    gpib.SetTimeout("10s");
                    // On GPIB each pass adds one full adapter read.
                    data.AddRange(gpib.ReadByteArray());
                }
                else
                {
                    if (io.BytesToRead() > 0)
                    {
                        byte[] d = new byte[io.BytesToRead()];
                        io.Read(d, d.Length);
                        data.AddRange(d);
                    }
                }
                if (!countsizeisread)
                {
                    // The digit n is known once more than three bytes have arrived; the count
                    // digits need more than 3 + n.
                    if (data.Count > 3)
                    {
                        countsize = (byte)(data[1] - '0');
                        countsizeisread = true;
                    }
                }
                if (!iscountread)
                {
                    if (data.Count > 3 + countsize)
                    {
                        string datacount = "";
                        for (int i = 0; i < countsize; i++)
                        {
                            datacount += (char)data[2 + i];
                        }
                        count = int.Parse(datacount);
                        iscountread = true;
                    }
                }
                if (data.Count > 0)
                {
                    // Completion needs an exact length match, so a reply with more bytes than that
                    // keeps waiting until the timeout.
                    if (count + 3 + countsize == data.Count)
                    {
                        if (iscountread)
                        {
                            if (countsizeisread)
                            {
                                
                                   return data.GetRange(2 + countsize, count).ToArray();
                            }
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            if (_t.ElapsedMilliseconds > timeout)
            {
                throw new Exception("Communication timeout\n\nCommand: " + cmd);
            }
            throw new Exception("Answer of command is not completed : "+cmd);
        }
    }
}
