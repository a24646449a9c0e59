using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>Switches the layer's labels on or off in the engine, which then reports the change.</summary>
    public void SetLabelVisibility(bool visibility) => SetProperty(LayerProperty.LabelVisibility, visibility);

    /// <summary>Whether the layer's labels are on, as the engine last reported it.</summary>
    public bool IsLabelVisible => System.Convert.ToBoolean(GetProperty(LayerProperty.LabelVisibility) ?? false);

    /// <summary>Whether the layer shows pop-ups, as the engine last reported it.</summary>
    public bool ShowPopups => System.Convert.ToBoolean(GetProperty(LayerProperty.ShowPopups) ?? false);

    /// <summary>Switches the layer's pop-ups on or off in the engine, which then reports the change.</summary>
    public void SetShowPopups(bool showPopups) => SetProperty(LayerProperty.ShowPopups, showPopups);
  }
}
