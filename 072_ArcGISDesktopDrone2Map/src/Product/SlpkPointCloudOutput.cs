using System.Collections.Generic;
using System.IO;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A point cloud written as a scene layer package, made from the project's LAS point cloud by
    /// the point cloud scene layer package tool.
    /// </summary>
    internal abstract class SlpkPointCloudOutput : PointCloudOutput, ISlpkOutput, IClipSource
    {
        protected SlpkPointCloudOutput()
        {
            DefaultExtension = ".slpk";
            Flags |= ProjectOutputFlags.Product3DOptions;
        }

        /// <summary>
        /// Scene layer packages of point clouds need the advanced license (the DSM's need less).
        /// </summary>
        public override Drone2MapLicenseLevelEnum MinimumLicenseLevel => Drone2MapLicenseLevelEnum.Advanced;

        public abstract ProjectProductTypeEnum DerivedClippedProductType { get; }

        /// <summary>
        /// The tool that writes the LAS dataset <paramref name="sourceLasDataset"/> as the scene
        /// layer package <paramref name="outputSlpk"/> (in the project's coordinate system); null
        /// when the source is not there.
        /// </summary>
        protected IList<GPToolInfo> PrepareLasToSlpkGpToolInfos(IDroneProject project, string sourceLasDataset, string outputSlpk)
        {
            if (string.IsNullOrWhiteSpace(sourceLasDataset) || (!File.Exists(sourceLasDataset) && !Directory.Exists(sourceLasDataset)))
            {
                var message = $"Cannot create the point cloud scene layer package: the LAS dataset {sourceLasDataset} does not exist";
                Drone2MapLogger.Error(message, nameof(SlpkPointCloudOutput), nameof(PrepareLasToSlpkGpToolInfos));
                project?.Log(message, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                return null;
            }
            var values = Geoprocessing.MakeValueArray(sourceLasDataset, outputSlpk, "#", "#", "INTENSITY;RGB;CLASS_CODE;FLAGS;RETURNS", "#", "#", "#", "#", "2.x");
            return new List<GPToolInfo>
            {
                new GPToolInfo(GeoprocessingLabels.GeneratingPointCloudSLPK, "management.CreatePointCloudSceneLayerPackage",
                    ProjectWorkflowCategory.Product, values, GPExecuteToolFlags.GPThread)
            };
        }
    }
}
