using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    /// <summary>
    /// Path helper for project items.
    /// </summary>
    internal class RFxProjectItemUtils
    {
        /// <summary>
        /// Converts project item mini path to an absolute file system path
        /// </summary>
        /// <param name="projectItemPath">project item path</param>
        /// <returns></returns>
        internal static string GetAbsolutePath(string projectItemPath)
        {
            // An empty result is returned both for an empty input and for an unsaved project with
            // no physical path.
            if (string.IsNullOrEmpty(projectItemPath) ||
                string.IsNullOrEmpty(Project.Current.PhysicalPath))
                return string.Empty;

            //Strip project directory part
            string tmpPath = projectItemPath.Remove(0, 2);

            //Create abs path ProjHome + relPath
            return Path.Combine(Path.GetDirectoryName(Project.Current.PhysicalPath), tmpPath);
        }
    }
}
