using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// A button of the sketching commands: a click runs OnClickAsync; one that sets
  /// PauseGraphicsOnClick has the active map view's drawing paused until the click is handled.
  /// </summary>
  internal abstract class SketchingButton : EditingButton
  {
    protected SketchingButton(bool requiresEditing = false) : base(requiresEditing)
    {
    }

    /// <summary>Whether the active map view's drawing is paused while a click is handled.</summary>
    protected bool PauseGraphicsOnClick { get; set; }

    protected override void OnClick() => _ = ClickAsync();

    private async Task ClickAsync()
    {
      var mapView = PauseGraphicsOnClick ? MapView.Active : null;
      var wasPaused = mapView?.DrawingPaused ?? false;
      if (mapView != null)
        mapView.DrawingPaused = true;
      try
      {
        await OnClickAsync();
      }
      finally
      {
        if (mapView != null)
          mapView.DrawingPaused = wasPaused;
      }
    }
  }
}
