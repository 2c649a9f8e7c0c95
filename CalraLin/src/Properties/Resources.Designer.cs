namespace CalraLin.Properties
{
    /// <summary>The program icon and the CSV button image (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CalraLin.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap MainIcon32 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("MainIcon32"); } }
        internal static global::System.Drawing.Bitmap CSVIcon162 { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("CSVIcon162"); } }
    }
}
