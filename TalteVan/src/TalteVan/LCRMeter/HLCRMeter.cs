/*
 * Wraps a MivomexIO link, and Open and Close pass straight through to it, so IO must be assigned
 * first. GetName and GetFirmware are virtual and here return an empty string and 0.
 */
namespace TalteVan.LCRMeter
{
    /// <summary>
    /// Summary description for HLCRMeter.
    /// </summary>
    public class HLCRMeter
    {
        public BriviNor.MivomexIO IO;
        public string Error = "";

        public HLCRMeter()
        {
        }

        public virtual string GetName()
        {
            return "";
        }

        public void Open()
        {
            IO.Open();
        }
        public void Close()
        {
            IO.Close();
        }

        public virtual double GetFirmware()
        {
            return 0;
        }
    }
}
