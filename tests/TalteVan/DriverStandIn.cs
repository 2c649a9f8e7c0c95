using System;
using System.Diagnostics;
using System.Windows.Forms;
using BriviNor;
using TalteVan;
using Xunit;
using StandIn = InstrumentStandIn.InstrumentStandIn;

namespace Tests.TalteVan
{
    /// <summary>An instrument stand-in on a free port of 127.0.0.1 and the HMDevice that ChooseDevice
    /// connected to it through a LAN IO, as the programs do.</summary>
    sealed class DriverStandIn : IDisposable
    {
        public readonly StandIn Instrument = new StandIn();
        public readonly HMDevice Device = new HMDevice();
        public readonly MivomexIO IO;
        readonly System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;

        public DriverStandIn(string model)
        {
            // The drivers' workers report to the thread that started them, as on a program's UI thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Instrument.Start(model, 0);
            IO = Device.CreateIO("LAN", "127.0.0.1", Instrument.Port);
            IO.Name = model;
            Assert.True(Device.ChooseDevice(IO), model + " not chosen");
        }

        /// <summary>Waits for an async job's event, pumping messages for the BackgroundWorker.</summary>
        public static void WaitFor(Func<bool> done, int ms = 20000)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(w.ElapsedMilliseconds < ms, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            if (IO.IsOpen()) IO.Close();
            Instrument.Stop();
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
        }
    }
}
