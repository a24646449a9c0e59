using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The image list's model: the collection's image records (as the drone page's crawl makes them, with their
  /// GPS position in X and Y, WGS84) and the zoom to one image's position in the active map.
  /// </summary>
  internal class ImageListViewModel : ViewModelBase
  {
    public ImageListViewModel(ObservableCollection<dynamic> images)
    {
      Images = images ?? new ObservableCollection<dynamic>();
    }

    public ObservableCollection<dynamic> Images { get; }

    /// <summary>Zooms the active map to the image record's position; a record without one, or no map, does nothing.</summary>
    public async Task ZoomToImageAsync(object item)
    {
      var mapView = MapView.Active;
      if (mapView == null || item is not ObservableDynamicObject record || record["X"] is not double x || record["Y"] is not double y || double.IsNaN(x) || double.IsNaN(y))
        return;

      var position = await QueuedTask.Run(() => MapPointBuilderEx.CreateMapPoint(x, y, SpatialReferences.WGS84));
      await mapView.ZoomToAsync(position);
    }
  }
}
