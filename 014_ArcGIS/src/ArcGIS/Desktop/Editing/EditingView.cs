using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The contents listed by editing: the members in drawing order, each feature layer and table with a check box for
  /// whether it may be edited.
  /// </summary>
  internal sealed class EditingView : TOCView
  {
    public EditingView(Map map)
      : base(map)
    {
    }

    public override MapMemberFlag MapMemberFlag => MapMemberFlag.Editability;

    public override bool MapMemberFlagIsVisible(MapMember mapMember) => mapMember is BasicFeatureLayer || mapMember is StandaloneTable;
  }
}
