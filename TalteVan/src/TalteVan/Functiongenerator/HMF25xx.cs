/*
 * Drives a function generator over an IO connection. It sends text commands for output on/off,
 * local mode, and device-name and identification queries, and it uploads arbitrary waveforms.
 * Waveform samples in the range -1 to 1 become signed 16-bit values, sent high byte first after a
 * "DATA #6" header with a six-digit byte count and followed by a newline. TransferArbitraryData
 * sends this synchronously, while TransferCurve hands frequency and samples to a BackgroundWorker
 * whose staged DoWork opens, converts, sends, verifies, sets frequency and levels, and closes.
 * Progress and completion go to subscribers of the two events, whose handlers live in private
 * delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FTD2XX_NET;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace TalteVan.Functiongenerator
{
    /// <summary>
    /// Implements the generic generator operations by writing command strings through the inherited
    /// IO object, and adds an asynchronous curve upload reported through the ITransferringCurve
    /// events.
    /// </summary>
    class HMF25xx : HFunctiongenerator, ITransferringCurve
    {
        /// <summary>
        /// The initial instance only answers the IsBusy check; TransferCurve replaces it with a
        /// freshly wired worker whenever no upload is running.
        /// </summary>
        BackgroundWorker bgWorker = new BackgroundWorker();

        /// <summary>
        /// Backing delegates for the two events below; they are null while nobody is subscribed, so
        /// every raise checks for null first.
        /// </summary>
        private CurveTransferringReadyEventHandler CurveTransferringProgressReadyEvent;
        private CurveTransferringProgressChangedEventHandler CurveTransferringProgressChangedEvent;

        public HMF25xx()
        {
        }

        /// <summary>
        /// ASCIIEncoding maps each character to one byte and substitutes '?' for characters outside
        /// 7-bit ASCII.
        /// </summary>
        private byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public override void SetOutputON()
        {
            // Every command is terminated with "\n" so the instrument sees a complete line.
            IO.Write("OUTP ON\n");
        }

        public override void SetOutputOFF()
        {
            IO.Write("OUTP OFF\n");
        }

        public override void SetLocal()
        {
            IO.Write("SYST:LOC\n");
        }

        /// <summary>
        /// Clamps Values in place to -1..1, so the caller's array is changed. If the connection was
        /// closed on entry, it is opened for the transfer and closed again at the end.
        /// </summary>
        public override void TransferArbitraryData(float[] Values)
        {
            bool IsOpen = IO.IsOpen();

            List<byte> HMDATA = new List<byte>();

            // The header counts two bytes per sample and excludes the trailing newline, e.g. 1000
            // samples give "002000".
            int Lenght = Values.Length * 2;
            string Header = Lenght.ToString().PadLeft(6, '0');
           
            HMDATA.Clear();
            int Idx = 0;
            while (Idx < Values.Length)
            {
                // Samples are handled in blocks of 50, but the blocks run back to back, so the
                // bytes equal those of a single pass.
                int IdxBuffer = Idx + 50;
                if (IdxBuffer > Values.Length)
                    IdxBuffer = Values.Length;
                for (; Idx < IdxBuffer; Idx++)
                {
                    if (Values[Idx] > 1.0F)
                        Values[Idx] = 1.0F;
                    if (Values[Idx] < -1.0F)
                        Values[Idx] = -1.0F;
                    // Scaling truncates toward zero, e.g. 0.5 * 32767 = 16383.5 becomes 16383;
                    // after clamping, -1 gives -32767, so -32768 is never produced.
                    short ConvValue = (short)(Values[Idx] * 32767);
                    if (ConvValue > 32767)
                        ConvValue = 32767;
                    if (ConvValue < -32767)
                        ConvValue = -32767;
                    // The cast keeps the low 8 bits and the shift gives the high byte, e.g. 16383
                    // = 0x3FFF gives MSB 0x3F and LSB 0xFF, added high byte first.
                    byte LSB = (byte)(ConvValue);
                    byte MSB = (byte)(ConvValue >> 8);
                    HMDATA.Add(MSB);
                    HMDATA.Add(LSB);
                }
            }

            HMDATA.AddRange(StringToByteArray("\n"));

            byte[] ArrayData = HMDATA.ToArray();

            byte[] Buffer = new Byte[200];

            if (!IO.IsOpen())
                IO.Open();

            IO.Write("DATA #6");
            IO.Write(Header.ToString().PadLeft(6, '0'));
            // Runs Length/200 + 1 passes and counts in n the bytes actually filled, e.g. 2001
            // bytes give 11 passes with 1 byte in the last; for an exact multiple such as 2000,
            // the last pass has n = 0.
            for (Idx = 0; Idx < ((ArrayData.Length / Buffer.Length) + 1); Idx++)
            {
                Int32 n = Buffer.Length;
                for (Int32 jdx = 0; jdx < Buffer.Length; jdx++)
                {
                    if ((Idx * Buffer.Length + jdx) < ArrayData.Length)
                    {
                        Buffer[jdx] = ArrayData[Idx * Buffer.Length + jdx];
                    }
                    else
                    {
                        Buffer[jdx] = 0;
                        n--;
                    }
                }
                IO.Write(Buffer, n);
                // Pauses 200 ms after each chunk to pace the data sent to the instrument.
                System.Threading.Thread.Sleep(200);
            }
            if (!IsOpen)
                IO.Close();
        }
        /// <summary>
        /// Returns at once and is ignored while a transfer runs. RunWorkerAsync takes one argument,
        /// so frequency goes at index 0 followed by the samples, and DoWork splits them again.
        /// </summary>
        public override void TransferCurve(float[] Values, float Frequency)
        {
            if (bgWorker.IsBusy == false)
            {
                bgWorker = new BackgroundWorker();
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;
                bgWorker.DoWork += new DoWorkEventHandler(LoadCurveToDevice_DoWork);
                bgWorker.ProgressChanged += new ProgressChangedEventHandler(LoadCurveToDevice_ProgressChanged);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadCurveToDevice_RunWorkerCompleted);
                List<float> params_list = new List<float>();
                params_list.Add(Frequency);
                params_list.AddRange(Values);
                bgWorker.RunWorkerAsync(params_list.ToArray());
            }
        }


        /// <summary>
        /// Performs the same clamping and 16-bit, high-byte-first conversion as
        /// TransferArbitraryData, without header or newline, returning two bytes per sample and
        /// clamping Values in place.
        /// </summary>
        private byte[] ConvertCurveForHMF(float[] Values)
        {
            List<byte> HMDATA = new List<byte>();

            HMDATA.Clear();
            int Idx = 0;
            while (Idx < Values.Length)
            {
                int IdxBuffer = Idx + 50;
                if (IdxBuffer > Values.Length)
                    IdxBuffer = Values.Length;
                for (; Idx < IdxBuffer; Idx++)
                {
                    if (Values[Idx] > 1.0F)
                        Values[Idx] = 1.0F;
                    if (Values[Idx] < -1.0F)
                        Values[Idx] = -1.0F;
                    short ConvValue = (short)(Values[Idx] * 32767);
                    if (ConvValue > 32767)
                        ConvValue = 32767;
                    if (ConvValue < -32767)
                        ConvValue = -32767;
                    byte LSB = (byte)(ConvValue);
                    byte MSB = (byte)(ConvValue >> 8);
                    HMDATA.Add(MSB);
                    HMDATA.Add(LSB);
                }
            }
            return HMDATA.ToArray();
        }

        /// <summary>
        /// Queries "syst:dev?", waits 90 ms and takes whatever the connection holds. The two model
        /// names are collapsed to "HMFxx" only on an exact match, before the newline is stripped,
        /// and only the first '\n' is removed.
        /// </summary>
        public override string GetName()
        {
            string DevName;
            bool isOpen;

            if (IO.IsOpen() == true)
                isOpen = true;
            else
            {
                isOpen = false;
                IO.Open();
            }

            IO.Write("syst:dev?\n");

            Thread.Sleep(90);
            DevName = IO.ReadExisting();

            if (isOpen == false)
                IO.Close();

            if ((DevName == "HMF2525") || (DevName == "HMF2550"))
                DevName = "HMFxx";

            if (DevName.Contains("\n"))
                DevName = DevName.Remove(DevName.IndexOf('\n'), 1);

            return DevName;
        }
        /// <summary>
        /// Parses the firmware from the "*idn?" reply by dropping everything up to and including
        /// "SW" and keeping the next six characters, e.g. "SW01.234" yields 1.234. Remove throws if
        /// fewer than six characters follow.
        /// </summary>
        public override double GetFirmware()
        {
            string DevName;
            bool isOpen;

            if (IO.IsOpen() == true)
                isOpen = true;
            else
            {
                isOpen = false;
                IO.Open();
            }

            IO.Write("*idn?\n");

            Thread.Sleep(90);
            DevName = IO.ReadExisting();

            DevName = DevName.Remove(0, DevName.IndexOf("SW") + 2);
            DevName = DevName.Remove(6, DevName.Length - 6);

            // Commas become dots so that the invariant-culture conversion below reads them as
            // decimal points.
            DevName = DevName.Replace(',', '.');

            if (isOpen == false)
                IO.Close();

            return Convert.ToDouble(DevName, CultureInfo.InvariantCulture);
        }



        /// <summary>
        /// Each accessor reads the current delegate, builds the combined or reduced one, and stores
        /// it with CompareExchange only if the field still holds what was read; otherwise it
        /// retries with the newer value, so concurrent subscriptions are not lost.
        /// </summary>
        public event CurveTransferringReadyEventHandler CurveTransferringProgressReady
        {
            add
            {
                CurveTransferringReadyEventHandler tempHandler2;
                CurveTransferringReadyEventHandler tempHandler1 = this.CurveTransferringProgressReadyEvent;
                do
                {
                    tempHandler2 = tempHandler1;
                    CurveTransferringReadyEventHandler tempHandler = (CurveTransferringReadyEventHandler)System.Delegate.Combine(tempHandler2, value);
                    tempHandler1 = System.Threading.Interlocked.CompareExchange<CurveTransferringReadyEventHandler>(ref this.CurveTransferringProgressReadyEvent, tempHandler, tempHandler2);
                } while ((object)tempHandler1 != (object)tempHandler2);
            }
            remove
            {
                CurveTransferringReadyEventHandler tempHandler2;
                CurveTransferringReadyEventHandler tempHandler1 = this.CurveTransferringProgressReadyEvent;
                do
                {
                    tempHandler2 = tempHandler1;
                    CurveTransferringReadyEventHandler tempHandler = (CurveTransferringReadyEventHandler)System.Delegate.Remove(tempHandler2, value);
                    tempHandler1 = System.Threading.Interlocked.CompareExchange<CurveTransferringReadyEventHandler>(ref this.CurveTransferringProgressReadyEvent, tempHandler, tempHandler2);
                } while ((object)tempHandler1 != (object)tempHandler2);
            }
        }
        /// <summary>
        /// Uses the same compare-and-retry pattern as the ready event, for the progress delegate.
        /// </summary>
        public event CurveTransferringProgressChangedEventHandler CurveTransferringProgressChanged
        {
            add
            {
                CurveTransferringProgressChangedEventHandler tempHandler2;
                CurveTransferringProgressChangedEventHandler tempHandler1 = this.CurveTransferringProgressChangedEvent;
                do
                {
                    tempHandler2 = tempHandler1;
                    CurveTransferringProgressChangedEventHandler tempHandler = (CurveTransferringProgressChangedEventHandler)System.Delegate.Combine(tempHandler2, value);
                    tempHandler1 = System.Threading.Interlocked.CompareExchange<CurveTransferringProgressChangedEventHandler>(ref this.CurveTransferringProgressChangedEvent, tempHandler, tempHandler2);
                } while ((object)tempHandler1 != (object)tempHandler2);
            }
            remove
            {
                CurveTransferringProgressChangedEventHandler tempHandler2;
                CurveTransferringProgressChangedEventHandler tempHandler1 = this.CurveTransferringProgressChangedEvent;
                do
                {
                    tempHandler2 = tempHandler1;
                    CurveTransferringProgressChangedEventHandler tempHandler = (CurveTransferringProgressChangedEventHandler)System.Delegate.Remove(tempHandler2, value);
                    tempHandler1 = System.Threading.Interlocked.CompareExchange<CurveTransferringProgressChangedEventHandler>(ref this.CurveTransferringProgressChangedEvent, tempHandler, tempHandler2);
                } while ((object)tempHandler1 != (object)tempHandler2);
            }
        }

        /// <summary>
        /// Runs on the worker thread as a state machine. Stage 1 opens, 2 converts, 3 sends, 4
        /// waits, verifies and sets levels, 5 closes, and 6 ends the loop; stage 0 marks the run as
        /// cancelled. Each case sets the next stage before doing its work.
        /// </summary>
        private void LoadCurveToDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker is started");
            BackgroundWorker worker = (BackgroundWorker)sender;
            int stage = 1;
            bool isOpen = false;
            bool run = true;

            byte[] CurveBytearray = new byte[0];
            // return values
            float[] scaleYValues = new float[3];
            
            // input params
            float frequency;
            float[] curveToLoad;
            // Splits the packed argument back into frequency and samples; without an argument, an
            // empty curve at frequency 1 is used.
            if (e.Argument != null)
            {
                frequency = ((float[])e.Argument)[0];
                List<float> temp = new List<float>();
                temp.AddRange(((float[])e.Argument));   // convert to List<>
                temp.RemoveAt(0);
                curveToLoad = temp.ToArray();            // restore as array
            }
            else
            {
                curveToLoad = new float[0];
                frequency = 1;
            }

            List<byte> deviceData = new List<byte>();

            while (run == true)
            {
                switch (stage)
                {
                    case 0:             // Canceled
                        e.Cancel = true;
                        run = false;
                        break;
                    // isOpen records whether the connection was already open, so stage 5 closes
                    // only what this method opened. After opening, it waits 100 ms before checking
                    // again.
                    case 1:             // Preparing
                        stage = 2;
                        if (IO.IsOpen())
                            isOpen = true;
                        else
                        {
                            IO.Open();
                            System.Threading.Thread.Sleep(100);
                        }

                        if (IO.IsOpen() == false)
                        {
                            // Progress 0 with the Error stage is forwarded by ProgressChanged as
                            // LoadingError code 0, then stage 0 sets Cancel.
                            worker.ReportProgress(0, TransferringCurveStage.Error);
                            stage = 0;
                        }
                        break;
                    case 2:
                        stage = 3;
                        worker.ReportProgress(0, TransferringCurveStage.Preparing);         // show allert "Converting waveform to HMF-format"
                        // ScaleY runs before ConvertCurveForHMF, which clamps curveToLoad in
                        // place, so it sees the unclamped samples. Index 0 of its result becomes
                        // VOLT, index 1 becomes VOLT:OFFS, and all three go to the ready event.
                        scaleYValues = ScaleY(curveToLoad);
                        CurveBytearray = ConvertCurveForHMF(curveToLoad);
                        // The count is bytes, not samples, e.g. 500 samples give "DATA #6001000",
                        // then 1000 data bytes and a closing 0x0A.
                        deviceData.AddRange(StringToByteArray("DATA #6" + CurveBytearray.Length.ToString().PadLeft(6, '0')));
                        deviceData.AddRange(CurveBytearray);
                        deviceData.Add(0x0A);
                        break;
                    case 3:
                        stage = 4;
                        if (IO.ConnectionsType != BriviNor.ConnectionType.GPIB)
                        {
                            byte[] buffer;
                            // Fills 250-byte chunks; at the last byte, idx and count are both
                            // advanced before the break so the final chunk includes it, e.g. 600
                            // bytes give chunks of 250, 250 and 100.
                            for (int idx = 0; idx < deviceData.Count; )
                            {
                                buffer = new byte[250];
                                int count = 0;
                                for (count = 0; count < buffer.Length; count++)
                                {
                                    buffer[count] = deviceData[idx];
                                    if (idx < deviceData.Count - 1)
                                        idx++;
                                    else
                                    {
                                        idx++;
                                        count++;
                                        break;
                                    }
                                }
                                // The write result is not acted on; the loop continues either way.
                                if (IO.Write(buffer, count) == false)
                                { }
                                // Progress is the share of bytes sent, e.g. 250 of 600 reports 41.
                                worker.ReportProgress((int)(((float)idx / deviceData.Count) * 100), TransferringCurveStage.Loading);
                                Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            // On GPIB, the whole block goes in one write under a 100 s timeout,
                            // with fixed progress steps of 33 and 66. It then waits for the
                            // "*OPC?" reply before restoring the 300 ms timeout.
                            BriviNor.MivomexIO_GPIB IO_GPIB = ((BriviNor.MivomexIO_GPIB)IO);
                            IO_GPIB.SetTimeout("100s");
                            worker.ReportProgress(33, TransferringCurveStage.Loading);

                            IO_GPIB.Write(deviceData.ToArray(), deviceData.ToArray().Length);
                            worker.ReportProgress(66, TransferringCurveStage.Loading);
                            IO.Write("*OPC?\n");
                            string wr_compl = IO.ReadExisting();
                            IO_GPIB.SetTimeout("300ms");
                        }


                        worker.ReportProgress(100, TransferringCurveStage.Loading);
                        break;
                    case 4:
                        stage = 5;
                        // The wait grows with the data size, e.g. 8192 samples give 16384 / 1000 =
                        // 16, plus 200, for 216 ms.
                        System.Threading.Thread.Sleep(((((((curveToLoad.Length * 2) / 1000) + 200)))));
                        // A non-empty "*IDN?" reply is taken as proof that the device responds
                        // after the upload; an empty one reports Error with code 1.
                        IO.Write("*IDN?\n");
                        System.Threading.Thread.Sleep(200);
                        string response = Read_From_Device();
                        if (response.Length == 0)
                        {
                            worker.ReportProgress(1, TransferringCurveStage.Error);
                        }
                        else
                        {
                            // Frequency, amplitude and offset are sent with dots as decimal
                            // separators. e.Result is set only here, so an empty curve or a silent
                            // device leads to the NaN result in the completed handler.
                            if (curveToLoad.Length > 0)
                            {
                                IO.Write(String.Format("FREQ {0};VOLT {1};VOLT:OFFS {2}\n",
                                    frequency.ToString().Replace(',', '.'),
                                    scaleYValues[0].ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, "."),
                                    scaleYValues[1].ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, ".")
                                ));
                                e.Result = scaleYValues;
                            }
                        }
                        break;
                    // The connection is closed only if this run opened it; the loop then ends via
                    // stage 6, or via stage 0 if Cancel is already set.
                    case 5:
                        stage = 6;
                        if (isOpen == false)
                            IO.Close();

                        if (e.Cancel == true)
                        {
                            stage = 0;
                        }
                        break;
                    case 6:
                        run = false;
                        break;
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that started it and does nothing without
        /// subscribers. Success passes result values 0 and 1 and value 2 cast to uint;
        /// cancellation, an exception in DoWork, or a null Result give NaN, NaN and 0.
        /// </summary>
        private void LoadCurveToDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (CurveTransferringProgressReadyEvent != null)
            {
                Console.WriteLine("bgWorker is finished");
                if (e.Cancelled != true && e.Error == null && e.Result != null)
                {

                    this.CurveTransferringProgressReadyEvent(
                            this,
                            new CurveTransferringReadyEventArgs(
                                e.Cancelled,
                                e.Error,
                                ((float[])e.Result)[0],
                                ((float[])e.Result)[1],
                                (uint)((float[])e.Result)[2]
                            )
                    );
                }
                else
                {
                    if (CurveTransferringProgressReadyEvent != null)
                    {
                        this.CurveTransferringProgressReadyEvent(
                            this,
                            new CurveTransferringReadyEventArgs(
                                e.Cancelled,
                                e.Error,
                                float.NaN,
                                float.NaN,
                                0
                            )
                        );
                    }
                }
            }
        }

        /// <summary>
        /// UserState always carries a TransferringCurveStage here. For Error, the percentage is
        /// reread as a LoadingError code and 100 is reported, e.g. ReportProgress(1, Error) yields
        /// code 1; otherwise the percentage passes through with LoadingError.NONE.
        /// </summary>
        private void LoadCurveToDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            if (this.CurveTransferringProgressChangedEvent != null)
            {
                Console.WriteLine(e.ProgressPercentage);
                if ((TransferringCurveStage)e.UserState == TransferringCurveStage.Error)
                    this.CurveTransferringProgressChangedEvent(
                        this,
                        new CurveTransferringProgressChangedEventArgs(
                            100, (TransferringCurveStage)e.UserState, (LoadingError)e.ProgressPercentage
                        )
                    );
                else
                    this.CurveTransferringProgressChangedEvent(
                        this,
                        new CurveTransferringProgressChangedEventArgs(
                            e.ProgressPercentage, (TransferringCurveStage)e.UserState, LoadingError.NONE
                        )
                    );
            }
        }
    }
}
