// Stand-in: whether the host's deep learning framework is installed. No file gives how it is
// found; it is an installation beside the application, which these machines don't have.
namespace ArcGIS.Desktop.Drone2Map.Util
{
    internal static partial class ApplicationUtils
    {
        /// <summary>
        /// Whether the deep learning framework that the control detection needs is installed; not
        /// here.
        /// </summary>
        public static bool IsDeepLearningInstalled => false;
    }
}
