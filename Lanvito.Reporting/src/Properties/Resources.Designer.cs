namespace Lanvito.Reporting.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The app's images, read from its Properties.Resources resources.
    /// </summary>
    internal class Resources {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Lanvito.Reporting.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap Bar_Left {
            get { return (Bitmap)ResourceManager.GetObject("Bar_Left"); }
        }

        internal static Bitmap Bar_Right {
            get { return (Bitmap)ResourceManager.GetObject("Bar_Right"); }
        }

        internal static Bitmap Bar_Stretch {
            get { return (Bitmap)ResourceManager.GetObject("Bar_Stretch"); }
        }
    }
}
