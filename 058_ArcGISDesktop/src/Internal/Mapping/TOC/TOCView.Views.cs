using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>The contents listed for selecting: layers in drawing order, the check box of each feature or graphics layer telling whether it is selectable.</summary>
  internal class SelectionView : TOCView
  {
    public SelectionView(Map map)
      : base(map)
    {
    }

    public override MapMemberFlag MapMemberFlag => MapMemberFlag.Selectability;

    public override string MapMemberFlagTooltip => Resources.TOC_SelectabilityTooltip;

    public override bool MapMemberFlagIsVisible(MapMember mapMember) => mapMember is BasicFeatureLayer || mapMember is GraphicsLayer;
  }

  /// <summary>The contents listed for snapping: layers in drawing order, the check box of each feature or graphics layer telling whether edits snap to it.</summary>
  internal class SnappingView : TOCView
  {
    public SnappingView(Map map)
      : base(map)
    {
    }

    public override MapMemberFlag MapMemberFlag => MapMemberFlag.Snappability;

    public override string MapMemberFlagTooltip => Resources.TOC_SnappingTooltip;

    public override bool MapMemberFlagIsVisible(MapMember mapMember) => mapMember is BasicFeatureLayer || mapMember is GraphicsLayer;
  }

  /// <summary>The contents listed for labeling: layers in drawing order, the check box of each feature layer turning its labels on and off.</summary>
  internal class LabelingView : TOCView
  {
    public LabelingView(Map map)
      : base(map)
    {
    }

    public override MapMemberFlag MapMemberFlag => MapMemberFlag.Labeling;

    public override string MapMemberFlagTooltip => Resources.TOC_LabelingVisibilityTooltip;

    public override bool MapMemberFlagIsVisible(MapMember mapMember) => mapMember is FeatureLayer;
  }

  /// <summary>The contents of an ortho mapping map, listed in drawing order with the layers' visibility.</summary>
  internal class OrthoMappingView : TOCView
  {
    public OrthoMappingView(Map map)
      : base(map)
    {
    }
  }

  /// <summary>The contents of a map shown in image space, listed in drawing order with the layers' visibility.</summary>
  internal class ImageSpaceItemsView : TOCView
  {
    public ImageSpaceItemsView(Map map)
      : base(map)
    {
    }
  }
}
