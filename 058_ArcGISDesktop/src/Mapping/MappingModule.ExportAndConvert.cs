/*
 * Exports or prints the active map view, and converts maps between 2D map and 3D scene viewing
 * modes. Export and print follow one path: take the active view, store the simulation play
 * position if a simulation layer is active, pass false to SetCanMachineStayUnlockedState on the
 * QueuedTask thread, then run the synchronous worker through a VirtualClone's
 * ExecuteInBackgroundWithFallback, which supplies the repository handle. Conversion may first warn
 * about simulation layers or an unsupported vertical coordinate system, then converts under a
 * progress dialog. Afterwards it opens the map container's last item as the converted result.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Mapping
{
    internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
    {

        private async Task ExportMapViewAsync(ExportFormat exportFormat, IExportEventsCallback exportEventsCallback)
        {
            // Copying the field to a local makes the lambda below capture this view, not whatever
            // _activeMapView holds when the background job runs.
            var mapView = _activeMapView;
            // With no view or no map it returns before any dialog or callback is used.
            if (mapView?.Map == null)
                return;
            // The comparison with true is needed because the null-conditional chain yields a
            // nullable bool.
            if (mapView.MapViewInternal?.Controls.HasActiveSimulationLayer == true)
            {
                mapView.MapViewInternal?.Controls.StoreSimPlayPosition();
            }

            // The clone is disposed when the method ends, which is after the awaited background
            // run completes.
            using var virtualRepository = new VirtualClone();
            await QueuedTask.Run(()
                => mapView.SetCanMachineStayUnlockedState(false));
            
            // The worker gets the handle that the background run passes in. CancelExport serves as
            // the cancel handler, and the progress message carries the map's name.
            Action<int> action = (handle) => ExportMapView(handle, mapView, exportFormat, exportEventsCallback);
            await virtualRepository.ExecuteInBackgroundWithFallback(action, CancelExport, Resources.Export, string.Format(Resources.ExportingMessage, mapView.Map.Name), Resources.CancelingMessage);
        }

        /// <summary>
        /// Same sequence as ExportMapViewAsync, but with the print title and the print worker.
        /// </summary>
        private async Task PrintMapView(BGLPrinterSettings bglPrinterSettings, IExportEventsCallback exportCallBack)
        {
            var mapView = _activeMapView;
            if (mapView?.Map == null)
                return;
            if (mapView.MapViewInternal?.Controls.HasActiveSimulationLayer == true)
            {
                mapView.MapViewInternal?.Controls.StoreSimPlayPosition();
            }

            using var virtualRepository = new VirtualClone();
            await QueuedTask.Run(()
                => mapView.SetCanMachineStayUnlockedState(false));

            Action<int> action = (handle) => PrintMapView(handle, mapView, bglPrinterSettings, exportCallBack);
            await virtualRepository.ExecuteInBackgroundWithFallback(action, CancelExport, Resources.Print, string.Format(Resources.ExportingMessage, mapView.Map.Name), Resources.CancelingMessage);
        }

        /// <summary>
        /// Prints the view's map as the view shows it (its definition and camera viewpoint) from the
        /// repository given (the background job's); the callback hears of the progress.
        /// </summary>
        private void PrintMapView(int repositoryID, MapView mapView, BGLPrinterSettings bglPrinterSettings, IExportEventsCallback exportCallBack)
        {
            // A fresh CIMMapView is filled from the view's current definition and sent as XML, so
            // the output follows the view's state at the moment the job runs.
            var cimMapView = new CIMMapView();
            mapView.MapViewInternal.QueryDefinition(cimMapView);
            var viewParameters = new MapViewParameters { viewPoint = mapView.MapViewInternal.Camera.Viewpoint };
            MapAuthoringService.Print(repositoryID, mapView.Map.URI, cimMapView.ToXml(), viewParameters, bglPrinterSettings, exportCallBack);
        }

        /// <summary>
        /// Exports the view's map from the repository given (the background job's) as the view shows
        /// it; the callback hears of the progress.
        /// </summary>
        private void ExportMapView(int repositoryID, MapView mapView, ExportFormat exportFormat, IExportEventsCallback exportEventsCallback)
            => mapView.ExportInternal(repositoryID, mapView.Map.URI, exportFormat, exportEventsCallback);

        /// <summary>
        /// Converts the active view's map to the proposed mode. The warnings shown here never stop
        /// the conversion.
        /// </summary>
        internal async Task ConvertInternal(ConversionType type, MapViewingMode proposedViewingMode)
        {
            // With no active view nothing happens at all, not even the progress dialog.
            MapViewInternal mapView = InternalActiveMapViewInternal;
            if (mapView != null)
            {
                //1. Raise events for unsupported simulation layers
                if (!mapView.Is2D)
                {
                    //Only raise event if a conversion to a map is occurring
                    if (proposedViewingMode == MapViewingMode.Map ||
                        proposedViewingMode == MapViewingMode.MapStereo)
                    {
                        // Reached only when a 3D view is converted to Map or MapStereo and has a
                        // flood simulation; the toast warns that the simulation layer is removed.
                        if (mapView.Controls.HasFloodSimulation)
                        {
                            FrameworkApplication.AddNotification(new WarningToastMessage(
                                SimulationRes.SimulationLayerRemovedTitle,
                                SimulationRes.SimulationLayerRemovedDescription));
                        }
                    }
                }
            
                //2. Raise event for unsuppored map vcs
                if (type == ConversionType.ConversionType_MapScene && IsConvertingToGlobalScene(mapView.Map, proposedViewingMode))
                {
                    // Checked only for map-scene conversions that IsConvertingToGlobalScene
                    // accepts; the message is shown but conversion still continues.
                    if (await HasUnsupportedVcsAsync(mapView.Map.SpatialReference))
                    {
                        DisplayUnsupportedVcsInMap();
                    }
                }
                
                // The dialog stays open across both awaits and is disposed once conversion
                // finishes.
                using (var progDlog = new ProgressDialog(MapSceneDefaultsRes.Converting, false))
                {
                    progDlog.Show();
                    // The active view's settings are saved as map defaults before the map is
                    // converted by its URI in the current project.
                    await MappingModule.Internal.SaveActiveViewSettingsAsMapDefaultsAsync();
                    await ConvertMapViewAsync(Project.Current.GetID(), mapView.MapURI, type, proposedViewingMode);
                }
                
                //Open the item view which had projitem 
                if (MapContainer.HasProjectItems)
                {
                    // This relies on the conversion having appended the new item at the end of the
                    // container.
                    IItemInternal lastItem = MapContainer.Last();
                    lastItem?.OpenView();
                }
            }
        }
        
        /// <summary>
        /// Returns the container row of the new item, or -1 when refused. For example, a SceneLocal
        /// map asked for SceneGlobal returns -1 with no conversion.
        /// </summary>
        internal async Task<int> ConvertMapView( ConversionType conversionType, MapViewingMode viewingMode, Map inputMap, int projectID, bool backConvert = false)
        {
            //-1 indicates failure
            //0 or greater indicates the projectitemrow - where item was sucesswully inserted
            if (projectID < 0 || inputMap == null)
                return -1;
            // For map-scene conversion, asking for the map's current mode or a local/global scene
            // swap is refused.
            if (conversionType == ConversionType.ConversionType_MapScene)
            {              
                if (inputMap.DefaultViewingMode == viewingMode)
                    return -1;
                if (inputMap.DefaultViewingMode == MapViewingMode.SceneLocal && viewingMode == MapViewingMode.SceneGlobal ||
                    inputMap.DefaultViewingMode == MapViewingMode.SceneGlobal && viewingMode == MapViewingMode.SceneLocal)
                    return -1;
                // Map or MapStereo to SceneGlobal converts with a mode cast from -1. It then sets
                // the last item's ViewingMode to SceneGlobal and stores that for the item's path.
                if ((inputMap.DefaultViewingMode == MapViewingMode.Map || inputMap.DefaultViewingMode == MapViewingMode.MapStereo) &&
                    viewingMode == MapViewingMode.SceneGlobal)
                {
                    await ConvertMapViewAsync(projectID, inputMap.URI, conversionType, (MapViewingMode)(-1));
                    // The count is read after conversion, so if the container holds 4 items the
                    // result is row 3, the last one.
                    int rowIndex = InternalMapContainer.Count;
                    MapProjectItem lastItem = MapContainer.Last();
                    lastItem.ViewingMode = MapViewingMode.SceneGlobal;
                    await UpdateMapViewingModeAsync(projectID, lastItem.Path, MapViewingMode.SceneGlobal);
                    return rowIndex - 1;
                }
                await ConvertMapViewAsync(projectID, inputMap.URI, conversionType, viewingMode);
                return InternalMapContainer.Count - 1;
            }
            else if (conversionType == ConversionType.ConversionType_MapType)
            {
                // Map-type conversion refuses only a local/global scene swap. Converting to the
                // same mode is not refused here.
                if (inputMap.DefaultViewingMode == MapViewingMode.SceneLocal && viewingMode == MapViewingMode.SceneGlobal ||
                    inputMap.DefaultViewingMode == MapViewingMode.SceneGlobal && viewingMode == MapViewingMode.SceneLocal)
                    return -1;
                await ConvertMapViewAsync(projectID, inputMap.URI, conversionType, viewingMode);
                int rowIndex = InternalMapContainer.Count;
                return rowIndex - 1;
            }
            // Any other conversion type is refused.
            return -1;
        }

        /// <summary>
        /// Both arguments are ignored. A basic scene goes through map-type conversion and anything
        /// else through map-scene conversion, always toward SceneLocal.
        /// </summary>
        async void Export2DTo3DAsync(object sender, IList<string> arg2)
        {
            MapViewInternal mapView = InternalActiveMapViewInternal;
            bool isBasicScene = mapView != null && mapView.Map?.MapType == MapType.BasicScene;
            ConversionType type = isBasicScene ? ConversionType.ConversionType_MapType : ConversionType.ConversionType_MapScene;
            await ConvertInternal(type, MapViewingMode.SceneLocal);
        }

        /// <summary>
        /// Converts each selected item in turn, each under its own progress dialog.
        /// </summary>
        internal async Task ConvertSelecteditemsTo(IEnumerable<MapProjectItem> selectedMapProjectItems,
            ConversionType type, MapViewingMode proposedViewingMode)
        {
            // A null or empty selection does nothing.
            if (selectedMapProjectItems != null && selectedMapProjectItems.Any())
            {
                foreach (var selectedItem in selectedMapProjectItems)
                {
                    // A definition that cannot be read shows an error box and skips only that
                    // item; the remaining items still convert.
                    CIMMap mapDefinition = await MappingModule.Current.QueryMapDefinitionAsync(Project.Current.GetID(), selectedItem.Path);
                    if (mapDefinition == null)
                    {
                        DialogManager.ShowMessageBox(QueryTableRes.UnknownError, string.Empty, MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        continue;
                    }

                    using (var progDlog = new ProgressDialog(MapSceneDefaultsRes.Converting, false))
                    {
                        progDlog.Show();

                        if (type == ConversionType.ConversionType_MapScene &&
                            IsConvertingToGlobalScene(mapDefinition, proposedViewingMode))
                        {
                            // As in ConvertInternal, the vertical coordinate system warning does
                            // not stop the conversion.
                            if (await HasUnsupportedVcsAsync(mapDefinition.SpatialReference))
                            {
                                DisplayUnsupportedVcsInMap();
                            }
                        }
                        // Conversion here is by the item's path rather than by the URI of an open
                        // map.
                        await ConvertMapViewAsync(Project.Current.GetID(), selectedItem.Path, type, proposedViewingMode);
                    }
                    //Open map view for each converted map
                    IItemInternal lastItem = MapContainer.LastOrDefault();
                    // After each conversion the container's last item is opened. LastOrDefault
                    // with the null check means an empty container opens nothing.
                    lastItem?.OpenView();
                }
            }
        }

    }
}
