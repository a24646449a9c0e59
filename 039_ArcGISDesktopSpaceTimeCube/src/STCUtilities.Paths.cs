using System;
using System.IO;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal static partial class STCUtilities
    {
        /// <summary>
        /// The real path of a path stored in the cube layer's metadata ("inputCube"): environment
        /// variables expanded and separators made the system's. Written from its callers
        /// (SpaceTimeCubeViewModel.IsCubeAvailable, GetCubePath).
        /// </summary>
        internal static string ReplaceReal(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path ?? string.Empty;
            return Environment.ExpandEnvironmentVariables(path.Trim()).Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
