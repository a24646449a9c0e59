using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapMemberIDSetBuilder
  {
    /// <summary>Drops every object ID of the member.</summary>
    public void RemoveAll(MapMember member)
    {
      if (member != null)
        _ids.Remove(member);
    }
  }
}
