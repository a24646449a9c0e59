using System;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>The thumbnail of the view's map's project item (a gallery's small image); null where the project holds none.</summary>
    public ImageSource SmallImageSource =>
      _map == null ? null : Project.Current?.GetItems<MapProjectItem>().FirstOrDefault(item => string.Equals(item.Path, _map.URI, StringComparison.OrdinalIgnoreCase))?.Thumbnail;
  }
}
