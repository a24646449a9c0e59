using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  internal partial class CSFieldPreferences
  {
    /// <summary>
    /// The user's favorite geographic systems, offered beside the predefined ones.
    /// </summary>
    public List<IGeographicCoordinateSystemInterop> GcsFromFavorites { get; set; }
  }
}
