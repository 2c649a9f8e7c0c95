/*
 * Records power measurement lists that a bgPowerWorker raises through MeasurementIsReceived, and
 * feeds the same lists into trend-chart buffers. Each class attaches its handler when Worker is
 * assigned a non-null value, and each skips events whose operation is not an updating event. The
 * recorder writes only after StartRecord is set to true. That opens or truncates the file built
 * from StreamPath, StreamFileName and StreamFormat, and copies the separators. Setting it false
 * closes the file.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZedGraph;
using TalteVan.Poweranalyzer;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Power
{
    public class PowerMeasurementRecorder
    {
        private bgPowerWorker _Worker;
        /// <summary>
        /// Set when recording starts so the first CSV write puts a header row before the first data
        /// row.
        /// </summary>
        private bool RecordNeedHeader;
        /// <summary>
        /// Opened by StartRecord(true) and closed by StartRecord(false); written only while
        /// _StartRecord is true.
        /// </summary>
        private FileStream stream;

        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                }
            }
        }

        /// <summary>
        /// Only updating events reach the file; any other event returns without writing.
        /// </summary>
        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (!e.Operation.IsUpdatingEvent)
                return;
            AddMeasument(e.Measurement);
        }

        public string StreamPath { get; set; }
        public string StreamEndOfLine { get; set; }
        public string StreamValuesSeparator { get; set; }
        public string StreamDecemalSeparator { get; set; }
        public string StreamFileName { get; set; }
        public HMPowerMeterMeasumentListWriterFormat StreamFormat { get; set; }

        /// <summary>
        /// With the constructor defaults, CSV gives C:\temp.csv and BIN gives C:\temp.power; any
        /// other format gives an empty path.
        /// </summary>
        public string StreamFilePath
        {
            get
            {
                switch (StreamFormat)
                {
                    case HMPowerMeterMeasumentListWriterFormat.CSV:
                        return Path.Combine(StreamPath, StreamFileName + ".csv");
                    case HMPowerMeterMeasumentListWriterFormat.BIN:
                        return Path.Combine(StreamPath, StreamFileName + ".power");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Copies of the public separators taken at each start, so changing the public properties
        /// mid-recording affects only the next recording.
        /// </summary>
        private string _StreamEndOfLine { get; set; }
        private string _StreamValuesSeparator { get; set; }
        private string _StreamDecemalSeparator { get; set; }

        private bool _StartRecord { get; set; }

        public bool StartRecord
        {
            get { return _StartRecord; }
            set
            {
                if (value)
                {
                    try
                    {
                        // An existing file is truncated, not appended to, so each start replaces
                        // what an earlier recording wrote.
                        if (!File.Exists(StreamFilePath))
                            stream = File.Create(StreamFilePath);
                        else
                            stream = new FileStream(StreamFilePath, FileMode.Truncate);
                    }
                    catch (Exception e)
                    {
                        // If opening fails, the error is shown and recording stays off; the header
                        // flag and separator copies keep their previous values.
                        MessageBox.Show("FileStream:" + e.Message);
                        _StartRecord = false;
                        return;
                    }              
                    RecordNeedHeader = true;
                    _StreamEndOfLine = StreamEndOfLine;
                    _StreamValuesSeparator = StreamValuesSeparator;
                    _StreamDecemalSeparator = StreamDecemalSeparator;
                    _StartRecord = true;
                }
                else
                {
                    _StartRecord = false;
                    // The stream is null until a start has succeeded, so stopping before then only
                    // clears the flag.
                    if (stream != null)
                        stream.Close();             
                }
            }
        }

        public PowerMeasurementRecorder()
        {
            StreamFormat = HMPowerMeterMeasumentListWriterFormat.CSV;
            StreamEndOfLine = "\n";
            StreamValuesSeparator = ";";
            StreamDecemalSeparator = ",";
            StreamPath = @"C:\";
            StreamFileName = "temp";
        }

        /// <summary>
        /// Returns true in every case, whether a row was written, recording was off, or writing was
        /// disabled.
        /// </summary>
        public bool AddMeasument(TalteVan.Poweranalyzer.PowerMeasurementItemList measurement)
        {
            if (_StartRecord)
            {
                if (stream.CanWrite)
                {
                    switch (StreamFormat)
                    {
                        case HMPowerMeterMeasumentListWriterFormat.BIN:
                            // Each list is appended as its own serialized object, with no header
                            // or separators.
                            BinaryFormatter binformatter = new BinaryFormatter();
                            binformatter.Serialize(stream, measurement);
                            break;
                        case HMPowerMeterMeasumentListWriterFormat.CSV:
                            System.Text.ASCIIEncoding converter = new System.Text.ASCIIEncoding();                           
                            string AddString = "";
                            // Header row is "SystemTime" followed by each item's Type, each with a
                            // trailing separator, e.g. "SystemTime;A;B;" then the end of line.
                            if (RecordNeedHeader)
                            {
                                //Skriv ut header                       
                                AddString = AddString + "SystemTime" + _StreamValuesSeparator;
                                foreach (PowerMeasurementItem mea in measurement)
                                    AddString = AddString + mea.Type + _StreamValuesSeparator;
                                AddString = AddString + _StreamEndOfLine;
                                RecordNeedHeader = false;
                            }
                            //Skriv ut data
                            AddString = AddString + System.DateTime.Now.ToString() + _StreamValuesSeparator;
                            foreach (PowerMeasurementItem mea in measurement)
                            {
                                // Values are formatted in the current culture, and its currency
                                // decimal separator is swapped for the configured one. For
                                // example, with "." in the culture and the default ",", 1.5 is
                                // written as 1,5 followed by ";".
                                string decemalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
                                AddString = AddString + mea.Value.ToString().Replace(decemalSeparator, _StreamDecemalSeparator) + _StreamValuesSeparator; 
                            }
                            AddString = AddString + _StreamEndOfLine;
                            // ASCII encoding gives one byte per character, so the string length
                            // equals the byte count; non-ASCII characters become '?'.
                            stream.Write(converter.GetBytes(AddString), 0, AddString.Length);
                            break;
                    }
                }
                else
                {
                     // Stopping through the property closes the stream before the message is
                     // shown, so later calls write nothing.
                     StartRecord = false;
                     MessageBox.Show("Can't write to file. Logging will be disabled");
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Keeps one circular buffer per charted quantity, filled from the worker's updating events.
    /// </summary>
    public class TrendchartClass
    {
        private bgPowerWorker _Worker;

        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                if (_Worker != null)
                {
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
                }
            }
        }

        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (!e.Operation.IsUpdatingEvent)
                return;
            AddMeasument(e.Measurement);
        }

        public ulong MeasumentCounter { get; private set; }
        public CircularBufferList MeasumentCurves { get; set; }
        public TrendchartClass()
        {
            // Starts with a single default buffer; more curves are added through MeasumentCurves.
            MeasumentCurves = new CircularBufferList();
            MeasumentCurves.AddCurve(new CircularBuffer());
        }

        /// <summary>
        /// Empties every buffer and zeroes the counter but keeps the buffers themselves in the
        /// list.
        /// </summary>
        public void ResetMeasurment()
        {
            foreach (CircularBuffer cb in MeasumentCurves)
            {
                cb.Clear();
            }
            MeasumentCounter = 0;
        }

        private void AddMeasument(TalteVan.Poweranalyzer.PowerMeasurementItemList measurement)
        {
            foreach (CircularBuffer cb in MeasumentCurves)
            {
                // Each buffer takes the item matching its own Type from the list, paired with the
                // list's Time.
                cb.Add(measurement.Time, measurement[cb.Type].Value);
            }
            // Counts received lists, not individual points, so one event adds one however many
            // curves exist.
            MeasumentCounter++;
        }
    }
}
