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
            // An exception from a window's event is reported and shown; the explorer goes on.
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                HMExceptionCreator.Create(e.Exception, ExceptionsPath);
                MessageBox.Show(e.Exception.Message, "HMExplorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            Application.Run(new MainForm());
        }
    }
}
