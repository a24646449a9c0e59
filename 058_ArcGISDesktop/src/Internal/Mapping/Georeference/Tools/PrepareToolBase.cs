/*
 * Base for the move, scale and rotate map tools. The tool type given at construction selects the
 * edit sketch that the feedback object drives. Activation shows the sketch feedback on the current
 * session's map view and marks the session dirty. Deactivation hides the feedback, then calls the
 * overridable OnDeactivatedAsync. Finished sketches are filtered before they reach
 * OnSketchFinishedAsync.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Georeference.EventsArgs;
using System.Threading.Tasks;
using ClosingEventArgs = ArcGIS.Desktop.Internal.Mapping.Georeference.EventsArgs.ClosingEventArgs;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.Tools
{
  internal class PrepareToolBase : ToolBase
  {
    private MapViewInternal ViewInternal
    {
      get { return ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal; }
    }

    private SessionBase CurrentSession
    {
      // This is read again on every access. When no session is current, the null-conditional calls
      // below do nothing.
      get { return SessionEditor.Instance.Current; }
    }

    private DelayedInvoker _debouncer = new DelayedInvoker(25);
    private Controls.IViewerFeedback _vfb;
    protected GeorefPrepareToolType _toolType;

    public PrepareToolBase(GeorefPrepareToolType toolType)
    {
      _toolType = toolType;
    }

    #region overrides

    /// <summary>
    /// Create the Viewer Feedback for this Tool
    /// </summary>
    internal override System.Threading.Tasks.Task<Controls.IViewerFeedback> CreateViewerFeedbackAsync(View view)
    {
      if (_vfb != null)
        return System.Threading.Tasks.Task.FromResult<Controls.IViewerFeedback>(_vfb);

      // A feedback object for this tool's type is built through the factory.
      return PrepareToolsFeedback.CreatePrepareToolsFeedback(view, _toolType);
    }

    internal override Task OnActivatedAsync()
    {
      //Set Default/Initial feedback parameters
      bool hideFeedback = false;
      // Begin comes before Set for the same property. Passing false shows the sketch feedback
      // while the tool is active.
      CurrentSession?.GetMapView()?.BeginEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback);
      CurrentSession?.GetMapView()?.SetEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback, hideFeedback, true);

      // The session is marked dirty as soon as the tool activates, whether or not anything is
      // edited.
      CurrentSession?.SetIsSessionDirty(true);

      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Feedback is hidden before the subclass hook runs, so overrides see the hidden state.
    /// </summary>
    protected override Task OnDeactivateImpl()
    {
      bool hideFeedback = true;
      CurrentSession?.GetMapView()?.BeginEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback);
      CurrentSession?.GetMapView()?.SetEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback, hideFeedback, true);

      return OnDeactivatedAsync();
    }

    protected virtual Task OnDeactivatedAsync()
    {
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Set Map Snapping to be enabled.
    /// </summary>
    protected void SetFeatureLayerSnapping(bool snappingState = true)
    {
      // With no active map view, the call has no effect. The default argument turns snapping on.
      if (ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal != null)
        ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal.SnapEnabled = snappingState;
    }

    internal override async void OnSketchUpdated(MapSketchUpdatedEventArgs e)
    {
      await Task.Factory.StartNew(() =>
      {
        switch (e.SketchOperationType)
        {
          case SketchOperationType.GeometryTransform:
          case SketchOperationType.GraphicScale:
          case SketchOperationType.SymbolRotation:
            break;
          default:
            break;
        }
      });
    }

    /// <summary>
    /// Because this is async void, the event source cannot observe exceptions from it. A sketch
    /// with no geometry and no attributes is ignored. A polygon whose absolute area is 0 is also
    /// dropped, for example three collinear vertices. Abs keeps negatively oriented rings with real
    /// area.
    /// </summary>
    internal override async void OnSketchFinished(MapSketchFinishedEventArgs e)
    {
      if ((e.GeometryString == null) && ((e.Attributes == null) || (e.Attributes.Count <= 0)))
        return;

      if ((e.GeometryString is Polygon) && (System.Math.Abs((e.GeometryString as Polygon).Area) <= 0.0))
        return;

      await OnSketchFinishedAsync(e);
    }

    protected Task OnSketchFinishedAsync(MapSketchFinishedEventArgs e)
    {
      return System.Threading.Tasks.Task.FromResult(0);
    }

    internal override void OnGeorefSessionClosing(ClosingEventArgs obj)
    {
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      // The tool stays enabled whether or not a session exists.
      Enabled = true;
    }

    /// <summary>
    /// The override is empty and does not call the base, so base mouse-down handling does not run
    /// for these tools.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
    {
    }
    #endregion
  }
}
