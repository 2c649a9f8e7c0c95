namespace HMExplorer.Properties
{
    /// <summary>The search overlay of the port scan (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("HMExplorer.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Search_icon { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Search_icon"); } }
    }
}
