/*
 * Asks this oscilloscope for its device name with "syst:dev?", strips every newline from the
 * reply, and closes the port only if this call opened it.
 */
namespace TalteVan.Oscilloscope 
{
    class HMO3522 : HOscilloscope
    {
        public override string GetName()
        {
            bool open;
            if (IO.IsOpen()) open = true;
            else
            {
                open = false;
                IO.Open();
            }
            IO.Write("syst:dev?\n");
            string dev = Read_From_Device();
            while (dev.Contains("\n"))
                dev = dev.Remove(dev.IndexOf('\n'), 1);
            if (!open)
                IO.Close();
            return (dev);
        }
    }
}
