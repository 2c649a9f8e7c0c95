/*
 * Drives a bench power supply over a MivomexIO link: it formats arbitrary-curve points as ARB:DATA
 * text, sends them with model-specific command sequences, and reads a screen hardcopy back as a
 * bitmap. TransferArbitraryCurve writes its sequence synchronously from the HMP_* fields.
 * TransferEasyArbCurve and GetImage each start a fresh BackgroundWorker whose DoWork runs a
 * numbered state machine, and whose progress and completion handlers re-raise this class's own
 * events. Both background jobs share one bgWorker field, and each start is refused while it is
 * busy, so the two jobs cannot overlap. Errors inside the workers travel as progress reports whose
 * percentage holds a LoadingError code, and replies are awaited either with fixed sleeps or by
 * polling Read_From_Device for a newline-terminated answer.
 */
using System;
using System.Windows.Forms;
using BriviNor;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;

namespace TalteVan.Powersupply
{
    /// <summary>
    /// Base driver for bench supplies reached through MivomexIO. The per-model command sequences
    /// are chosen by IO.Instrument, and most members are virtual.
    /// </summary>
    public class HPowersupply : ILoadingImage, ITransferringCurve
    {
        /// <summary>
        /// The single worker shared by the curve-transfer and image-load jobs. Each start replaces
        /// it with a new instance, so handlers from the previous job are not carried over. IsBusy
        /// on the current instance is the only guard against starting a second job.
        /// </summary>
        private BackgroundWorker bgWorker = new BackgroundWorker();
        /// <summary>
        /// Reports whether a background job is running. The setter discards the value, so assigning
        /// it neither stops nor marks a job.
        /// </summary>
        private bool State
        {
            get
            {
                if (this.bgWorker != null)
                    return this.bgWorker.IsBusy;
                else
                    return false;
            }
            set { }
        }

        public double[] MaxVoltageAtChannel;
        public double[] MaxCurrentAtChannel;

        #region variables
            /// <summary>
            /// Channel number used by the ARB:STOP, ARB:TRAN, ARB:STARt and INST OUT commands of
            /// TransferArbitraryCurve. The background transfer takes its channel from its own
            /// argument instead.
            /// </summary>
            public byte HMP_Channel = 1;       // 0 = None, 1 = CH1,...
            /// <summary>
            /// Sent as the ARB:REP count by TransferArbitraryCurve.
            /// </summary>
            public byte HMP_Repetitions = 0;
			/// <summary>
			/// Constant written into whichever column TransferAs does not drive, for every point,
			/// before the curve is sent.
			/// </summary>
			public float HMP_Value = 5.01f;
            public bool HMP_ReleaseRemote = true;
            /// <summary>
            /// Chooses OUTPut:STATe ON or OFF as the last command of TransferArbitraryCurve.
            /// </summary>
            public bool HMP_OutputOn = false;
            public string Error = "";
            /// <summary>
            /// Decides which of the voltage or current arrays TransferArbitraryCurve overwrites
            /// with HMP_Value. Any other value leaves both arrays as given.
            /// </summary>
            public HMPCurveType TransferAs = HMPCurveType.Voltage;
            /// <summary>
            /// Link used by every command and read here, so it must be assigned before any method
            /// runs. Its Instrument selects the device limits and the per-model command sequences.
            /// </summary>
            public BriviNor.MivomexIO IO;
        #endregion

        #region functions
            /// <summary>
            /// Virtual hooks for model-specific subclasses. The base versions do nothing and return
            /// false, "" or 0.
            /// </summary>
            public virtual bool Init()
            {
                return false;
            }
            public virtual void SetOutputON() {}
            public virtual void SetOutputOFF() {}
            public virtual void SetLocal() {}
            public virtual string GetName()
            {
                return "";
            }
            public virtual double GetFirmware()
            {
                return 0;
            }
        #endregion

