/*
 * Exercises the Terminal form through Harness: sending commands and showing replies, saving block
 * replies to files, saving the log, editing and playing scripts, the SCPI tree, switching
 * instruments from the device menu, and keeping settings between runs. Connections come from the
 * demo IO or from Harness.Lan. Each test waits on the log text with Harness.Pump, and modal
 * dialogs are answered by Harness.OnDialogs, queued before the call that opens them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BriviNor;
using Xunit;

namespace Tests.Terminal
{
    public class TerminalTests
    {
        // The explorer hands over instruments it has already asked for their model.
        static MivomexIO_Demo Demo()
        {
            // Name is set to "Demo", yet the log lines these tests expect start with the model, so
            // the log prefix doesn't come from Name.
            MivomexIO_Demo io = new MivomexIO_Demo();
            io.GetDeviceInfo();
            io.Name = "Demo";
            return io;
        }

        [Fact]
        public void SendsCommandAndQueryAndShowsTheReply()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), Demo());
                // The form queries the instrument's identity by itself when opened; lines it sent
                // start with the model and ">", replies with the model and "<".
                Assert.True(Harness.Pump(() => h.Log.Contains("HMO3524< MIVOMEX,HMO3524")), h.Log);
                h.Send("RMOD:FREQ 1000");
                h.Send("RMOD:DAT?");
                // The data reply starts with the frequency set by the command before it, which
                // shows the command reached the instrument first.
                Assert.True(Harness.Pump(() => h.Log.Contains("HMO3524< 1000,")), h.Log);
                Assert.Contains("HMO3524> RMOD:FREQ 1000", h.Log);
            }
        }

        [Fact]
        public void BlockReplyGoesToAFileTheLogLinksToAndAQuotedReplyToCsv()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), h.Lan("HMO3524"));
                Assert.True(Harness.Pump(() => h.Log.Contains("HMO3524< MIVOMEX,HMO3524")), h.Log);
                h.Send("HCOP:FORM PNG");
                h.Send("HCOP:DATA?");
                Assert.True(Harness.Pump(() => h.Log.Contains(".png")), h.Log);
                Match png = Regex.Match(h.Log, @"\((\d+) Bytes\) file://(\S+\.png)");
                byte[] picture = File.ReadAllBytes(png.Groups[2].Value.Replace("%", " "));
                Assert.Equal(int.Parse(png.Groups[1].Value), picture.Length);
                using (Image img = Image.FromStream(new MemoryStream(picture))) Assert.Equal(160, img.Width);

                h.Send("TRAC:FORM CSV");
                h.Send("TRAC:DATA?");
                Assert.True(Harness.Pump(() => h.Log.Contains(".csv")), h.Log);
                string csv = File.ReadAllText(Regex.Match(h.Log, @"file://(\S+\.csv)").Groups[1].Value.Replace("%", " "));
                Assert.Equal(2000, csv.Split('\n').Count(l => l.Contains(",")));

                // Closing offers to remove the received files.
                Harness.OnDialogs(d => d.DialogResult = DialogResult.Yes);
                h.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();
                Assert.True(h.Form.IsDisposed);
                // The picture's folder is the one set as AppTempPath, and answering Yes must leave
                // it empty, the CSV file included.
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(png.Groups[2].Value)));
            }
        }

        [Fact]
        public void SavesTheLogAndTheFilteredLog()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), Demo());
                Assert.True(Harness.Pump(() => h.Log.Contains("< MIVOMEX")), h.Log);

                string all = Path.Combine(h.Dir, "log.txt");
                // The dialog action is queued before the click because the save dialog is modal
                // and the click returns only after the dialog closes.
                Harness.OnDialogs(Harness.FileName(all));
                h.Click("saveAllToolStripMenuItem_Click");
                // Carriage returns are dropped on both sides, since the saved file and the text
                // box may end lines differently.
                Assert.Equal(h.Log.Replace("\r", ""), File.ReadAllText(all).Replace("\r", ""));

                // Special save without sent lines and without time stamps.
                string filtered = Path.Combine(h.Dir, "filtered.txt");
                // Two dialogs come in turn: first the filter options, where the sent-lines and
                // time-stamp boxes are cleared before bSave is clicked, then the file dialog.
                Harness.OnDialogs(d =>
                {
                    CheckBox[] boxes = Harness.All(d).OfType<CheckBox>().ToArray();
                    boxes.First(c => c.Name == "checkBox_gesendet").Checked = false;
                    boxes.First(c => c.Name == "checkBox_time").Checked = false;
                    Harness.All(d).OfType<Button>().First(b => b.Name == "bSave").PerformClick();
                }, Harness.FileName(filtered));
                h.Click("saveFormatiertToolStripMenuItem_Click");
                string text = File.ReadAllText(filtered);
                // Without time stamps the identity reply line starts with a space followed by the
                // reply, and without sent lines the *IDN? query is absent.
                Assert.StartsWith(" MIVOMEX,HMO3524", text.Split('\n').First(l => l.Contains("MIVOMEX")));
                Assert.DoesNotContain("*IDN?", text);
            }
        }

        [Fact]
        public void ScriptNewSaveAndOpen()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), Demo());
                RichTextBox script = h.Get<RichTextBox>("rScript");
                h.Click("newToolStripMenuItem_Click");
                // New fills the script box with the English start text and opens the script panel.
                Assert.Equal(global::Terminal.Skript.StarttextEN, script.Text);
                Assert.False(h.Get<SplitContainer>("splitInput_Script").Panel2Collapsed);

                string file = Path.Combine(h.Dir, "test.script");
                script.Text = "Send *IDN?\nSend RMOD:DAT?";
                Harness.OnDialogs(Harness.FileName(file));
                h.Click("saveToolStripMenuItem_Click");
                script.Text = "";
                Harness.OnDialogs(Harness.FileName(file));
                h.Click("openToolStripMenuItem_Click");
                Assert.Equal("Send *IDN?\nSend RMOD:DAT?", script.Text);
            }
        }

        [Fact]
        public void ScriptPlaysInOrderAndAQueryHoldsItUntilTheReply()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), h.Lan("HMO3524"));
                Assert.True(Harness.Pump(() => h.Log.Contains("< MIVOMEX")), h.Log);
                h.Get<RichTextBox>("rScript").Text = "// test\nSend HCOP:FORM GIF\nSend HCOP:DATA?\nSend SYST:DEV?\n";
                h.Click("bPlay_Click");
                // Waits until Play is enabled again and the reply to the last query has been
                // logged.
                Assert.True(Harness.Pump(() => h.Get<Button>("bPlay").Enabled && h.Log.Contains("< HMO3524")), h.Log);
                string[] lines = h.Log.Split('\n');
                int form = Array.FindIndex(lines, l => l.EndsWith("> HCOP:FORM GIF"));
                int data = Array.FindIndex(lines, l => l.EndsWith("> HCOP:DATA?"));
                int file = Array.FindIndex(lines, l => l.EndsWith(".gif"));
                int next = Array.FindIndex(lines, l => l.EndsWith("> SYST:DEV?"));
                // FindIndex gives -1 for a missing line, which breaks the chain; the order shows
                // the next line was sent only after the GIF file from the block query was saved.
                Assert.True(0 < form && form < data && data < file && file < next, h.Log);
            }
        }

        [Fact]
        public void ScriptPauseAndStop()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), h.Lan("HMO3524"));
                Assert.True(Harness.Pump(() => h.Log.Contains("< MIVOMEX")), h.Log);
                h.Get<RichTextBox>("rScript").Text = "Send HCOP:DATA?\nSend SYST:DEV?\n";

                h.Click("bPlay_Click");
                // Pausing right after Play must hold back the first line; the 200 ms pump only
                // lets the loop run, and its result is ignored.
                h.Click("bPause_Click");
                Harness.Pump(() => false, 200);
                Assert.DoesNotContain("> HCOP:DATA?", h.Log);

                h.Click("bPause_Click");
                Assert.True(Harness.Pump(() => h.Log.Contains("> HCOP:DATA?")));
                h.Click("bStop_Click");
                // The stop lands while the block query is pending: its reply is still saved, as a
                // .bmp file, and the line after it is never sent.
                Assert.True(Harness.Pump(() => h.Log.Contains(".bmp")), h.Log);
                Harness.Pump(() => false, 200);
                Assert.DoesNotContain("> SYST:DEV?", h.Log);
                Assert.True(h.Get<Button>("bPlay").Enabled);
            }
        }

        [Fact]
        public void ScpiTreeShowsHelpAndDoubleClickFillsInputAndScript()
        {
            using (Harness h = new Harness())
            {
                h.Open(new TestCollection(), Demo());
                TreeView tree = h.Get<TreeView>("treeSCPI");
                Assert.False(h.Get<SplitContainer>("splitMain_SCPI").Panel2Collapsed);
                Assert.True(tree.Nodes.ContainsKey("*IDN?"));

                TreeNode err = tree.Nodes["SYSTem"].Nodes["ERRor?"];
                tree.SelectedNode = err;
                Assert.Contains("Oldest entry of the error queue", h.Get<RichTextBox>("rMoreInfo").Text);
                Assert.Contains(":SYSTem:ERRor?", h.Get<RichTextBox>("rMoreInfo").Text);

                h.Click("newToolStripMenuItem_Click");
                RichTextBox script = h.Get<RichTextBox>("rScript");
                script.Text = "";
                err.EnsureVisible();
                Application.DoEvents();
                Rectangle b = err.Bounds;
                // The double-click is aimed 2 pixels inside the node's bounds so the hit test
                // finds err; EnsureVisible and DoEvents run first so those bounds are current.
                h.Click("treeSCPI_MouseDoubleClick", tree, new MouseEventArgs(MouseButtons.Left, 2, b.X + 2, b.Y + 2, 0));
                Assert.Equal("SYSTem:ERRor?", h.Get<TextBox>("tInput").Text);
                // The input box gets the command without the leading colon shown in the help, and
                // the script gets it as a Send line.
                Assert.Equal("Send SYSTem:ERRor?", script.Text);

                // Another family's tree from the SCPI menu.
                ToolStripMenuItem menu = h.Get<ToolStripMenuItem>("sCPIToolStripMenuItem");
                // The menu is filled as it opens, so this handler runs before its family submenus
                // are searched for the named item, whose tree has RMODe at the top level.
                h.Click("sSCPITreeToolStripMenuItem_DropDownOpening");
                menu.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripItem>())
                    .First(i => i.Text == "HMS-X").PerformClick();
                Assert.True(tree.Nodes.ContainsKey("RMODe"));
            }
        }

        [Fact]
        public void SwitchesInstrumentFromTheDeviceMenuAlsoAfterOneFailedToOpen()
        {
            using (Harness h = new Harness())
            {
                TestCollection col = new TestCollection();
                col.Devices.Add(new DeadIO());
                col.Devices.Add(h.Lan("HMP4040"));
                h.Open(col, null);
                ToolStripMenuItem menu = h.Get<ToolStripMenuItem>("deviceToolStripMenuItem");

                h.Click("TStripButton_Device_DropDownOpening");
                menu.DropDownItems[0].PerformClick();
                // Opening the dead connection fails; the 300 ms pump only gives that time to
                // happen, and its result is ignored.
                Harness.Pump(() => false, 300);
                h.Click("TStripButton_Device_DropDownOpening");
                // The dead entry stays checked after its failed open, and choosing the second
                // entry must still connect.
                Assert.True(((ToolStripMenuItem)menu.DropDownItems[0]).Checked);
                menu.DropDownItems[1].PerformClick();
                Assert.True(Harness.Pump(() => h.Log.Contains("HMP4040< MIVOMEX,HMP4040")), h.Log);
                // The tree has switched to the new instrument's family, which has an ARBitrary
                // node, and script playback is available.
                Assert.True(h.Get<TreeView>("treeSCPI").Nodes.ContainsKey("ARBitrary"));
                Assert.True(h.Get<Button>("bPlay").Enabled);
            }
        }

        [Fact]
        public void KeepsItsSettingsBetweenRunsAndTakesTheExplorersLanguage()
        {
            using (Harness h = new Harness())
            {
                global::Terminal.TerminalForm f = h.Open(new TestCollection(), null);
                f.Size = new Size(640, 480);
                h.Get<ToolStripMenuItem>("autoscrollToolStripMenuItem").Checked = false;
                h.Set("TimeStampFormat", "HH:mm");
                h.Click("sSCPITreeToolStripMenuItem_DropDownOpening");
                h.Get<ToolStripMenuItem>("sCPIToolStripMenuItem").DropDownItems.OfType<ToolStripMenuItem>()
                    .First(i => i.Text == "AutoSelect").PerformClick();
                // Exit stores the size, autoscroll, time stamp format and tree choice that the
                // next Open must bring back.
                h.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();
                Assert.True(f.IsDisposed);

                // The explorer's Global.set: four paths, then the language.
                string global = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellefen-Prisator\\HMExplorer\\GlobalSettings\\";
                Directory.CreateDirectory(global);
                using (Stream st = File.Create(global + "Global.set"))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Writes five BinaryFormatter string records, and the reopened form takes the
                    // fifth as its language.
                    foreach (string s in new[] { "a", "b", "c", "d", "de-DE" }) bf.Serialize(st, s);
                }

                f = h.Open(new TestCollection(), null);
                Assert.Equal(new Size(640, 480), f.Size);
                Assert.False(h.Get<ToolStripMenuItem>("autoscrollToolStripMenuItem").Checked);
                Assert.Equal("HH:mm", h.Get<string>("TimeStampFormat"));
                Assert.False(h.Get<bool>("OpenSCPITreeAutomatically"));
                Assert.Equal("Senden", h.Get<Button>("bSend").Text);
            }
        }
    }
}
