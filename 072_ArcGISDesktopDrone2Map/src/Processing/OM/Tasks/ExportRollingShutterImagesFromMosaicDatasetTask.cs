/*
 * Exports mosaic items for rolling-shutter processing, taking its parameters from
 * RollingShutterImagesExportParameters (null when the options are null). It must run only for an
 * OMDroneProject whose ComputeCameraModelParameters.RollingShutterMode is true; any null along
 * that chain gives false.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class ExportRollingShutterImagesFromMosaicDatasetTask :
        ExportMosaicDatasetItemsTask
    {
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return options?.RollingShutterImagesExportParameters;
        }

        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (project is OMDroneProject odp)
                return Task.FromResult(odp.ProcessingOptions?.ComputeCameraModelParameters?.RollingShutterMode ==
                                       true);
            return Task.FromResult(false);
        }
    }
}
