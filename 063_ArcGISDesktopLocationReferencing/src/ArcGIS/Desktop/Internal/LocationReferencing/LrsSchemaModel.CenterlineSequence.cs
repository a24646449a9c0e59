namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  internal partial class LrsModel
  {
    /// <summary>The name of the LRS's centerline sequence table in its geodatabase.</summary>
    internal string CenterlineSequenceTableName { get; set; }
  }

  internal partial class LrsFieldNames
  {
    internal CenterlineSequenceFieldNames CenterlineSequence { get; set; } = new CenterlineSequenceFieldNames();
  }

  /// <summary>The centerline sequence table's fields; the LRS's default names until its schema says otherwise.</summary>
  internal class CenterlineSequenceFieldNames
  {
    internal string RoadwayId { get; set; } = "RoadwayId";
    internal string RouteId { get; set; } = "RouteId";
    internal string FromDate { get; set; } = "FromDate";
    internal string ToDate { get; set; } = "ToDate";
    internal string NetworkId { get; set; } = "NetworkId";
  }
}
