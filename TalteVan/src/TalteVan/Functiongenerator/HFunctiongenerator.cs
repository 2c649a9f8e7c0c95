/*
 * Drives a function generator over the link held in IO, reading replies in the definite-length
 * block form '#', one digit giving how many count digits follow, the byte count, then the data.
 * GetImage and GetCurve each start a fresh BackgroundWorker whose DoWork walks a numbered state
 * machine: it sends a query, polls for bytes, parses the block header, and decodes the data into a
 * Bitmap or into index and value arrays. The ProgressChanged and RunWorkerCompleted handlers
 * forward results into four events, whose add and remove accessors update their delegate fields
 * with a compare-exchange loop. bgWorker is the one worker shared by both loads, so a new load
 * starts only when the last one is no longer busy. GetConfiguration, SetConfiguration and
 * TraceGetByte do the same block handling synchronously on the calling thread, and ScaleY rescales
 * a curve into -1..1.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using BriviNor;

namespace TalteVan.Functiongenerator
{
    /// <summary>
    /// Implements both loading interfaces. The virtual members with empty or constant bodies are
    /// defaults that derived device classes can override.
    /// </summary>
    public class HFunctiongenerator : ILoadingImage, ILoadingCurve
    {

        /// <summary>
        /// Backing delegate lists for the four events. Each is null until a handler is added, which
        /// is why every raise site checks for null first.
        /// </summary>
        private ImageReadyEventHandler ImageProgressReadyEvent;
        private ImageProgressChangedEventHandler ImageProgressChangedEvent;
        private CurveReadyEventHandler CurveProgressReadyEvent;
        private CurveProgressChangedEventHandler CurveProgressChangedEvent;

        /// <summary>
        /// Created at construction so the IsBusy check in GetImage and GetCurve works on the first
        /// call. Each new load replaces it.
        /// </summary>
        BackgroundWorker bgWorker = new BackgroundWorker();

        /// <summary>
        /// Must be assigned before any load, configuration or port call. Every method dereferences
        /// it without a null check.
        /// </summary>
        public MivomexIO IO;
        public string Error = "";
        
        public event ImageReadyEventHandler ImageProgressReady
        {
            add
            {
                // Lock-free add: snapshot the list, build the combined list, and store it only if
                // the field still holds the snapshot. If another thread changed the field in
                // between, CompareExchange returns that newer value and the loop retries on it, so
                // no concurrent add is lost.
                ImageReadyEventHandler ProgressReady;
                ImageReadyEventHandler TempProgressReady = ImageProgressReadyEvent;
                do
                {
                    ProgressReady = TempProgressReady;
                    ImageReadyEventHandler NewProgressReady = (ImageReadyEventHandler)Delegate.Combine(ProgressReady, value);
                    TempProgressReady = System.Threading.Interlocked.CompareExchange(
                            ref ImageProgressReadyEvent, NewProgressReady, ProgressReady);
                }
                while (TempProgressReady != ProgressReady);
            }
            // Same retry loop as add, using Delegate.Remove. If value is not in the list, Remove
            // gives back the same list, the exchange succeeds and nothing changes.
            remove
            {
                ImageReadyEventHandler ProgressReady;
                ImageReadyEventHandler TempProgressReady = ImageProgressReadyEvent;
                do
                {
                    ProgressReady = TempProgressReady;
                    ImageReadyEventHandler NewProgressReady = (ImageReadyEventHandler)Delegate.Remove(ProgressReady, value);
                    TempProgressReady = System.Threading.Interlocked.CompareExchange(
                            ref ImageProgressReadyEvent, NewProgressReady, ProgressReady);
                }
                while (TempProgressReady != ProgressReady);
            }
        }
        /// <summary>
        /// Progress event, with the same compare-exchange add and remove as ImageProgressReady.
        /// </summary>
        public event ImageProgressChangedEventHandler ImageProgressChanged
        {
            add
            {
                ImageProgressChangedEventHandler ProgressChanged;
                ImageProgressChangedEventHandler TempProgressChanged = ImageProgressChangedEvent;
                do
                {
                    ProgressChanged = TempProgressChanged;
                    ImageProgressChangedEventHandler NewProgressChanged = (ImageProgressChangedEventHandler)Delegate.Combine(ProgressChanged, value);
                    TempProgressChanged = System.Threading.Interlocked.CompareExchange(
                            ref ImageProgressChangedEvent, NewProgressChanged, ProgressChanged);
                }
                while (TempProgressChanged != ProgressChanged);
            }
            remove
            {
                ImageProgressChangedEventHandler ProgressChanged;
                ImageProgressChangedEventHandler TempProgressChanged = ImageProgressChangedEvent;
                do
                {
                    ProgressChanged = TempProgressChanged;
                    ImageProgressChangedEventHandler NewProgressChanged = (ImageProgressChangedEventHandler)Delegate.Remove(ProgressChanged, value);
                    TempProgressChanged = System.Threading.Interlocked.CompareExchange(
                            ref ImageProgressChangedEvent, NewProgressChanged, ProgressChanged);
                }
                while (TempProgressChanged != ProgressChanged);
            }
        }

        /// <summary>
        /// A call made while any load, image or curve, is still running is ignored without raising
        /// an event. Format travels to DoWork as the worker argument and is read back as e.Argument
        /// in step 4.
        /// </summary>
        public virtual void GetImage(ImageFormat Format)
        {
            if (!this.bgWorker.IsBusy)
            {
                // A new worker per load keeps handlers from an earlier curve load off this image
                // load. Reusing the old one would fire both sets of handlers.
                this.bgWorker = new BackgroundWorker();
                this.bgWorker.WorkerReportsProgress = true;
                this.bgWorker.WorkerSupportsCancellation = true;

                this.bgWorker.DoWork += new DoWorkEventHandler(LoadImageFromDevice_DoWork);
                this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadImageFromDevice_ProgressChanged);
                this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadImageFromDevice_RunWorkerCompleted);
                this.bgWorker.RunWorkerAsync(Format);
            }
        }

        /// <summary>
        /// State machine. Each case sets the next position before acting, so a failing step can
        /// overwrite it with 0. Case 0 marks the run cancelled and leaves the loop. The normal path
        /// is 1 through 8, and case 8 ends without cancelling, so the result is delivered.
        /// </summary>
        private void LoadImageFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            List<byte> list = new List<byte>();

            // Starts at step 1. 0 is reserved as the error exit.
            byte position = 1;
            int NumOfBytes = 0;
            int startList = 0;
            bool loop = true;
            while (loop)
            {
                switch (position)
                {
                    case 0:
                        e.Cancel = true;
                        loop = false;
                        break;
                    case 1: //Check if IO port is open
                        {
                            position = 2;
                            // The image path needs the port already open; it never opens the port
                            // itself, unlike the curve path. A closed port reports error code 0.
                            if (!this.IO.IsOpen())
                            {
                                worker.ReportProgress(0,LoadingImageStage.Error);
                                e.Cancel = true;
                                position = 0;
                            }
                            else
                            {
                                // The returned text is thrown away so input left over from earlier
                                // commands is not mixed into the reply.
                                IO.ReadExisting();
                            }
                        }
                        break;
                    case 2: //Check is Connections with device
                        {
                            position = 3;
                        }
                        break;
                    case 3: //Set connections parameters
                        {
                            position = 4;
                            //Exists in connections class
                        }
                        break;
                    case 4: //Set encode type
                        {
                            position = 5;

                            // Picks the hard-copy format command. Any other format value reports
                            // code 5 and ends the run through step 0.
                            switch ((ImageFormat)e.Argument)
                            {
                                case ImageFormat.BMP:
                                    IO.Write(":HCOPy:FORMat BMP\n");
                                    break;
                                case ImageFormat.GIF:
                                    IO.Write(":HCOPy:FORMat GIF\n");
                                    break;
                                case ImageFormat.PNG:
                                    IO.Write(":HCOPy:FORMat PNG\n");
                                    break;
                                default:
                                    {
                                        worker.ReportProgress(5, LoadingImageStage.Error);
                                        position = 0;
                                    }
                                    break;
                            }
                        }
                        break;
                    case 5: //Get curve
                        {
                            position = 6; //need some limitations, for save from endless loop

                            // Clears pending input again right before the data query, so the '#'
                            // search below finds this reply's header.
                            IO.ReadExisting();

                            IO.Write(":hcopy:data?\n");

                            // Non-GPIB links are polled. Each arrival resets i to 0, so the loop
                            // ends after 70 empty polls in a row, about 2.1 s of silence at Delay
                            // 0, or at once when more than 30 bytes are held. Those 30 bytes are
                            // enough to cover the block header.
                            if (IO.ConnectionsType != ConnectionType.GPIB)
                            {
                                for (int i = 0; i < 70; i++)
                                {
                                    if (IO.BytesToRead() > 0)
                                    {
                                        list.AddRange(IO.ReadByte(IO.BytesToRead()));
                                        i = 0;
                                    }

                                    if (list.Count > 30) i = 70; // Thats enough
                                    else System.Threading.Thread.Sleep(30 + IO.Delay);
                                }
                            }
                            else
                            {
                                // On GPIB a single blocking read with a 3 s timeout replaces the
                                // polling loop.
                                IO.SetTimeout("3s");
                                list.AddRange(IO.ReadByteArray());
                            }

                            byte LenLenOfByte = 0;
                            // Under 30 bytes the header cannot be trusted: report code 2 and end
                            // the run.
                            if (list.Count < 30)
                            {
                                list.Clear();
                                Console.WriteLine("Read first 30 bytes is failed: Stage 4");
                                worker.ReportProgress(2, LoadingImageStage.Error);
                                position = 0;
                            }
                            else
                            {
                                // Header parse. For "#6012345…", the digit after '#' is 6, the
                                // next six bytes give "012345", so NumOfBytes is 12345.
                                int FindString = list.IndexOf((byte)Convert.ToChar("#"));
                                LenLenOfByte = list[++FindString];
                                // Subtracting 48, the ASCII code of '0', turns the digit character
                                // into its value.
                                LenLenOfByte -= 48; //self convert from char
                                string num = "";
                                for (int q = 0; q < LenLenOfByte; ++q)
                                {
                                    num += System.Char.ConvertFromUtf32(list[++FindString]);
                                }
                                try
                                {
                                    Console.WriteLine(num);
                                    NumOfBytes = Convert.ToInt32(num);
                                    // startList is the index of the last count digit, so the image
                                    // data start at startList + 1. Step 7 strips up to there.
                                    startList = FindString;
                                }
                                catch
                                {
                                    NumOfBytes = 0;
                                    worker.ReportProgress(4, LoadingImageStage.Error);
                                    e.Cancel = true;
                                    position = 0;
                                    Console.WriteLine("Can not convert" + num);
                                }

                                // Keeps reading until the list reaches startList + NumOfBytes
                                // bytes, where i = 200 exits, or until 21 empty polls of 60 +
                                // Delay ms pass. Each arrival resets the count.
                                for (int i = 0; i <= 20; i++)
                                {
                                    if (IO.BytesToRead() > 0)
                                    {
                                        list.AddRange(IO.ReadByte(IO.BytesToRead()));
                                        if(list.Count >= startList + NumOfBytes) i = 200;
                                        else i 
                                            = 0;
                                        // Percent counts header bytes too. Example: 6000 bytes
                                        // held of a 12000-byte image reports 50.
                                        float val = ((float)list.Count / (float)NumOfBytes) * 100;
                                        bgWorker.ReportProgress(
                                            (int)val, LoadingImageStage.Loading);
                                    }
                                    System.Threading.Thread.Sleep(60 + IO.Delay);
                                }
                            }
                        }
                        break;
                    case 6: //Transfer recived curve
                        position = 7;
                        {
                            // Drops any bytes that arrived after the block, such as a line
                            // terminator, before the port is used again.
                            IO.ReadExisting(); //Clear buffer after transfer
                        }
                        break;
                    case 7: //Convert to Image
                        position = 8; //Need some limitations, for save from endless loop
                        {
                            // Needs at least a few bytes past the header, or the data is treated
                            // as invalid and code 3 is reported.
                            if (list.Count > startList + 3)
                            {
                                // Removes everything through the last count digit. With startList
                                // 7, the first 8 bytes go and the list starts at the first image
                                // byte.
                                list.RemoveRange(0, startList + 1);
                                // Fewer remaining bytes than the header promised means a short
                                // read, reported as code 3.
                                if (list.Count < NumOfBytes)
                                {
                                    System.Console.WriteLine("Not enough byte, read error");
                                    worker.ReportProgress(3, LoadingImageStage.Error);
                                    e.Cancel = true;
                                    position = 0;
                                }
                                else
                                {
                                    // Image.FromStream detects BMP, GIF or PNG from the bytes
                                    // themselves, so no format branch is needed here.
                                    Stream stream = new MemoryStream();
                                    BinaryWriter writer = new BinaryWriter(stream);
                                    writer.Write(list.ToArray());

                                    // Read from the start; the copy keeps the image usable once the
                                    // stream is closed below.
                                    stream.Position = 0;
                                    e.Result = new Bitmap(Image.FromStream(stream));

                                    stream.Close();
                                    writer.Close();

                                    // Reports 100 with the Saving stage as the last progress
                                    // before step 8 ends the loop.
                                    bgWorker.ReportProgress(100, LoadingImageStage.Saving);
                                }
                            }
                            else
                            {
                                Console.WriteLine("Not enough byte");
                                worker.ReportProgress(3, LoadingImageStage.Error);
                                position = 0;
                                //Invalid data
                            }
                        }
                        break;
                    case 8:
                        {
                            loop = false;
                            Console.WriteLine("bgWorker is ready");
                        }
                        break;
                    // A position outside 0..8 ends the loop with error code 8.
                    default:
                    {
                        loop = false;
                        worker.ReportProgress(8,LoadingImageStage.Error);
                        Console.WriteLine("bgWorker dont know why he doing it: Position {0}",position);
                    }
                        break;
                }
            }

        }

        /// <summary>
        /// e.Result is read only when the run was neither cancelled nor failed.
        /// RunWorkerCompletedEventArgs.Result throws in either of those cases, so handlers get a
        /// null image there instead.
        /// </summary>
        private void LoadImageFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.ImageProgressReadyEvent != null)
                this.ImageProgressReadyEvent(this,
                    new ImageReadyEventArgs(e.Cancelled || e.Error != null ? null : (Image)e.Result, e.Cancelled, e.Error));
        }

        /// <summary>
        /// In DoWork, error reports carry a code in the percent slot: 0 port closed, 2 short header
        /// read, 3 short data, 4 unparsable count, 5 bad format, 8 bad position. For errors this
        /// handler shows 100 percent and passes the code on as the LoadingError.
        /// </summary>
        private void LoadImageFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.ImageProgressChangedEvent != null)
            {
                if ((LoadingCurveStage)e.UserState== LoadingCurveStage.Error)
                    this.ImageProgressChangedEvent(this,
                    new ImageProgressChangedEventArgs(100, (LoadingImageStage)e.UserState,(LoadingError)e.ProgressPercentage));
                else
                    this.ImageProgressChangedEvent(this,
                    new ImageProgressChangedEventArgs(e.ProgressPercentage, (LoadingImageStage)e.UserState,(LoadingError)e.ProgressPercentage));
            }
        }

        /// <summary>
        /// Curve completion event, with the same compare-exchange accessors as the image events.
        /// </summary>
        public event CurveReadyEventHandler CurveProgressReady
        {
            add
            {
                CurveReadyEventHandler ProgressReady;
                CurveReadyEventHandler TempProgressReady = CurveProgressReadyEvent;
                do
                {
                    ProgressReady = TempProgressReady;
                    CurveReadyEventHandler NewProgressReady = (CurveReadyEventHandler)Delegate.Combine(ProgressReady, value);
                    TempProgressReady = System.Threading.Interlocked.CompareExchange(
                            ref CurveProgressReadyEvent, NewProgressReady, ProgressReady);
                }
                while (TempProgressReady != ProgressReady);
            }
            remove
            {
                CurveReadyEventHandler ProgressReady;
                CurveReadyEventHandler TempProgressReady = CurveProgressReadyEvent;
                do
                {
                    ProgressReady = TempProgressReady;
                    CurveReadyEventHandler NewProgressReady = (CurveReadyEventHandler)Delegate.Remove(ProgressReady, value);
                    TempProgressReady = System.Threading.Interlocked.CompareExchange(
                            ref CurveProgressReadyEvent, NewProgressReady, ProgressReady);
                }
                while (TempProgressReady != ProgressReady);
            }
        }
        /// <summary>
        /// Curve progress event, kept up with the same lock-free loop.
        /// </summary>
        public event CurveProgressChangedEventHandler CurveProgressChanged
        {
            add
            {
                CurveProgressChangedEventHandler ProgressChanged;
                CurveProgressChangedEventHandler TempProgressChanged = CurveProgressChangedEvent;
                do
                {
                    ProgressChanged = TempProgressChanged;
                    CurveProgressChangedEventHandler NewProgressChanged = (CurveProgressChangedEventHandler)Delegate.Combine(ProgressChanged, value);
                    TempProgressChanged = System.Threading.Interlocked.CompareExchange(
                            ref CurveProgressChangedEvent, NewProgressChanged, ProgressChanged);
                }
                while (TempProgressChanged != ProgressChanged);
            }
            remove
            {
                CurveProgressChangedEventHandler ProgressChanged;
                CurveProgressChangedEventHandler TempProgressChanged = CurveProgressChangedEvent;
                do
                {
                    ProgressChanged = TempProgressChanged;
                    CurveProgressChangedEventHandler NewProgressChanged = (CurveProgressChangedEventHandler)Delegate.Remove(ProgressChanged, value);
                    TempProgressChanged = System.Threading.Interlocked.CompareExchange(
                            ref CurveProgressChangedEvent, NewProgressChanged, ProgressChanged);
                }
                while (TempProgressChanged != ProgressChanged);
            }
        }

        /// <summary>
        /// Curve load. Unlike the image path it opens a closed port itself, then closes it again in
        /// step 5, so the port ends in the state it started in. The loop only fetches bytes;
        /// decoding happens after it, into a sample-index array and a value array.
        /// </summary>
        private void LoadCurveFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            byte position = 1;
            // Records whether the port was open before the load, so step 5 closes only a port this
            // method opened.
            bool wasOpen = false;
            bool loop = true;
            List<byte> list = new List<byte>();
            int NumOfByteFrame = 0;
            int StartByteFrame = 0;
#region run
            while (loop)
            {
                switch (position)
                {
                    case 0:
                        e.Cancel = true;
                        loop = false;
                        break;
                    case 1: //Check if IO port is open
                        {
                            position = 2;
                            // Tries to open the port when it is closed. If it is still closed
                            // afterwards, the load reports code 0 and exits.
                            if (this.IO.IsOpen())
                                wasOpen = true;
                            else
                                this.IO.Open();

                            if (!this.IO.IsOpen())
                            {
                                worker.ReportProgress(0,LoadingCurveStage.Error);
                                position = 0;
                            }
                        }
                        break;
                    case 2: //Check is Connections with device
                        {
                            position = 3;
                        }
                        break;
                    case 3: //Set connections parameters
                        {
                            position = 4;
                            //Exists in connections class
                        }
                        break;
                    case 4: //Set encode type
                        {
                            position = 5;

                            // After the trace query, polling continues until 21 polls of 90 +
                            // Delay ms pass with no new bytes, since every arrival resets i to 0.
                            this.IO.Write(":TRACE:DATA?\n");
                            for (int i = 0; i <= 20; i++)
                            {
                                if (IO.BytesToRead() > 0)
                                {
                                    list.AddRange(IO.ReadByte(IO.BytesToRead()));
                                    if (list.Count > 20) i = 61;
                                    i = 0;
                                }
                                System.Threading.Thread.Sleep(90 + IO.Delay);
                            }
                            // Reads the count from the first bytes. For "#41024…", LenOfDataLen is
                            // 4, LenOfData is "1024" and StartByteFrame ends on the first data
                            // byte.
                            if (list.Contains((byte)'#'))
                            {
                                StartByteFrame = list.IndexOf((byte)'#') + 1;
                                byte LenOfDataLen = list[StartByteFrame++];
                                LenOfDataLen -= 48;
                                string LenOfData = "";
                                for (int i = 0; i < LenOfDataLen; i++)
                                {
                                    LenOfData += (char)list[StartByteFrame++];
                                }

                                try
                                {
                                    NumOfByteFrame = Convert.ToInt32(LenOfData);
                                }
                                catch
                                {
                                    // An unparsable count reports code 4 and cancels. Step 5 then
                                    // sends the run to step 0.
                                    worker.ReportProgress(4, LoadingCurveStage.Error);
                                    e.Cancel = true;
                                    position = 0;
                                }
                            }


                            // Non-GPIB links keep appending while bytes arrive; each arrival
                            // restarts a count of 61 polls of 90 + Delay ms. Each arrival also
                            // reports Loading at 100.
                            if (this.IO.ConnectionsType != ConnectionType.GPIB)
                            {
                                for (int i = 0; i <= 60; i++)
                                {
                                    if (this.IO.BytesToRead() > 0)
                                    {
                                        list.AddRange(IO.ReadByte(IO.BytesToRead()));
                                        if (list[list.Count - 1] == 10) i = 61; //LineFeed | New line | = 10
                                        int PercentComplete = list.Count / NumOfByteFrame + StartByteFrame;
                                        if (PercentComplete > 100) PercentComplete = 100;

                                        worker.ReportProgress(
                                            100 ,LoadingCurveStage.Loading);
                                        i = 0;
                                    }
                                    System.Threading.Thread.Sleep(90 + IO.Delay);
                                }
                            }
                            else
                            {
                                // On GPIB, one read takes only the bytes already reported by
                                // BytesToRead.
                                list.AddRange(IO.ReadByte(IO.BytesToRead()));
                            }
                        }
                        break;
                    case 5: //Get curve
                        position = 6; //need some limitations, for save from endless loop
                        {
                            // Step 5 restores the port and routes a run cancelled during parsing
                            // to step 0.
                            if (!wasOpen) this.IO.Close();
                            if (e.Cancel)
                            {
                                position = 0;
                            }
                        }
                        break;                  
                    case 6: //Transfer recived curve
                        {
                            loop = false;
                        }
                        break;
                }
            }
#endregion run

            // A reply without '#' cannot hold a block, so the run is cancelled before decoding.
            if (!e.Cancel)
            {
                if (!list.Contains((byte)'#')) e.Cancel = true;
            }

            double[] p = new double[] { };
            double[] Y = new double[] { };
            if (!e.Cancel)
            {
                // The header is parsed again from the complete list. The values from step 4 are
                // not reused.
                StartByteFrame = list.IndexOf((byte)'#') + 1;
                byte LenOfDataLen = list[StartByteFrame++];
                LenOfDataLen -= 48;
                string LenOfData = "";
                for (int i = 0; i < LenOfDataLen; i++)
                {
                    LenOfData += (char)list[StartByteFrame++];
                }
                NumOfByteFrame = 0;
                try
                {
                    NumOfByteFrame = Convert.ToInt32(LenOfData);
                }
                catch { }

                // Strips '#', the length digit and the count, leaving data and possibly a closing
                // LF. That LF, byte 10, is dropped next.
                list.RemoveRange(0, StartByteFrame);

                if (list[list.Count - 1] == 10) list.RemoveAt(list.Count - 1);

                // Decodes only when the data length equals the header count exactly. Any other
                // length reports code 3 and cancels.
                if (NumOfByteFrame == list.Count)
                {
                    Y = new double[NumOfByteFrame / 2];
                    p = new double[NumOfByteFrame / 2];

                    // Each pair of bytes is a big-endian signed 16-bit sample. 0x40,0x00 gives
                    // 16384 → 16384/32767 ≈ 0.5, and 0xC0,0x00 gives -16384 → -0.5. Positives
                    // divide by 32767 and negatives by 32768, so both extremes land on ±1. A zero
                    // sample leaves the default 0.
                    for (int i = 0; i < list.Count - 1; i++)
                    {
                        Int16 temp = 0;
                        byte temp1 = list[i];
                        byte temp2 = list[i + 1];

                        // This step plus the loop's own i++ moves two bytes per sample. i is odd
                        // when indexed, so i / 2 is the sample number: bytes 4,5 give i = 5 and
                        // index 2.
                        i++;

                        // The shift is done in int and the cast keeps the low 16 bits, so a high
                        // byte of 0xC0 becomes a negative Int16.
                        temp |= (Int16)(temp1 << 8);
                        temp |= (Int16)(temp2);

                        // Y receives the sample index and p the scaled value. The result is
                        // ordered { Y, p }.
                        Y[i / 2] = i / 2;
                        if (temp > 0)
                            p[i / 2] = (float)((float)temp / (float)32767);
                        else
                            if (temp < 0)
                                p[i / 2] = ((float)temp / (float)32768);
                    }
                }
                else
                {
                    worker.ReportProgress(3,LoadingCurveStage.Error);
                    e.Result = new object[] { Y, p };
                    e.Cancel = true;
                }
            }

            // A result is always stored, even for a cancelled run. The completed handler ignores
            // it unless the run succeeded.
            e.Result = new object[] { Y, p };
        }

        /// <summary>
        /// On success, element 0 (indices) and element 1 (values) of the result go to the handlers.
        /// On cancel or error they get two empty arrays, so they never see null.
        /// </summary>
        private void LoadCurveFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.CurveProgressReadyEvent != null)
            {
                // Result may be read only when DoWork ended without an exception.
                if (!e.Cancelled && e.Error == null && e.Result != null)
                {
                    // The object[] built by the curve DoWork, in the order index array then value
                    // array.
                    Object[] a = (Object[])e.Result;

                    this.CurveProgressReadyEvent(this,
                        new CurveReadyEventArgs((double[])a[0], (double[])a[1], e.Cancelled, e.Error));
                }
                else
                {
                    this.CurveProgressReadyEvent(this,
                        new CurveReadyEventArgs(new double[] { }, new double[] { }, e.Cancelled, e.Error));
                }
            }
        }

        /// <summary>
        /// Error reports show 100 percent with the code from the percent slot. Normal reports pass
        /// their percent with LoadingError.NONE.
        /// </summary>
        private void LoadCurveFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.CurveProgressChangedEvent != null)
            {
                if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                    this.CurveProgressChangedEvent(this,
                    new CurveProgressChangedEventArgs(100, (LoadingCurveStage)e.UserState, (LoadingError)e.ProgressPercentage));
                else
                    this.CurveProgressChangedEvent(this,
                    new CurveProgressChangedEventArgs(e.ProgressPercentage, (LoadingCurveStage)e.UserState, LoadingError.NONE));
            }
        }

        /// <summary>
        /// True while the shared worker is running either kind of load.
        /// </summary>
        private bool State
        {
            get
            {
                if(bgWorker != null)
                    return bgWorker.IsBusy;                
                return false;
            }
            set
            {

            }
        }

        /* Virtual Functions   */

        /// <summary>
        /// Switch output state for functiongenerator On
        /// </summary>
        public virtual void SetOutputON()
        {

        }

        public virtual void TransferArbitraryData(float[] Values)
        {

        }        

        /// <summary>
        /// Narrows each value to float and hands the copy to the float overload, so derived classes
        /// need to override only that one. The caller's array is not modified.
        /// </summary>
        public virtual void TransferCurve(double[] Values, float Frequency)
        {
            float[] Values1 = new float[Values.Length];

            for (int i = 0; i < Values1.Length; i++)
                Values1[i] = (float)Values[i];

            TransferCurve(Values1,Frequency);
        }

        /// <summary>
        /// Base version does nothing; device classes supply the transfer.
        /// </summary>
        public virtual void TransferCurve(float[] Values, float Frequency)
        {
        }

        public virtual void SetOutputOFF()
        {
        }
        public virtual void SetLocal() 
        {

        }
        public virtual string GetName() 
        {
            return "";
        }

        /// <summary>
        /// Same start-up as GetImage, but with the curve handlers and no argument. It is ignored
        /// while any load is running.
        /// </summary>
        public virtual void GetCurve() 
        {
            if (!this.bgWorker.IsBusy)
            {
                this.bgWorker = new BackgroundWorker();
                this.bgWorker.WorkerReportsProgress = true;
                this.bgWorker.WorkerSupportsCancellation = true;

                this.bgWorker.DoWork += new DoWorkEventHandler(LoadCurveFromDevice_DoWork);
                this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadCurveFromDevice_ProgressChanged);
                this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadCurveFromDevice_RunWorkerCompleted);
                this.bgWorker.RunWorkerAsync();
            }
        }

        public virtual double GetFirmware()
        {
            return 0.0;
        }

        /* Virtual Functions   END */

        /* Port Functions  */
        public void Open()
        {
            // The image load needs this called first; the curve load opens the port on its own.
            this.IO.Open();
        }

        /// <summary>
        /// Closes the port dedicated to access the device with
        /// </summary>
        public void Close()
        {
            // Closes the port; a curve load reopens it when needed.
            this.IO.Close();
        }
        /* Port Functions END */


        #region Configuration   

        protected string Read_From_Device()
        {
            // Polls for a text reply. Each arrival restarts a count of 151 polls of 20 + Delay ms,
            // about 3 s of silence at Delay 0. The text is returned as soon as it ends in '\n'.
            string ret = "";
            for (int i = 0; i <= 150; i++)
            {
                if (IO.BytesToRead() > 0)
                {
                    ret += IO.ReadExisting();
                    // Only the last character is checked, so a line is done when a read happens to
                    // end exactly on '\n'.
                    if (ret[ret.Length - 1] == '\n') return ret;
                    i = 0;
                }
                System.Threading.Thread.Sleep(20 + IO.Delay);
            }
            // On timeout any partial text is discarded and an empty string is returned.
            return "";
        }

        /// <summary>
        /// Reads the settings block with ":SYST:SET?". For "#3100…", the count-length digit is 3,
        /// NumOfByte is 100, and the next 100 characters are cast to bytes.
        /// </summary>
        public byte[] GetConfiguration()
            {
            string Data = "";
            byte[] ret = new byte[0];
            IO.Write(":SYST:SET?\n");
            Data = Read_From_Device();

            // No '#', or a reply of 13 characters or fewer, gives an empty array.
            if(Data.Contains("#") && Data.Length>13)
                Data = Data.Remove(0, Data.IndexOf('#') + 1);
            else return ret;

            // A parse failure, including a count over Int16's 32767, lands in the catch and
            // returns an empty array.
            try
            {
                Int16 NumOfLen = Convert.ToInt16(Data.Substring(0, 1));
                Data = Data.Remove(0, 1);
                Int16 NumOfByte = Convert.ToInt16(Data.Substring(0, NumOfLen));
                Data = Data.Remove(0, NumOfLen);
                // A count larger than the characters received leaves ret empty rather than reading
                // past the end.
                if (NumOfByte <= Data.Length)
                {
                    ret = new byte[NumOfByte];
                    for (int i = 0; i < NumOfByte; i++)
                    {
                        // Keeps the low 8 bits of each character as received by the text read.
                        ret[i] = (byte)Data[i];
                    }
                }

                return ret;
            }
            catch
            {
                return new byte[0];
            }

        }

        /// <summary>
        /// Sends a settings block in the same format GetConfiguration reads, so its output can be
        /// sent back unchanged. It always returns true, whatever the write does.
        /// </summary>
        public bool SetConfiguration(byte[] Config)
        {
            string Bytes = "";
            foreach (byte a in Config)
            {
                Bytes += (char)a;
            }
            // Header is '#', the number of digits in the length, then the length. A 100-byte
            // config gives "#3100"; a 5-byte one gives "#15".
            string Info = "#" + Config.Length.ToString().Length.ToString() + Config.Length.ToString();
            this.IO.Write(":SYST:SET " + Info + Bytes + '\n');
        
            return true;
        }

        #endregion Configuration

        /// <summary>
        /// X is the sample index and Y the sample scaled to -1..1, as in
        /// LoadCurveFromDevice_DoWork. Returns an empty array when fewer than 2 bytes or no '#' block
        /// arrive, the length does not parse, or it exceeds 512008.
        /// </summary>
        public PointF[] TraceGetByte()
        {
            // GPIB is detected here by IO's runtime type name containing "GPIB", not by
            // ConnectionsType as in the worker methods.
            string test = IO.GetType().ToString();
            bool Gpib = false;
            if (test.Contains("GPIB"))
                Gpib = true;
            List<byte> list = new List<byte>();
            int ListCounter = 0;
            IO.Write(":TRAC:DATA?\n");

            // Non-GPIB waits through the byte poller; GPIB takes only what is already buffered.
            if (!Gpib)
                list.AddRange(this.Read_From_Device_Bytes());
            else list.AddRange(IO.ReadByte(IO.BytesToRead()));

            if (Gpib)
            {
                // The 100 ms timeout applies to later GPIB reads, not to the one just made.
                IO.SetTimeout("100ms");
            }
            // A reply without a block, such as an error text, gives the empty array too.
            if (list.Count < 2 || !list.Contains((byte)'#')) return new PointF[] { };

            // Advances past '#'. The Contains check above guarantees the loop stops inside the
            // list.
            while (list[ListCounter++] != '#') { }
            byte LenOfDataLen = list[ListCounter++];
            LenOfDataLen -= 48;
            string LenOfData = "";
            for (int i = 0; i < LenOfDataLen; i++)
            {
                LenOfData += (char)list[ListCounter++];
            }
            int ListPointer = 0;
            try
            {
                ListPointer = Convert.ToInt32(LenOfData);
            }
            catch
            {
                return new PointF[] { };
            }

            // Counts over this limit return an empty array instead of allocating the result.
            if(ListPointer > 512008) return new PointF[] { };

            // Drops the header so index 0 is the first data byte.
            list.RemoveRange(0,ListCounter);
            // One point per two bytes; an odd count loses the last byte.
            PointF[] ret = new PointF[ListPointer/2];

            // Same big-endian Int16 decoding and ±1 scaling as the curve worker. X gets the sample
            // number and a zero sample keeps Y at 0.
            for (int i = 0; i < list.Count - 1; i++)
            {
                Int16 temp = 0;
                byte temp1 = list[i];
                byte temp2 = list[i + 1];

                i++;

                temp |= (Int16)(temp1 << 8);
                temp |= (Int16)(temp2);

                ret[i / 2].X = i / 2;
                if (temp > 0) ret[i / 2].Y = (float)((float)temp / (float)32767);
                else if (temp < 0)
                    ret[i / 2].Y = ((float)temp / (float)32768);

            }

            return ret;
        }

        protected byte[] Read_From_Device_Bytes()
        {
            // Works like Read_From_Device but for binary data, with 61 quiet polls of 100 + Delay
            // ms; a closing LF counts once the '#' block is complete. On timeout it returns
            // whatever arrived instead of discarding it.
            List<byte> temp = new List<byte>();
            for (int i = 0; i <= 60; i++)
            {
                if (IO.BytesToRead() > 0)
                {
                    temp.AddRange(IO.ReadByte(IO.BytesToRead()));
                    if (temp[temp.Count - 1] == '\n' && Calraro.Common.BlockComplete(temp)) return temp.ToArray();
                    i = 0;
                }
                System.Threading.Thread.Sleep(100 + IO.Delay);
            }

            // Returns what arrived after the timeout, possibly an incomplete block or an empty
            // array.
            return temp.ToArray();
        }

        /// <summary>
        /// Seeds max and min with element 0, so an empty array throws IndexOutOfRangeException. The
        /// else is safe because no value can be both above max and below min.
        /// </summary>
        private void GetMaxMin(float[] CurveToSearch, ref float max, ref float min)
        {
            max = CurveToSearch[0];
            min = CurveToSearch[0];
            for (int i = 0; i <= CurveToSearch.Length - 1; i++)
            {

                if (CurveToSearch[i] > max) max = CurveToSearch[i];
                else if (CurveToSearch[i] < min) min = CurveToSearch[i];
            }
        }
        /// <summary>
        /// Y scale function
        /// </summary>
        /// <param name="CurveToScale">Y coordinate of curve</param>
        /// <returns>float[3]: {Y-scale, Y-Offset, N}</returns>
        public float[] ScaleY(float[] CurveToScale)
        {
            // Works on the caller's array in place.
            float max = 0, min = 0;
            GetMaxMin(CurveToScale, ref max, ref min);
            float Ymul = Math.Abs(max - min);
            // Rescales in place so min maps to -1 and max to 1. For values 2..6, Ymul is 4 and
            // Yoffset is 4, so 2 → -1, 4 → 0, 6 → 1. scaled * Ymul / 2 + Yoffset restores the
            // original. A constant curve has Ymul 0 and becomes all 0, its level the offset.
            float Yoffset = Ymul / 2 + min;

            for (int i = 0; i <= CurveToScale.Length - 1; i++)
            {
                CurveToScale[i] = Ymul == 0 ? 0 : (CurveToScale[i] - Yoffset) / (Ymul / 2);
            }
            // Returns the span, the midpoint offset and the length as floats. These are the values
            // needed to undo the scaling.
            return (new float[] { Ymul, Yoffset, CurveToScale.Length });
        }
    }

}
