using System.IO;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    /// <summary>
    /// The tie points that the engine matched between the images, a feature class of the project
    /// data geodatabase.
    /// </summary>
    internal class OMTiepointTableOutput : ProjectDataVectorOutput<MapPoint>
    {
        internal OMTiepointTableOutput() : base()
        {
            // Hidden and intermediate, and left out of infrastructure files.
            Flags |= ProjectOutputFlags.IsIntermediate | ProjectOutputFlags.ExcludeFromInfrastructureFiles | ProjectOutputFlags.IsHidden;
            Label = OutputProductNames.TiepointTable;
            IsVirtualSourceFile = true;
            Type = ProjectProductTypeEnum.TiepointTable;
        }

        public override string EntityName => !string.IsNullOrWhiteSpace(OutputPath)
            ? Path.GetFileName(OutputPath)
            : DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.TiepointTable, false);
    }
}
