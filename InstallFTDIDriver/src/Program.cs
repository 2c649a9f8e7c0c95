/*
 * Copies two DLLs embedded as resources into the SysWOW64 and System directories in four
 * independent steps, each calling CreateFile with a MemoryStream over the resource bytes. Each
 * step has its own try block, so a failure shows a message box tagged with its step number and the
 * later steps still run.
 */
using System;
using System.Windows.Forms;

namespace InstallFTDIDriver
{
    class Program
    {
        static void Main(string[] args)
        {

            string path = "";

            // The SysWOW64 path comes from lowercasing the System folder and replacing "system32",
            // so "C:\Windows\System32" becomes "c:\windows\syswow64"; if no "system32" appears,
            // the path stays the System folder.
            try
            {
                //create 64bit ftdi file
                path = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower().Replace("system32", "syswow64") + "\\" + "ftd2xx64.dll";
                CreateFile(path, new System.IO.MemoryStream(InstallFTDIDriver.Properties.Resources.ftd2xx64));

            }
            catch (System.IO.DirectoryNotFoundException)
            {
                //ignore if the sys dir is not found
            }
            catch (Exception e)
            {
                MessageBox.Show("Step 1:" + e.Message);
            }

            try
            {
                //create 32bit ftdi file
                path = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower().Replace("system32", "syswow64") + "\\" + "ftd2xx.dll";
                CreateFile(path, new System.IO.MemoryStream(InstallFTDIDriver.Properties.Resources.ftd2xx));

            }
            catch (System.IO.DirectoryNotFoundException)
            {
                //ignore if the sys dir is not found
            }
            catch (Exception e)
            {
                MessageBox.Show("Step 2:" + e.Message);
            }

            // Unlike steps 1 and 2, a missing directory is not ignored here; it is reported in a
            // message box like any other error.
            try
            {
                //create 64bit ftdi file
                path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ftd2xx64.dll";
                CreateFile(path, new System.IO.MemoryStream(InstallFTDIDriver.Properties.Resources.ftd2xx64));

            }
            catch (Exception e)
            {
                MessageBox.Show("Step 3:" + e.Message);
            }

            try
            {
                //create 32bit ftdi file
                path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ftd2xx.dll";
                CreateFile(path, new System.IO.MemoryStream(InstallFTDIDriver.Properties.Resources.ftd2xx));

            }
            catch (Exception e)
            {
                MessageBox.Show("Step 4:" + e.Message);
            }
        }

        /// <summary>
        /// Writes the stream's content only when no file exists at that path, so an existing file
        /// is never overwritten or compared.
        /// </summary>
        private static void CreateFile(string file, System.IO.Stream s)
        {
            if (!System.IO.File.Exists(file))
            {
                System.IO.Stream f = System.IO.File.Open(file, System.IO.FileMode.OpenOrCreate);
                // The buffer is sized from the stream length, and the resource is read with one
                // call and written with one call.
                byte[] data = new byte[s.Length];
                s.Read(data, 0, data.Length);
                f.Write(data, 0, data.Length);
                f.Close();
                // The input stream is closed only when a file was written; when the file already
                // exists it is left open.
                s.Close();
            }
        }
    }
}
