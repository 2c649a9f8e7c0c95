using System;
using System.Windows.Forms;

namespace HMExplorer
{
    static class Program
    {
        /// <summary>
        /// Folder of the .hmex reports that HMExceptionCreator writes and FormHMException shows.
        /// </summary>
        public static String ExceptionsPath = MainForm.SettingsPathGlobal + "Errors\\";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
