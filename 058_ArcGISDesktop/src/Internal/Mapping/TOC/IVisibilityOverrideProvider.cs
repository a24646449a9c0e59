using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// A contents item that shows a map's members with visibilities of its own (a map frame's or a
  /// presentation page's layer visibility overrides) instead of the layers' own.
  /// </summary>
  internal interface IVisibilityOverrideProvider
  {
    /// <summary>The visibility the item gives the member; null when it has none of its own.</summary>
    bool? GetIsVisible(MapMember mapMember);

    void SetIsVisible(MapMember[] mapMembers, bool[] visibilities);
  }
}
