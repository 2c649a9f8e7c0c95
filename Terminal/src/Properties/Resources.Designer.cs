namespace Terminal.Properties
{
    /// <summary>The module icons and the SCPI command lists of each device family (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Terminal.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap MainIcon32 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon32"); } }
        internal static global::System.Drawing.Bitmap MainIcon64 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon64"); } }

        internal static byte[] HMO_SCPI { get { return (byte[])ResourceManager.GetObject("HMO_SCPI"); } }
        internal static byte[] HMS_SCPI { get { return (byte[])ResourceManager.GetObject("HMS_SCPI"); } }
        internal static byte[] HMP_SCPI { get { return (byte[])ResourceManager.GetObject("HMP_SCPI"); } }
        internal static byte[] HMC804x_SCPI { get { return (byte[])ResourceManager.GetObject("HMC804x_SCPI"); } }
        internal static byte[] HMF_SCPI { get { return (byte[])ResourceManager.GetObject("HMF_SCPI"); } }
        internal static byte[] HMC8012_SCPI { get { return (byte[])ResourceManager.GetObject("HMC8012_SCPI"); } }
        internal static byte[] HMC8015_SCPI { get { return (byte[])ResourceManager.GetObject("HMC8015_SCPI"); } }
        internal static byte[] NGL_SCPI { get { return (byte[])ResourceManager.GetObject("NGL_SCPI"); } }
        internal static byte[] NGM_SCPI { get { return (byte[])ResourceManager.GetObject("NGM_SCPI"); } }
        internal static byte[] NGP_SCPI { get { return (byte[])ResourceManager.GetObject("NGP_SCPI"); } }
    }
}
