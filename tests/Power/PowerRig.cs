/*
 * Runs the power module's connect, start and stop steps without its window, against the analyzer
 * that StandIn serves on the loopback address. The constructor hooks the worker's progress,
 * receive and completion events into public fields, which the tests poll through Pump. Completed
 * must be cleared before each operation whose end is awaited. Dispose stops a busy worker before
 * it closes the connection and the server, then restores the thread's earlier synchronization
 * context.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviNor;
using Power;
using TalteVan.Poweranalyzer;

namespace Tests.Power
{
    /// <summary>
    /// The module's window needs WPF, which Mono lacks, so the tests join the classes behind it
    /// as MainForm does: the instrument stand-in posing as the HMC8015 on LAN, HMDevice.ChooseDevice,
    /// the shared bgPowerWorker, and the handlers' own steps. Worker events arrive on this thread
    /// through a WinForms synchronization context pumped by Pump.
    /// </summary>
    sealed class PowerRig : IDisposable
    {
        public readonly global::InstrumentStandIn.InstrumentStandIn StandIn = new global::InstrumentStandIn.InstrumentStandIn();
        public readonly MivomexIO_Ethernet IO = new MivomexIO_Ethernet();
        public readonly global::TalteVan.HMDevice Device = new global::TalteVan.HMDevice();
        public readonly bgPowerWorker Worker = new bgPowerWorker();
        public Exception Error;
        /// <summary>
        /// -1 means no progress reported yet. Tests reset WritePercent to -1 before a write, so 100
        /// marks that write's end. Received counts received events of every operation.
        /// </summary>
        public int ReadPercent = -1, WritePercent = -1, Received;
        public bool Completed;
        /// <summary>
        /// Captured at construction so that Dispose can put back the context the test thread had.
        /// </summary>
        readonly SynchronizationContext previous = SynchronizationContext.Current;

        public PowerRig()
        {
            // Events the worker posts through the current context then land in this thread's
            // message queue, which Pump drains.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            StandIn.Start("HMC8015", 0);
            IO.Name = "HMC8015";
            // Points the connection at loopback on the port StandIn reports once started.
            IO.SetParameter("127.0.0.1", StandIn.Port);
            Worker.SettingsReadProgressIsChanged += (s, e) => ReadPercent = e.Percent;
            Worker.SettingsWriteProgressIsChanged += (s, e) => WritePercent = e.Percent;
            Worker.MeasurementIsReceived += (s, e) => Received++;
            // Completed is set on every completion. Error keeps the last non-null error and is
            // never cleared, so one failure fails every later check on this rig.
            Worker.MeasurementIsCompleted += (s, e) => { Completed = true; if (e.Error != null) Error = e.Error; };
        }

        /// <summary>MainForm.SelectConnection(io): pick the device, then read its settings.</summary>
        public void Connect()
        {
            Assert(Device.ChooseDevice(IO), "ChooseDevice");
            Worker.Device = Device.MivomexIO;
            Device.Poweranalyzer.IO.IsBusy = true;
            Completed = false;
            Worker.StartReadSettings();
            // Waits up to 20 s for the settings read, then throws unless it reached 100 % with no
            // error.
            Pump(() => Completed, 20000);
            Assert(ReadPercent == 100 && Error == null, "settings read: " + ReadPercent + " " + Error);
        }

        /// <summary>The steps of MainForm.startToolStripMenuItem_Click once a device is set.</summary>
        public void Start()
        {
            System.Collections.Generic.List<PowerMeasurementItemType> Types = new System.Collections.Generic.List<PowerMeasurementItemType>();
            Types.AddRange(Enum.GetValues(typeof(PowerMeasurementItemType)) as PowerMeasurementItemType[]);
            Types.Remove(PowerMeasurementItemType.EMPTY);
            // Keeps one slot per item type except EMPTY and blanks to EMPTY each type that belongs
            // to an option the analyzer lacks, so positions stay fixed.
            foreach (PowerMeasurementOptionItemStruct item in PowerMeasurementItemList.Options)
                if (!Worker.Settings.Options.Contains(item.Option))
                    for (int j = 0; j < Types.Count; j++)
                        if (Array.IndexOf(item.Types, Types[j]) >= 0) Types[j] = PowerMeasurementItemType.EMPTY;
            HMC8015SettingsClass s = Worker.Settings;
            s.Measument = Types.ToArray();
            s.DataFomat = DataFomatType.BIN;
            // All status registers are cleared. Then only the updating event (on the rising
            // condition) and the inrush event (on the falling condition) are enabled, and the
            // tests' IsUpdatingEvent and IsInrushEvent filters rely on these.
            s.QuestioanableRegister.ActualStateEventRegister = 0;
            s.QuestioanableRegister.ActualStateRegister = 0;
            s.QuestioanableRegister.EnableEventRegister = 0;
            s.QuestioanableRegister.NTRansition = 0;
            s.QuestioanableRegister.PTRansition = 0;
            s.OperationRegister.ActualStateEventRegister = 0;
            s.OperationRegister.ActualStateRegister = 0;
            s.OperationRegister.EnableEventRegister = 0;
            s.OperationRegister.NTRansition = 0;
            s.OperationRegister.PTRansition = 0;
            s.OperationRegister.EnableUpdating = true;
            s.OperationRegister.ConditionalUpdating = HMC8015ConditionalEventRegisterEnum.Rise;
            s.OperationRegister.EnableInrush = true;
            s.OperationRegister.ConditionalInrush = HMC8015ConditionalEventRegisterEnum.Fall;
            // Cleared here so that Stop waits for this run's completion, not for the earlier
            // settings read.
            Completed = false;
            Worker.StartMeasument();
        }

        public void Stop()
        {
            Worker.StopMeasument();
            Pump(() => Completed, 10000);
            Assert(Completed && Error == null, "stop: " + Error);
        }

        /// <summary>
        /// Runs the message loop until done holds or ms have passed, sleeping 2 ms between rounds.
        /// A time-out is not an error: callers check the state themselves. The last DoEvents
        /// handles events queued just as done turned true.
        /// </summary>
        public void Pump(Func<bool> done, int ms)
        {
            Stopwatch t = Stopwatch.StartNew();
            while (!done() && t.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(2);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Throws a plain Exception with a message, since this file does not use xUnit.
        /// </summary>
        static void Assert(bool ok, string what) { if (!ok) throw new Exception(what); }

        public void Dispose()
        {
            // A test that failed before Stop leaves the worker busy, so it is stopped first and
            // the connection is not closed under it.
            if (Worker.IsBusy) { Worker.StopMeasument(); Pump(() => !Worker.IsBusy, 10000); }
            IO.Close();
            StandIn.Stop();
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }
}
