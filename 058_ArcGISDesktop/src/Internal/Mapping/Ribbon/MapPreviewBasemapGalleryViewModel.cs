/*
 * Basemap gallery for a map preview: it keeps the inherited loading and filtering, but a click
 * sets the basemap on the MapPreviewControl found inside the active pane instead of changing the
 * active map.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class MapPreviewBasemapGalleryViewModel : BasemapGalleryViewModel
  {
    #region Constructor
    public MapPreviewBasemapGalleryViewModel()
    {         
    }
    #endregion

    #region Event Handlers
    protected override void OnClick(object item)
    {
      //Apply the basemap.
      try
      {
        Pane pane = FrameworkApplication.Panes.ActivePane;
        if (pane != null)
        {
          // Searches the pane's visual tree; if there is no active pane or no preview control, the
          // click does nothing.
          MapPreviewControl mapPreviewControl = CoreUtil.FindVisualChild<MapPreviewControl>(pane);
          if (item is BasemapGalleryItemViewModel basemapGalleryItemViewModel && mapPreviewControl != null)
          {
            mapPreviewControl.SetBasemap(basemapGalleryItemViewModel);
          }
        }
      }
      catch
      {
        //nothing much we can do.
      }
      // The selection is cleared after every click, matching the base gallery.
      SelectedIndex = -1;
    }
    #endregion

  }
}
