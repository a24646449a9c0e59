using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    /// <summary>
    /// Exports the image collection (the project's mosaic dataset) as the project's orthomosaic, one
    /// job at a time; a non-null token source marks a job in progress. The mosaic dataset is copied
    /// to a raster in the project's temporary folder, which the orthomosaic output then takes in.
    /// </summary>
    internal class OrthomosaicCreator
    {
        private CancellationTokenSource _exportOrthomosaicCancellationTokenSource;

        public bool IsExportingOrthomosaic => _exportOrthomosaicCancellationTokenSource != null;

        /// <summary>
        /// The running copy sees the token and stops; the source is cleared so a new export can
        /// start at once.
        /// </summary>
        public void CancelExportOrthomosaic()
        {
            _exportOrthomosaicCancellationTokenSource?.Cancel();
            _exportOrthomosaicCancellationTokenSource = null;
        }

        /// <summary>
        /// A second call while a job runs, a null project or a mosaic dataset without a path returns
        /// at once. The orthomosaic type is enabled in the project only for the run.
        /// </summary>
        internal async Task ExportOrthomosaicAsync(IDroneProject project, MosaicDatasetOutput mosaicDatasetOutput)
        {
            if (project is not LoggingAndGpSupport gpProject || string.IsNullOrWhiteSpace(mosaicDatasetOutput?.OutputPath)
                || _exportOrthomosaicCancellationTokenSource != null)
            {
                return;
            }

            var cancellationTokenSource = _exportOrthomosaicCancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            var success = false;
            var addedOrthomosaicType = false;
            try
            {
                var orthomosaicOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Orthomosaic);
                if (orthomosaicOutput != null)
                {
                    var rasterPath = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true),
                        Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(orthomosaicOutput) + ".tif");
                    DroneProcessingProgressChangedEvent.Publish(-1);
                    var copied = await gpProject.ExecuteGPToolAsync(new GPToolInfo(GeoprocessingLabels.CopyRaster, "management.CopyRaster",
                        ProjectWorkflowCategory.Product, Geoprocessing.MakeValueArray(mosaicDatasetOutput.OutputPath, rasterPath)), token);

                    if (copied?.Success == true && File.Exists(rasterPath) && !token.IsCancellationRequested)
                    {
                        orthomosaicOutput.SourceProductPath = rasterPath;
                        var wasEnabled = project.EnabledOutputProductTypes.Any(x => x.Type == orthomosaicOutput.Type);
                        if (!wasEnabled)
                        {
                            project.AddEnabledOutputProductType(orthomosaicOutput.AsInfo(), false);
                            addedOrthomosaicType = true;
                        }

                        success = (await project.AddOutputAsync(orthomosaicOutput)).IsSuccess;
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(OrthomosaicCreator), nameof(ExportOrthomosaicAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
            finally
            {
                if (_exportOrthomosaicCancellationTokenSource == cancellationTokenSource)
                {
                    _exportOrthomosaicCancellationTokenSource = null;
                }
                // Removed here so a failed run also leaves the enabled types as they were.
                if (addedOrthomosaicType)
                {
                    try
                    {
                        project.RemoveEnabledOutputProductType(ProjectProductTypeEnum.Orthomosaic);
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(OrthomosaicCreator), nameof(ExportOrthomosaicAsync), ServiceContracts.ApplicationLoggerType.Main);
                    }
                }
            }

            if (success)
            {
                project.SaveProjectFile();
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(OrthomosaicStrings.SuccessfullyExportedOrthomosaic,
                    MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(100);
            }
            else
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(OrthomosaicStrings.FailedToExportOrthomosaic,
                    MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(0);
            }
        }
    }
}
