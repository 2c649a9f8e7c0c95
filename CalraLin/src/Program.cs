using System;
using System.Windows.Forms;

namespace CalraLin
{
    static class Program
    {
        /// <summary>
        /// Starts the program on its own, with the simulated collection (no explorer).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