        #region ITransferringCurve Members
            /// <summary>
            /// Builds one line "ARB:DATA v,a,t,v,a,t..." ending in "\n", with voltage to three
            /// decimals, current to four and duration to two, keeping at most PointsNumber points
            /// from the device limits. An empty array or any null point gives "". Example: a point
            /// with V 5, A 0.1 and Duration 0.004 becomes "5.000,0.1000,0.01".
            /// </summary>
            public virtual string CovertEasyArbCurveToString(EasyArbCurvePoint[] p)
            {
                if (p.Length == 0)
                    return "";
                foreach (EasyArbCurvePoint point in p)
                    if (point == null)
                        return "";
                string s = "";
                s += "ARB:DATA ";

                uint PointsNumber = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
                for (int i = 0; i < p.Length && i < PointsNumber; i++)
                {
                    // ToString uses the current culture, so a comma can appear as the decimal
                    // separator; Comma2Point turns it into the point the command text uses.
                    s += this.Comma2Point(p[i].V.ToString("0.000"));
                    s += ',';
                    s += this.Comma2Point(p[i].A.ToString("0.0000"));
                    s += ',';
                    // Durations below 0.01 would format as "0.00", so they are raised to 0.01 in
                    // the caller's point object itself, not only in the text.
                    if (p[i].Duration < 0.01) p[i].Duration = 0.01f;
                    s += this.Comma2Point(p[i].Duration.ToString("0.00"));
                    s += ',';
                }
                // Drops the trailing comma left after the last point.
                s = s.Remove(s.Length - 1);
                s += "\n";
                return s;
            }
            /// <summary>
            /// Only starts the job. It returns false without queuing anything when any job is
            /// already running, and true as soon as the worker starts. The outcome arrives later
            /// through CurveTransferringProgressChanged and CurveTransferringProgressReady.
            /// </summary>
            public virtual bool TransferEasyArbCurve(EasyArbCurvePoint[] p, uint Channel, ChannelOutputState OutputState, uint Repitions, bool EndBehavior)
            {
                if (this.bgWorker.IsBusy)
                    return false;
                this.bgWorker = new BackgroundWorker();
                this.bgWorker.WorkerReportsProgress = true;
                this.bgWorker.WorkerSupportsCancellation = true;
                this.bgWorker.DoWork += new DoWorkEventHandler(this.LoadCurveToDevice_DoWork);
                this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(this.LoadCurveToDevice_ProgressChanged);
                this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.LoadCurveToDevice_RunWorkerCompleted);
                // The argument order is fixed: LoadCurveToDevice_DoWork reads index 0 as the
                // points, 1 as the channel, 2 as the output state, 3 as the repetitions and 4 as
                // the end behaviour, and casts each to exactly these types.
                this.bgWorker.RunWorkerAsync(new object[] { p, Channel, OutputState, Repitions, EndBehavior});
                return true;
            }
            /// <summary>
            /// Copies the string character by character, replacing every comma with a point; no
            /// other character changes.
            /// </summary>
            private string Comma2Point(string s)
            {
                string	sReturn = "";
				foreach (char c in s)
                    if (c == ',')
                        sReturn += '.';
                    else
                        sReturn += c;
				return sReturn;
            }
            /// <summary>
            /// Sends a whole curve synchronously on the caller's thread, taking channel,
            /// repetitions and output state from the HMP_* fields. It returns false only when the
            /// three arrays differ in length; otherwise it returns true after the last write,
            /// without reading any reply.
            /// </summary>
            public virtual bool TransferArbitraryCurve(float[] Voltage, float[] Current, float[] Time, byte[] Interpolation)
            {
                if (Voltage.Length != Time.Length ||
                    Current.Length != Time.Length ||
                    Voltage.Length != Current.Length)
                    return false;
               
                // The column not being driven is overwritten in the caller's arrays, which
                // afterwards hold HMP_Value there. Example: with TransferAs Voltage and HMP_Value
                // 5.01, every Current entry becomes 5.01.
                switch(this.TransferAs)
                {
                    case HMPCurveType.Current:
                        for (int i = 0; i < Voltage.Length; i++)
                            Voltage[i] = this.HMP_Value;
                        break;
                    case HMPCurveType.Voltage:
                        for (int i = 0; i < Current.Length; i++)
                            Current[i] = this.HMP_Value;
                        break;
                            
                }
                    
                //Convert to Arbitrary Curve String
                string s = "";
				// Uses the same PointsNumber limit and number formatting as
				// CovertEasyArbCurveToString, but without the ARB:DATA prefix, which is added when
				// the data is written.
				uint PointsNumber = PowersupplyPoint.GetDeviceLimits(IO.Instrument).PointsNumber;
                for (int i = 0; i < Time.Length && i < PointsNumber; i++)
                {
                    s += this.Comma2Point(Voltage[i].ToString("0.000"));
                    s += ',';
                    s += this.Comma2Point(Current[i].ToString("0.0000"));
                    s += ',';
                    // Same 0.01 floor as for easy-arb points, written back into the caller's Time
                    // array.
                    if (Time[i] < 0.01) Time[i] = (float)0.01;
                    s += this.Comma2Point(Time[i].ToString("0.00"));
                    s += ',';
                }

                s = s.Remove(s.Length - 1);

                //Stop Curve
                IO.Write("ARB:STOP " + this.HMP_Channel.ToString() + "\n");
                // Every command is followed by a fixed pause instead of a reply check, so the
                // device must keep up within these times.
                Thread.Sleep(50);

                //Clear Data
                IO.Write("ARB:CLEAR" + "\n");
                Thread.Sleep(50);

                //Transfer Data
                IO.Write("ARB:DATA " + s + "\n");
                // The longest pause follows the data block, before the repetitions and channel are
                // set.
                Thread.Sleep(450);

                //Set Repetitions
                IO.Write("ARB:REP " + this.HMP_Repetitions.ToString() + "\n");
                Thread.Sleep(50);

                //Set Transfer to Channel
                IO.Write("ARB:TRAN " + this.HMP_Channel.ToString() + "\n");
                Thread.Sleep(50);

                //Start Curve
                IO.Write("ARB:STARt " + this.HMP_Channel.ToString() + "\n");
                Thread.Sleep(50);

                //Select Channel
                IO.Write("INST OUT" + this.HMP_Channel.ToString() + "\n");
                Thread.Sleep(50);

                //Output on/off
                if (this.HMP_OutputOn)
                    IO.Write("OUTPut:STATe ON" + "\n");
                else
                    IO.Write("OUTPut:STATe OFF" + "\n");
                return true;
            }
            
