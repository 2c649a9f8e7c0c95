using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using BriviNor;
namespace TalteVan.SpectrumAnalyzer
{
    #region OldRegion
    /// <summary>
    /// Base driver with overridable hooks that return false, "" or 0 until a device subclass
    /// overrides them. Image and curve loads run on one shared BackgroundWorker and report through
    /// the events below.
    /// </summary>
    public class HSpectrumanalyzer : ILoadingImage, ILoadingCurve, ISpectrumMeasurment
    {
        private ImageReadyEventHandler ImageReady;
        private ImageProgressChangedEventHandler ImageProgressChanged1;
        private CurveReadyEventHandler CurveReady;
        private CurveProgressChangedEventHandler CurveProgressChanged1;
        private MeasurementReadyEventHandler MeasurementReady;
        private MeasurementProgressChangedEventHandler MeasuemrentProgressChanged;

        #region Events for Image

        HMSMeasurement _Measurement = new HMSMeasurement();
        public event ImageReadyEventHandler ImageProgressReady
        {
            add
            {
                // Lock-free add. If another thread changed the field between the read and
                // CompareExchange, the swap fails and the loop retries with the value
                // CompareExchange returned. All six event accessors follow this pattern.
                ImageReadyEventHandler _handler = ImageReady;
                ImageReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    ImageReadyEventHandler _newHandler = (ImageReadyEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<ImageReadyEventHandler>(ref ImageReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                // Same retry loop using Delegate.Remove. Removing a handler that is not attached
                // leaves the list unchanged.
                ImageReadyEventHandler _handler = ImageReady;
                ImageReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    ImageReadyEventHandler _newHandler = (ImageReadyEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<ImageReadyEventHandler>(ref ImageReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }

        public event ImageProgressChangedEventHandler ImageProgressChanged
        {
            add
            {
                ImageProgressChangedEventHandler _handler = ImageProgressChanged1;
                ImageProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    ImageProgressChangedEventHandler _newHandler = (ImageProgressChangedEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<ImageProgressChangedEventHandler>(ref ImageProgressChanged1, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                ImageProgressChangedEventHandler _handler = ImageProgressChanged1;
                ImageProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    ImageProgressChangedEventHandler _newHandler = (ImageProgressChangedEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<ImageProgressChangedEventHandler>(ref ImageProgressChanged1, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }

        #endregion
        #region Events for Curve
        public event CurveReadyEventHandler CurveProgressReady
        {
            add
            {
                CurveReadyEventHandler _handler = CurveReady;
                CurveReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    CurveReadyEventHandler _newHandler = (CurveReadyEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<CurveReadyEventHandler>(ref CurveReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                CurveReadyEventHandler _handler = CurveReady;
                CurveReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    CurveReadyEventHandler _newHandler = (CurveReadyEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<CurveReadyEventHandler>(ref CurveReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }

        public event CurveProgressChangedEventHandler CurveProgressChanged
        {
            add
            {
                CurveProgressChangedEventHandler _handler = CurveProgressChanged1;
                CurveProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    CurveProgressChangedEventHandler _newHandler = (CurveProgressChangedEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<CurveProgressChangedEventHandler>(ref CurveProgressChanged1, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                CurveProgressChangedEventHandler _handler = CurveProgressChanged1;
                CurveProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    CurveProgressChangedEventHandler _newHandler = (CurveProgressChangedEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<CurveProgressChangedEventHandler>(ref CurveProgressChanged1, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }
        #endregion
        #region Evnets for Measurement
        public virtual event MeasurementReadyEventHandler MeasurementProgressReady
        {
            add
            {
                MeasurementReadyEventHandler _handler = MeasurementReady;
                MeasurementReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    MeasurementReadyEventHandler _newHandler = (MeasurementReadyEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<MeasurementReadyEventHandler>(ref MeasurementReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                MeasurementReadyEventHandler _handler = MeasurementReady;
                MeasurementReadyEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    MeasurementReadyEventHandler _newHandler = (MeasurementReadyEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<MeasurementReadyEventHandler>(ref MeasurementReady, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }

        public virtual event MeasurementProgressChangedEventHandler MeasurementProgressChanged
        {
            add
            {
                MeasurementProgressChangedEventHandler _handler = MeasuemrentProgressChanged;
                MeasurementProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    MeasurementProgressChangedEventHandler _newHandler = (MeasurementProgressChangedEventHandler)Delegate.Combine(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<MeasurementProgressChangedEventHandler>(ref MeasuemrentProgressChanged, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
            remove
            {
                MeasurementProgressChangedEventHandler _handler = MeasuemrentProgressChanged;
                MeasurementProgressChangedEventHandler _assumedHandler;
                do
                {
                    _assumedHandler = _handler;
                    MeasurementProgressChangedEventHandler _newHandler = (MeasurementProgressChangedEventHandler)Delegate.Remove(_assumedHandler, value);
                    _handler = System.Threading.Interlocked.CompareExchange<MeasurementProgressChangedEventHandler>(ref MeasuemrentProgressChanged, _newHandler, _assumedHandler);
                } while (_handler != _assumedHandler);
            }
        }
        #endregion

        #region Funtionen for Image


        internal uint _PointsToReportProgress = 1;

        /// <summary>
        /// Image and curve loads share this one worker, so only one load of either kind runs at a
        /// time. It is created with the object so IsBusy works before the first load.
        /// </summary>
        internal BackgroundWorker bgWorker = new BackgroundWorker();

        /// <summary>
        /// Must be set before any load or command. Every method here uses it without a null check.
        /// </summary>
        public MivomexIO IO;

        /// <summary>
        /// Returns an image from display. Asynchronous implementation, use event ImageProgressReady for results.
        /// </summary>
        /// <param name="Format"></param>
        public virtual void GetImage(ImageFormat Format)
        {
            //Check if we busy with loading
            if (!bgWorker.IsBusy)
            {
                // A fresh worker per run keeps handlers from an earlier image or curve load from
                // staying attached. A call made while busy is ignored without notice.
                bgWorker = new BackgroundWorker();
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;
                // Loading is using separete thread bgWorker
                bgWorker.DoWork += new DoWorkEventHandler(LoadImageFromDevice_DoWork);
                bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadImageFromDevice_ProgressChanged);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadImageFromDevice_RunWorkerCompleted);
                // Launching
                bgWorker.RunWorkerAsync(Format);
            }
        }

        /// <summary>
        /// Loding image from device. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Image Format GIF/PNG/BMP</param>
        private void LoadImageFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Byte List for storing data
            List<byte> TempData = new List<byte>();
            // Stage describe in what state is Image loading
            byte Stage = 1;
            // Length of the data transmission
            int Length = 0, PosisionOfData = 0;
            bool running = true;
            while (running)
            {
                // Each case advances Stage first. A failing step overrides it with 0, which marks
                // the run cancelled and leaves the loop on the next pass. Stages 2 and 3 only
                // advance.
                switch (Stage)
                {
                    case 0:
                        e.Cancel = true;
                        running = false;
                        break;
                    // Stage 1 checking connection open
                    case 1:
                        Stage++;
                        // Unlike the curve load, this never opens the link, and a closed link ends
                        // the run with an error. When the link is open, stale bytes are flushed
                        // before the exchange.
                        if (!IO.IsOpen())
                        {
                            // For error reports the percentage argument carries a LoadingError
                            // code, which ProgressChanged casts back. The other error numbers in
                            // this file follow the same rule.
                            worker.ReportProgress(0, LoadingImageStage.Error);
                            e.Cancel = true;
                            Stage = 0;
                        }
                        else
                            // Clearing the old buffer
                            IO.ReadExisting();
                        break;
                    // Stage 2 checking the busy and ready state
                    case 2:
                        Stage++;
                        break;
                    // Stage 3 checking the busy and ready state
                    case 3:
                        Stage++;
                        break;
                    // Stage 4 sending the request for setting the image format
                    case 4:
                        Stage++;
                        // Only BMP, GIF and PNG send a command. Any other value ends the run
                        // through Stage 0.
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
                                worker.ReportProgress(5, LoadingImageStage.Error);
                                Stage = 0;
                                break;
                        }
                        break;
                    // Stage 5: Sending Request and reading first portion of data
                    case 5:
                        // Cleaning buffer
                        Stage++;
                        // Flushes again so the reply parsed below begins with the answer to the
                        // data request.
                        IO.ReadExisting();
                        // Request for the data
                        IO.Write(":hcopy:data?\n");
                        // Reading 1 portion of data
                        if (IO.ConnectionsType != ConnectionType.GPIB)
                        {
                            // The counter restarts at 0 whenever bytes arrive. The loop ends only
                            // after 70 consecutive empty polls of 30 + IO.Delay ms (2.1 s at Delay
                            // 0), or once more than 30 bytes are collected.
                            for (int a = 0; a < 70; a++)
                            {
                                if (IO.BytesToRead() > 0)
                                {
                                    TempData.AddRange(IO.ReadByte(IO.BytesToRead()));
                                    a = 0;
                                }
                                if (TempData.Count > 30)
                                    // If 30 bytes is enough break the cycle
                                    a = 70;
                                else
                                    // Serial port is slow, cycle should wait
                                    System.Threading.Thread.Sleep(30 + IO.Delay);
                            }
                        }
                        else
                        {
                            // Over GPIB a single blocking read with a 3 s timeout replaces the
                            // polling loop.
                            IO.SetTimeout("3s");
                            TempData.AddRange(IO.ReadByteArray());
                        }

                        byte ch1 = 0;
                        // Checking how many bytes we receive
                        if (TempData.Count < 30)
                        {
                            TempData.Clear();
                            Console.WriteLine("Read first 30 bytes is failed: Stage 4");
                            worker.ReportProgress(2, LoadingImageStage.Error);
                            Stage = 0;
                        }
                        else
                        {
                            // Searching the sign #
                            PosisionOfData = TempData.IndexOf(0x23);
                            // Number of digit before data
                            ch1 = TempData[++PosisionOfData];
                            // Conversion form ASCII
                            ch1 = (byte)(ch1 - 48);
                            // Next step it to find the length of data
                            string LengthS = "";
                            // The reply is a definite-length block: '#', one digit n, then n
                            // digits giving the byte count, then the data. For "#41234" the digit
                            // is 4 and the length is 1234. After this loop PosisionOfData points
                            // at the last length digit, so the data starts one byte later.
                            for (int i = 0; i < ch1; i++)
                            {
                                // Adding next byte
                                LengthS += (char)TempData[++PosisionOfData];
                            }
                            try
                            {
                                Console.WriteLine(LengthS);
                                // Convertion to the Int32 Length;
                                Length = Convert.ToInt32(LengthS);
                            }
                            catch
                            {
                                // A bad length sets Stage 0, but the wait loop below still runs
                                // before the state machine sees it.
                                Length = 0;
                                worker.ReportProgress(4, LoadingImageStage.Error);
                                e.Cancel = true;
                                Stage = 0;
                                Console.WriteLine("Can not convert" + LengthS);
                            }
                            // Cycle is wait for receiving whole image
                            for (int i = 0; i <= 20; i++)
                            {
                                // Checking for arrival data
                                if (IO.BytesToRead() > 0)
                                {
                                    // Reading all existing data
                                    TempData.AddRange(IO.ReadByte(IO.BytesToRead()));
                                    // Checking if we receive all the data than exit from cycle
                                    if (TempData.Count >= (PosisionOfData + Length))
                                        i = 200;
                                    else
                                        i = 0;

                                    // Report progress change
                                    float Pergentage = ((float)TempData.Count / (float)Length) * 100;
                                    // The surrounding loop also resets its counter on every
                                    // arrival. It stops after 21 empty polls of 50 + IO.Delay ms,
                                    // or once the list holds PosisionOfData + Length bytes, header
                                    // included.
                                    bgWorker.ReportProgress((int)Pergentage, LoadingImageStage.Loading);
                                }
                                // Serial port is slow, cycle should wait
                                System.Threading.Thread.Sleep(50 + IO.Delay);
                            }

                        }
                        break;
                    // Stage 6 Clearing the buffer, Creating a stream
                    case 6:
                        Stage++;
                        // Drops bytes that arrived after the wait loop, so they are not read as
                        // the reply to a later command.
                        IO.ReadExisting();
                        break;
                    // Stage 7
                    case 7:
                        Stage++;
                        // Cutting the header of file
                        if (TempData.Count > (PosisionOfData + 3))
                        {
                            // Removes any bytes before '#' plus the header up to the last length
                            // digit. For "#41234" at the start that is 6 bytes. Bytes beyond
                            // Length stay in the list and go into the image stream as well.
                            TempData.RemoveRange(0, PosisionOfData + 1);
                            // Check if we receive enought data
                            if (TempData.Count < Length)
                            {
                                Console.WriteLine("Not enough byte, read error");
                                worker.ReportProgress(3, LoadingImageStage.Error);
                                // Stage is not reset here. It moves on to 8, which ends the loop
                                // with Cancel still set.
                                e.Cancel = true;

                            }
                            else
                            {
                                // Storing data in memory stream
                                Stream MS = new MemoryStream();
                                BinaryWriter BW = new BinaryWriter(MS);
                                // Writing data
                                BW.Write(TempData.ToArray());
                                // Creating image from the start of the stream; the copy keeps it
                                // usable once the stream is closed below.
                                MS.Position = 0;
                                e.Result = new Bitmap(Image.FromStream(MS));
                                MS.Close();
                                BW.Close();
                                // Setting 100 %
                                bgWorker.ReportProgress(100, LoadingImageStage.Saving);
                            }
                        }
                        else
                        {
                            Console.WriteLine("Not enough byte");
                            worker.ReportProgress(3, LoadingImageStage.Error);
                            Stage = 0;
                        }
                        break;
                    // Final Stage
                    case 8:
                        running = false;
                        Console.WriteLine("bgWorker is ready");
                        break;
                    default:
                        running = false;
                        worker.ReportProgress(8, LoadingImageStage.Error);
                        Console.WriteLine("bgWorker dont know why he doing it: Position {0}", Stage);
                        break;
                }
            }
        }

        private void LoadImageFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ImageReady != null)
            {
                // BackgroundWorker raises this on the synchronization context of the thread that
                // called RunWorkerAsync, such as the UI thread in WinForms.
                ImageReady.Invoke(this, new ImageReadyEventArgs(e.Cancelled || e.Error != null ? null : (Image)e.Result, e.Cancelled, e.Error));
            }
        }

        private void LoadImageFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ImageProgressChanged1 != null)
            {
                // UserState holds a boxed LoadingImageStage, and unboxing it as LoadingCurveStage
                // compares by underlying value. Error must therefore keep the same value in both
                // enums. For errors the percent is forced to 100 and the reported number becomes
                // the error code.
                if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                    ImageProgressChanged1.Invoke(this, new ImageProgressChangedEventArgs(100, (LoadingImageStage)e.UserState, (LoadingError)e.ProgressPercentage));
                else
                    ImageProgressChanged1.Invoke(this, new ImageProgressChangedEventArgs(e.ProgressPercentage, (LoadingImageStage)e.UserState, (LoadingError)e.ProgressPercentage));
            }
        }
        #endregion

        #region Functions for GetCurveProgress

        private void LoadCurveFromDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;

            // Params
            object[] args = (object[])e.Argument;
            // Argument order matches the array packed in GetCurveSWEEP: start, stop, segment
            // count, format.
            double Start = (double)args[0];
            double Stop = (double)args[1];
            int Step = (int)args[2];
            TraceFormat Format = (TraceFormat)args[3];

            // Make Array with Measurement point
            double[] TempValue = new double[Step + 1];
            // Step segments need Step + 1 edges. Example: 100 to 200 with Step 4 gives StepValue
            // 25 and edges 100, 125, 150, 175, 200. Step must be at least 1, since stage 3 reads
            // TempValue[Point + 1].
            double StepValue = (Stop - Start) / Step;
            TempValue[0] = Start;
            for (int i = 1; i < Step; i++)
            {
                TempValue[i] = Start + StepValue * i;
            }
            // The last edge is set to Stop directly, so rounding in StepValue * i cannot leave it
            // short.
            TempValue[TempValue.Length - 1] = Stop;

            // Stage of reciving
            byte Stage = 1;
            // String storage for received data
            string HereData = "";
            // Tempory Var to satry data
            bool wasOpen = false;
            //Finisher
            bool running = true;

            int Point = 0;
            while (running)
            {
                switch (Stage)
                {
                    // Cancel Event
                    case 0:
                        e.Cancel = true;
                        running = false;
                        break;

                    // Stage1 Opening communication
                    case 1:
                        // wasOpen records whether the link was already open, so stage 5 closes it
                        // only if this run opened it.
                        Stage++;
                        // Secament: if Communication is already open why we sould close a begin
                        if (IO.IsOpen())
                            wasOpen = true;
                        else
                            IO.Open();

                        // Checking if comm is open
                        if (!IO.IsOpen())
                        {
                            worker.ReportProgress(0, LoadingCurveStage.Error);
                            Stage = 0;
                        }

                        break;

                    // Stage2
                    case 2:
                        Stage++;
                        break;

                    // Stage 3 start Measurement
                    case 3:
                        Stage++;
                        // Each pass sweeps one segment, from edge Point to edge Point + 1.
                        IO.Write(string.Format(":SYST:MODE SWE;:FREQ:STAR {0};:FREQ:STOP {1}\n", TempValue[Point], TempValue[Point + 1]));
                        // Progress is computed against the edge count. With 5 edges the four
                        // segments report 0, 20, 40 and 60.
                        worker.ReportProgress(Point * 100 / TempValue.Length, LoadingImageStage.Loading);
                        // A fixed 2 s wait after setting the span, before the trace is requested.
                        // A run of n segments takes at least 2n seconds.
                        System.Threading.Thread.Sleep(2000);
                        break;
                    // Stage 4 Measuremnt
                    case 4:
                        Stage++;
                        IO.Write(":TRACE:DATA?\n");
                        // Polls on non-GPIB links. The counter resets on every arrival, so
                        // the loop ends after 41 consecutive empty polls of 20 + IO.Delay ms.
                        for (int i = 0; i <= 40; i++)
                        {
                            if (IO.ConnectionsType != ConnectionType.GPIB)
                            {
                                if (IO.BytesToRead() > 0)
                                {
                                    // HereData is never cleared between segments, so the text of
                                    // all segments is appended into one string.
                                    HereData = HereData + IO.ReadExisting();
                                    i = 0;
                                }
                                Thread.Sleep(20 + IO.Delay);
                            }
                            else
                            {
                                // Over GPIB a single blocking read with a 3 s timeout, as for the
                                // image, replaces the polling.
                                IO.SetTimeout("3s");
                                HereData = HereData + Calraro.Common.ByteArray2String(IO.ReadByteArray());
                                i = 40;
                            }
                        }


                        if (HereData.Length == 0)
                        {
                            worker.ReportProgress(1, LoadingImageStage.Error);
                            e.Cancel = true;
                            Stage = 6;
                        }

                        // Segments run from Point 0 to TempValue.Length - 2. After the last one,
                        // Stage stays at 5 and the run finishes.
                        if (Point < TempValue.Length - 2)
                        {
                            Point++;
                            Stage = 3;
                        }

                        break;

                    // Stage 5 Finishing
                    case 5:
                        Stage++;
                        if (!wasOpen)
                            IO.Close();
                        // A cancelled run ends through stage 0, otherwise through stage 6.
                        if (e.Cancel)
                        {
                            Stage = 0;
                        }
                        break;
                    case 6:
                        running = false;
                        break;
                    default:
                        break;
                }
            }
            string[] split = new string[0];

            if (!e.Cancel)
            {

                // Lines are split on CRLF with empty entries dropped. A reply without any newline
                // counts as an error.
                if ((HereData != null) && (HereData.Contains("\n")))
                {
                    // Split the string into lines.
                    split = HereData.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    worker.ReportProgress(3, LoadingImageStage.Error);
                    e.Cancel = true;
                }
            }


            // Data preparing 
            List<double> V = new List<double>();
            List<double> F = new List<double>();
            if (!e.Cancel)
            {
                // Only CSV is parsed. BYTE, WORD and ASC leave both arrays empty.
                switch (Format)
                {
                    case TraceFormat.BYTE:
                        break;

                    case TraceFormat.WORD:
                        break;

                    case TraceFormat.ASC:
                        break;

                    case TraceFormat.CSV:
                        for (Point = 0; Point < split.Length && !e.Cancel; Point++)
                        {
                            string[] ch = split[Point].Split(',');
                            // A line needs exactly two fields, with a '.' in at least one of them.
                            // Other lines are skipped without an error.
                            if (ch.Length == 2)
                            {
                                if (ch[0].Contains(".") || ch[1].Contains("."))
                                {
                                    try
                                    {
                                        ch[0] = ch[0].Replace('.', Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.ToCharArray()[0]);
                                        ch[1] = ch[1].Replace('.', Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.ToCharArray()[0]);
                                        F.Add(Convert.ToDouble(ch[0]));
                                        V.Add(Convert.ToDouble(ch[1]));
                                    }
                                    catch
                                    {
                                        worker.ReportProgress(4, LoadingImageStage.Error);
                                        // A failed conversion sets Cancel, which also stops the
                                        // loop at its next check.
                                        e.Cancel = true;
                                    }
                                }
                            }
                        }
                        break;
                }
            }


            double[] FrequencyTrace;
            FrequencyTrace = F.ToArray();
            // Every run that reaches this point stores an object[] of frequencies then values,
            // empty when nothing was parsed.
            e.Result = new object[] { FrequencyTrace, V.ToArray() };
        }

        private void LoadCurveFromDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (CurveReady != null)
            {
                // Unpacks the pair built at the end of LoadCurveFromDevice_DoWork; a cancelled or
                // failed run has none.
                object[] temp = e.Cancelled || e.Error != null ? new object[2] : (object[])e.Result;
                CurveReady.Invoke(this, new CurveReadyEventArgs((double[])temp[0], (double[])temp[1], e.Cancelled, e.Error));
            }
        }

        private void LoadCurveFromDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (CurveProgressChanged1 != null)
            {
                // Most curve stages are reported as LoadingImageStage values and are cast here by
                // underlying value, so both enums must keep matching values.
                if ((LoadingCurveStage)e.UserState == LoadingCurveStage.Error)
                    CurveProgressChanged1.Invoke(this, new CurveProgressChangedEventArgs(100, (LoadingCurveStage)e.UserState, (LoadingError)e.ProgressPercentage));
                else
                    CurveProgressChanged1.Invoke(this, new CurveProgressChangedEventArgs(e.ProgressPercentage, (LoadingCurveStage)e.UserState, LoadingError.NONE));
            }
        }
        #endregion
        #region Functions for Measurement
        /// <summary>
        /// Funcion declared and needed for inheritance.
        /// </summary>
        /// <returns></returns>
        public virtual bool StartMeasurement()
        {
            // The base returns false. Device subclasses override this and the other hooks in this
            // class.
            return false;
        }
        /// <summary>
        /// Funcion declared and needed for inheritance. Removes the measurement event handlers.
        /// </summary>
        /// <returns></returns>
        public virtual void StopMeasurement()
        {
            // Drops all subscribers of both measurement events, not only those of one caller. They
            // must re-attach after this.
            if (MeasurementReady != null)
                MeasurementReady = null;
            if (MeasuemrentProgressChanged != null)
                MeasuemrentProgressChanged = null;

        }
        #endregion


        #region Fields + Properties
        /// <summary>
        /// Measument point
        /// </summary>
        public HMSMeasurement Measurement
        {
            get
            {
                return _Measurement;
            }
            set
            {
                _Measurement = value;
            }
        }

        /// <summary>
        /// Points to repeort of progress changing
        /// </summary>
        public uint PointsToReportProgress
        {
            get
            {

                return _PointsToReportProgress;
            }
            set
            {
                _PointsToReportProgress = value;
            }
        }

        /// <summary>
        /// Check if is currently busy
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // True while either an image or a curve load is running.
                if (bgWorker != null)
                    return bgWorker.IsBusy;
                else
                    return false;
            }
        }
        #endregion

        #region Send functions
        protected string Read_From_Device()
        {
            string reply = "";
            // Returns as soon as the collected text ends in '\n'. The counter resets on every
            // arrival. After 101 empty polls of 50 + IO.Delay / 2 ms (about 5 s at Delay 0) it
            // returns empty and drops any partial text.
            for (int i = 0; i <= 100; i++)
            {
                if (IO.BytesToRead() > 0)
                {
                    reply = reply + IO.ReadExisting();
                    i = 0;
                    if (reply[reply.Length - 1] == '\n')
                        return reply;
                }
                Thread.Sleep(50 + IO.Delay / 2);
            }
            return "";
        }
        #endregion
        #region Info Functions

        /// <summary>
        /// Get the name of device
        /// </summary>
        /// <returns>String with contents of NAME</returns>
        public virtual string GetName()
        {
            return "";
        }

        /// <summary>
        /// Get the FirmWare of device
        /// </summary>
        /// <returns>double with firmeware</returns>
        public virtual double GetFirmware()
        {
            return 0;
        }

        /// <summary>
        /// Get the Hardware of device
        /// </summary>
        /// <returns>double with hardware</returns>
        public virtual double GetHardware()
        {
            return 0;
        }

        /// <summary>
        /// Get the Vendor of device
        /// </summary>
        /// <returns>string with vendor</returns>
        public virtual string GetVendor()
        {
            return "";
        }


        /// <summary>
        /// Get the Serial of device
        /// </summary>
        /// <returns>Serial number</returns>
        public virtual int GetSerialnummber()
        {
            return 0;
        }

        #endregion

        #region Mode and Measurement settings
        /// <summary>
        /// Setting Receiver measurement
        /// </summary>
        /// <param name="unit">Measured unit dBm dBmV dBuV Volt apd ext</param>
        /// <param name="RBW">Measured Bandwidth Automatic 10Hz 30Hz 100Hz 300Hz 1kHz 2kHz 3kHz 5kHz 10kHz 20kHz 30kHz 50kHz 100kHz 200kHz 300kHz 500kHz 1MHz</param>
        /// <param name="RefLvl">-300 to 200 dBµV</param>
        /// <param name="Preamp">ON OFF</param>
        /// <param name="meastime">Measurement in millisec. 1-4999. Using ON to lock measurement period</param>
        /// <param name="Detector">AVERAGE MAXPEAK MINPEAK PSAMPLE RMS</param>
        /// <returns></returns>
        public virtual bool ReciverModeSetPRE(string unit, string RBW, string RefLvl, bool Preamp, string meastime, string Detector)
        {
            return false;
        }

        /// <summary>
        /// Setting Receiver measurement Testing
        /// </summary>
        /// <param name="unit">Measured unit dBm dBmV dBuV Volt apd ext</param>
        /// <param name="rbw">Measured Bandwidth Automatic 10Hz 30Hz 100Hz 300Hz 1kHz 2kHz 3kHz 5kHz 10kHz 20kHz 30kHz 50kHz 100kHz 200kHz 300kHz 500kHz 1MHz</param>
        /// <param name="RefLvl">-300 to 200 dBµV</param>
        /// <param name="Preamp">ON OFF</param>
        /// <returns></returns>
        public virtual bool ReciverModeSetFINAL(Unit unit, RBW rbw, int RefLvl, bool Preamp)
        {
            return false;
        }

        /// <summary>
        /// Getting one value Receiver measurement
        /// </summary>
        /// <param name="freq">specifies the mid-frequency of the RF-Measurement,</param>
        /// <param name="MeasTime_ms">Measurement in millisec. 1-4999. Using ON to lock measurement period</param>
        /// <returns></returns>
        public virtual string ReciverModeGetPRE(string freq, int MeasTime_ms)
        {

            return "";
        }

        /// <summary>
        /// Getting one value Receiver measurement Testing
        /// </summary>
        /// <param name="freq">specifies the mid-frequency of the RF-Measurement,</param>
        /// <param name="Meastime">Measurement in millisec. 0-4999. 0 means using recommnded</param>
        public virtual HMSpectrumPoint ReceiverValue(UInt64 freq, int Meastime)
        {
            // Returns a point built only from freq.
            return new HMSpectrumPoint(freq);
        }

        /// <summary>
        /// Check if prepamplfier is ON
        /// </summary>
        public virtual bool CheckPreamplifier()
        {
            return false;
        }

        /// <summary>
        /// Check is the EMC is installed
        /// </summary>
        public virtual bool GetEmcOption()
        {
            return false;
        }

        /// <summary>
        /// Check is the 3Gpp is installed
        /// </summary>
        public virtual bool Get3GOption()
        {
            return false;
        }

        /// <summary>
        /// Change the sweeping mode to continous and start sweeping
        /// </summary>
        public virtual void SetSweepModeContinous()
        {
        }

        /// <summary>
        /// Enabling internal demodulation to listen trought builded audiobox
        /// </summary>
        /// <param name="volume">Volume from 0% to 100%</param>
        /// <param name="type">OFF, AMID, AM, AMC, AMA, AMPD, CW, CWR, FMD, FM, FMS, FMPD, WBFM, SCV, PD, PULSE, USB, LSB, ISB, BP, BPR, BPVP, BP+, BPR+, BPVP+, BP-, BPR-, BPVP- </param>
        /// <param name="duration">in seconds</param>
        public virtual void Demodualtion(string volume, string type, int duration)
        {
        }

        public virtual void GetCurveSWEEP(double StartFrequency, double Stopfrequency, int Nummber, TraceFormat Format)
        {
            //Check if we busy with loading
            if (!bgWorker.IsBusy)
            {
                // Same rule as GetImage: a new worker per run, and a call while busy does nothing.
                bgWorker = new BackgroundWorker();
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;
                // Loading is using separete thread bgWorker
                bgWorker.DoWork += new DoWorkEventHandler(LoadCurveFromDevice_DoWork);
                bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadCurveFromDevice_ProgressChanged);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadCurveFromDevice_RunWorkerCompleted);
                // Launching
                bgWorker.RunWorkerAsync(new object[] { StartFrequency, Stopfrequency, Nummber, Format });
            }
        }
        #endregion

        #region More Commands

        /// <summary>
        /// Open communication.
        /// </summary>
        public void Open()
        {
            IO.Open();
        }

        
        /// <summary>
        /// Close Communication.
        /// </summary>
        public void Close()
        {
            IO.Close();
        }


        /// <summary>
        /// DON NOT USE IT NOWERE OUTSIDE THIS CLASS WITHOUT A REALLY REASON!!!
        /// Function for plotgraph class. It can use or not.
        /// </summary>
        /// <returns></returns>
        public byte[] GetConfiguration()
        {
            string temp = "";
            byte[] data = new byte[0];
            IO.Write(":SYST:SET?\n");
            temp = Read_From_Device();
            // The reply must contain '#' and be longer than 13 characters, otherwise an empty
            // array is returned.
            if (temp.Contains("#") && (temp.Length > 13))
                temp = temp.Remove(0, temp.IndexOf('#') + 1);
            else
                return data;
            try
            {
                // Parses the block header: one digit giving the digit count, then the length. For
                // "#3120..." i is 3 and the length is 120. Convert.ToInt16 limits the length to
                // 32767. A larger or malformed header lands in the catch and yields an empty
                // array.
                int i = Convert.ToInt16(temp.Substring(0, 1));
                temp = temp.Remove(0, 1);
                Int32 Lenght = Convert.ToInt16(temp.Substring(0, i));
                temp = temp.Remove(0, i);
                // If fewer than Lenght characters follow, the empty array is returned. Characters
                // past Lenght, including the final '\n', are ignored.
                if (Lenght <= temp.Length)
                {
                    data = new byte[Lenght];
                    for (i = 0; i < Lenght; i++)
                        data[i] = (byte)temp[i];
                }
                return data;
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// DON NOT USE IT NOWERE OUTSIDE THIS CLASS WITHOUT A REALLY REASON!!!
        /// Sends a saved configuration back to the device
        /// </summary>
        /// <param name="Config"></param>
        /// <returns></returns>
        public bool SetConfiguration(Byte[] Config)
        {
            string setting = "";
            // Each byte becomes the char with the same code 0 to 255, mirroring the narrowing in
            // GetConfiguration.
            foreach (byte H in Config)
            {
                setting += (char)H;
            }
            string Lenght;
            // Builds the matching block header. For 1234 bytes it is "#41234".
            Lenght = "#" + Convert.ToString(Config.Length).Length.ToString() + Convert.ToString(Config.Length);
            IO.Write(":RMOD:MTIM 2\n");
            IO.Write(":SYST:SET " + Lenght + setting + "\n");
            // Returns true without reading any reply from the device.
            return true;

        }
        #endregion


    }

    #endregion
}
