using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  /// <summary>
  /// The timeline pane (esri_intel_timeline_MapPaneView): one timeline of a map, shown under the
  /// map's view, whose contents are the map's. It finds its timeline by <see cref="TimelineUri"/>.
  /// Its id is the common part's (IntelConstants.Timeline.DamlIds.Viewer of 024); this part's own
  /// constant names ICAPTools_TimelineMapPaneView, which the configuration part's pane of the other
  /// version holds.
  /// </summary>
  internal sealed partial class TimelineMapPaneViewModel : TOCMapPaneProviderPane
  {
    internal const string PaneId = "esri_intel_timeline_MapPaneView";
    private const string MapUriKey = "MAPURI";
    private const string TimelineUriKey = "TimelineUriKey";
    private string _timelineUri;

    public TimelineMapPaneViewModel(CIMView cimView) : base(cimView)
    {
      _dockUnderMapView = true;
      if (cimView is CIMGenericView view && view.ViewProperties is not null && view.ViewProperties.TryGetValue(TimelineUriKey, out var uri))
        _timelineUri = uri as string;
    }

    /// <summary>The URI of the timeline the pane shows.</summary>
    public string TimelineUri
    {
      get => _timelineUri;
      set
      {
        SetProperty(ref _timelineUri, value);
        NotifyPropertyChanged(nameof(TimelineMapping));
      }
    }

    /// <summary>The pane's view state, which keeps the URI of its timeline for the next time the project opens.</summary>
    public override CIMView ViewState
    {
      get
      {
        _cimView.InstanceID = (int)InstanceID;
        if (_cimView is CIMGenericView view)
        {
          view.ViewProperties ??= new Dictionary<string, object>();
          view.ViewProperties[TimelineUriKey] = TimelineUri;
        }
        return _cimView;
      }
    }

    /// <summary>The timeline the pane shows, looked up in its map each time (null once the timeline or map is gone).</summary>
    internal Timeline TimelineMapping => ((IInternalMap)MapView?.Map)?.FindTimeline(TimelineUri);

    /// <summary>How the pane's timeline is shown (its swimlanes or its slider); the first value when the pane has no timeline.</summary>
    internal TimelineViewType ViewType => TimelineMapping?.ViewType ?? default;

    /// <summary>
    /// Opens a timeline pane on the map's timeline: the map is the pane's viewable object and the
    /// timeline's URI its property; null when either has no URI or the framework makes no such pane.
    /// </summary>
    internal static Task<TimelineMapPaneViewModel> CreatePane(Map map, Timeline timeline)
    {
      if (string.IsNullOrWhiteSpace(map?.URI) || string.IsNullOrWhiteSpace(timeline?.URI))
        return Task.FromResult<TimelineMapPaneViewModel>(null);

      var cimView = new CIMGenericView
      {
        ViewType = PaneId,
        ViewProperties = new Dictionary<string, object> { [MapUriKey] = map.URI, [TimelineUriKey] = timeline.URI },
        ViewableObjectPath = map.URI
      };
      if (FrameworkApplication.Panes.Create(PaneId, cimView) is not TimelineMapPaneViewModel pane)
        return Task.FromResult<TimelineMapPaneViewModel>(null);

      pane.Caption = string.IsNullOrWhiteSpace(timeline.Name) ? TimelineRes.Timeline : timeline.Name;
      pane.TimelineUri = timeline.URI;
      return Task.FromResult(pane);
    }
  }
}
