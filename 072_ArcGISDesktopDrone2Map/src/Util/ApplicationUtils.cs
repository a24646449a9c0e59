using System.Diagnostics;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Facts of the installed application.
    /// </summary>
    internal static partial class ApplicationUtils
    {
        /// <summary>
        /// The application assembly's file version: major.minor.build, with the revision too when
        /// asked; empty when the file gives none.
        /// </summary>
        public static string GetFileVersion(bool includeRevision)
        {
            var info = FileVersionInfo.GetVersionInfo(typeof(ApplicationUtils).Assembly.Location);
            if (info.FileVersion == null)
                return string.Empty;
            return includeRevision
                ? $"{info.FileMajorPart}.{info.FileMinorPart}.{info.FileBuildPart}.{info.FilePrivatePart}"
                : $"{info.FileMajorPart}.{info.FileMinorPart}.{info.FileBuildPart}";
        }
    }
}
