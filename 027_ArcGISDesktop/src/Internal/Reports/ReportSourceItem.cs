using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// A source the report wizard offers: a map member or a data connection, with the name the list shows (the member's name or
  /// the connection's dataset), and for a related source the relate's name; with no source, the list's "remove" entry.
  /// </summary>
  internal class ReportSourceItem
  {
    public ReportSourceItem(object source) : this(source, NameOf(source), null) { }

    public ReportSourceItem(object source, string sourceName, string relateName)
    {
      Source = source;
      SourceName = sourceName;
      RelateName = relateName;
    }

    public object Source { get; }

    public string SourceName { get; }

    public string RelateName { get; }

    public override string ToString() => SourceName;

    private static string NameOf(object source) => source switch
    {
      MapMember mapMember => mapMember.Name,
      CIMStandardDataConnection connection => connection.Dataset,
      CIMFeatureDatasetDataConnection connection => connection.Dataset,
      CIMAGSServiceConnection connection => connection.ObjectName,
      _ => null,
    };
  }
}
