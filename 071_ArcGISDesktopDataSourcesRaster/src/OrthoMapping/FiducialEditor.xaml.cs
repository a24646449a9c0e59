/*
 * Zooms every thumbnail map viewer in or out, and finds which selected image belongs to the
 * current template's camera. The zoom handler walks the viewer controls in order and sets each
 * active view's camera scale. The image lookup reads the shared template table, template index and
 * selected image list, matching the camera name inside angle brackets.
 */
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using System.Windows.Media.TextFormatting;
using ArcGIS.Desktop.Editing;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Editing.Templates;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class FiducialEditorViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
    {
        //zoom thumbs in/out
        private async Task OnZoomAsync(bool zoomIn)
        {
            try
            {
                // Stops unless exactly c_viewers controls exist, so indexing up to c_viewers stays
                // in range.
                if (_viewerControls == null || _viewerControls.Count() != c_viewers)
                    return;

                for (int i = 0; i < c_viewers; i++)
                {
                    var mapView = _viewerControls[i].GetMapControlView();

                    //is it activated?
                    if (mapView == null || mapView.ViewCamera == null)
                        continue;

                    var currentScale = mapView.MapScale;

                    var newCam = mapView.ViewCamera;
                    // Zooming in halves the scale, e.g. 1:10000 becomes 1:5000; zooming out
                    // doubles it to 1:20000.
                    newCam.Scale = zoomIn ? currentScale.Value * 0.5 : currentScale.Value * 2;
                    await mapView.SetCameraAsync(newCam);
                }
            }
            catch (Exception ex)
            {
                // An exception from any viewer ends the loop, leaving later viewers unzoomed.
                OrthoUtils.ProcessException(nameof(FiducialEditorViewModel), nameof(OnZoomAsync), ex);
            }
        }

        /// <summary>
        /// Returns idx if that image matches, otherwise the first matching index, otherwise -1; the
        /// default -1 skips the shortcut.
        /// </summary>
        private int ImageIndexOfCam(int idx = -1)
        {
            // A camera named A yields "<A>", matched anywhere in the image name.
            string templateName = $"<{_templatesTable[_templateIndex].Camera}>";

            if ((idx > -1) && _selectedImages[idx].ImageName.Contains(templateName))
                return idx;

            for (int i = 0; i < _selectedImages.Count; i++)
            {
                var img = _selectedImages[i];
                if (img.ImageName.Contains(templateName))
                    return i;
            }
            return -1;
        }
    }
}
