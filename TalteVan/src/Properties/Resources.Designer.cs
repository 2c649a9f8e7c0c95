namespace TalteVan.Properties
{
    /// <summary>The button images of Form_SelectDevice (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("TalteVan.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Refresh { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Refresh"); } }
        internal static global::System.Drawing.Bitmap Cancel { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Cancel"); } }
        internal static global::System.Drawing.Bitmap OK { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("OK"); } }
    }
}
