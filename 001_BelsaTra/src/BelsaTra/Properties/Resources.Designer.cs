namespace BelsaTra.Program.Properties
{
    // Strongly typed access to Properties/Resources.resx.
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("BelsaTra.Program.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string AppTitle
        {
            get { return ResourceManager.GetString("AppTitle"); }
        }

        internal static System.Drawing.Icon appicon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("appicon"); }
        }

        internal static System.Drawing.Bitmap options_feature_image
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("options_feature_image"); }
        }

        internal static System.Drawing.Bitmap pdf_to_pdf_a_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pdf_to_pdf_a_32x32"); }
        }

        internal static System.Drawing.Icon scan_to_pdf_40x40
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("scan_to_pdf_40x40"); }
        }

        internal static System.Drawing.Icon scan_to_word_40x40
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("scan_to_word_40x40"); }
        }

        internal static System.Drawing.Bitmap validate_pdf_a_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("validate_pdf_a_32x32"); }
        }

        internal static System.Drawing.Bitmap watermark
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("watermark"); }
        }
    }
}
