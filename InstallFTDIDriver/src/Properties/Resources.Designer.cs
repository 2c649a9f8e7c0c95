namespace InstallFTDIDriver.Properties
{
    /// <summary>The embedded FTDI libraries (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("InstallFTDIDriver.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static byte[] ftd2xx { get { return (byte[])ResourceManager.GetObject("ftd2xx"); } }
        internal static byte[] ftd2xx64 { get { return (byte[])ResourceManager.GetObject("ftd2xx64"); } }
    }
}
