using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Editing helpers on map members.</summary>
  public static partial class MapMemberExtensions
  {
    /// <summary>An inspector loaded with the map member's row (or feature) of the object id. Call on the worker thread.</summary>
    public static Inspector Inspect(this MapMember mapMember, long oid)
    {
      var inspector = new Inspector();
      inspector.Load(mapMember, oid);
      return inspector;
    }
  }
}
