using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// The map's selection as each selected member's object ids, read anew each time the
    /// enumeration is advanced (after a selection change the next item holds the new selection).
    /// The enumeration has no end; callers take the items they need.
    /// </summary>
    public IEnumerable<Dictionary<MapMember, List<long>>> SelectedFeatures
    {
      get
      {
        while (true)
          yield return GetSelection()?.ToDictionary() ?? new Dictionary<MapMember, List<long>>();
      }
    }
  }
}
