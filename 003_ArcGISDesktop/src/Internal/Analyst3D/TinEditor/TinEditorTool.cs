using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
  /// <summary>Marks the TIN editor's tools, which the editor leaves when its session ends.</summary>
  internal interface ITinEditorTool
  {
  }

  /// <summary>
  /// Base of the TIN editor's tools: while active, the map view keeps a TIN editor sketch of the tool's geometry type,
  /// the tool's overlay shows over the view, and the sketch events of the view reach the tool.
  /// </summary>
  internal abstract class TinEditorTool : ViewerPaneToolBase, ITinEditorTool
  {
    private SubscriptionToken _finishedToken;
    private SubscriptionToken _updatedToken;

    protected virtual ITinEditorOverlayModel OverlayModel() => null;

    protected virtual SketchGeometryType GeometryType() => SketchGeometryType.Point;

    protected virtual Task OnSketchFinished(MapSketchFinishedEventArgs e) => Task.CompletedTask;

    protected virtual Task OnSketchUpdated(MapSketchUpdatedEventArgs e) => Task.CompletedTask;

    protected override Task OnActivateAsync(bool isActive)
    {
      var mapView = MapView.Active == null ? null : MapViewInternal.FromMapView(MapView.Active);
      if (isActive && mapView != null)
      {
        _finishedToken ??= MapSketchComplete.Subscribe(e => OnSketchFinished(e));
        _updatedToken ??= MapSketchUpdated.Subscribe(e => OnSketchUpdated(e));
        mapView.Feedback = new TinEditorFeedback(mapView, GeometryType());
        var model = OverlayModel();
        TinEditor.Instance.SetActiveTinEditorOverlay(model == null ? null
          : new TinMapViewOverlayControl(mapView.ViewerID, new TinEditorOverlay { DataContext = model }));
      }
      else
      {
        if (_finishedToken != null) MapSketchComplete.Unsubscribe(_finishedToken);
        if (_updatedToken != null) MapSketchUpdated.Unsubscribe(_updatedToken);
        _finishedToken = _updatedToken = null;
        TinEditor.Instance.SetActiveTinEditorOverlay(null);
      }
      return base.OnActivateAsync(isActive);
    }
  }
}
