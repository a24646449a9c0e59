using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>A layer's label classes were added, removed, renamed or moved: its members and its label class collection changed.</summary>
    private void PublishLabelClassesChanged(Layer layer)
    {
      PublishMapMembersChanged(MapMemberEventHint.LabelClasses, new[] { layer });
      if (layer is FeatureLayer featureLayer)
        FeatureLayerLabelClassesChangedEvents.Publish(new FeatureLayerLabelClassesChangedEventArgs(featureLayer));
    }
  }
}
