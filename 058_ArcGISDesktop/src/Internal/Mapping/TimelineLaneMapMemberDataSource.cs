using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A lane data source that reads its events from a layer or standalone table of the map: the
  /// member's URI, the field that labels each event and, for a category lane, the field and value
  /// whose rows it keeps (the values of <see cref="TimelineLaneDataSourceProperty"/>).
  /// </summary>
  public sealed class TimelineLaneMapMemberDataSource : TimelineLaneDataSource
  {
    internal TimelineLaneMapMemberDataSource(TimelineLayer timelineLayer, string id) : base(timelineLayer, id) { }

    /// <summary>The URI of the layer or table the events come from.</summary>
    public string MapMemberURI { get; internal set; }

    /// <summary>The field whose value labels each event.</summary>
    public string DisplayField { get; internal set; }

    /// <summary>The field whose value puts a row in this source's category.</summary>
    public string CategoryField { get; internal set; }

    /// <summary>The type of <see cref="CategoryValue"/>.</summary>
    public esriFieldType CategoryValueType { get; internal set; } = esriFieldType.esriFieldTypeString;

    /// <summary>The category value of the rows this source keeps.</summary>
    public object CategoryValue { get; internal set; }
  }
}
