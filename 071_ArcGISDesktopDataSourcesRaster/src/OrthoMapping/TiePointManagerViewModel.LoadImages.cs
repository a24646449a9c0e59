/*
 * Loads the tie-point images of the current page into the viewers of the tie point manager and
 * sets where each viewer looks. The first page puts the current image first; on later pages viewer
 * 0 keeps its image and the other viewers show the next tie points. A viewer whose image changes
 * gets a data connection filtered to that raster's OBJECTID. Each viewer then centres on its tie
 * point or zooms to an extent. A second pass applies image rotations and redraws the
 * solution-point and MTP graphics.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using Microsoft.VisualBasic;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class TiePointManagerViewModel : ViewModelBase
    {
        #region Image Nav

        /// <summary>
        /// Errors are not thrown to the caller; the catch block passes them to
        /// OrthoUtils.ProcessException.
        /// </summary>
        private async Task LoadImagesAsync()
        {
            try
            {
                if (_isSuspended)
                    return;

                // Sync panning is turned off by moving to the explore tool before viewers are
                // repointed.
                if (_syncPanTool.IsChecked)
                    await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

                if(_pageId==0)
                    MakeCurrentImageFirst();

                for (int i = 0; i < _viewerCount; ++i)
                {
                    // Viewer 0 keeps its image on every page after the first, so only the other
                    // viewers are reloaded.
                    if (_pageId > 0 && i == 0)
                        continue;
                    
                    _tiePoint = null;

                    ArcGIS.Desktop.Mapping.Controls.MapControl mapControl = _imageViewers[i].MapViewerControl;
                    var view = mapControl?.GetMapControlView();
                    if (view == null)
                        continue;

                    // A viewer that already shows an image records its current scale; an empty
                    // viewer (ImageID 0) records -1.
                    _currentViewScale = (_imageViewers[i].ImageID > 0) ? view.MapScale.Value : -1;

                    var curExt = view.Extent;

                    Envelope imgExt = null;
                    // Because imgExt was just set to null, this takes the viewer's current image
                    // ID. A value above zero marks a viewer that was showing something.
                    var initialImgID = (imgExt is null) ? _imageViewers[i].ImageID : 0;
                    // Pages after the first hold viewerCount - 1 tie points. With 4 viewers, page
                    // 0 uses indices 0 to 3, page 1 uses 4 to 6 and page 2 starts at 2*3+1 = 7.
                    int tiePointIdx = (_pageId * (_viewerCount - 1)) + i;
                    // When the tie points run out, this viewer and every later one are emptied.
                    // The loop then stops.
                    if (tiePointIdx >= TiepointCount)
                    {
                        for (int j = i; j < _viewerCount; ++j)
                        {
                            _imageViewers[j].ImageID = 0;
                            await ClearViewer(j);
                        }
                        break;
                    }

                    if (TiepointCount < 1)
                        continue;

                    var imgID = _tiePointsInSet[tiePointIdx].ImageID;
                    var oid = _tiePointsInSet[tiePointIdx].OID;

                    // A tie point with no OID (negative) keeps the viewer's present extent, but
                    // only if the viewer already had an image.
                    if (oid < 0 && curExt != null && initialImgID > 0)
                    {
                        imgExt = await QueuedTask.Run(() => EnvelopeBuilderEx.CreateEnvelope(curExt.XMin, curExt.YMin, curExt.XMax,
                            curExt.YMax, curExt.SpatialReference));
                    }


                    var extXml = await _blkGeorefSupport.QueryImageExtentAsync(imgID);
                    if (imgExt is null)
                    {
                        // The image's own extent is used only when no extent was kept above. The
                        // first parsed extent also sets _initScale once, for example 4000 map
                        // units wide gives 4000 * 0.0025 = 10.
                        imgExt =  await QueuedTask.Run(() => EnvelopeBuilderEx.FromJson(extXml));

                        if (_initScale == -1)
                            _initScale = imgExt.Width * 0.0025;
                    }

                    // The raster source is swapped only when the image differs from the one the
                    // viewer shows.
                    if (imgID != _imageViewers[i].ImageID)
                    {
                        var dataConnection = new CIMStandardDataConnection()
                        {
                            WorkspaceFactory = _wksFactoryType,
                            DatasetType = esriDatasetType.esriDTTable,
                            WorkspaceConnectionString = _imageCollectionPath,
                            Dataset = $"{_imageCollectionPath}Raster.OBJECTID={imgID}"
                        };

                        var layerDef = view.LayerDefinitions?.SingleOrDefault();
                        // An empty view gets new content and is flagged as not initialized. A view
                        // that already has a layer only has its raster layer's data connection
                        // replaced, on the MCT.
                        if (layerDef is null)
                        {
                            _viewerInitialized[i] = false;
                            await view.SetContentAsync(MapControlContentFactoryInternal.Create(new[] { dataConnection }, null));
                        }
                        else
                        {
                            await QueuedTask.Run(() =>
                            {
                                if (layerDef is CIMRasterLayer rasterLayer && rasterLayer.DataConnection is CIMStandardDataConnection)
                                {
                                    rasterLayer.DataConnection = dataConnection;
                                }
                            });
                        }

                        // This waits up to 15 × 200 ms, about 3 seconds, for the view to become
                        // ready. The method goes on after that time even if the view is not ready.
                        for (int idx = 0; idx < 15; ++idx)
                        {
                            if (view.IsReady)
                                break;
                            await Task.Delay(200);
                        }

                        await DataSourcesRasterModule.MappingInternal.FocusOnImageAsync(Internal.Mapping.Controls.MapControlView.TempProjectId, view);
                        await QueuedTask.Run(() =>
                                           {
                                               var newLayerDef = view.LayerDefinitions.SingleOrDefault() as ArcGIS.Core.CIM.CIMRasterLayer;

                                               var layerExt = view.GetDefaultExtent();
                                           });
                        // The viewer's ImageID and label are recorded only after the source is
                        // swapped, so the comparison above stays true for this image.
                        _imageViewers[i].ImageID = imgID;
                        _imageViewers[i].ImageIDLabel = imgID.ToString();
                    }

                    // Points that have an OID are centred on. New points zoom to the kept or full
                    // image extent.
                    if (oid > -1)
                    {
                        await CenterToTiePointAsync(imgID, i);
                    }
                    else
                    {
                        if (imgExt != null)
                        {
                            await ZoomToFullAsync(i, imgExt, false, initialImgID);
                        }
                        else
                        {
                            await ZoomToFullAsync(i, null, _currentViewScale > 0, 0);
                        }
                    }
  
                    // The first entry for this image supplies _tiePoint. After the loop it holds
                    // the value from the last viewer processed.
                    _tiePoint = _tiePointsInSet.FirstOrDefault(t => t.ImageID == imgID).TiePoint;
                }

                // Rotation runs in a second pass over all viewers, including viewer 0 when it was
                // skipped above.
                for (int i = 0; i < _viewerCount; ++i)
                {
                    ArcGIS.Desktop.Mapping.Controls.MapControl mapControl = _imageViewers[i].MapViewerControl;
                    var view = mapControl?.GetMapControlView();
                    if (_imageRotations.Count > 0 && view != null)
                    {
                        var camera = view.ViewCamera;
                        var heading = GetRotationAngle(i);
                        // The camera is set only when the heading changes, which avoids redrawing
                        // views that are already oriented.
                        if (camera.Heading != heading)
                        {
                            camera.Heading = heading;
                            await view.SetCameraAsync(camera);
                        }
                    }
                }

                _canEnableDRA = CanEnableDRA();
                // Graphics are drawn again after all viewers have moved, so they follow the new
                // extents.
                if (ShowSolutionPoints)
                    await RenderAllSolutionPointGraphicsAsync(true);

                if (_showMTPTool.IsChecked)
                    await RenderAllMTPGraphicsAsync(true);
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("TiePointManagerViewModel", "LoadImagesAsync", ex);
            }
        }
        #endregion
    }
}
