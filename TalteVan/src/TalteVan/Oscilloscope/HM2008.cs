/*
 * Asks this oscilloscope for its device name with "syst:dev?". It removes the first newline and
 * the first carriage return from the reply, and closes the port only if this call opened it.
 */
namespace TalteVan.Oscilloscope
{
    class HM2008 : HOscilloscope
    {
        public override string GetName()
        {
            bool open;
            if (IO.IsOpen())
                open = true;
            else
            {
                open = false;
                IO.Open();
            }
            IO.Write("syst:dev?\n");
            string dev = Read_From_Device();
            if (dev.Contains("\n"))
                dev = dev.Remove(dev.IndexOf('\n'), 1);
            if (dev.Contains("\r"))
                dev = dev.Remove(dev.IndexOf('\r'), 1);
            if (!open)
                IO.Close();
            return (dev);
        }
    }
}
