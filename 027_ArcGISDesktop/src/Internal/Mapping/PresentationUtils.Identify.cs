using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class PresentationUtils
  {
    /// <summary>Whether a click in a map view identifies: the presentation turns it off while its pages are shown and back on after.</summary>
    internal static bool IsIdentifyDisabled { get; private set; }

    /// <summary>Turns the identify of a click off (a presentation's page is shown).</summary>
    internal static void DisableIdentify() => IsIdentifyDisabled = true;

    /// <summary>Turns the identify of a click back on (a map page is explored, or the presentation is left).</summary>
    internal static void RestoreIdentify() => IsIdentifyDisabled = false;

    /// <summary>
    /// Whether the views draw through DirectX 11 (whose windows the main window is hidden and shown again to redraw). No
    /// native viewer draws here (the engine is a stand-in): false.
    /// </summary>
    internal static bool IsDirect11 => false;

    /// <summary>Whether the map navigation keys are the full screen presentation's (true while presenting) rather than the map's.</summary>
    internal static bool UsesPresentingShortcuts { get; private set; }

    /// <summary>
    /// Switches the map navigation keys between the map's and those of a presentation shown full screen (which keep the
    /// page keys for moving through the pages).
    /// </summary>
    internal static void SetMapNavigationShortcuts(bool isPresenting) => UsesPresentingShortcuts = isPresenting;

    /// <summary>
    /// Shows the map page's time in the active map view (the time its simulation layers play at). True when the view
    /// already showed that time (or the page stores none), false when the view's time was changed.
    /// </summary>
    internal static async Task<bool> SetSimulationTime(CIMMapView cimMapView)
    {
      var extent = cimMapView?.TimeDisplay?.CurrentTimeExtent;
      var view = (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.ActiveMapView;
      if (extent == null || view?.Controls == null)
        return true;
      var current = view.Controls.CurrentTimeExtent;
      if (current != null && current.StartTimeSpecified == extent.StartTimeSpecified && current.EndTimeSpecified == extent.EndTimeSpecified
          && (!extent.StartTimeSpecified || current.StartTime == extent.StartTime) && (!extent.EndTimeSpecified || current.EndTime == extent.EndTime))
        return true;
      await Utilities.StartOnUIThread(() => view.Controls.CurrentTimeExtent = extent);
      return false;
    }

    /// <summary>
    /// Shows or hides the layer in the presentation's active map page view without changing the layer (the page's
    /// override of the layer's visibility).
    /// </summary>
    internal static void OverrideVisibility(this IInternalLayer layer, bool visible)
    {
      if (layer is not Layer mapLayer)
        return;
      var view = (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.ActiveMapView as PresentationSubView;
      if (view?.Map == null || view.Map.URI != mapLayer.Map?.URI)
        return;
      (view.MapViewer as IViewer)?.SetLayerVisibilityOverride(new[] { mapLayer.ID }, new[] { visible ? 1 : 0 });
    }
  }
}
