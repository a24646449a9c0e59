/*
 * Zooms one image viewer either to an area of interest projected into its image coordinates, to
 * its image envelope rescaled and shrunk slightly, or to the view's full extent. When the sync pan
 * tool is checked, the current tool is switched to the explore tool before zooming. Any exception
 * is caught and handed to the shared exception handler, so awaiting callers never see a failure.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;


namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class TiePointManagerViewModel : ViewModelBase
    {
        #region Methods 

        /// <summary>
        /// Zooms to full extent of the given view window.
        /// </summary>
        public async Task ZoomToFullAsync(int viewIdx, Envelope aoi, bool scale, int imgID)
        {
            try
            {
                // Runs before any zoom path, including the fallbacks.
                if (_syncPanTool.IsChecked)
                {
                    await FrameworkApplication.SetCurrentToolAsync(@"esri_mapping_exploreTool");
                }

                var view = GetView(viewIdx);
                // A missing view or camera makes the call a silent no-op.
                if (view != null && view.ViewCamera != null)
                {
                    if (!(aoi is null))
                    {
                        // Projects the area of interest, with imgID as its source image, into the
                        // coordinate system of this viewer's image; a null or empty result means
                        // no usable extent, so the view falls back to its full extent.
                        string extXml = await _blkGeorefSupport.ProjectToICSAsync(aoi, _imageViewers[viewIdx].ImageID, imgID);
                        if (string.IsNullOrEmpty(extXml))
                        {
                            ((View)view).ZoomToFullExtent();
                            return;
                        }

                        // Must run on the MCT
                        await QueuedTask.Run(() =>
                        {
                            view.ZoomToXmlExtent(extXml);

                        }, TaskCreationOptions.None);
                    }
                    else if (scale)
                    {
                        // Must run on the MCT
                        await QueuedTask.Run(() =>
                        {
                            // The stored envelope is divided by the transform's scale factor to
                            // get the extent the view zooms to.
                            var fullExtent = _imageViewers[viewIdx].ImageEnvelope;
                            var invScale = 1.0 / Transform.SCALE_FACTOR;
                            var envExtent = new EnvelopeBuilder(
                                new Coordinate2D(fullExtent.XMin * invScale, fullExtent.YMin * invScale),
                                new Coordinate2D(fullExtent.XMax * invScale, fullExtent.YMax * invScale)).ToGeometry();
                            // Polish a wee bit, 99%
                            envExtent = GeometryEngine.Instance.Scale(envExtent, (envExtent.Center as MapPoint),
                                0.99, 0.99) as Envelope;

                            // After the 0.99 scale about the center, a width of 1000 becomes 990,
                            // trimming 5 from each side.
                            view.ZoomToEx(envExtent);

                        }, TaskCreationOptions.None);
                    }
                    else
                    {
                        ((View)view).ZoomToFullExtent();
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are reported rather than rethrown.
                OrthoUtils.ProcessException("TiePointManagerViewModel", "ZoomToFullAsync", exc);
            }
        }
        #endregion
    }
}
