/*
 * Presents the explorer's item list to the modules as a device collection. Only items of type
 * Device or DeviceUser count, and lookup and listing scan the list the main form hands in. Adding
 * a device or scanning for devices is passed back to that form.
 */
using System;
using System.Collections.Generic;
using BriviNor;
using Dalsavik;
using TalteVan.Icons;

namespace HMExplorer
{
    /// <summary>
    /// The devices of the explorer as the modules see them: every Device and DeviceUser item.
    /// </summary>
    public class ExplorerCollection : MivomexIOCollection
    {
        /// <summary>
        /// The main form's list is held by reference, so each call sees the items as they are at
        /// that moment.
        /// </summary>
        List<HItem> items;
        MainForm main;

        public ExplorerCollection(List<HItem> ItemsH, MainForm Main)
        {
            items = ItemsH;
            main = Main;
        }
        public override bool Contains(MivomexIO io)
        {
            foreach (HItem h in items)
                if (h.IO == io && (h.Type == ItemType.Device || h.Type == ItemType.DeviceUser)) return true;
            return false;
        }
        public override MivomexIOCollectionItem[] GetItems()
        {
            return GetItems(new DeviceType[] { DeviceType.All });
        }
        /// <summary>
        /// Devices whose type is in the list; DeviceType.All (0) in the list means every device.
        /// </summary>
        public override MivomexIOCollectionItem[] GetItems(DeviceType[] OnlyThisDevices)
        {
            List<MivomexIOCollectionItem> ret = new List<MivomexIOCollectionItem>();
            foreach (HItem h in items)
            {
                if (h.Type != ItemType.Device && h.Type != ItemType.DeviceUser) continue;
                // The filter looks only at an item's first supported device type. An empty filter
                // array returns no items, and DeviceType.All anywhere in the array lets every
                // device through.
                if (Array.IndexOf(OnlyThisDevices, DeviceType.All) >= 0 || Array.IndexOf(OnlyThisDevices, h.SupportedDevices[0]) >= 0)
                {
                    MivomexIOCollectionItem it = new MivomexIOCollectionItem(h.IO);
                    it.Image = HMIcons.GetImage(h.SupportedDevices[0], true);
                    ret.Add(it);
                }
            }
            return ret.ToArray();
        }
        public override MivomexIO AddNewDevice()
        {
            return main.AddNewDevice();
        }
        public override void ScanForDevices()
        {
            main.StartScanForDevices();
        }
    }
}