            /// <summary>
            /// Polls up to 121 times, appending whatever is waiting, and returns the accumulated
            /// text, newline included, as soon as it holds a newline. On timeout it returns "" and
            /// drops any partial text. Each poll sleeps 50 ms plus half of IO.Delay, so Delay 20
            /// gives 60 ms a poll and about 7.3 s before giving up. Callers then test the reply
            /// with Contains.
            /// </summary>
            protected string Read_From_Device()
            {
                string stxt = "";
                for (int i = 0; i <= 120; i++)
                {
                    if (this.IO.BytesToRead() > 0)
                    {
                        stxt += this.IO.ReadExisting();
                        if (stxt.Contains("\n"))
                        {
                            return stxt;
                        }
                    }
                    Thread.Sleep(50 + this.IO.Delay/2);
                }
                return "";
            }
            /// <summary>
            /// Image loading needs the link opened here first, because its worker reports an error
            /// on a closed link. Curve transfer opens the link itself and closes it again if it was
            /// closed.
            /// </summary>
            public void Open()
            {
                this.IO.Open();
            }
            public void Close()
            {
                this.IO.Close();
            }
            /// <summary>
            /// Shows a modal dialog that receives this instance and returns the DialogResult it
            /// ended with.
            /// </summary>
            public DialogResult SetSettingsForTransfer(bool IsHMPCurve, String lang)
            {
                SetSettingsForTransfer dialog = new SetSettingsForTransfer(this, IsHMPCurve, lang);
                dialog.ShowDialog();
                return dialog.DialogResult;
            }
            /// <summary>
            /// Uses ASCII encoding, under which characters outside ASCII become '?'. The curve text
            /// built here consists of ASCII digits, letters, commas and points.
            /// </summary>
            private byte[] StringToByteArray(string str)
            {
                ASCIIEncoding enc = new ASCIIEncoding();
                return enc.GetBytes(str);
            }
        #endregion

