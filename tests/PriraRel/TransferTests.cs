/*
 * Tests sending a curve from the editor to a function generator over LAN. Generator starts a
 * StandIn under a model name and builds a LAN IO to its port, and Devices hands those IOs to the
 * Editor as the explorer's list. Curve and Setting read the StandIn's private fields by reflection
 * to see what arrived, and WaitForTransfer pumps Windows messages until the editor's status
 * reports the end. Each test stops its StandIn instances in finally, so a failed assertion still
 * frees their ports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviNor;
using TalteVan;
using Xunit;
using StandIn = InstrumentStandIn.InstrumentStandIn;

namespace Tests.PriraRel
{
    /// <summary>The explorer's device list, standing in for its ExplorerCollection: every device it was given.</summary>
    internal class Devices : MivomexIOCollection
    {
        /// <summary>
        /// The tests fill this list before an Editor is built on the collection. GetItems wraps
        /// every entry in list order, whatever OnlyThisDevices asks for.
        /// </summary>
        public readonly List<MivomexIO> IOs = new List<MivomexIO>();
        public override MivomexIOCollectionItem[] GetItems(DeviceType[] OnlyThisDevices)
        {
            return IOs.Select(io => new MivomexIOCollectionItem(io)).ToArray();
        }
    }

    public class TransferTests
    {
        /// <summary>A function generator stand-in on a free port and the LAN IO the explorer made for it.</summary>
        private static MivomexIO Generator(StandIn instrument, string model)
        {
            // Port 0 is passed, and the IO is built from instrument.Port only after Start has
            // returned.
            instrument.Start(model, 0);
            MivomexIO io = new HMDevice().CreateIO("LAN", "127.0.0.1", instrument.Port);
            // The name set here is the text the device menu and the tDevice label show.
            io.Name = model;
            return io;
        }

        private static byte[] Curve(StandIn instrument)
        {
            // Returns null while the StandIn has received no curve; the device menu test checks
            // this for the generator it leaves.
            return (byte[])typeof(StandIn).GetField("arbCurve", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instrument);
        }

        private static string Setting(StandIn instrument, string key)
        {
            Dictionary<string, string> state = (Dictionary<string, string>)typeof(StandIn)
                .GetField("State", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instrument);
            // The value is read under the dictionary's lock, and a key that was never set throws
            // KeyNotFoundException.
            lock (state) return state[key];
        }

        /// <summary>Pumps messages until the transfer reports it is finished; returns the highest progress shown.</summary>
        private static int WaitForTransfer(Editor editor)
        {
            ToolStripProgressBar progress = editor.Get<ToolStripProgressBar>("tProgress");
            int max = 0;
            Stopwatch w = Stopwatch.StartNew();
            // Each pass samples the progress bar, so max is the highest value seen between message
            // pumps. The loop fails after 20 s and puts the last status in the message.
            while (!editor.State.StartsWith("Transfer finished"))
            {
                Assert.True(w.ElapsedMilliseconds < 20000, "transfer timed out: " + editor.State);
                max = Math.Max(max, progress.Value);
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.False(progress.Visible);
            return max;
        }

        [Fact]
        public void TransfersTheSelectedCurveWithProgressAndFinishedMessage()
        {
            StandIn hmf = new StandIn();
            try
            {
                MivomexIO io = Generator(hmf, "HMF2550");
                Devices col = new Devices();
                col.IOs.Add(io);
                using (Editor editor = new Editor(col, io))
                {
                    editor.Add("sine", Enumerable.Range(0, 100).Select(i => Math.Sin(2 * Math.PI * i / 100)).ToArray());
                    editor.Curves.Last().Frequency = 2500;
                    Assert.True(editor.Get<ToolStripButton>("tTransfer").Enabled);
                    editor.Click("tTransfer");

                    Assert.Equal(100, WaitForTransfer(editor));
                    // The sine's samples reach 1 at i = 25 and -1 at i = 75, which gives 2.000 V
                    // peak to peak around 0.000 V.
                    Assert.Equal("Transfer finished. Amplitude: 2.000 V, offset: 0.000 V", editor.State);
                    // The 100 points arrive as 200 bytes, two per point.
                    Assert.Equal(200, Curve(hmf).Length);
                    Assert.Equal("2500", Setting(hmf, "FREQ"));
                    Assert.True(editor.Get<ToolStripButton>("tTransfer").Enabled);
                }
                // After the editor is disposed, the IO must no longer be busy.
                Assert.False(io.IsBusy);
            }
            finally
            {
                hmf.Stop();
            }
        }

        [Fact]
        public void DeviceMenuChangesTheGeneratorAndTransfersToIt()
        {
            StandIn first = new StandIn(), second = new StandIn();
            try
            {
                Devices col = new Devices();
                col.IOs.Add(Generator(first, "HMF2550"));
                col.IOs.Add(Generator(second, "HMF2525"));
                // Opened on its own, the editor takes the first generator of the explorer's list.
                using (Editor editor = new Editor(col))
                {
                    editor.Add("square", 1, 1, -1, -1);
                    Assert.StartsWith("HMF2550", editor.Get<ToolStripStatusLabel>("tDevice").Text);
                    ToolStripMenuItem menu = editor.Get<ToolStripMenuItem>("deviceToolStripMenuItem");
                    // The items are read after the drop-down is shown and messages are pumped. The
                    // first item is checked because it is the current device.
                    menu.ShowDropDown();
                    Application.DoEvents();
                    ToolStripMenuItem[] items = menu.DropDownItems.OfType<ToolStripMenuItem>().ToArray();
                    Assert.Equal(new[] { "HMF2550", "HMF2525" }, items.Select(i => i.Text).ToArray());
                    Assert.True(items[0].Checked);
                    menu.HideDropDown();

                    // Yes is queued for the question the menu click raises; the transfer to the
                    // new generator then runs and is awaited.
                    Dialog.Answer("Yes");
                    items[1].PerformClick();
                    WaitForTransfer(editor);

                    Assert.StartsWith("HMF2525", editor.Get<ToolStripStatusLabel>("tDevice").Text);
                    // The four points give 8 bytes on the second generator, and the first
                    // generator receives nothing.
                    Assert.Equal(8, Curve(second).Length);
                    Assert.Null(Curve(first));
                }
            }
            finally
            {
                first.Stop();
                second.Stop();
            }
        }
    }
}
