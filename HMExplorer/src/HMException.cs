/*
 * Builds, saves and reloads crash reports for the running application. HMExceptionCreator.Create
 * fills an HMException with timing, OS, culture, process, thread and loaded-assembly details plus
 * the caught exception, then calls Save, which writes each value as a separate BinaryFormatter
 * object in a fixed order. Open reads the version value first and hands the rest of the stream to
 * a per-version reader that reads back in that same order, with ReportBinder limiting which types
 * may be rebuilt. GetAllValues then flattens a loaded or created report into label/value rows for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace HMExplorer
{
    public class HMException
    {
        /// <summary>
        /// Written first by Save and used by Open to choose a reader, so any change to the field
        /// order needs a new version and a matching reader.
        /// </summary>
        public float Version { get { return 0.2f; } }

        public string FileName { get; set; }

        public HMException()
        {

        }


        public DateTime ReportDate { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Holds the date derived from the assembly build number in Create, shown as
        /// "CreationDate".
        /// </summary>
        public DateTime _BuildDate { get; set; }

        public string OSVersion { get; set; }
        public string CurrentInputLanguage { get; set; }
        public string CurrentCulture { get; set; }


        /// <summary>
        /// Holds user processor time in ticks (100-nanosecond units), not a time-of-day count.
        /// </summary>
        public long _tickCount { get; set; }
        public TimeSpan _timeSpanProcTime { get; set; }
        public int ProcessID { get; set; }
        public int ThreadsCount { get; set; }
        public int ManagedThreadId { get; set; }

        public string ExecutablePath { get; set; }
        public string ProductVersion { get; set; }
        public string ProcessName { get; set; }
        public string VersionSW { get; set; }

        public Exception Error { get; set; }

        public int LoadedAssemblies { get; set; }
        public string[] Assemblies { get; set; }







        /// <summary>
        /// Writes one serialized object per value, so V02 must read the same values with the same
        /// types in exactly this order, including ProductVersion appearing twice. Any exception,
        /// including a null Assemblies array, is caught and reported in a message box instead of
        /// being thrown.
        /// </summary>
        public void Save()
        {
            try
            {
                Stream s = File.Open(FileName, FileMode.OpenOrCreate);
                if (s != null)
                {
                    BinaryFormatter bf = new BinaryFormatter();

                    bf.Serialize(s, Version);
                    bf.Serialize(s, ReportDate);
                    bf.Serialize(s, FileName);
                    bf.Serialize(s, StartTime);
                    bf.Serialize(s, _BuildDate);
                    bf.Serialize(s, CurrentInputLanguage);
                    bf.Serialize(s, CurrentCulture);

                    bf.Serialize(s, _tickCount);
                    bf.Serialize(s, _timeSpanProcTime);
                    bf.Serialize(s, ProcessID);
                    bf.Serialize(s, ThreadsCount);
                    bf.Serialize(s, ManagedThreadId);


                    bf.Serialize(s, ExecutablePath);
                    bf.Serialize(s, ProductVersion);
                    bf.Serialize(s, ProcessName);
                    bf.Serialize(s, ProductVersion);
                    bf.Serialize(s, VersionSW);
                    bf.Serialize(s, OSVersion);

                    // A placeholder exception is written when none was set, so V02 can always read
                    // an Exception at this position.
                    if (Error == null)
                        Error = new Exception();
                    bf.Serialize(s, Error);

                    // The count goes before the names so V02 can size its array; Create sets both
                    // from the same array, so they agree.
                    bf.Serialize(s, LoadedAssemblies);
                    foreach (string assembly in Assemblies)
                    {
                        bf.Serialize(s, assembly);
                    }

                    s.Close();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Can not creat error report because of {0}", ex.Message));
            }


        }
        /// <summary>
        /// Reads the leading version and dispatches on it; for an unrecognized version nothing else
        /// is read and the properties keep their previous values.
        /// </summary>
        public void Open(string file)
        {
            Stream s = File.OpenRead(file);
            BinaryFormatter bf = new BinaryFormatter();
            // Without this binder the formatter would resolve whatever types the file names.
            bf.Binder = new ReportBinder();

            float ver = (float)bf.Deserialize(s);
            switch (ver)
            {
                case 0.2f: V02(s, bf); break;
            }

            s.Close();

        }

        /// <summary>
        /// Resolves the type each stored object names and refuses anything outside the report's
        /// expected shapes.
        /// </summary>
        private sealed class ReportBinder : SerializationBinder
        {
            private static readonly Type[] allowed = { typeof(float), typeof(string), typeof(DateTime), typeof(TimeSpan), typeof(int), typeof(long), typeof(byte[]), typeof(object[]) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                // Accepts the listed primitive and array types, any enum, any Exception-derived
                // type and types whose full name starts with ListDictionaryInternal; a name that
                // does not resolve yields null from Type.GetType and falls through to the
                // exception.
                if (t != null && (allowed.Contains(t) || t.IsEnum || typeof(Exception).IsAssignableFrom(t) || t.FullName.StartsWith("System.Collections.ListDictionaryInternal")))
                    return t;
                throw new SerializationException("Unexpected type in report: " + typeName);
            }
        }

        /// <summary>
        /// Reader for version 0.2 files; it mirrors the write order in Save one value at a time,
        /// and each cast fails if the stored object has a different type.
        /// </summary>
        private void V02(Stream st, BinaryFormatter bf)
        {
            ReportDate = (DateTime)bf.Deserialize(st);
            FileName = (string)bf.Deserialize(st);
            StartTime = (DateTime)bf.Deserialize(st);
            _BuildDate = (DateTime)bf.Deserialize(st);
            CurrentInputLanguage = (string)bf.Deserialize(st);
            CurrentCulture = (string)bf.Deserialize(st);

            _tickCount = (long)bf.Deserialize(st);
            _timeSpanProcTime = (TimeSpan)bf.Deserialize(st);
            ProcessID = (int)bf.Deserialize(st);
            ThreadsCount = (int)bf.Deserialize(st);
            ManagedThreadId = (int)bf.Deserialize(st);


            ExecutablePath = (string)bf.Deserialize(st);
            ProductVersion = (string)bf.Deserialize(st);
            ProcessName = (string)bf.Deserialize(st);
            ProductVersion = (string)bf.Deserialize(st);
            VersionSW = (string)bf.Deserialize(st);
            OSVersion = (string)bf.Deserialize(st);

            Error = (Exception)bf.Deserialize(st);

            LoadedAssemblies = (int)bf.Deserialize(st);
            // Reads exactly LoadedAssemblies strings, so a count that disagrees with the written
            // names would misread the stream.
            Assemblies = new string[LoadedAssemblies];
            for (int i = 0; i < LoadedAssemblies; i++)
            {
                Assemblies[i] = (string)bf.Deserialize(st);
            }



        }

        // For Show 

        public string[][] GetAllValues()
        {
            // Each row is a two-element label/value pair. OSVersion, Error and Assemblies must be
            // set, as they are after Create or a successful version 0.2 Open, or the calls on them
            // throw.
            List<string[]> list = new List<string[]>();
            // Date and Times 
            list.Add(new string[] { "ReportDate", ReportDate.ToString() });
            list.Add(new string[] { "StartTime", StartTime.ToString() });
            list.Add(new string[] { "CreationDate", _BuildDate.ToString() });
            // OS Stuff
            list.Add(new string[] { "OSVersion", OSVersion.ToString() });
            list.Add(new string[] { "CurrentInputLanguage", CurrentInputLanguage });
            list.Add(new string[] { "CurrentCulture", CurrentCulture });
            // Process and Thread stuff
            list.Add(new string[] { "TickCount", _tickCount.ToString() });
            list.Add(new string[] { "TimeSpanProcTime", _timeSpanProcTime.ToString() });
            list.Add(new string[] { "ProcessID", ProcessID.ToString() });
            list.Add(new string[] { "ThreadsCount", ThreadsCount.ToString() });
            list.Add(new string[] { "ManagedThreadId", ManagedThreadId.ToString() });
            // Application Stuff
            list.Add(new string[] { "ExecutablePath", ExecutablePath });
            list.Add(new string[] { "ProductVersion", ProductVersion });
            list.Add(new string[] { "ProcessName", ProcessName });
            list.Add(new string[] { "VersionSW", VersionSW });


            // Error info
            list.Add(new string[] { "Error.Source", Error.Source });
            list.Add(new string[] { "Error.Message", Error.Message });
            if (Error.InnerException != null)
                list.Add(new string[] { "Error.InnerException", Error.InnerException.ToString() });
            // A missing stack trace becomes an empty string, giving a heading row with no frame
            // rows; otherwise each CRLF-separated frame gets its own row with an empty label.
            string[] st = (Error.StackTrace ?? "").Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            list.Add(new string[] { "Error.StackTrace", "" });
            foreach (string item in st)
            {
                list.Add(new string[] { "", item });
            }
            if (Error.TargetSite != null)
                list.Add(new string[] { "Error.TargetSite", Error.TargetSite.ToString() });


            foreach (string assembly in Assemblies)
            {
                list.Add(new string[] { "Assemblies", assembly });
            }

            return list.ToArray();


        }
    }
    /// <summary>
    /// Gathers the current process and environment details into a new report and saves it in one
    /// call.
    /// </summary>
    public static class HMExceptionCreator
    {
        public static void Create(Exception e, string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // The name is the directory, a backslash and the current local time as
            // year_month_day_hourminutesecond with a .hmex extension, so two reports made within
            // the same second get the same name.
            string file = string.Format("{0}\\{1:yyyy}_{1:MM}_{1:dd}_{1:HH}{1:mm}{1:ss}.hmex", path, System.DateTime.Now);


            HMException EE = new HMException();

            EE.FileName = file;
            EE.ReportDate = System.DateTime.Now;
            EE.StartTime = System.Diagnostics.Process.GetCurrentProcess().StartTime;
            // Counts Version.Build days forward from the base day in the code; a build number of
            // 31 gives the day 31 days after that base.
            EE._BuildDate = new System.DateTime(2000, 01, 01).AddDays(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build);
            EE.OSVersion = System.Environment.OSVersion.VersionString;
            EE.CurrentInputLanguage = System.Windows.Forms.Application.CurrentInputLanguage.LayoutName;
            EE.CurrentCulture = System.Windows.Forms.Application.CurrentCulture.Name;

            EE._tickCount = System.Diagnostics.Process.GetCurrentProcess().UserProcessorTime.Ticks;
            EE._timeSpanProcTime = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
            EE.ProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;
            EE.ThreadsCount = System.Diagnostics.Process.GetCurrentProcess().Threads.Count;
            EE.ManagedThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            EE.ExecutablePath = System.Windows.Forms.Application.ExecutablePath;
            EE.ProductVersion = System.Windows.Forms.Application.ProductVersion;
            EE.ProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            EE.VersionSW = System.Environment.Version.ToString();

            // Every assembly loaded into the current application domain is recorded by its display
            // string.
            Assembly[] Refrences = AppDomain.CurrentDomain.GetAssemblies();
            EE.LoadedAssemblies = Refrences.Length;
            List<string> lst = new List<string>();
            foreach (Assembly ass in Refrences)
            {
                lst.Add(ass.ToString());
            }
            EE.Assemblies = lst.ToArray();

            EE.Error = e;

            EE.Save();

        }
    }
}
