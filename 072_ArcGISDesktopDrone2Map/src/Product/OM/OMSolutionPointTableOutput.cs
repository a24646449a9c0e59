/*
 * Describes the solution point table as a hidden, intermediate vector output of map points that
 * can serve as an elevation source. Its data is always treated as a virtual source file. Its
 * entity name is the output file name once OutputPath is set, and a sanitized project geodatabase
 * feature class name before that.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMSolutionPointTableOutput : ProjectDataVectorOutput<MapPoint>, ISourceForElevationSourceOutput
    {
        public int ElevationSourcePriority => 2;

        internal OMSolutionPointTableOutput() : base()
        {
            // Adds these three flags with |=, so any flags set by the base constructor are kept.
            Flags |= ProjectOutputFlags.IsIntermediate | ProjectOutputFlags.ExcludeFromInfrastructureFiles | ProjectOutputFlags.IsHidden;
            // always virtual source file
            Label = OutputProductNames.SolutionPointTable;
            IsVirtualSourceFile = true;
            Type = ProjectProductTypeEnum.SolutionPointTable;
        }

        public override string RemoveMessage => OMProcessingTasks.RemovingSolutionPoints;

        public override string EntityName 
        {
            get
            {
                // A blank or whitespace OutputPath falls through to the geodatabase name.
                if (!string.IsNullOrWhiteSpace(OutputPath))
                {
                    return Path.GetFileName(OutputPath);
                }
                else
                {
                    return DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.SolutionPoints, false);
                }
            }
        }
    }
}
