namespace CalraLin
{
    using System;
    using BriviNor;
    using System.Windows.Forms;
    using System.ComponentModel;
    using HMDevice;
    using ZedGraph;

    /// <summary>
    /// Description of SimulateHamegCollection.
    /// </summary>
    internal class SimulateHamegCollection : BriviNor.HamegIOCollection
    {
        MainForm Main;

        public SimulateHamegCollection(MainForm m)
        {
            Main = m;
        }

        public override BriviNor.HamegIO AddNewDevice()
        {
            // Opens the connection dialog for one device; its settings are stored under a fixed
            // subfolder of the user's application data folder.
            Main.device.GetConnectionOneDevice("HMS", true, true, null, 0, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VelreFen\\BrasaLia\\HM PreCom EMC\\");
            // Always null: the new connection is reached through the main form's device, not
            // through this return value.
            return null;
        }

        public override bool Contains(BriviNor.HamegIO io)
        {
            return base.Contains(io);
        }

        public override BriviNor.HamegIOCollectionItem[] GetItems(BriviNor.DeviceType[] OnlyThisDevices)
        {
            BriviNor.HamegIOCollectionItem[] hl = new BriviNor.HamegIOCollectionItem[0];
            // Empty array, never null, when there is no device or no spectrum analyzer.
            if (Main.device != null)
            {
                // The filter argument is not consulted; only an attached spectrum analyzer yields
                // an item.
                if (Main.device.Spectrumanalyzer != null)
                {
                    hl = new BriviNor.HamegIOCollectionItem[1];
                    hl[0] = new BriviNor.HamegIOCollectionItem(Main.device.HamegIO);
                }

            }

            return hl;
        }


        public override void ScanForDevices()
        {
            base.ScanForDevices();
        }

        public override BriviNor.HamegIOCollectionItem[] GetItems()
        {
            return base.GetItems() ;
        }


    }
}
