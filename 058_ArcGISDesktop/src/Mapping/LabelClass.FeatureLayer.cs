namespace ArcGIS.Desktop.Mapping
{
  public partial class LabelClass
  {
    /// <summary>The feature layer the label class labels.</summary>
    public FeatureLayer FeatureLayer => _layer;
  }
}
