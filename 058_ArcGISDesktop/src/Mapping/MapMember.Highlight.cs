using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>The number of the member's selected features or rows that are highlighted in its map.</summary>
    public int GetHighlightCount()
    {
      int count = 0;
      RunInQuerySession((service, session) => count = service.GetMapMemberHighlightIDs(session, ID)?.Length ?? 0);
      return count;
    }
  }
}
