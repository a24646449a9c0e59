using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Drone2Map.Project.DroneProjectSyncWriter;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Responsible for performing background synchronization lookups when opening a project.
    /// </summary>
    /// <remarks>
    /// It's recommended to use the `DroneProjectSyncWriter` class to add new repaths and deletions.
    /// These entries are then saved to a sync.json file where they are then read by the project as
    /// the project is opened. Then the project should call the `SynchronizeProjectAsync` method
    /// to apply the changes. This class handles that for you.
    /// </remarks>
    internal class DroneProjectSync
    {
        /// <summary>
        /// The JSON names must match the constants in DroneProjectSyncWriter. The writer stores raw
        /// JObjects under these keys, and this class reads them back as typed items.
        /// </summary>
        [JsonProperty("pImageRepath")]
        protected List<RepathCollection> _pendingImageRepaths { get; set; } = new();

        /// <summary>
        /// Each cleanup entry goes through ProjectOutputArrayJsonConverter, which turns the stored
        /// JObject back into a concrete IProjectOutput.
        /// </summary>
        [JsonProperty("pMapCleanup", ItemConverterType = typeof(Json.Converters.ProjectOutputArrayJsonConverter))]
        protected List<IProjectOutput> _pendingMapCleanup { get; set; } = new();

        /// <inheritdoc cref="DroneProjectSyncWriter.Load(IDroneProject)"/>
        private static DroneProjectSync? Load(IDroneProject? project)
        {
            if (project != null)
            {
                string syncFile = project.ProjectSyncFilePath;
                // If it's there, read it and apply on project load if possible so we don't have to save the project just for a repath
                if (File.Exists(syncFile))
                {
                    try
                    {
                        // A corrupt file is logged and treated as absent. The caller then deletes
                        // it, so bad sync data is not retried on the next open.
                        return JsonConvert.DeserializeObject<DroneProjectSync>(File.ReadAllText(syncFile));
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error($"Error loading sync file", nameof(DroneProjectSync), nameof(Load), ApplicationLoggerType.Main);
                        Drone2MapLogger.Error(ex, nameof(DroneProjectSync), nameof(Load), ApplicationLoggerType.Main);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Synchronizes as project asynchronously.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns><see langword="true"/> if a change to the project was made, <see langword="false"/> for otherwise.</returns>
        public static async Task<bool> SynchronizeProjectAsync(IDroneProject? project)
        {
            DroneProjectSync? sync = Load(project);
            if (sync == null)
            {
                // With no sync data, any unreadable sync file is still deleted.
                Cleanup(project);
                return false;
            }
            bool changesMade = false;
            using ProgressorSource prog = new(ArcGIS.Desktop.Drone2Map.Properties.Strings.SynchronizingImagePaths, false);
            // Both steps run on the worker thread, which the EnsureWorkerThread checks in each
            // step require.
            await QueuedTask.Run(async () =>
            {
                // Apply any map cleanups
                if (project is IMapSupportDroneProject mapSupportedProject)
                {
                    // Map cleanup runs before the image repaths.
                    changesMade = await sync!.ApplyMapCleanupAsync(mapSupportedProject);
                }
                // Apply repaths if there are any
                changesMade = await sync!.SyncImageRepaths(project!) || changesMade;
            }, prog.Progressor);
            // The sync file is deleted after one attempt, whether or not each step succeeded.
            // Failed entries are not retried.
            Cleanup(project);
            return changesMade;
        }

        private static void Cleanup(IDroneProject? project)
        {
            if (project != null && File.Exists(project.ProjectSyncFilePath))
            {
                try
                {
                    // Failure to delete is ignored. A file left behind would be applied again on
                    // the next open.
                    File.Delete(project.ProjectSyncFilePath);
                }
                catch { }
            }
        }

        /// <summary>
        /// Synchronizes the image repaths with the project.
        /// </summary>
        /// <param name="project">The project.</param>
        public async Task<bool> SyncImageRepaths(IDroneProject project)
        {
            Drone2MapModule.EnsureWorkerThread();
            // An empty repath list means nothing to do and reports no change.
            if (project == null || _pendingImageRepaths == null || !_pendingImageRepaths.Any())
            {
                return false;
            }
            try
            {
                DroneProjectMessagingEvent.Info(ArcGIS.Desktop.Drone2Map.Properties.ProjectManagement.PreparingImageSynchronization, MessagingIconTypeEnum.Info, ProjectWorkflowCategory.Project);
                await ImageRepathService.Instance.ApplyRepathCollectionToProject(project, _pendingImageRepaths);
                // The initial processing step is reset because the image paths changed.
                await project.ResetInitialProcessingStepAsync();
                try
                {
                    // An inspection sync failure is only logged. It does not undo the repath or
                    // turn the result into false.
                    await ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Controller.InspectionFeatureFileController.Instance.SynchronizeImageCollectionWithInspectionAsync(null);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(DroneProjectSync), nameof(SyncImageRepaths), ApplicationLoggerType.Main);
                }
                DroneProjectMessagingEvent.Info(ArcGIS.Desktop.Drone2Map.Properties.ProjectManagement.ImageSynchronizationComplete, MessagingIconTypeEnum.Info, ProjectWorkflowCategory.Project);
                // Reports true once the repath and reset succeed, even if the inspection sync
                // failed.
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(DroneProjectSync), nameof(SyncImageRepaths), ApplicationLoggerType.Main);
            }
            return false;
        }

        /// <summary>
        /// Synchronizes the map cleanup asynchronous.
        /// </summary>
        /// <param name="project">The project.</param>
        public Task<bool> ApplyMapCleanupAsync(IMapSupportDroneProject project)
        {
            Drone2MapModule.EnsureWorkerThread();
            bool changesMade = false;
            if (project == null)
            {
                return Task.FromResult(changesMade);
            }

            // Prepare remove batches. We don't want to over flood the native API with tons of requests, especially when many are a group layer child
            // who's visibility may need to be re-evaluated for each request batch (i.e. null out empty group layers).
            Dictionary<string, IList<string>> mapBatches = new();
            // Only VirtualRasterLayerOutput entries lead to removals. Other output types are
            // skipped but still cleared below.
            foreach (IProjectOutput output in _pendingMapCleanup)
            {
                if (output is VirtualRasterLayerOutput vrOutput)
                {
                    foreach (LayerInfo layerInfo in vrOutput.LayerInfos)
                    {
                        // A layer is skipped if either its map URI or its layer URI is blank,
                        // because the removal call needs both.
                        if (!string.IsNullOrWhiteSpace(layerInfo?.MapUri) && !string.IsNullOrWhiteSpace(layerInfo.LayerUri))
                        {
                            // Layers are grouped by map URI, so each map gets one native removal
                            // call. For example, five layers across two maps make two calls.
                            if (!mapBatches.TryGetValue(layerInfo!.MapUri!, out var uris))
                            {
                                uris = new List<string>();
                                mapBatches.Add(layerInfo!.MapUri!, uris);
                            }
                            uris.Add(layerInfo!.LayerUri);
                        }
                    }
                }
            }
            // Process batches
            if (mapBatches.Any())
            {
                foreach (var batch in mapBatches)
                {
                    if (!string.IsNullOrWhiteSpace(batch.Key) && batch.Value != null && batch.Value.Any())
                    {
                        try
                        {
                            string[] uris = batch.Value.ToArray();
                            Drone2MapLogger.Debug("Project synchronizer removing layers for map " + batch.Key, nameof(DroneProjectSync), nameof(ApplyMapCleanupAsync), ApplicationLoggerType.Main);
                            var urisStr = string.Join(",", uris);
                            Drone2MapLogger.Debug("Layers to remove: " + urisStr, nameof(DroneProjectSync), nameof(ApplyMapCleanupAsync), ApplicationLoggerType.Main);
                            // A failure only drops that map's batch. The other maps are still
                            // processed.
                            Drone2MapModule.Instance!.D2MService!.Drone2MapNativeService!.RemoveMapLayers(ArcGIS.Desktop.Core.Project.Current.GetID(), batch.Key, uris);
                            changesMade = true;
                        }
                        catch (Exception ex)
                        {
                            Drone2MapLogger.Error("Error in removing map layers for project sync", nameof(DroneProjectSync), nameof(ApplyMapCleanupAsync), ApplicationLoggerType.Main);
                            Drone2MapLogger.Error(ex, nameof(DroneProjectSync), nameof(ApplyMapCleanupAsync), ApplicationLoggerType.Main);
                        }
                    }
                }
            }
            // Pending entries are cleared whether or not their removal succeeded.
            _pendingMapCleanup.Clear();
            return Task.FromResult(changesMade);
        }
    }
}
