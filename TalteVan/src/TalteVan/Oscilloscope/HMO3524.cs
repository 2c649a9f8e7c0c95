/*
 * Queries the instrument's name, opening the connection only when closed and closing it again
 * afterwards, then returns the reply with newlines removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviNor;

namespace TalteVan.Oscilloscope
{
    class HMO3524 : HOscilloscope
    {
        public override string GetName()
        {
            bool open;
            if (IO.IsOpen())
            {
                open = true;
            }
            else
            {
                open = false;
                IO.Open();
            }
            IO.Write("syst:dev?\n");
            string name = Read_From_Device();
            // Removes every newline, not only a trailing one: "a\nb\n" becomes "ab".
            while (name.Contains("\n"))
            {
                name = name.Remove(name.IndexOf('\n'), 1);
            }
            if (!open)
                IO.Close();
            return name;
        }
    }
}
