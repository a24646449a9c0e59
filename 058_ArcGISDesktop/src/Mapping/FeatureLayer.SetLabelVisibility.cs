using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>Switches the layer's labels on or off in the engine, which then reports the change.</summary>
    public void SetLabelVisibility(bool visibility) => SetProperty(LayerProperty.LabelVisibility, visibility);
  }
}
