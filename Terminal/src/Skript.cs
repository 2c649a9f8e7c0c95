using System;
using System.Drawing;
using System.Windows.Forms;

namespace Terminal
{
    /// <summary>
    /// Script engine of the terminal. A script is the text of the script box, one line per step:
    /// "Send &lt;command&gt;" sends the command, every other line (comments, blank lines) is
    /// skipped. The form's timer fetches one step per tick through NextCommand; a query
    /// (a command with '?') holds the timer until its reply has arrived.
    /// </summary>
    public class Skript
    {
        public const string Keyword = "Send ";

        public static string StarttextDE = "// SCPI-Skript: jede Zeile \"Send <Befehl>\" sendet den Befehl an das Gerät.\n" +
                                           "// Eine Abfrage (Befehl mit '?') hält das Skript an, bis die Antwort da ist.\n" +
                                           "// Alle anderen Zeilen werden übersprungen.\n" +
                                           "Send *IDN?\n";
        public static string StarttextEN = "// SCPI script: each line \"Send <command>\" sends the command to the device.\n" +
                                           "// A query (command with '?') holds the script until its reply has arrived.\n" +
                                           "// All other lines are skipped.\n" +
                                           "Send *IDN?\n";

        private RichTextBox Box;
        private string[] Lines = new string[0];
        private int Position = 0;
        private bool Colouring = false;

        public bool SkriptIsRunning { get; private set; }

        public Skript(ref RichTextBox box)
        {
            this.Box = box;
            this.SkriptIsRunning = false;
        }

        /// <summary>
        /// Takes the current text of the script box and starts again at its first line.
        /// </summary>
        public void ReStart()
        {
            this.Lines = this.Box.Text.Replace("\r", "").Split('\n');
            this.Position = 0;
            this.SkriptIsRunning = true;
        }

        /// <summary>
        /// Returns the command of the next line, or "" for a line without one. After the last line
        /// the script is no longer running.
        /// </summary>
        public string NextCommand()
        {
            string command = "";
            if (this.Position < this.Lines.Length)
            {
                string line = this.Lines[this.Position].Trim();
                if (line.StartsWith(Keyword, StringComparison.OrdinalIgnoreCase))
                {
                    command = line.Substring(Keyword.Length).Trim();
                }
                this.Position++;
            }
            if (this.Position >= this.Lines.Length)
            {
                this.SkriptIsRunning = false;
            }
            return command;
        }

        public int GetSkriptMaxLength()
        {
            return this.Lines.Length;
        }

        public int GetSkriptFortschritt()
        {
            return this.Position;
        }

        public void Stop()
        {
            this.SkriptIsRunning = false;
        }

        /// <summary>
        /// Colours the keyword of every "Send" line after the text has changed.
        /// </summary>
        public void TextChangedAll()
        {
            if (this.Colouring) { return; }
            this.Colouring = true;
            int selStart = this.Box.SelectionStart;
            int selLength = this.Box.SelectionLength;
            int lineStart = 0;
            foreach (string line in this.Box.Text.Split('\n'))
            {
                HighlightInfo word = new HighlightInfo();
                word.wordStart = lineStart;
                word.wordLength = line.StartsWith(Keyword, StringComparison.OrdinalIgnoreCase) ? Keyword.Length - 1 : 0;
                word.wordEnd = word.wordStart + word.wordLength;
                this.Box.Select(lineStart, line.Length);
                this.Box.SelectionColor = Color.Black;
                if (word.wordLength > 0)
                {
                    this.Box.Select(word.wordStart, word.wordLength);
                    this.Box.SelectionColor = Color.Blue;
                }
                lineStart += line.Length + 1;
            }
            this.Box.Select(selStart, selLength);
            this.Colouring = false;
        }
    }
}
