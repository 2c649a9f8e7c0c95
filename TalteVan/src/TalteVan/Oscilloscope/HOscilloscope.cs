/*
 * Drives an oscilloscope over the MivomexIO link with text commands that end in "\n", and reads
 * its replies, including IEEE 488.2 definite-length blocks of the form "#", one digit n, n length
 * digits, then the payload. GetImage and GetCurve start a new BackgroundWorker, and its DoWork
 * handler runs a byte-coded state machine in which state 0 cancels the load. Failures are reported
 * through ReportProgress, with an error code as the percentage and an Error stage as the user
 * state. The ProgressChanged and RunWorkerCompleted handlers turn these reports into the public
 * progress and ready events. The other public methods write and poll on the calling thread. All of
 * them share the IO field and the single bgWorker, so a load that is asked for while another runs
 * is only logged.
 */
namespace TalteVan.Oscilloscope
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;
    using System.IO;
    using System.Globalization;
    using BriviNor;

    /// <summary>
    /// Oscilloscope driver over a MivomexIO link. Image and trace loads run on a BackgroundWorker
    /// and report through events; the other calls block the caller.
    /// </summary>
    public class HOscilloscope : ILoadingImage, ILoadingTrace
    {
        /// <summary>
        /// Trigger mode read back by the image worker in state 2; NONE means the reply held neither
        /// "AUTO" nor "NORM".
        /// </summary>
        private enum TriggerMode
        {
            AUTO,
            NORM,
            NONE
        }

        /// <summary>
        /// Acquisition state parsed from an ":ACQ:STAT?" reply; the image worker restarts
        /// acquisition later only when this was RUN.
        /// </summary>
        private enum AcqState
        {
            RUN,
            STOP,
            COMP,
            BRE,
            NONE
        }

        // Methods

        protected string Read_From_Device()
        {
            // Text accumulates across reads until the whole accumulated string holds a "\n". The
            // text is returned as it stands, so it keeps the newline and anything that arrived
            // after it in the same chunk.
            string text1 = "";
            // Counts consecutive empty polls and is reset whenever data arrives, so the limit is
            // 41 silent polls of 20 + Delay ms (about 820 ms with Delay 0), not a total time.
            int num1 = 0;
            while (num1 <= 40)
            {
                if (this.IO.BytesToRead() > 0)
                {
                    text1 = text1 + this.IO.ReadExisting();
                    if (text1.Contains("\n"))
                    {
                        return text1;
                    }
                    num1 = 0;
                }
                Thread.Sleep(20 + this.IO.Delay);
                num1++;
            }
            // On timeout the empty string is returned even if part of a reply was read; callers
            // test for "" or use Contains.
            return "";
        }


        /// <summary>
        /// Byte version of the reply reader: ends when a chunk's last byte is 10 (LF) and the '#'
        /// block in the reply, if any, is complete. Up to 61 polls of 100 + Delay ms without data,
        /// about 6.1 s with Delay 0.
        /// </summary>
        protected byte[] Read_From_Device_Bytes()
        {
            List<byte> list1 = new List<byte>();
            int num1 = 0;
            while (num1 <= 60)
            {
                if (this.IO.BytesToRead() > 0)
                {
                    list1.AddRange(this.IO.ReadByte(this.IO.BytesToRead()));
                    if (list1[list1.Count - 1] == 10 && Calraro.Common.BlockComplete(list1))
                    {
                        return list1.ToArray();
                    }
                    // Any arrival restarts the silence count, so a slow but steady reply never
                    // times out.
                    num1 = 0;
                }
                Thread.Sleep(100 + this.IO.Delay);
                num1++;
            }
            // Unlike the string reader, a timeout here still returns whatever bytes were
            // collected, possibly an empty array.
            return list1.ToArray();
        }

        #region Load Image

        /// <summary>
        /// States run 1 to 8 in order: check the link, read trigger and acquisition state, stop a
        /// running acquisition, select the format, read the hardcopy block, restore acquisition,
        /// then decode the Bitmap into e.Result. Each case first sets the next state and overrides
        /// it with 0 on failure; state 0 sets e.Cancel, and state 8 ends normally. e.Argument must
        /// be an ImageFormat.
        /// </summary>
        private void LoadImageFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            List<byte> bfile = new List<byte>();
            bool Lock = false;
            byte StateFilter = 1;
            // Payload length declared in the block header. imageOffset is the index of its last
            // length digit, so the payload starts at imageOffset + 1.
            int fileRead = 0;
            int imageOffset = 0;
            bool IsWork = true;
            AcqState startState = AcqState.NONE;
            TriggerMode TrgState = TriggerMode.NONE;
            while (IsWork)
            {
                switch (StateFilter)
                {
                    case 0:
                        e.Cancel = true;
                        IsWork = false;
                        break;
                    case 1:
                        StateFilter = 2;
                        // A closed link reports code 0. Otherwise pending input is discarded so
                        // that stale bytes are not taken as the trigger-mode reply.
                        if (!this.IO.IsOpen())
                        {
                            worker.ReportProgress(0, LoadingImageStage.Error);
                            e.Cancel = true;
                            StateFilter = 0;
                        }
                        else
                            this.IO.ReadExisting();
                        break;
                    case 2:
                        StateFilter = 3;
                        this.IO.Write(":TRIG:A:MODE?\n");
                        string Trg = Read_From_Device();
                        // Replies are matched by substring, so extra text or a trailing newline
                        // around the keyword is accepted.
                        if (Trg.Contains("AUTO"))
                            TrgState = TriggerMode.AUTO;
                        else if (Trg.Contains("NORM"))
                            TrgState = TriggerMode.NORM;
                        else
                        {
                            TrgState = TriggerMode.NONE;
                            worker.ReportProgress(1, LoadingImageStage.Error);
                            e.Cancel = true;
                            StateFilter = 0;
                        }
                        // This query runs even after the trigger read failed, because the case
                        // only ends at its break; a StateFilter of 0 set above stays 0 unless this
                        // query fails too, which sets it to 0 again.
                        this.IO.Write(":ACQ:STAT?\n");
                        Trg = Read_From_Device();
                        // RUN is tested before COMP, BRE and STOP, so a reply that holds several
                        // of these words is classed as RUN.
                        if (Trg.Contains("RUN"))
                            startState = AcqState.RUN;
                        else if (Trg.Contains("COMP"))
                            startState = AcqState.COMP;
                        else if (Trg.Contains("BRE"))
                            startState = AcqState.BRE;
                        else if (Trg.Contains("STOP"))
                            startState = AcqState.STOP;
                        else
                        {
                            startState = AcqState.NONE;
                            worker.ReportProgress(1, LoadingImageStage.Error);
                            e.Cancel = true;
                            StateFilter = 0;
                        }
                        break;
                    case 3:
                        StateFilter = 4;
                        // Lock starts false, so this block runs and the acquisition state is
                        // checked before the copy is taken.
                        if (!Lock)
                        {
                            // Only a running acquisition is told to stop. The state is then
                            // queried again so the copy only goes ahead once the scope reports a
                            // halted acquisition.
                            if (startState == AcqState.RUN)
                            {
                                this.IO.Write(":ACQ:STAT STOP\n");
                                Thread.Sleep(10 + this.IO.Delay);
                            }
                            this.IO.Write(":ACQ:STAT?\n");
                            Trg = Read_From_Device();
                            // An empty string means Read_From_Device timed out; this reports code
                            // 1.
                            if (Trg == "")
                            {
                                worker.ReportProgress(1, LoadingImageStage.Error);
                                StateFilter = 0;
                            }
                            else
                            {
                                // After the stop, a scope still in RUN or BRE reports code 6,
                                // while STOP or COMP goes on to state 4. Any other text reports
                                // code 7 and logs the reply. These paths set only StateFilter 0,
                                // and state 0 then sets e.Cancel.
                                if (Trg.Contains("RUN") || Trg.Contains("BRE"))
                                {
                                    worker.ReportProgress(6, LoadingImageStage.Error);
                                    StateFilter = 0;
                                }
                                else if (Trg.Contains("STOP") || Trg.Contains("COMP"))
                                {
                                    StateFilter = 4;
                                }
                                else
                                {
                                    worker.ReportProgress(7, LoadingImageStage.Error);
                                    Console.WriteLine(":ACQ:STAT? " + Trg);
                                    StateFilter = 0;
                                }
                            }
                        }
                        break;
                    case 4:
                        StateFilter = 5;
                        // Only BMP, GIF and PNG send a format command; any other ImageFormat value
                        // reports code 5 and ends the load.
                        switch ((ImageFormat)e.Argument)
                        {
                            case ImageFormat.BMP:
                                this.IO.Write(":HCOPy:FORMat BMP" + "\n");
                                break;
                            case ImageFormat.GIF:
                                this.IO.Write(":HCOPy:FORMat GIF" + "\n");
                                break;
                            case ImageFormat.PNG:
                                this.IO.Write(":HCOPy:FORMat PNG" + "\n");
                                break;
                            default:
                                worker.ReportProgress(5, LoadingImageStage.Error);
                                StateFilter = 0;
                                break;
                        }
                        break;
                    case 5:
                        StateFilter = 6;
                        // Input is flushed just before the data query so the block header is the
                        // first thing read.
                        this.IO.ReadExisting();
                        this.IO.Write(":hcopy:data?" + "\n");
                        // Outside GPIB the first bytes are polled up to 70 times; the index is
                        // reset to 0 on each arrival and forced to 70 once more than 30 bytes are
                        // held. With no data at all this waits 70 × (30 + Delay) ms, about 2.1 s
                        // with Delay 0.
                        if (this.IO.ConnectionsType != ConnectionType.GPIB)
                        {
                            for (int i = 0; i < 70; i++)
                            {
                                if (this.IO.BytesToRead() > 0)
                                {
                                    bfile.AddRange(this.IO.ReadByte(this.IO.BytesToRead()));
                                    i = 0;
                                }
                                if (bfile.Count > 30)
                                    i = 70;
                                else
                                    Thread.Sleep(30 + this.IO.Delay);
                            }
                        }
                        else
                        {
                            // On GPIB a 3 s timeout is set and one blocking ReadByteArray call
                            // replaces the polling loop.
                            this.IO.SetTimeout("3s");
                            bfile.AddRange(this.IO.ReadByteArray());
                        }
                        byte byte_counter = 0;
                        // Fewer than 30 bytes cannot hold a usable header plus image start, so the
                        // load ends with code 2.
                        if (bfile.Count < 30)
                        {
                            bfile.Clear();
                            Console.WriteLine("Read first 30 bytes is failed: Stage 4");
                            worker.ReportProgress(2, LoadingImageStage.Error);
                            StateFilter = 0;
                        }
                        else
                        {
                            // The block header is parsed here: the byte after '#' (35) is an ASCII
                            // digit n (48 is '0'), and the next n bytes are the decimal length.
                            // Example with '#' at index 0 and "#41234": n = 4, expression "1234",
                            // fileRead 1234, and num2 ends at index 5, which becomes imageOffset.
                            int num2 = bfile.IndexOf(35);
                            int num1 = ((int)bfile[++num2]);
                            byte_counter = (byte)(num1 - 48);
                            string expression = "";
                            for (int i = 0; i < byte_counter; i++)
                            {
                                expression = expression + ((char)bfile[++num2]);
                            }
                            #region try_convert_ToInt
                            try
                            {
                                Console.WriteLine(expression);
                                fileRead = Convert.ToInt32(expression);
                                imageOffset = num2;
                            }
                            catch
                            {
                                fileRead = 0;
                                worker.ReportProgress(4, LoadingImageStage.Error);
                                e.Cancel = true;
                                StateFilter = 0;
                                Console.WriteLine("Can not convert" + expression);
                            }
                            #endregion

                            // Reading goes on until bfile holds imageOffset + fileRead bytes;
                            // setting i to 200 ends the loop, and 21 silent polls of 50 + Delay ms
                            // end it too. The percent counts header bytes as well, so with
                            // imageOffset 5 and fileRead 1234 it reaches 1239 / 1234 × 100 ≈
                            // 100.4, cast to 100.
                            for (int i = 0; i <= 20; i++)
                            {
                                if (this.IO.BytesToRead() > 0)
                                {
                                    bfile.AddRange(this.IO.ReadByte(this.IO.BytesToRead()));
                                    if (bfile.Count >= (imageOffset + fileRead))
                                        i = 200;
                                    else
                                        i = 0;
                                    // Progressbar
                                    float procent = (float)((float)bfile.Count / (float)fileRead * 100f);
                                    // The bgWorker field refers to the same worker GetImage
                                    // started, so this reports on the running load.
                                    bgWorker.ReportProgress((int)procent, LoadingImageStage.Loading);
                                }
                                Thread.Sleep(50 + this.IO.Delay);
                            }
                        }
                        break;
                    case 6:
                        StateFilter = 7;
                        // Acquisition is restarted only when it was RUN at the start and the
                        // trigger mode was AUTO; otherwise the scope is left stopped.
                        if ((startState == AcqState.RUN) && (TrgState == TriggerMode.AUTO))
                            this.IO.Write(":ACQ:STAT RUN\n");
                        // Drains whatever remains after the block, such as a trailing terminator,
                        // so later commands start with an empty input buffer.
                        this.IO.ReadExisting();
                        break;
                    case 7:
                        StateFilter = 8;
                        // RemoveRange drops the bytes from index 0 through the last length digit,
                        // imageOffset + 1 of them; with imageOffset 5 that is 6 bytes, leaving the
                        // payload and any trailing bytes.
                        if (bfile.Count > (imageOffset + 3))
                        {
                            bfile.RemoveRange(0, imageOffset + 1);
                            // A short payload reports code 3 and sets e.Cancel, but StateFilter
                            // stays 8, so the loop ends through state 8 while the load still
                            // counts as cancelled.
                            if (bfile.Count < fileRead)
                            {
                                Console.WriteLine("Not enough byte, read error");
                                worker.ReportProgress(3, LoadingImageStage.Error);
                                e.Cancel = true;
                            }
                            else
                            {
                                Stream MS = new MemoryStream();
                                BinaryWriter BW = new BinaryWriter(MS);
                                BW.Write(bfile.ToArray());
                                // Read from the start; the copy keeps the image usable once the
                                // stream is closed below.
                                MS.Position = 0;
                                e.Result = new System.Drawing.Bitmap(System.Drawing.Image.FromStream(MS));
                                MS.Close();
                                BW.Close();
                                // Reaching 100 with the Saving stage marks a decoded image; the
                                // result itself arrives through ImageProgressReady.
                                bgWorker.ReportProgress(100, LoadingImageStage.Saving);
                            }
                        }
                        else
                        {
                            Console.WriteLine("Not enough byte");
                            worker.ReportProgress(3, LoadingImageStage.Error);
                            StateFilter = 0;
                        }
                        break;
                    case 8:
                        IsWork = false;
                        Console.WriteLine("bgWorker is ready");
                        break;
                    // A StateFilter outside 0–8 reports code 8 and stops the loop without setting
                    // e.Cancel.
                    default:
                        IsWork = false;
                        worker.ReportProgress(8, LoadingImageStage.Error);
                        Console.WriteLine("bgWorker dont know why he doing it: Position {0}", StateFilter);
                        break;
                }
            }
        }

        /// <summary>
        /// Both events are raised from the BackgroundWorker's ProgressChanged and
        /// RunWorkerCompleted callbacks, which run on the synchronization context that was current
        /// when RunWorkerAsync was called.
        /// </summary>
        public event ImageReadyEventHandler ImageProgressReady;
        public event ImageProgressChangedEventHandler ImageProgressChanged;
        
        /// <summary>
        /// A fresh worker is made for each load, so handlers from an earlier image or curve load
        /// are never attached twice. The field starts with a BackgroundWorker, so IsBusy can be
        /// read on the first call. A call made while busy only writes to the console and raises no
        /// event.
        /// </summary>
        public virtual void GetImage(ImageFormat Format)
        {
            if (!this.bgWorker.IsBusy)
            {
                this.bgWorker = new BackgroundWorker();
                this.bgWorker.WorkerReportsProgress = true;
                this.bgWorker.WorkerSupportsCancellation = true;
                this.bgWorker.DoWork += new DoWorkEventHandler(LoadImageFromDevice_DoWork);
                this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadImageFromDevice_ProgressChanged);
                this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadImageFromDevice_RunWorkerCompleted);
                this.bgWorker.RunWorkerAsync(Format);
            }
            else
            {
                Console.WriteLine("bgWorker is busy");
            }
        }

        private void LoadImageFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exit bgWorker and send result
            if (this.ImageProgressReady != null)
            {
                // e.Result is read only when the run was neither cancelled nor failed, because
                // RunWorkerCompletedEventArgs.Result throws in those cases; subscribers get null
                // then, together with the flags.
                this.ImageProgressReady(this, new ImageReadyEventArgs(e.Cancelled || e.Error != null ? null : (System.Drawing.Image)e.Result, e.Cancelled, e.Error));
            }
        }

        //Create sub for progresschanged
        private void LoadImageFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Error reports carry the error code in ProgressPercentage. They are forwarded as 100
            // percent with that code cast to LoadingError; any other report passes its percentage
            // on with LoadingError.NONE.
            if (this.ImageProgressChanged != null)
            {
                if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                    this.ImageProgressChanged(this, new ImageProgressChangedEventArgs(100, (LoadingImageStage)e.UserState, (LoadingError)e.ProgressPercentage));
                else
                    this.ImageProgressChanged(this, new ImageProgressChangedEventArgs(e.ProgressPercentage, (LoadingImageStage)(e.UserState), LoadingError.NONE));
            }
        }

        #endregion

        #region Load curve

        /// <summary>
        /// e.Argument is the object array that GetCurve builds: channel, format, points and type,
        /// in that order. The states are: 1 open the link, 2 read the acquisition state, 3 stop the
        /// acquisition and configure the trace, 4 query the data, 5 restore run state and link, 6
        /// finish. The reply is then split into ":TRAC:" fields, checked, and converted into a
        /// Trace.
        /// </summary>
        private void LoadCurveFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            // SettingsCurve
            object[] setCurve = (object[])e.Argument;
            TraceChannel Channel = (TraceChannel)setCurve[0];
            TraceFormat Format = (TraceFormat)setCurve[1];
            TracePoints Points = (TracePoints)setCurve[2];
            TraceType Type = (TraceType)setCurve[3];

            Trace curve;
            TraceChannel Channel_rec = TraceChannel.NONE;
            TraceFormat Format_rec = TraceFormat.NONE;
            TraceBorder Border_rec = TraceBorder.NONE;
            TraceType Type_rec = TraceType.NONE;

            string Data = "";
            // float.MaxValue marks a scale that was never received; the checks after parsing treat
            // any field still at this value as missing.
            float YINC = float.MaxValue;
            float YOR = float.MaxValue;
            float YREF = float.MaxValue;
            float XINC = float.MaxValue;
            float XOR = float.MaxValue;
            float XREF = float.MaxValue;
            byte StateFilter = 1;
            string Response = "";
            // True when the link was already open on entry, so state 5 closes only a link that
            // this worker opened.
            bool State_open = false;
            // True when the acquisition was already halted (COMP or STOP); false means it was
            // running, and state 5 sends RUN again.
            bool start = false;
            bool IsWork = true;

            while (IsWork)
            {
                switch (StateFilter)
                {
                    case 0:
                        e.Cancel = true;
                        IsWork = false;
                        break;

                    case 1:
                        StateFilter = 2;
                        if (this.IO.IsOpen())
                            State_open = true;
                        else
                            this.IO.Open();
                        if (!this.IO.IsOpen())
                        {
                            worker.ReportProgress(0, LoadingCurveStage.Error);
                            StateFilter = 0;
                        }
                        break;

                    case 2:
                        StateFilter = 3;
                        this.IO.Write(":ACQ:STAT?" + "\n");
                        string Trg = Read_From_Device();
                        if (Trg.Contains("RUN") || Trg.Contains("BRE"))
                            start = false;
                        else if (Trg.Contains("COMP") || Trg.Contains("STOP"))
                            start = true;
                        else
                        {
                            // A reply matching none of the states, including an empty one after a
                            // timeout, ends the load through state 0.
                            worker.ReportProgress(1, LoadingImageStage.Error);
                            StateFilter = 0;
                        }
                        break;

                    case 3:
                        StateFilter = 4;

                        // One line chains the stop and all trace settings with ';'. The enum
                        // values are formatted by name, so the member names of TraceChannel,
                        // TracePoints, TraceFormat and TraceType are the tokens the scope
                        // receives.
                        this.IO.Write(string.Format(":ACQ:STAT STOP;:TRAC:SOUR {0};:TRAC:POIN {1};:TRAC:FORM {2};:TRAC:TYPE {3}\n", Channel, Points, Format, Type));

                        break;

                    case 4:
                        StateFilter = 5;
                        // Get Data
                        this.IO.Write(":TRACE:DATA?" + "\n");
                        // Reading ends when the last accumulated character is '\n' (i = 50 breaks
                        // out of the loop) or after 41 silent polls of 20 + Delay ms. A progress
                        // value of 2 is reported on every pass.
                        for (int i = 0; i <= 40; i++)
                        {
                            if (this.IO.BytesToRead() > 0)
                            {
                                Response += this.IO.ReadExisting();
                                if (Response[Response.Length - 1] == '\n')
                                    i = 50;
                                else
                                    i = 0;
                            }
                            Thread.Sleep(20 + this.IO.Delay);
                            worker.ReportProgress(2, LoadingImageStage.Loading);
                        }
                        // An empty reply sets e.Cancel and jumps straight to state 6, so state 5
                        // does not run: acquisition is not restarted and the link is not closed
                        // here.
                        if (Response.Length == 0)
                        {
                            worker.ReportProgress(1, LoadingImageStage.Error);
                            e.Cancel = true;
                            StateFilter = 6;
                        }
                        else
                        {
                            // The reply is prefixed with ":TRAC:" fields giving 1 for every scale
                            // and echoing the requested source, points, format and type, and it
                            // ends in ":TRAC:DATA ", so the scope's reply becomes the DATA value.
                            // With all scales at 1, a raw byte 128 converts to (128 − 1) × 1 + 1 =
                            // 128.
                            Response = Response.Insert(0, string.Format(":TRAC:XREF 1;:TRAC:XOR 1;:TRAC:XINC 1;:TRAC:YREF 1;:TRAC:YOR 1;:TRAC:YINC 1;:TRAC:SOUR {0};:TRAC:POIN {1};:TRAC:FORM {2};:TRAC:TYPE {3};:TRAC:DATA ", Channel, Points, Format, Type));
                        }
                        break;

                    case 5:
                        StateFilter = 6;
                        // Restarts acquisition only when it was running before state 3 stopped it.
                        if (!start)
                            this.IO.Write(":ACQ:STAT RUN\n");
                        if (!State_open)
                            this.IO.Close();
                        if (e.Cancel)
                        {
                            StateFilter = 0;
                        }
                        break;

                    case 6:
                        IsWork = false;
                        break;
                }
            }

            if (!e.Cancel)
            {
                // Up to two trailing terminator characters are removed, so "...\r\n" loses "\n"
                // first and then "\r". The Length > 1 test stops a one-character reply from being
                // emptied.
                if ((Response.Length > 1) && ((Response[Response.Length - 1] == '\n') || (Response[Response.Length - 1] == '\r')))
                    Response = Response.Remove(Response.Length - 1, 1);
                if ((Response.Length > 1) && ((Response[Response.Length - 1] == '\n') || (Response[Response.Length - 1] == '\r')))
                    Response = Response.Remove(Response.Length - 1, 1);
                // Splitting on ":TRAC:" with empty entries removed gives items such as "XREF 1;"
                // and "DATA #...".
                string[] fields = Response.Split(new string[] { ":TRAC:" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string temp in fields)
                {
                    if (e.Cancel)
                    {
                        break;
                    }
                    string val = temp;
                    // The trailing ';' is dropped; temp and val have the same length at this
                    // point.
                    if ((val.Length > 1) && (val[val.Length - 1] == ';'))
                        val = val.Remove(temp.Length - 1, 1);

                    string[] valSpt;
                    // DATA is taken from the first '#' to the end, without splitting on spaces,
                    // because the block's bytes may include spaces. Other fields split on ' ', for
                    // example "XINC 1" becomes ["XINC", "1"].
                    if (!val.Contains("DATA"))
                      valSpt = val.Split(' ');
                    else
                    {
                        valSpt = new string[2];
                        valSpt[0] = "DATA";
                        valSpt[1] = val.Substring(val.IndexOf('#'), val.Length - val.IndexOf('#'));
                    }
                    switch (valSpt[0])
                    {
                        case "SOUR":
                            try
                            {
                                if (valSpt.Length > 1)
                                {
                                    // A source of "QMA" in any case is rewritten to "QMA1" before
                                    // Enum.Parse, which matches names case-sensitively and throws
                                    // on unknown ones; that throw reports code 4.
                                    if (valSpt[1].ToLower() == "QMA".ToLower())
                                        valSpt[1] = "QMA1";
                                    Channel_rec = (TraceChannel)Enum.Parse(typeof(TraceChannel), valSpt[1]);
                                    Console.WriteLine("Source {0}", valSpt[1]);
                                }
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Source {0}", LoadingError.Converting);
                            }
                            break;

                        case "DATA":
                            try
                            {
                                Data = valSpt[1];
                                Console.WriteLine("Data {0}", true);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Data {0}", LoadingError.Converting);
                            }
                            break;

                        case "YINC":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                YINC = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("YINC {0}", YINC);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;

                                Console.WriteLine("YINC {0}", LoadingError.Converting);
                            }
                            break;

                        case "YOR":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                YOR = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("YOR {0}", YOR);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("YOR {0}", LoadingError.Converting);
                            }
                            break;



                        case "YREF":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                YREF = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("YREF {0}", YREF);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("YREF {0}", LoadingError.Converting);
                            }
                            break;

                        case "XINC":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                XINC = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("XINC {0}", XINC);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("XINC {0}", LoadingError.Converting);
                            }
                            break;

                        case "XOR":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                XOR = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("XOR {0}", XOR);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("XOR {0}", LoadingError.Converting);
                            }
                            break;

                        case "XREF":
                            try
                            {
                                valSpt[1] = valSpt[1].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                XREF = (float)Convert.ToDouble(valSpt[1]);
                                Console.WriteLine("XREF {0}", XREF);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("XREF {0}", LoadingError.Converting);
                            }
                            break;

                        case "FORM":
                            try
                            {
                                Format_rec = (TraceFormat)Enum.Parse(typeof(TraceFormat), valSpt[1]);
                                Console.WriteLine("Fromat {0}", Format_rec);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Fromat {0}", LoadingError.Converting);
                            }
                            break;

                        case "TYPE":
                            try
                            {
                                Type_rec = (TraceType)Enum.Parse(typeof(TraceType), valSpt[1]);
                                Console.WriteLine("Type {0}", Type_rec);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Type {0}", LoadingError.Converting);
                            }
                            break;

                        case "BORD":
                            try
                            {
                                Border_rec = (TraceBorder)Enum.Parse(typeof(TraceBorder), valSpt[1]);
                                Console.WriteLine("Border {0}", Border_rec);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Border {0}", LoadingError.Converting);
                            }
                            break;

                        // The points value is only logged; the Trace built below gets the
                        // requested Points, not this value.
                        case "POIN":
                            try
                            {
                                Console.WriteLine("Points {0}", valSpt[1]);
                            }
                            catch
                            {
                                worker.ReportProgress(4, LoadingCurveStage.Error);
                                e.Cancel = true;
                                Console.WriteLine("Points {0}", LoadingError.Converting);
                            }
                            break;

                        // Field names not listed above are skipped without error.
                        default:
                            break;
                    }
                }
            }

            // Every scale must have been received, and the received format and channel must equal
            // the requested ones; each failed check reports code 3 and sets e.Cancel.
            if (!e.Cancel)
            {
                if (YINC == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (YOR == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (YREF == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (XINC == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (XOR == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (XREF == float.MaxValue)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (Format_rec != Format)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
                if (Channel_rec != Channel)
                {
                    worker.ReportProgress(3, LoadingCurveStage.Error);
                    e.Cancel = true;
                }
            }
            // Create Trace
            curve = new Trace(Border_rec, Channel_rec, Format_rec, Points, Type_rec);

            // convert to Points
            if (!e.Cancel)
            {
                // Conversion runs only when nothing above cancelled. The scales used are the
                // parsed ones, which with the prefix from state 4 are all 1.
                int Length = 0;
                int offset = 0;
                double[] ValueY = new double[0];
                double[] ValueX = new double[0];

                switch (Format_rec)
                {
                    case TraceFormat.BYTE:
                        // BYTE block: the digit after '#' gives st, the next st characters give
                        // Length, and the header is removed. For "#3512" followed by 512
                        // characters: st = 3, Length = 512, and Remove(0, 0 + 2 + 3) drops 5
                        // characters.
                        int st = Convert.ToInt16(Data.Substring(Data.IndexOf('#') + 1, 1));
                        Length = Convert.ToInt16(Data.Substring(Data.IndexOf('#') + 2, st));
                        // remove
                        Data = Data.Remove(0, Data.IndexOf('#') + 2 + st);
                        // A length mismatch reports code 3 and sets e.Cancel, but the conversion
                        // below still runs in this branch.
                        if (!(Data.Length == Length))
                        {
                            worker.ReportProgress(3, LoadingCurveStage.Error);
                            e.Cancel = true;
                        }
                        float timernow = 0;
                        switch (Type_rec)
                        {
                            case TraceType.NORMAL:
                                ValueX = new double[Length];
                                ValueY = new double[Length];
                            for (int position = 0; position < Length; position++)
                            {
                                // X accumulates from XOR in steps of XINC, and Y is (raw − YREF) ×
                                // YINC + YOR, where raw is the low 8 bits of each character. With
                                // every scale at 1, position 0 gives X = 1 and a raw value of 200
                                // gives Y = 200.
                                ValueX[position] = timernow + XOR;
                                timernow += XINC;
                                ValueY[position] = ((byte)Data[position] - YREF) * YINC + YOR;
                            }
                            curve.SetCurve(ValueX, ValueY, YINC, YOR, YREF, XINC, XOR, XREF);
                            break;

                            case TraceType.MINMAX:
                                // MINMAX data comes in pairs: the first byte of each pair goes to
                                // ValueY and the second to ValueY2, giving Length / 2 points; with
                                // an odd Length the last byte is unused.
                                ValueX = new double[Length / 2];
                                ValueY = new double[Length / 2];
                                double[] ValueY2 = new double[Length / 2];
                            int x = 0;
                            for (int position = 0; position < Length / 2; position++)
                            {
                                ValueX[position] = timernow + XOR;
                                timernow += XINC;
                                ValueY[position] = ((byte)Data[x++] - YREF) * YINC + YOR;
                                ValueY2[position] = ((byte)Data[x++] - YREF) * YINC + YOR;
                            }
                            curve.SetCurve(ValueX, ValueY, ValueY2, YINC, YOR, YREF, XINC, XOR, XREF);
                            break;
                        }
                        break;
                        case TraceFormat.WORD:
                            int st2 = Convert.ToInt16(Data.Substring(Data.IndexOf('#') + 1, 1));
                            Length = Convert.ToInt16(Data.Substring(Data.IndexOf('#') + 2, st2));
                            offset = Data.IndexOf('#') + 3;
                        break;
                    case TraceFormat.ASC:
                        break;
                    case TraceFormat.CSV:
                        break;

                    default:
                        break;
                }
            }
            // The Trace is always stored, but LoadCurveFromDevice_RunWorkerCompleted passes null
            // when the run was cancelled or failed.
            e.Result = curve;
        }
        public event TraceReadyEventHandler TraceProgressReady;
        public event TraceProgressChangedEventHandler TraceProgressChanged;

        private void LoadCurveFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exit bgWorker and send result
            if (this.TraceProgressReady != null)
            {
                // As for images, Result is read only for a run that was neither cancelled nor
                // failed, since reading it otherwise throws.
                this.TraceProgressReady(this, new TraceReadyEventArgs(e.Cancelled || e.Error != null ? null : (Trace)e.Result, e.Cancelled, e.Error));
            }
        }

        // Progress changed event
        private void LoadCurveFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.TraceProgressChanged != null)
            {
                // Same mapping as the image handler: an Error stage turns the percentage into a
                // LoadingError code shown at 100; other stages pass the percentage with NONE.
                if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                    this.TraceProgressChanged(this, new TraceProgressChangedEventArgs(100, (LoadingCurveStage)e.UserState, (LoadingError)e.ProgressPercentage));
                else
                    this.TraceProgressChanged(this, new TraceProgressChangedEventArgs(e.ProgressPercentage, (LoadingCurveStage)(e.UserState), LoadingError.NONE));
            }
        }
        #endregion

        // Properties
        private bool State
        {
            // True only while the current bgWorker runs an image or curve load.
            get
            {
                if (this.bgWorker != null)
                {
                    return this.bgWorker.IsBusy;
                }
                return false;
            }

            set
            {
            }
        }

        // Methods
        public virtual string GetName()
        {
            bool @open;
            // The link is opened if needed and closed again at the end only when this call opened
            // it.
            if (this.IO.IsOpen()) @open = true; else { @open = false; this.IO.Open(); }
            this.IO.Write(":SYST:DEV?" + "\n");
            string text1 = Read_From_Device();
            // Every "\n" is removed, not just the trailing one; a timeout returns "".
            while (text1.Contains("\n"))
            {
                text1 = text1.Remove(text1.IndexOf('\n'), 1);
            }
            if (!@open) { this.IO.Close(); }
            return text1;
        }
        public virtual void GetCurve(TraceChannel ch, TraceFormat format, TracePoints points, TraceType type)
        {
            if (!this.bgWorker.IsBusy)
            {
                this.bgWorker = new BackgroundWorker();
                this.bgWorker.WorkerReportsProgress = true;
                this.bgWorker.WorkerSupportsCancellation = true;
                this.bgWorker.DoWork += new DoWorkEventHandler(this.LoadCurveFromDevice_DoWork);
                this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(this.LoadCurveFromDevice_ProgressChanged);
                this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.LoadCurveFromDevice_RunWorkerCompleted);
                object[] o = { ch, format, points, type };
                this.bgWorker.RunWorkerAsync(o);
            }
            else
            {
                Console.WriteLine("bgWorker is busy");
            }
        }

        public double GetFirmware()
        {
            bool @open;
            // The link is opened only if closed and closed again afterwards, as in GetName.
            if (this.IO.IsOpen()) @open = true; else { @open = false; this.IO.Open(); }
            this.IO.Write("*idn?\n");
            string text1 = Read_From_Device();
            // The version is the six characters after the first "SW" in the identification reply.
            // For a reply containing "SW01.234", the text becomes "01.234", is turned into
            // "01,234" under a ',' culture, and returns 1.234.
            text1 = text1.Remove(0, text1.IndexOf("SW") + 2);
            text1 = text1.Remove(6, text1.Length - 6);
            text1 = text1.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
            if (!@open) { this.IO.Close(); }
            return Convert.ToDouble(text1);
        }

        /// <summary>
        /// Stops acquisition, sets points to DEF when memory is true and MAX otherwise, selects CSV
        /// and the channel, then queries the data; the link must already be open. Returns the reply
        /// lines between the opening quote and the line holding the closing quote, and always sends
        /// RUN at the end.
        /// </summary>
        public string[] TraceGetCSV(string ch, bool memory)
        {
            List<string>[] devData = new List<string>[1];
            devData[0] = new List<string>();
            string val;
            string stub = ":trace:points ";
            if (memory)
                stub += " DEF\n";
            if (!memory)
                stub += " MAX\n";

            this.IO.ReadExisting();
            this.IO.Write("ACQ:STAT STOP\n");
            Thread.Sleep(200);
            this.IO.Write(stub);
            Thread.Sleep(50);
            this.IO.Write(":trace:format CSV\n");
            this.IO.ReadExisting();
            this.IO.Write(":trace:source " + ch + "\n");
            Thread.Sleep(100);
            this.IO.Write(":trace:data?" + "\n");
            // Waits for 1024 bytes, or 5 s at most: a shorter reply is then read as it is.
            System.Diagnostics.Stopwatch wait = System.Diagnostics.Stopwatch.StartNew();
            while (this.IO.BytesToRead() < 1024 && wait.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(1);
            }

            // Discards everything up to and including the first '"', which opens the CSV text.
            this.IO.ReadTo('"');
            // While more than 150 bytes wait, one line is read per pass and added without a quote
            // check; otherwise the loop sleeps 50 ms. Any remaining line is then checked, and the
            // first one containing '"' ends the loop without being added.
            while (true)
            {
                if (this.IO.BytesToRead() > 150)
                {
                    val = this.IO.ReadLine();
                    devData[0].Add(val);
                }
                else
                    Thread.Sleep(50);

                if (this.IO.BytesToRead() > 0)
                {
                    val = this.IO.ReadLine();
                    if (val.Contains("\""))
                    {
                        break;
                    }
                    devData[0].Add(val);
                }
            }
            this.IO.Write("ACQ:STAT RUN\n");
            return devData[0].ToArray();
        }
        /// <summary>
        /// Reads the channel as a BYTE block and scales it with XINC, YINC, YREF and YOR queried
        /// afterwards. Here start is true when acquisition was RUN or BRE, the opposite of the
        /// curve worker's start, and only then is acquisition stopped before the read and restarted
        /// at the end. The link must already be open.
        /// </summary>
        public System.Drawing.PointF[] TraceGetByte(string ch, bool memory)
        {
            bool GPIB = false;
            if (this.IO.ConnectionsType == ConnectionType.GPIB)
                GPIB = true;
            List<byte> devData = new List<byte>();
            int counter = 0;
            string stub = ":TRACE:POINTS ";
            if (memory)
                stub += "DEF\n";
            if (!memory)
                stub += "MAX\n";

            this.IO.Write("ACQ:STAT?\n");
            Thread.Sleep(50 + this.IO.Delay);
            string tmp = Read_From_Device();
            bool start;
            if (tmp.Contains("RUN") || tmp.Contains("BRE"))
                start = true;
            else if (tmp.Contains("COMP") || tmp.Contains("STOP"))
                start = false;
            else
                start = false;

            this.IO.Write(":TRAC:FORM BYTE\n");
            Thread.Sleep(70 + this.IO.Delay);
            this.IO.Write(stub);
            Thread.Sleep(70 + this.IO.Delay);
            this.IO.Write(":trace:source " + ch + "\n");
            Thread.Sleep(100 + this.IO.Delay);
            if (start)
                this.IO.Write(":ACQ:STAT STOP\n");
            // On GPIB the timeout is 3 s around the data query, 1 s for the block read, and 100 ms
            // afterwards.
            if (GPIB)
            {
                this.IO.SetTimeout("3s");
            }
            Thread.Sleep(100 + this.IO.Delay);
            this.IO.Write(":TRAC:DATA?\n");

            if (!GPIB)
                devData.AddRange(Read_From_Device_Bytes());
            else
            {
                this.IO.SetTimeout("1s");
                devData.AddRange(this.IO.ReadByteArray());
            }
            if (GPIB)
            {
                this.IO.SetTimeout("100ms");
            }

            // A reply without a block, such as an error text, gives the empty array too.
            if (devData.Count < 2 || !devData.Contains(35))
                return new PointF[0];
            byte temp;

            while (true)
            {
                temp = devData[counter++];
                if (temp == 35)
                {
                    break;
                }
            }
            // The digit after '#' gives the count of length digits; "#41000" gives 4 and then the
            // length "1000".
            temp = (byte)devData[counter++];
            temp -= 48;
            string lenght = "";

            for (int i = 0; i < temp; i++)
            {
                lenght = lenght + ((char)devData[counter++]);
            }

            int lenghtInt = 0;
            #region try_convert_ToInt
            try
            {
                // If conversion fails, a message box appears and the length stays 0. The copy
                // below then adds nothing, and the method returns the one-element buffer, a single
                // point at (0, 0).
                lenghtInt = Convert.ToInt32(lenght);
            }
            catch
            {
                MessageBox.Show("Error Convert.ToDouble():Length");
            }
            #endregion
            // A block shorter than its declared length only raises a warning box; processing
            // continues with the bytes at hand.
            if (lenghtInt > devData.Count)
            {
                MessageBox.Show("data read failed: readed data is not complet");
            }

            List<byte> curveData = new List<byte>();
            // The payload follows the length digits directly; it is copied as one chunk. Once
            // devData runs out the rest of the chunk stays zero.
            int count = lenghtInt;
            while ((curveData.Count < lenghtInt) && (count != 0))
            {
                byte[] chunkData = new byte[count];

                for (int i = 0; i < count; i++)
                {
                    if (counter > devData.Count - 1)
                    {
                        break;
                    }
                    chunkData[i] = devData[counter++];
                }
                curveData.AddRange(chunkData);
            }

            while (curveData.Count > lenghtInt)
            {
                curveData.RemoveAt(curveData.Count - 1);
            }
            // Each parameter query is preceded by a flush so that leftover block bytes are not
            // read as the reply.
            this.IO.ReadExisting();
            // Get parametrs

            this.IO.Write(":TRAC:XINC?\n");
            string XINC = Read_From_Device();
            this.IO.ReadExisting();
            this.IO.Write(":TRAC:YINC?\n");
            string YINC = Read_From_Device();
            this.IO.ReadExisting();
            this.IO.Write(":TRAC:YREF?\n");
            string YREF = Read_From_Device();
            this.IO.ReadExisting();
            this.IO.Write(":TRAC:YOR?\n");
            string YOR = Read_From_Device();

            // The conversions share one try block, so they stop at the first failure. If YINC
            // fails, for example, SPLX keeps its parsed value while YINCd, YREFd and YORd stay at
            // 0.1.
            double SPLX = 0.1, YINCd = 0.1, YREFd = 0.1, YORd = 0.1;
            #region try_convert_ToDouble
            try
            {
                XINC = XINC.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                YINC = YINC.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                YREF = YREF.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                YOR = YOR.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                SPLX = Convert.ToDouble(XINC);
                YINCd = Convert.ToDouble(YINC);
                YREFd = Convert.ToDouble(YREF);
                YORd = Convert.ToDouble(YOR);
            }
            catch
            {
                MessageBox.Show("Error Convert.ToDouble():AbstandX, YINC, YREF, YOR");
            }
            #endregion

            this.IO.ReadExisting();
            this.IO.Write(":TRAC:TYPE?\n");
            string line1 = Read_From_Device();
            PointF[] buffer = new PointF[1];
            if ((curveData.Count) > 0)
            {
                // The buffer holds Count − 1 points, so the last payload byte is not converted;
                // 1000 bytes give 999 points.
                buffer = new PointF[curveData.Count - 1];

                // For a MINMAX trace the X step is halved, so with XINC 0.002 consecutive points
                // are 0.001 apart.
                if (line1.ToLower().Contains("minmax"))
                {
                    SPLX /= 2;
                }

                double TimerNow = 0;  // Timer

                for (counter = 0; counter < curveData.Count - 1; counter++)
                {
                    buffer[counter].X = (float)TimerNow;
                    TimerNow += SPLX;
                    // X starts at 0 without an origin offset. Y is (raw − YREF) × YINC + YOR; for
                    // example raw 128, YREF 128, YINC 0.04 and YOR 0 give 0.
                    buffer[counter].Y = (float)((curveData[counter] - YREFd) * YINCd + YORd);
                }
            }
            // Restarts acquisition only if it was running when the call began.
            if (start)
                this.IO.Write(":ACQ:STAT RUN\n");
            return buffer;
        }

        public DialogResult SettingsCSV(string lang, bool multi)
        {
            // Opens the CSV settings form modally with this instance and returns the form's own
            // Result value rather than the value ShowDialog returns.
            Form_SettingsCSV frmCSV = new Form_SettingsCSV(this, multi, lang);
            frmCSV.ShowDialog();
            return frmCSV.Result;
        }

        public byte[] GetConfiguration()
        {
            string msg = "";
            byte[] rec = new byte[0];
            this.IO.Write(":SYST:SET?\n");
            // Reading continues until 31 polls in a row find no data, about 620 ms of silence with
            // Delay 0.
            for (int i = 0; i <= 30; i++)
            {
                if (this.IO.BytesToRead() > 0)
                {
                    msg += this.IO.ReadExisting();
                    i = 0;
                }
                Thread.Sleep(20 + this.IO.Delay);
            }
            // The reply must hold '#' and be longer than 13 characters; otherwise an empty array
            // is returned. Everything through the '#' is then removed.
            if (msg.Contains("#") && (msg.Length > 13))
                msg = msg.Remove(0, msg.IndexOf('#') + 1);
            else
                return rec;
            try
            {
                // Parses the block header: for "3100" followed by 100 characters, len = 3 and size
                // = 100. The payload is copied one character per byte, and when fewer than size
                // characters remain the array stays empty; a parse error also gives an empty
                // array.
                int len = Convert.ToInt16(msg.Substring(0, 1));
                msg = msg.Remove(0, 1);
                int size = Convert.ToInt16(msg.Substring(0, len));
                msg = msg.Remove(0, len);
                if (size <= msg.Length)
                {
                    rec = new byte[size];
                    for (int i = 0; i < size; i++)
                    {
                        rec[i] = (byte)msg[i];
                    }
                }
                return rec;
            }
            catch
            {
                return new byte[0];
            }
        }

        public bool SetConfiguration(byte[] Config)
        {
            string msg = "";
            foreach (byte rec in Config)
            {
                msg += ((char)rec);
            }
            // Builds the definite-length header from the byte count, so 1500 bytes give "#41500".
            // Each byte becomes one character, and true is returned without reading any reply.
            int len = Config.Length;
            byte count = (byte)len.ToString().Length;
            string lenght = "#" + (count).ToString() + len.ToString();

            this.IO.Write(":SYST:SET " + lenght + msg + "\n");
            return true;
        }

        public void Open()
        {
            this.IO.Open();
        }

        public void Close()
        {
            this.IO.Close();
        }

        // Fields
        private BackgroundWorker bgWorker = new BackgroundWorker();
        /// <summary>
        /// Every command and read goes through IO, so it must be set before any call. GetName,
        /// GetFirmware and the curve worker open it themselves when needed. The image worker,
        /// TraceGetCSV, TraceGetByte and the configuration methods expect it to be open already.
        /// </summary>
        public BriviNor.MivomexIO IO;
        /// <summary>
        /// XmlIgnore keeps these fields out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public string[] Channel = new string[20];
        [XmlIgnore, DefaultValue(false)]
        public bool Memory = false;
        [XmlIgnore]
        public string Error = "";
    }
}
