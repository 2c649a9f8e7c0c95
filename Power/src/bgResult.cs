/*
 * Bundle that the worker jobs pass through ReportProgress to bg_ProgressChanged. State tells which
 * event it feeds, and the other fields carry that job's data. Nothing changes after construction.
 */
using System;
using TalteVan.Poweranalyzer;

namespace Power
{
    class bgResult
    {
        public bgState State { get; private set; }
        public string Step { get; private set; }
        public string ScpiError { get; private set; }
        public PowerMeasurementItemList Measurement { get; private set; }
        public float[] FifoVoltage { get; private set; }
        public float[] FifoCurrent { get; private set; }
        public HMC8015SettingsClass Settings { get; private set; }
        public HMC8015OperationStatusRegisterClass Operation { get; private set; }
        public HMC8015QuestioanableStatusRegisterClass Questioanable { get; private set; }
        /// <summary>
        /// Never assigned in this class, so it is always null.
        /// </summary>
        public Exception Error { get; private set; }
        public bgResult(bgState State, PowerMeasurementItemList Measurement, float[] fifoVoltage, float[] fifoCurrent, HMC8015SettingsClass settings, string step, string scpierror)
        {
            this.State = State;
            this.Measurement = Measurement;
            // Null FIFOs become empty arrays, so event handlers can always read Length.
            if (fifoVoltage == null)
            {
                FifoVoltage = new float[0];
            }
            else
            {
                FifoVoltage = fifoVoltage;
            }
            if (fifoCurrent == null)
            {
                FifoCurrent = new float[0];
            }
            else
            {
                FifoCurrent = fifoCurrent;
            }
            
            // Reports without settings, such as the started report and the first write or read
            // report, leave Operation and Questioanable null.
            this.Settings = settings;
            // The registers are copied on the worker thread: its next pass overwrites the live
            // objects before the report reaches the UI thread.
            if (settings != null)
            {
                this.Operation = settings.OperationRegister.Copy();
                this.Questioanable = settings.QuestioanableRegister.Copy();
            }
            this.Step = step;
            this.ScpiError = scpierror;
        }
    }
}
