namespace TalleZa.MediaCenter.Lifextender.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("TalleZa.MediaCenter.Lifextender.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Icon tray_default { get { return (Icon)ResourceManager.GetObject("tray_default", resourceCulture); } }
        internal static Icon tray_busy_01 { get { return (Icon)ResourceManager.GetObject("tray_busy_01", resourceCulture); } }
        internal static Icon plasma_medium { get { return (Icon)ResourceManager.GetObject("plasma_medium", resourceCulture); } }
        internal static Bitmap add { get { return (Bitmap)ResourceManager.GetObject("add", resourceCulture); } }
        internal static Bitmap delete { get { return (Bitmap)ResourceManager.GetObject("delete", resourceCulture); } }
        internal static Bitmap help16 { get { return (Bitmap)ResourceManager.GetObject("help16", resourceCulture); } }
        internal static Bitmap test_rule { get { return (Bitmap)ResourceManager.GetObject("test_rule", resourceCulture); } }
        internal static Bitmap included { get { return (Bitmap)ResourceManager.GetObject("included", resourceCulture); } }
        internal static Bitmap ignored { get { return (Bitmap)ResourceManager.GetObject("ignored", resourceCulture); } }
        internal static string Lifextender_AddInReg { get { return ResourceManager.GetString("Lifextender_AddInReg", resourceCulture); } }
    }
}
