/*
 * Looks up a device's icon in the DeviceIcon resources by its type name plus a size suffix,
 * falling back to a same-sized placeholder and a console message when no resource matches.
 */
using System;
using System.Drawing;
using TalteVan;
using BriviNor;
using TalteVan.Icons;

namespace TalteVan.Icons
{
    public static class HMIcons
    {
        public static Image GetImage(DeviceType Device, bool IsSmall)
        {
            Object im;
            // The key is the enum name plus "_32" when small, otherwise "_64".
            if (IsSmall)
                im = DeviceIcon.ResourceManager.GetObject(Device.ToString() + "_32");
            else
                im = DeviceIcon.ResourceManager.GetObject(Device.ToString() + "_64");
            if (im != null)
            {
                return (Image)im;
            }
            else
            {
                Console.WriteLine("Not found image for {0}, IsSmall {1}", Device, IsSmall);
                // Fallback keeps the requested size.
                if (IsSmall)
                    return DeviceIcon.NotFound_32;
                else
                    return DeviceIcon.NotFound_64;
            }
        }
    }
}
