namespace PriraRel.Properties
{
    /// <summary>The module icons (Resources.resx), shown by the explorer and as the window icon.</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PriraRel.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap MainIcon32 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon32"); } }
        internal static global::System.Drawing.Bitmap MainIcon64 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon64"); } }
    }
}
