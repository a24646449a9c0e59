using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>
    /// The member's metadata in XML: its project item's (as the metadata view finds a selected layer's or table's
    /// item by the member's URI); null when the project holds no item for it.
    /// </summary>
    public string GetMetadata() => Project.Current?.FindItem(URI)?.GetXml();
  }
}
