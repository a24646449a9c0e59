/*
 * Exports mosaic items as TIFF for thermal projects, taking its parameters from
 * ThermalImagesExportParameters.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class ExportThermalImagesFromMosaicDatasetTask:
        ExportMosaicDatasetItemsTask
    {
        public override string OutputFormat => @"TIFF";
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return options?.ThermalImagesExportParameters;
        }

        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
        {
            // Must run only for a thermal project that has at least one enabled output among
            // Orthomosaic, OrthomosaicTiles, Dsm and Dtm. For example, a thermal project with only
            // a Dtm enabled returns true, while a null or non-thermal project returns false.
            if(project != null && project.IsThermalProject)
            {
                var hasOrtho = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Orthomosaic || x.Type == ProjectProductTypeEnum.OrthomosaicTiles) != null;
                var hasDsm = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) != null;
                var hasDtm = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dtm) != null;
                return Task.FromResult(hasOrtho || hasDsm || hasDtm);
            }
            return Task.FromResult(false);
        }
    }
}
