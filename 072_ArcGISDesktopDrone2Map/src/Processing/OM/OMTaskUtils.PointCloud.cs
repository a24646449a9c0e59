using System;
using System.Globalization;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    internal partial class OMTaskUtils
    {
        /// <summary>
        /// Whether the point cloud has to be classified (again): it never was (its classified
        /// property is missing or false), or its classification is marked dirty.
        /// </summary>
        public bool IsCloudUnclassifiedOrIsClassificationDirty(IOMDroneProject project, IProjectOutput pointCloud)
        {
            return !IsPropertySet(pointCloud, OMLasOutput.Classified) || IsPropertySet(pointCloud, OMLasOutput.ClassificationDirty);
        }

        /// <summary>
        /// Marks the point cloud as not classified, so that the next run classifies it again; the
        /// project file is saved when asked.
        /// </summary>
        public void ResetClassifiedFlagForPointCloud(IOMDroneProject project, OMLasOutput pointCloud, bool save)
        {
            if (pointCloud == null)
                return;
            pointCloud.AddProperty(OMLasOutput.Classified, false);
            if (save)
                project?.SaveProjectFile();
        }

        private static bool IsPropertySet(IProjectOutput output, string name) =>
            output?.Properties != null && output.Properties.TryGetValue(name, out var value) && value != null &&
            bool.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out var set) && set;
    }
}