        #region ILoadingImage Members
            /// <summary>
            /// Raised once per started image job, with the bitmap or null.
            /// </summary>
            public event ImageReadyEventHandler ImageProgressReady;
            public event ImageProgressChangedEventHandler ImageProgressChanged;
            /// <summary>
            /// When a job is already running, only a console message is written and no event is
            /// raised, so a caller waiting on ImageProgressReady hears nothing.
            /// </summary>
            public virtual void GetImage(ImageFormat Format)
            {
                if (!this.bgWorker.IsBusy)
                {
                    this.bgWorker = new BackgroundWorker();
                    this.bgWorker.WorkerReportsProgress = true;
                    this.bgWorker.WorkerSupportsCancellation = true;
                    this.bgWorker.DoWork += new DoWorkEventHandler(this.LoadImageFromDevice_DoWork);
                    this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(this.LoadImageFromDevice_ProgressChanged);
                    this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.LoadImageFromDevice_RunWorkerCompleted);
                    this.bgWorker.RunWorkerAsync(Format);
                }
                else
                    Console.WriteLine("bgWorker is busy");
            }

            /// <summary>
            /// Runs a state machine. State 1 checks the link and drains stale input, 5 requests the
            /// hardcopy and reads it, 7 strips, parses and builds the bitmap, and 8 ends; 0 ends as
            /// cancelled, and 2, 3, 4 and 6 only advance. The bitmap is returned through e.Result.
            /// </summary>
            private void LoadImageFromDevice_DoWork(object sender, DoWorkEventArgs e)
            {
                Console.WriteLine("bgWorker is started");
                BackgroundWorker worker = sender as BackgroundWorker;
                List<byte> data = new List<byte>();
                // This local hides the State property for the rest of the method.
                byte State = 1;
                int Expected = 0;
                int DataSize_old = 0;

                bool Checking = true;
                while (Checking)
                {
                    switch (State)
                    {
                        case 0: //Error
                            e.Cancel = true;
                            Checking = false;
                            break;
                        case 1: //Data
                            State = 2;
                            // A closed link is an error here, since this job never opens the link
                            // itself.
                            if (!this.IO.IsOpen())
                            {
                                worker.ReportProgress(0, LoadingImageStage.Error);
                                e.Cancel = true;
                                State = 0;
                            }
                            else
                                this.IO.ReadExisting();
                            break;
                        case 2:
                            State = 3;
                            break;
                        case 3:
                            State = 4;
                            break;
                        case 4:
                            State = 5;
                            break;
                        case 5: //GetData
                            State = 6;
                            // Discards anything left in the input before the request, so the reply
                            // starts with the hardcopy data.
                            this.IO.ReadExisting();
                            this.IO.Write(":hcopy:data?\n");
                            // Here Expected is only a size estimate for the progress bar, 2600 for
                            // names containing "HMP20" and 4500 otherwise. It is undone after
                            // reading.
                            if (this.IO.Name.Contains("HMP20"))
                                Expected += 2600;
                            else
                                Expected += 4500;
                            // Reads until 21 polls in a row find nothing. Any arriving bytes reset
                            // the counter to 0, so the loop runs as long as the device keeps
                            // sending; each poll sleeps 50 ms plus IO.Delay.
                            for (int i = 0; i <= 20; i++)
                            {
                                if (this.IO.BytesToRead() > 0)
                                {
                                    data.AddRange(this.IO.ReadByte(this.IO.BytesToRead()));
                                    i = 0;
                                    // Example: with Expected 4500 and 2250 bytes received,
                                    // progress is 50; beyond Expected it is held at 100.
                                    float p = (((float)data.Count / ((float)Expected))) * 100;
                                    if (p > 100)
                                        p = 100;
                                    worker.ReportProgress((int)p, LoadingImageStage.Loading);
                                }
                                Thread.Sleep(50 + this.IO.Delay);
                            }
                            // Returns Expected to 0 so that the real size can come from the block
                            // header.
                            if (this.IO.Name.Contains("HMP20"))
                                Expected -= 2600;
                            else
                                Expected -= 4500;
                            break;
                        case 6:
                            State = 7;
                            break;
                        case 7: //ConverterDataToImage
                            State = 8;
                            Console.WriteLine("Start to remove AD 8E xx xx xx");
                            // Every five-byte run starting with AD 8E is cut out of the received
                            // bytes before parsing.
                            for (int i = 0; i < data.Count; i++)
                            {
                                if (data[i] == 0xAD)
                                    if (data[i + 1] == 0x8E)
                                        data.RemoveRange(i, 5);
                            }
                            // DataSize_old is still 0 here, so at least four bytes are needed
                            // before a header is parsed.
                            if (data.Count > DataSize_old + 3)
                            {
                                // Parses an IEEE 488.2 definite-length block header: '#' (0x23),
                                // one ASCII digit giving how many digits follow, then the byte
                                // count. Example: "#42600" gives DigitsCount '4' - 48 = 4, reads
                                // "2600", and Expected becomes 2600.
                                int AdressOfDigitsCount = data.IndexOf((byte)0x23);
                                int DigitsCount = data[++AdressOfDigitsCount];
                                DigitsCount -= 48;
                                string s = "";
                                for (int i = 0; i < DigitsCount; i++)
                                {
                                    s += (char)data[++AdressOfDigitsCount];
                                }
                                try
                                {
                                    Console.WriteLine(s);
                                    Expected = Convert.ToInt32(s);
                                    // AdressOfDigitsCount now points at the last length digit.
                                    DataSize_old = AdressOfDigitsCount;
                                }
                                catch
                                {
                                    // A length that is not a number cancels the job with error
                                    // code 4 in the progress percentage.
                                    Expected = 0;
                                    worker.ReportProgress(4, LoadingImageStage.Error);
                                    e.Cancel = true;
                                    State = 0;
                                    Console.WriteLine("Can not convert" + s);
                                }

                                // Everything before the first 0x42 byte, the 'B' that opens a BMP
                                // header, is dropped, block header included. The length digits are
                                // all 0x30 to 0x39, so they cannot match.
                                if (data.Contains(0x42))
                                {
                                    Console.WriteLine("Start to remove upto header of BMP (0x42)");
                                    data.RemoveRange(0, data.IndexOf((byte)0x42));
                                }
                                // After trimming, the bytes kept must reach the size announced in
                                // the header; otherwise the job is cancelled with code 3.
                                if (data.Count < Expected)
                                {
                                    Console.WriteLine("Not enough byte, read error");
                                    worker.ReportProgress(3, LoadingImageStage.Error);
                                    e.Cancel = true;
                                }
                                else
                                {
                                    Stream s1 = new MemoryStream();
                                    BinaryWriter w = new BinaryWriter(s1);
                                    w.Write(data.ToArray());

                                    // Read from the start; the copy keeps the image usable once the
                                    // stream is closed below.
                                    s1.Position = 0;
                                    e.Result = new Bitmap(Image.FromStream(s1));
                                    s1.Close();
                                    w.Close();
                                    // Progress 100 with stage Saving reports the image as built
                                    // before the worker ends.
                                    worker.ReportProgress(100, LoadingImageStage.Saving);
                                }
                            }
                            else
                            {
                                // Too few bytes to hold a header: code 3 is reported, and state 0
                                // ends the job as cancelled.
                                Console.WriteLine("Not enough byte");
                                worker.ReportProgress(3, LoadingImageStage.Error);
                                State = 0;
                            }
                            break;
                        case 8: //Ready
                            Checking = false;
                            Console.WriteLine("bgWorker is ready");
                            break;
                        // An unknown state ends the loop with code 8 but without setting Cancel,
                        // so the ready event then carries a null image and no cancel flag.
                        default:
                            Checking = false;
                            worker.ReportProgress(8, LoadingImageStage.Error);
                            Console.WriteLine("bgWorker dont know why he doing it: Position {0}", State);
                            break;
                    }
                }
            }
            /// <summary>
            /// The image is passed on only when the job was neither cancelled nor failed; otherwise
            /// null goes out together with the cancel flag and any exception.
            /// </summary>
            private void LoadImageFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (this.ImageProgressReady != null)
                    this.ImageProgressReady(this, new ImageReadyEventArgs(e.Cancelled || e.Error != null ? null : (Image)e.Result, e.Cancelled, e.Error));
            }
            /// <summary>
            /// For error reports the percentage is really a LoadingError code: it is passed on as
            /// the error and the percent is set to 100. Other stages pass the percent with
            /// LoadingError.NONE.
            /// </summary>
            private void LoadImageFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                if (this.ImageProgressChanged != null)
                {
                    if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                        this.ImageProgressChanged(this, new ImageProgressChangedEventArgs(100, (LoadingImageStage)e.UserState, (LoadingError)e.ProgressPercentage));
                    else
                        this.ImageProgressChanged(this, new ImageProgressChangedEventArgs(e.ProgressPercentage, (LoadingImageStage)e.UserState, LoadingError.NONE));
                }
            }
        #endregion

        #region ITransferringCurve Members

            /// <summary>
            /// Raised from the BackgroundWorker's ProgressChanged and RunWorkerCompleted handlers,
            /// so with a WinForms message loop they reach subscribers on the thread that started
            /// the job.
            /// </summary>
            public event CurveTransferringReadyEventHandler CurveTransferringProgressReady;
            public event CurveTransferringProgressChangedEventHandler CurveTransferringProgressChanged;
           

            /// <summary>
            /// Runs the curve upload as a state machine. State 1 opens the link if needed, 2
            /// converts the points to bytes, and 3 prepares the channel, sends the bytes in chunks
            /// and starts the curve per model. State 4 checks that the device still answers *IDN?,
            /// 5 closes the link if this job opened it, and 6 ends. Errors in states 3 and 4 are
            /// only reported and do not stop the sequence.
            /// </summary>
            private void LoadCurveToDevice_DoWork(object sender, DoWorkEventArgs e)
            {
                Console.WriteLine("bgWorker is started");
                BackgroundWorker worker = sender as BackgroundWorker;
                byte State = 1;
                // Remembers whether the link was already open, so that state 5 leaves it as it was
                // found.
                bool AlreadyOpen = false;
                bool Checking = true;
                List<byte> data = new List<byte>();
                while (Checking)
                {
                    switch (State)
                    {
                        case 0: //Error
                            e.Cancel = true;
                            Checking = false;
                            break;
                        case 1: //Open
                            State = 2;
                            if (this.IO.IsOpen())
                                AlreadyOpen = true;
                            else
                            {
                                this.IO.Open();
                                // Gives the link a moment to come up before it is checked again.
                                Thread.Sleep(100);
                            }
                            if (!this.IO.IsOpen())
                            {
                                worker.ReportProgress(0, TransferringCurveStage.Error);
                                // A failed open goes straight to state 0, which cancels the job.
                                State = 0;
                            }
                            break;
                        case 2:
                            State = 3;
                            worker.ReportProgress(0, TransferringCurveStage.Preparing);
                            // The bytes sent are the full ASCII "ARB:DATA ..." line with its
                            // newline. An empty or null-containing curve yields no bytes, so no
                            // data goes out, but the later commands are still sent.
                            data.AddRange(this.StringToByteArray(CovertEasyArbCurveToString((EasyArbCurvePoint[])((object[])e.Argument)[0])));
                            break;
                        case 3:
                            State = 4;
                            // HMP models stop and clear the target channel's curve with fixed
                            // pauses. HMC, NGL, NGU and NGM201 models select the channel, switch
                            // the arb function off and clear it, each step confirmed by *OPC? and
                            // followed by a logged SYST:ERR? query. NGM202 and unlisted models get
                            // no preparation.
                            switch (this.IO.Instrument)
                            {
                                case DeviceType.HMP2030:
                                case DeviceType.HMP2020:
                                case DeviceType.HMP4030:
                                case DeviceType.HMP4040:
                                    this.IO.Write("ARB:STOP " + ((uint)((object[])e.Argument)[1]).ToString() + "\n");
                                    Thread.Sleep(50);
                                    this.IO.Write("ARB:CLEAR\n");
                                    Thread.Sleep(50);
                                    break;
                                case DeviceType.HMC8040:
                                case DeviceType.HMC8041:
                                case DeviceType.HMC8042:
                                case DeviceType.HMC8043:
                                case DeviceType.NGL201:
                                case DeviceType.NGL202:
                                case DeviceType.NGM201:
                                case DeviceType.NGU201:
                                case DeviceType.NGU401:
                                    // The appended *OPC? makes the device answer "1" once the
                                    // command has finished, which Read_From_Device waits for.
                                    this.IO.Write(":INST OUT" + ((uint)((object[])e.Argument)[1]).ToString() + ";*OPC?\n");
                                    if(!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    string s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    this.IO.Write(":ARB:STAT OFF;*OPC?\n");
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    this.IO.Write(":ARB:CLEAR;*OPC?\n");
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    break;
                                case DeviceType.NGM202:
                                    break;
                            }
                            // Sends the bytes in chunks of 100 for HMP models and 250 for the
                            // others; i runs over data and j counts the bytes placed in the
                            // current chunk.
                            for (int i = 0; i < data.Count; )
                            {
                                byte[] DataFragment;
                                switch (this.IO.Instrument)
                                {
                                    case DeviceType.HMP2030:
                                    case DeviceType.HMP2020:
                                    case DeviceType.HMP4030:
                                    case DeviceType.HMP4040:
                                        DataFragment = new byte[100];
                                        break;
                                    default:
                                        DataFragment = new byte[250];
                                        break;
                                }
                                int j = 0;
                                for (j = 0; j < DataFragment.Length; j++)
                                {
                                    DataFragment[j] = data[i];
                                    // At the last byte both counters advance once more before the
                                    // break, so j is the used length of a short final chunk.
                                    // Example: 230 bytes to an HMP go out as 100, 100 and 30; in
                                    // the last chunk i reaches 229 at j 29, then i becomes 230 and
                                    // j becomes 30.
                                    if (i < (data.Count - 1))
                                        i++;
                                    else
                                    {
                                        i++;
                                        j++;
                                        break;
                                    }
                                }
                                if(!this.IO.Write(DataFragment, j))
                                {
                                }
                                // Progress is the share of bytes sent. Example: 200 of 230 gives
                                // 86.
                                worker.ReportProgress((int)((((float)i / ((float)data.Count)))*100), TransferringCurveStage.Loading);
                                // HMP models get the longer pause between chunks.
                                switch (this.IO.Instrument)
                                {
                                    case DeviceType.HMP2030:
                                    case DeviceType.HMP2020:
                                    case DeviceType.HMP4030:
                                    case DeviceType.HMP4040:
                                        Thread.Sleep(200);
                                        break;
                                    default:
                                        Thread.Sleep(100);
                                        break;
                                }
                            }
                            // Finishes per model. HMP models set repetitions and channel transfer,
                            // start the curve and select the channel. NGL, NGM and NGU models set
                            // repetitions, end behaviour, transfer and arb state with *OPC?
                            // checks. HMC8040 models send one combined line, and NGE and NGA
                            // models switch arb on with repetitions. The output state from index 2
                            // is applied last.
                            switch (this.IO.Instrument)
                            {
                                case DeviceType.HMP2030:
                                case DeviceType.HMP2020:
                                case DeviceType.HMP4030:
                                case DeviceType.HMP4040:
                                    //Set Repetitions
                                    this.IO.Write("ARB:REP " + ((uint)((object[])e.Argument)[3]).ToString() + "\n");
                                    Thread.Sleep(50);

                                    //Set Transfer to Channel
                                    this.IO.Write("ARB:TRAN " + ((uint)((object[])e.Argument)[1]).ToString() + "\n");
                                    Thread.Sleep(50);

                                    //Start Curve
                                    this.IO.Write("ARB:STARt " + ((uint)((object[])e.Argument)[1]).ToString() + "\n");
                                    Thread.Sleep(50);

                                    //Select Channel
                                    this.IO.Write("INST OUT" + ((uint)((object[])e.Argument)[1]).ToString() + "\n");
                                    Thread.Sleep(50);
                                    // None sends nothing, so the output keeps its present state.
                                    switch ((ChannelOutputState)((object[])e.Argument)[2])
                                    {
                                        case ChannelOutputState.None:
                                            break;
                                        case ChannelOutputState.On:
                                            this.IO.Write("OUTP:STAT ON\n");
                                            break;
                                        case ChannelOutputState.Off:
                                            this.IO.Write("OUTP:STAT OFF\n");
                                            break;
                                    }

                                    break;
                                case DeviceType.NGL201:
                                case DeviceType.NGL202:
                                case DeviceType.NGM201:
                                case DeviceType.NGM202:
                                case DeviceType.NGU201:
                                case DeviceType.NGU401:
                                    // This *OPC? after the last chunk waits until the device has
                                    // taken the data before the settings follow.
                                    this.IO.Write("*OPC?\n");
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    // EndBehavior true selects HOLD at the curve's end, false
                                    // selects OFF.
                                    string arg = "OFF";
                                    if ((bool)((object[])e.Argument)[4])
                                        arg = "HOLD";
                                    this.IO.Write(String.Format(
                                        ":ARB:REP {0};*OPC?\n",
                                        ((uint)((object[])e.Argument)[3]).ToString()
                                        ));
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    string s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    this.IO.Write(String.Format(
                                        ":ARB:BEH:END {0};*OPC?\n",
                                        arg
                                        ));
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    this.IO.Write(String.Format(
                                        ":ARB:TRAN {0};*OPC?\n",
                                        ((uint)((object[])e.Argument)[1]).ToString()
                                        ));
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    Thread.Sleep(500);
                                    
                                    this.IO.Write(":SYST:ERR?\n");
                                    Thread.Sleep(100);
                                    // Any SYST:ERR? reply without "No error" is reported with code
                                    // 8, but the sequence continues.
                                    if (!Read_From_Device().Contains("No error"))
                                        worker.ReportProgress(8, TransferringCurveStage.Error);
                                    // The format string has no placeholders, so the extra
                                    // arguments are not inserted and exactly ":ARB:STAT ON;*OPC?"
                                    // is sent.
                                    this.IO.Write(String.Format(
                                        ":ARB:STAT ON;*OPC?\n",
                                        arg,
                                        ((uint)((object[])e.Argument)[3]).ToString(),
                                        ((uint)((object[])e.Argument)[1]).ToString()
                                        ));
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    this.IO.Write(":SYST:ERR?\n");
                                    
                                    Thread.Sleep(100);
                                    s = this.IO.ReadExisting();
                                    Console.Write(s);
                                    switch ((ChannelOutputState)((object[])e.Argument)[2])
                                    {
                                        case ChannelOutputState.None:
                                            break;
                                        case ChannelOutputState.On:
                                            this.IO.Write("OUTP:STAT ON;*OPC?\n");
                                            break;
                                        case ChannelOutputState.Off:
                                            this.IO.Write("OUTP:STAT OFF;*OPC?\n");
                                            break;
                                    }
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    break;
                                case DeviceType.HMC8040:
                                case DeviceType.HMC8041:
                                case DeviceType.HMC8042:
                                case DeviceType.HMC8043:
                                    this.IO.Write("*OPC?\n");
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    arg = "OFF";
                                    if ((bool)((object[])e.Argument)[4])
                                        arg = "HOLD";
                                    // End behaviour, repetitions and arb state go in one line,
                                    // confirmed by a single *OPC?.
                                    this.IO.Write(String.Format(
                                        "ARB:BEH:END {0};:ARB:REP {1};:ARB:STAT ON;*OPC?\n",
                                        arg,
                                        ((uint)((object[])e.Argument)[3]).ToString()
                                        ));
                                    Thread.Sleep(500);
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    switch ((ChannelOutputState)((object[])e.Argument)[2])
                                    {
                                        case ChannelOutputState.None:
                                            break;
                                        case ChannelOutputState.On:
                                            this.IO.Write("OUTP:STAT ON;*OPC?\n");
                                            break;
                                        case ChannelOutputState.Off:
                                            this.IO.Write("OUTP:STAT OFF;*OPC?\n");
                                            break;
                                    }
                                    if (!Read_From_Device().Contains("1"))
                                        worker.ReportProgress(1, TransferringCurveStage.Error);
                                    break;
                                case DeviceType.NGE103:
                                case DeviceType.NGE102:
                                case DeviceType.NGE103B:
                                case DeviceType.NGE102B:
                                case DeviceType.NGA101:
                                case DeviceType.NGA102:
                                case DeviceType.NGA141:
                                case DeviceType.NGA142:
                                    // Arb is switched on with the repetition count, but ARB:START
                                    // is sent only together with the On output state.
                                    this.IO.Write(":ARB:STATe ON;:ARB:REP " + ((uint)((object[])e.Argument)[3]).ToString() + "\n");
                                    Thread.Sleep(50);
                                    //Select Channel
                                    this.IO.Write("INST OUT" + ((uint)((object[])e.Argument)[1]).ToString() + "\n");
                                    Thread.Sleep(50);
                                    switch ((ChannelOutputState)((object[])e.Argument)[2])
                                    {
                                        case ChannelOutputState.None:
                                            break;
                                        case ChannelOutputState.On:
                                            this.IO.Write(":OUTP:STAT ON;:ARB:START\n");
                                            break;
                                        case ChannelOutputState.Off:
                                            this.IO.Write("OUTP:STAT OFF\n");
                                            break;
                                    }

                                    break;
                                // These device types get no finishing commands.
                                case DeviceType.HMC8015:
                                    break;
                                case DeviceType.RTM2032:
                                    break;
                                case DeviceType.RTM2034:
                                    break;
                                case DeviceType.HMO1002:
                                    break;
                                case DeviceType.HMO1202:
                                    break;
                                case DeviceType.NGP802:
                                    break;
                                case DeviceType.NGP822:
                                    break;
                                case DeviceType.NGP804:
                                    break;
                                case DeviceType.NGP814:
                                    break;
                                case DeviceType.NGP824:
                                    break;
                                case DeviceType.LCX100:
                                    break;
                                case DeviceType.LCX200:
                                    break;
                            }
                            // Reached even when earlier steps reported errors.
                            worker.ReportProgress(100, TransferringCurveStage.Loading);
                            break;
                        case 4:
                            State = 5;
                            Thread.Sleep(100);
                            // A reply to *IDN? confirms the device still answers after the upload.
                            // An empty reply reports code 1, and the job carries on.
                            this.IO.Write("*IDN?\n");
                            Thread.Sleep(400);
                            string s1 = Read_From_Device();

                            if (s1.Length == 0)
                                worker.ReportProgress(1, TransferringCurveStage.Error);
                           
                            break;
                        case 5:
                            State = 6;
                            // Closes only a link that this job opened.
                            if (!AlreadyOpen)
                                this.IO.Close();
                            if (e.Cancel)
                            {
                                State = 0;

                            }
                            break;
                        case 6:
                            Checking = false;
                            break;
                    }
                }
            }

            /// <summary>
            /// Raised only when there is a subscriber. A cancelled or failed job, or one without a
            /// result, reports NaN for both values and 0 for the count.
            /// </summary>
            private void LoadCurveToDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                if (this.CurveTransferringProgressReady != null)
                {
                    Console.WriteLine("bgWorker is finished");
                    if(!e.Cancelled && e.Error == null && e.Result != null)
                    {
                        this.CurveTransferringProgressReady(this, new CurveTransferringReadyEventArgs(
                            e.Cancelled,
                            e.Error,
                            ((float[])e.Result)[0],
                            ((float[])e.Result)[1],
                            (uint)((float[])e.Result)[1])
                            );
                    }
                    else
                    {
                        this.CurveTransferringProgressReady(this, new CurveTransferringReadyEventArgs(
                            e.Cancelled,
                            e.Error,
                            float.NaN,
                            float.NaN,
                            0)
                            );
                    }
                }
            }
            /// <summary>
            /// Maps reports the same way as the image handler: error reports pass the percentage on
            /// as a LoadingError code with 100 percent, and other stages pass the percent with
            /// LoadingError.NONE. Each percentage is also written to the console.
            /// </summary>
            private void LoadCurveToDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                if (this.CurveTransferringProgressChanged != null)
                {

                    Console.WriteLine(e.ProgressPercentage);
                    if ((TransferringCurveStage)e.UserState == TransferringCurveStage.Error)
                        this.CurveTransferringProgressChanged(this, new CurveTransferringProgressChangedEventArgs(100, (TransferringCurveStage)e.UserState, (LoadingError)e.ProgressPercentage));
                    else
                        this.CurveTransferringProgressChanged(this, new CurveTransferringProgressChangedEventArgs(e.ProgressPercentage, (TransferringCurveStage)e.UserState, LoadingError.NONE));
                }
            }
        #endregion
    }
}
