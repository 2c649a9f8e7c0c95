using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviNor
{
    /// <summary>
    /// Class for convert Device string to Enum of supported devices
    /// </summary>
    public static class DeviceToEnum
    {
        /// <summary>
        /// Check is Device presented in the list
        /// </summary>
        /// <param name="Device">Device as string</param>
        /// <param name="Arr">array of devices to search</param>
        /// <returns></returns>
        public static bool Contains(string Device,DeviceType[] Arr)
        {
            foreach (DeviceType enumDevice in Arr)
            {
                // Compares against the enum name, case-sensitively.
                if (enumDevice.ToString() == Device) return true; //Has that device in list
            }
            return false;
        }

        /// <summary>
        /// Convert string with devices to enums its, using predefined format
        /// </summary>
        /// <param name="StringWithDevices"></param>
        /// <returns></returns>
        public static DeviceType[] ConvertStringToEnums(string StringWithDevices)
        {
            System.Console.WriteLine("Convert supported devices from string");
            while (StringWithDevices.Contains("-")) StringWithDevices = StringWithDevices.Remove(StringWithDevices.IndexOf("-"), 2);
            StringWithDevices = StringWithDevices.Replace(".", ""); //On EN version of HMO2522 Floating point is "Floating point"
            DeviceType[] ret = new DeviceType[] { DeviceType.NONE };
            // An empty string yields a single NONE.
            if (StringWithDevices == "") return ret;
            else
            {
                System.Console.WriteLine(StringWithDevices);
                try
                {
                    string[] DevicesSeparate = StringWithDevices.Split(',');
                    ret = new DeviceType[DevicesSeparate.Length];

                    Type ThisClass = typeof(DeviceType);

                    for (int i = 0; i < DevicesSeparate.Length; i++)
                    {
                        try
                        {
                            // A part that does not parse becomes UNKNOW at the same index, so
                            // every comma-separated part keeps its position in the result.
                            ret[i] = (DeviceType)Enum.Parse(ThisClass, DevicesSeparate[i]);
                        }
                        catch (Exception Err)
                        {
                            ret[i] = DeviceType.UNKNOW;
                            System.Console.WriteLine(Err.Message);
                        }
                    }
                }
                catch (Exception Err)
                {
                    System.Console.WriteLine("String can not be converted to DeviceType\nString: {0}\nMessage: {1}", StringWithDevices, Err.Message);
                }
                return ret;
            }
        }

        public static DeviceType ConvertStringToEnum(string StringWithDevice)
        {
            System.Console.WriteLine("Convert supported devices from string");
            // Unlike ConvertStringToEnums, only the first '-' and the character after it are
            // removed.
            if (StringWithDevice.Contains("-")) StringWithDevice = StringWithDevice.Remove(StringWithDevice.IndexOf("-"), 2);
            StringWithDevice = StringWithDevice.Replace(".", ""); //On EN version of HMO2522 Floating point is "Floating point"
            DeviceType ret = DeviceType.NONE;
            try
            {
                ret = (DeviceType)Enum.Parse(typeof(DeviceType), StringWithDevice);
            }
            catch 
            {
                ret = DeviceType.UNKNOW;
            }
                return ret;
        }
    }
}
