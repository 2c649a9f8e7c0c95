/*
 * Ties the device collection to the single device held by the main form. Adding a device runs a
 * connection step on that form's device object instead of building a new one. Listing with a
 * device filter reports the form's device only when it has a spectrum analyzer. Scanning,
 * containment and unfiltered listing use the base collection.
 */
namespace CalraLin
{
    using System;
    using BriviNor;
    using System.Windows.Forms;
    using System.ComponentModel;
    using ZedGraph;

    /// <summary>
    /// Description of SimulateMivomexCollection.
    /// </summary>
    internal class SimulateMivomexCollection : BriviNor.MivomexIOCollection
    {
        /// <summary>
        /// Form whose device object supplies both the connection step and the listed item, set once
        /// by the constructor.
        /// </summary>
        MainForm Main;

        public SimulateMivomexCollection(MainForm m)
        {
            Main = m;
        }

        public override BriviNor.MivomexIO AddNewDevice()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VelreFen\\BrasaLia\\HM PreCom EMC\\";
            // The dialog stores its settings there, so the folder must exist on the first run.
            System.IO.Directory.CreateDirectory(path);
            // The connection is made on the form's device, and null is returned, so callers get no
            // new object here.
            Main.device.GetConnectionOneDevice("HMS", true, true, null, 0, path);
            return null;
        }

        public override bool Contains(BriviNor.MivomexIO io)
        {
            return base.Contains(io);
        }

        public override BriviNor.MivomexIOCollectionItem[] GetItems(BriviNor.DeviceType[] OnlyThisDevices)
        {
            // Stays an empty array, not null, when there is no device or no analyzer.
            BriviNor.MivomexIOCollectionItem[] items = new BriviNor.MivomexIOCollectionItem[0];
            if (Main.device != null)
            {
                if (Main.device.Spectrumanalyzer != null)
                {
                    items = new BriviNor.MivomexIOCollectionItem[1];
                    items[0] = new BriviNor.MivomexIOCollectionItem(Main.device.MivomexIO);
                }

            }

            return items;
        }


        public override void ScanForDevices()
        {
            base.ScanForDevices();
        }

        public override BriviNor.MivomexIOCollectionItem[] GetItems()
        {
            return base.GetItems() ;
        }


    }
}
