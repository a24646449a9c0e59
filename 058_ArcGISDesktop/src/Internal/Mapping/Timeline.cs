using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A timeline of a map: its swimlanes, each drawing timeline layers, each reading its events
  /// from lane data sources. The engine owns the timeline; this keeps the parts it reports.
  /// </summary>
  public sealed partial class Timeline : MapMember
  {
    private readonly List<TimelineSwimlane> _swimlanes = new List<TimelineSwimlane>();

    internal Timeline() { }

    /// <summary>The swimlanes, top first.</summary>
    public IReadOnlyList<TimelineSwimlane> Swimlanes => new ReadOnlyCollection<TimelineSwimlane>(_swimlanes);

    /// <summary>The URI of the selection set the timeline shows, or null.</summary>
    public string SelectionSetURI { get; internal set; }

    internal List<TimelineSwimlane> InternalSwimlanes => _swimlanes;

    public override bool SupportsMetadata => false;
  }

  /// <summary>One lane of a timeline.</summary>
  public sealed partial class TimelineSwimlane
  {
    private readonly List<TimelineLayer> _layers = new List<TimelineLayer>();

    internal TimelineSwimlane(Timeline timeline, string id)
    {
      Timeline = timeline;
      Id = id;
    }

    /// <summary>The lane's ID, unique within its timeline (the CIM swimlane's ID).</summary>
    public string Id { get; }

    public Timeline Timeline { get; }

    /// <summary>The timeline layers the lane draws.</summary>
    public IReadOnlyList<TimelineLayer> TimelineLayers => new ReadOnlyCollection<TimelineLayer>(_layers);

    internal List<TimelineLayer> InternalTimelineLayers => _layers;

    /// <summary>The source map member of the lane's first timeline layer that has one of type T.</summary>
    public bool TryGetSourceMapMember<T>(out T mapMember) where T : MapMember
    {
      foreach (var timelineLayer in _layers)
        if (timelineLayer.TryGetSourceMapMember(out mapMember))
          return true;
      mapMember = null;
      return false;
    }
  }

  /// <summary>A layer of a timeline swimlane: the events its data sources give.</summary>
  public sealed partial class TimelineLayer
  {
    private readonly List<TimelineLaneDataSource> _dataSources = new List<TimelineLaneDataSource>();

    internal TimelineLayer(TimelineSwimlane swimlane, string id)
    {
      Swimlane = swimlane;
      Id = id;
    }

    /// <summary>The layer's ID, unique within its timeline (the CIM timeline layer's ID).</summary>
    public string Id { get; }

    public TimelineSwimlane Swimlane { get; }

    public Timeline Timeline => Swimlane?.Timeline;

    /// <summary>The sources of the layer's events.</summary>
    public IReadOnlyList<TimelineLaneDataSource> DataSources => new ReadOnlyCollection<TimelineLaneDataSource>(_dataSources);

    internal List<TimelineLaneDataSource> InternalDataSources => _dataSources;

    /// <summary>The URI of the layer or table of the map the events come from (the CIM timeline layer's LayerURI).</summary>
    public string LayerURI { get; internal set; }

    /// <summary>The layer or table of the timeline's map the events come from, when it is a T.</summary>
    public bool TryGetSourceMapMember<T>(out T mapMember) where T : MapMember
    {
      var map = Timeline?.Map;
      mapMember = string.IsNullOrEmpty(LayerURI) || map == null ? null
        : (map.FindLayer(LayerURI) as MapMember ?? map.FindStandaloneTable(LayerURI)) as T;
      return mapMember != null;
    }
  }

  /// <summary>A source of a timeline layer's events (a layer or table of the map).</summary>
  public partial class TimelineLaneDataSource
  {
    internal TimelineLaneDataSource(TimelineLayer timelineLayer, string id)
    {
      TimelineLayer = timelineLayer;
      ID = id;
    }

    /// <summary>The source's ID (the CIM lane data source's ID).</summary>
    public string ID { get; }

    public TimelineLayer TimelineLayer { get; }
  }
}
