/*
 * Event-argument types the power worker hands to its subscribers: a received measurement with its
 * inrush FIFOs and register copies, completion and start notices, and ScpiError. ScpiError splits
 * an instrument error reply into a numeric code and a description. All properties are set in the
 * constructors and are read-only to callers, except ScpiError's command and error text.
 */
using System;
using TalteVan.Poweranalyzer;


namespace Power
{
    public class MeasurementIsReceivedEventArgs
    {
        /// <summary>
        /// Operation and Questioanable are copies of the worker's registers taken when the
        /// measurement was reported.
        /// </summary>
        public MeasurementIsReceivedEventArgs( PowerMeasurementItemList measurement, float[] fifoVoltage, float[] fifoCurrent, HMC8015OperationStatusRegisterClass operation, HMC8015QuestioanableStatusRegisterClass questioanable, Exception er, ScpiError scpierr)
        {
            
            this.Measurement = measurement;
            this.Error = er;
            this.Operation = operation;
            this.Questioanable = questioanable;
            this.ScpiError = scpierr;
            this.FifoCurrent = fifoCurrent;
            this.FifoVoltage = fifoVoltage;
        }
        public Exception Error { get; private set; }
        public PowerMeasurementItemList Measurement { get; private set; }
        public HMC8015OperationStatusRegisterClass Operation { get; private set; }
        public HMC8015QuestioanableStatusRegisterClass Questioanable { get; private set; }
        public ScpiError ScpiError { get; private set; }
        public float[] FifoVoltage { get; private set; }
        public float[] FifoCurrent { get; private set; }
    }

    public class MeasurementIsCompletedEventArgs{
        public MeasurementIsCompletedEventArgs(Exception er)
        {
            Error = er;
        }
        public Exception Error { get; private set; }
    }

    public class MeasurementIsStartedEventArgs
    {
        public MeasurementIsStartedEventArgs(int percent, Exception er)
        {
            Error = er;
            Percent = percent;
        }
        public int Percent { get; private set; }
        public Exception Error { get; private set; }
    }
    public class ScpiError
    {
        private string _ErrorString;
        public ScpiError(string error, string scpicommand)
        {
            // Both arguments must be non-null. Newlines are stripped before ErrorString is set, so
            // the parsing below sees the bare reply.
            ScpiCommand = scpicommand.Replace("\n","");
            ErrorString = error.Replace("\n","");
            // Local time at the moment these arguments are built, not when the instrument raised
            // the error.
            Time = DateTime.Now;
        }
        public int Code { get; private set; }
        public string Description { get; private set; }
        public string ScpiCommand { get; set; }
        public string ErrorString
        {
            get { return _ErrorString; }
            set
            {
                // Empty text means no error, and Code becomes int.MaxValue.
                if (value == null || value == "")
                {
                    Code = int.MaxValue;
                    Description = "";
                    _ErrorString = "";
                }
                else
                {
                    // Expects the SCPI form code,"text". For example, 0,"No error" splits into 0
                    // and No error" and gives Code 0 and Description No error. Any other shape
                    // leaves Code and Description unchanged (0 and null on a new object), and a
                    // non-numeric code makes int.Parse throw.
                    string[] items = value.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length == 2)
                    {
                        Code = int.Parse(items[0]);
                        Description = items[1].Replace("\n", "").Replace("\"","");
                    }
                    _ErrorString = value;
                }
            }
        }
        public DateTime Time { get; private set; }
    }
}
