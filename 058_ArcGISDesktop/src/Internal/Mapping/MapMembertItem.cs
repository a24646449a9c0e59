using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A layer or table of a map offered as an item of a browse dialog: its path is the member's
  /// URI, by which the chosen member is found again.
  /// </summary>
  public sealed class MapMembertItem : Item
  {
    internal MapMembertItem(MapMember mapMember)
      : base(mapMember?.Name, mapMember?.URI, mapMember is Layer ? "Layer" : "Table")
    {
    }
  }
}
