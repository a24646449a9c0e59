using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    /// <summary>
    /// The image links that the control detection found for the project's control points, a point
    /// feature class of the project data geodatabase (one feature a link: the control's id, the
    /// image and the position on it). It is made where it is added: the detect control tool runs on
    /// the project's image collection and its control.
    /// </summary>
    internal class DetectedControlOutput : ProjectDataVectorOutput<MapPoint>
    {
        internal DetectedControlOutput() : base()
        {
            Flags |= ProjectOutputFlags.IsIntermediate | ProjectOutputFlags.ExcludeFromInfrastructureFiles | ProjectOutputFlags.IsHidden;
            Label = OutputProductNames.DetectedControl;
            IsVirtualSourceFile = true;
            Type = ProjectProductTypeEnum.DetectedControl;
        }

        /// <summary>
        /// The options of the detection that makes the output.
        /// </summary>
        [JsonIgnore]
        public DetectControlParameters Parameters { get; set; }

        public override string EntityName => !string.IsNullOrWhiteSpace(OutputPath)
            ? Path.GetFileName(OutputPath)
            : DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.DetectedControl, false);

        /// <summary>
        /// Runs the detect control tool on the project's image collection and control into
        /// <paramref name="outputFile"/>; false when the project has neither or the tool fails.
        /// </summary>
        protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
        {
            var mosaicDataset = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)?.OutputPath;
            var control = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Gcp)?.OutputPath;
            if (!(project is IGeoprocessingProject gpProject) || string.IsNullOrWhiteSpace(mosaicDataset) || string.IsNullOrWhiteSpace(control))
                return false;
            var tool = new GPToolInfo(GeoprocessingLabels.DetectingControl, Constants.c_DetectControl_analysis, ProjectWorkflowCategory.Processing,
                Geoprocessing.MakeValueArray(mosaicDataset, control, outputFile));
            var result = await gpProject.ExecuteGPToolAsync(tool);
            if (result?.Success != true)
                return false;
            OutputPath = outputFile;
            return true;
        }
    }
}
