/*
 * Runs an instrument terminal session on a BackgroundWorker. Its loop opens the MivomexIO
 * connection, writes queued commands one at a time, reads replies after queries, and passes the
 * collected bytes to subscribers through progress reports. Send appends the termination characters
 * and queues the text in InputBuffer, which the loop drains in order, raising DataTransmitted
 * after each write. Received bytes gather in rxBuffer and are raised as DataReceived in batches.
 * Assigning IO cancels any running loop and starts a new one, either at once or from
 * RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriviNor;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Terminal
{
    /// <summary>
    /// Carries one batch of received bytes, a copy of rxBuffer made before the loop clears it.
    /// </summary>
    public class TerminalReciveDataEventArg
    {
        public byte[] Data { get; private set; }
        public TerminalReciveDataEventArg(byte[] data)
        {
            Data = data;
        }
    }


    public class TerminalBackgroundWorker
    {
        BackgroundWorker bg = new BackgroundWorker();
        MivomexIO io;
        /// <summary>
        /// Holds an instrument assigned while the loop was still running; RunWorkerCompleted moves
        /// it into io and restarts the worker.
        /// </summary>
        MivomexIO  iotemp;

        /// <summary>
        /// Commands waiting to be written, each already ASCII-encoded with its termination
        /// characters; Send and the loop check the flag below before touching the list.
        /// </summary>
        List<byte[]> InputBuffer = new List<byte[]>();
        bool InputBufferLocked = false;

        event EventHandler dt;
        public event EventHandler DataTransmitted
        {
            add { dt += value; }
            remove { dt -= value; }
        }

        /// <summary>
        /// Preallocates 8 MiB (1024*1024*8 = 8,388,608 bytes) for the bytes read since the last
        /// DataReceived report.
        /// </summary>
        List<byte> rxBuffer = new List<byte>(1024*1024*8);

        event TerminalReciveDataEventHandler df;
        public event TerminalReciveDataEventHandler DataReceived
        {
            add { df += value; }
            remove { df -= value; }
        }


        public MivomexIO IO
        {
            get
            {
                if (iotemp != null)
                    return iotemp;

                return io;
            }

            // Setting a new instrument cancels the running loop; with no loop running it starts
            // the loop at once, otherwise it waits in iotemp until the loop has ended.
            set
            {
                if (bg.IsBusy)
                {
                    bg.CancelAsync();
                }

                if (value != null)
                {
                    if (!bg.IsBusy)
                    {
                        io = value;
                        iotemp = null;
                        bg.RunWorkerAsync();
                    }
                    else
                    {
                        iotemp = value;
                    }
                }
                else
                {
                    iotemp = null;
                }
            }
        }

        public bool IsActive { get { return bg.IsBusy; } }

        public TerminalBackgroundWorker()
        {
            bg.DoWork += bg_DoWork;
            bg.ProgressChanged += bg_ProgressChanged;
            bg.RunWorkerCompleted += bg_RunWorkerCompleted;
            // Both flags are needed: ReportProgress throws without WorkerReportsProgress, and
            // CancelAsync throws without WorkerSupportsCancellation.
            bg.WorkerReportsProgress = true;
            bg.WorkerSupportsCancellation = true;
            TerminationCharacters = "\n";
        }

        /// <summary>
        /// Clears the busy flag and closes the finished loop's connection, shows any exception from
        /// DoWork, then restarts the worker if an instrument is waiting in iotemp.
        /// </summary>
        void bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (io != null)
            {
                io.IsBusy = false;
                if (io.IsOpen())
                    io.Close();
            }

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }

            if (iotemp != null)
            {
                io = iotemp;
                iotemp=null;
                bg.RunWorkerAsync();
            }
        }

        /// <summary>
        /// UserState is the byte array built by the loop's ReportProgress call, forwarded unchanged
        /// as DataReceived.
        /// </summary>
        void bg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (df != null)
                df(this,new TerminalReciveDataEventArg((byte[])e.UserState));
        }


        void bg_DoWork(object sender, DoWorkEventArgs e)
        {
            if (io == null)
            {
                new Exception("MivomexIO is null");
                return;
            }

            if (io.IsOpen() == false)
            {
                io.Open();
            }

            if (io.IsOpen() == false)
            {
                new Exception("MivomexIO is closed");
                return;
            }

            if (io.ConnectionsType == ConnectionType.GPIB)
            {
                ((MivomexIO_GPIB)io).SetTimeout("10s");
            }

            // Marks the instrument busy for the life of the loop; RunWorkerCompleted resets it.
            io.IsBusy = true;

            bool waitLongerForReceive = false;
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Emptying the buffer first keeps bytes from an earlier session out of the first
            // report.
            rxBuffer.Clear();

            while (!bg.CancellationPending)
            {
                //Sende
                if (InputBufferLocked == false && InputBuffer.Count > 0)
                {
                    InputBufferLocked = true;
                    // The pause after the write lasts one millisecond per byte sent, so
                    // "MEAS:VOLT?\n" (11 bytes) gives 11 ms.
                    int time = InputBuffer[0].Length;
                    byte[] tosend = InputBuffer[0];
                    // The first queued entry is taken first, so waiting commands go out in the
                    // order of the Send calls.
                    InputBuffer.RemoveAt(0);
                    InputBufferLocked = false;

                    io.Write(tosend, tosend.Length);

                    waitLongerForReceive = false;
                    // A write counts as a query when it ends in a newline and a '?' is either the
                    // last character before the newline or is followed by a space. For example,
                    // "MEAS?\n" and "READ? 1\n" set the flag, but "MEAS\n" does not.
                    if (tosend.Length > 2 && tosend[tosend.Length-1]=='\n')
                    {
                        
                        for (int i=0;i< tosend.Length-1;i++)
                        {
                            if (tosend[i] == '?' && i == (tosend.Length - 2))
                                waitLongerForReceive = true;
                            if (tosend[i] == '?' && tosend[i + 1] == ' ')
                                waitLongerForReceive = true;
                        }
                    }

                    System.Threading.Thread.Sleep(time);
                    

                    if (dt != null)
                        dt(this, new EventArgs());
                }


                //Receive
                if (waitLongerForReceive)
                {
                    int count = io.BytesToRead();

                    // On non-GPIB connections, reading continues in 30 ms steps while bytes keep
                    // arriving, and the flag stays set until the next write. On GPIB, one read is
                    // made and the flag is cleared.
                    while (count != 0)
                    {
                        if (count > 0)
                        {
                            byte[] tmp = new byte[count];
                            io.Read(tmp, count);
                            rxBuffer.AddRange(tmp);
                        }

                        System.Threading.Thread.Sleep(30);

                        if(io.ConnectionsType != ConnectionType.GPIB)
                            count = io.BytesToRead();
                        else
                        {
                            waitLongerForReceive = false;
                            count = 0;
                        }
                    }
                }

                // A report goes out only when data is waiting and more than 200 ms have passed
                // since the loop started or since the last report, which limits DataReceived to
                // about five events per second.
                if (rxBuffer.Count > 0 && sw.ElapsedMilliseconds>200)
                {
                    Console.WriteLine("EVENT: Datasize " + rxBuffer.Count.ToString());

                    sw.Reset();                   
                    sw.Start();


                    bg.ReportProgress(0, rxBuffer.ToArray());
                    rxBuffer.Clear();
                   
                }

                // The short pause keeps an idle loop from spinning at full speed.
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Returns false when no loop is running or the queue flag is set. True means the text was
        /// queued, not written. ASCII encoding turns non-ASCII characters into '?', which the
        /// loop's query check then sees.
        /// </summary>
        public bool Send(string s)
        {
            if (!IsActive)
                return false;

            s+= TerminationCharacters;
            ASCIIEncoding en = new ASCIIEncoding();



            if (InputBufferLocked == false)
            {
                InputBufferLocked = true;
                InputBuffer.Add(en.GetBytes(s));
                InputBufferLocked = false;
            }
            else
            {
                new Exception("Ups... InputBuffer is locked!!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only requests cancellation; the loop exits at its next check, and RunWorkerCompleted
        /// closes the connection.
        /// </summary>
        public void Stop()
        {
            if (bg.IsBusy)
            {
                bg.CancelAsync();
            }
        }

        /// <summary>
        /// Appended to every Send; the constructor sets it to "\n", the ending the loop's query
        /// check looks for.
        /// </summary>
        public string TerminationCharacters { get; set; }
    }
}
