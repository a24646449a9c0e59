using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class PresentationUtils
  {
    /// <summary>
    /// Makes the view the mapping part's active map view (on the UI thread): the presentation pane hands the map tools
    /// its map page's view or its own. Unless <paramref name="force"/>, nothing is done for the view already active.
    /// </summary>
    internal static Task SetActiveMapView(MapViewInternal view, bool force)
    {
      if (FrameworkApplication.FindModule("esri_mapping") is not IInternalMappingModule mapping)
        return Task.CompletedTask;
      if (!force && ReferenceEquals(mapping.ActiveMapView, view))
        return Task.CompletedTask;
      return Utilities.StartOnUIThread(() => mapping.ActiveMapView = view);
    }
  }
}
