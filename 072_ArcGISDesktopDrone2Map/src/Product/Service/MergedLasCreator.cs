using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    /// <summary>
    /// Merges the tiles of a LAS point cloud into the project's merged LAS product, one job at a
    /// time; a non-null token source marks a job in progress. The merged output tiles its source
    /// when the project adds it.
    /// </summary>
    internal class MergedLasCreator
    {
        private CancellationTokenSource _mergeLasTilesCancellationTokenSource;

        public bool IsMergingLasTiles => _mergeLasTilesCancellationTokenSource != null;

        /// <summary>
        /// The merged product of a source: the DSM point cloud merges into the merged DSM LAS, every
        /// other LAS point cloud into the merged LAS.
        /// </summary>
        internal static ProjectProductTypeEnum GetMergedLasType(LasOutput source) =>
            source?.Type == ProjectProductTypeEnum.DSMPointCloud ? ProjectProductTypeEnum.MergedDSMLasPointCloud : ProjectProductTypeEnum.MergedLasPointCloud;

        public void CancelMergeLasTiles(IDroneProject project)
        {
            if (_mergeLasTilesCancellationTokenSource != null)
            {
                if (!_mergeLasTilesCancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        (project as LoggingAndGpSupport)?.TryCancelGpExecution();
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(MergedLasCreator), nameof(CancelMergeLasTiles), ServiceContracts.ApplicationLoggerType.Main);
                    }
                }

                _mergeLasTilesCancellationTokenSource?.Cancel();
                _mergeLasTilesCancellationTokenSource = null;
            }
        }

        /// <summary>
        /// A second call while a job runs, or a null project or source, returns at once. The merged
        /// type is enabled in the project only for the run.
        /// </summary>
        internal async Task MergeLasTilesAsync(IDroneProject project, LasOutput mergedLasSource)
        {
            if (project == null || mergedLasSource == null || _mergeLasTilesCancellationTokenSource != null)
            {
                return;
            }

            var cancellationTokenSource = _mergeLasTilesCancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            var success = false;
            ProjectProductTypeEnum? addedType = null;
            try
            {
                var mergedOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(GetMergedLasType(mergedLasSource));
                if (mergedOutput != null)
                {
                    mergedOutput.SourceProductPath = mergedLasSource.OutputPath;

                    var wasEnabled = project.EnabledOutputProductTypes.Any(x => x.Type == mergedOutput.Type);
                    if (!wasEnabled)
                    {
                        project.AddEnabledOutputProductType(mergedOutput.AsInfo(), false);
                        addedType = mergedOutput.Type;
                    }

                    if (!token.IsCancellationRequested)
                    {
                        project.Log(GeoprocessingLabels.MergingLasTiles, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);
                        DroneProcessingProgressChangedEvent.Publish(-1);
                        success = (await project.AddOutputAsync(mergedOutput)).IsSuccess && !token.IsCancellationRequested;
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(MergedLasCreator), nameof(MergeLasTilesAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
            finally
            {
                if (_mergeLasTilesCancellationTokenSource == cancellationTokenSource)
                {
                    _mergeLasTilesCancellationTokenSource = null;
                }
                // Removed here so a failed run also leaves the enabled types as they were.
                if (addedType.HasValue)
                {
                    try
                    {
                        project.RemoveEnabledOutputProductType(addedType.Value);
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(MergedLasCreator), nameof(MergeLasTilesAsync), ServiceContracts.ApplicationLoggerType.Main);
                    }
                }
            }

            if (success)
            {
                project.SaveProjectFile();
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.SuccessfullyCreatedMergedLAS,
                    MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(100);
            }
            else
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.FailedToCreatedMergedLAS,
                    MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(0);
            }
        }
    }
}
