namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>The property of a map member that a contents view shows as each member's check box.</summary>
  public enum MapMemberFlag
  {
    Visibility,
    Selectability,
    Editability,
    Snappability,
    Labeling
  }

  internal static class MapMemberFlagExtensions
  {
    /// <summary>The map member property the flag reads and sets.</summary>
    internal static LayerProperty ToLayerProperty(this MapMemberFlag flag)
    {
      switch (flag)
      {
        case MapMemberFlag.Selectability:
          return LayerProperty.Selectability;
        case MapMemberFlag.Editability:
          return LayerProperty.Editability;
        case MapMemberFlag.Snappability:
          return LayerProperty.Snappability;
        case MapMemberFlag.Labeling:
          return LayerProperty.LabelVisibility;
        default:
          return LayerProperty.Visibility;
      }
    }

    /// <summary>The name under which a map member announces a change of the flag's property.</summary>
    internal static string ToPropertyName(this MapMemberFlag flag)
    {
      switch (flag)
      {
        case MapMemberFlag.Selectability:
          return "IsSelectable";
        case MapMemberFlag.Editability:
          return "IsEditable";
        case MapMemberFlag.Snappability:
          return "IsSnappable";
        case MapMemberFlag.Labeling:
          return "IsLabelVisible";
        default:
          return "IsVisible";
      }
    }
  }
}
