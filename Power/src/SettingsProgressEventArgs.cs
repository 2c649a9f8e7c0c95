/*
 * Carries one step of a settings read or write to subscribers: the progress percent, the command
 * text, and the instrument's error reply wrapped in a ScpiError whose command is that step.
 */
using System;
using TalteVan.Poweranalyzer;
namespace Power
{
    public class SettingsProgressEventArgs
    {
        public SettingsProgressEventArgs(int percent, string step,string scpiError , Exception er, HMC8015SettingsClass settings)
        {
            this.Error = er;
            this.Percent = percent;
            this.Step = step;
            this.Settings = settings;
            ScpiError = new ScpiError(scpiError, step);
        }
        public int Percent { get; private set; }
        public string Step { get; private set; }
        public ScpiError ScpiError { get; private set; }
        public Exception Error { get; private set; }
        public HMC8015SettingsClass Settings { get; private set; }
    }
}
