namespace ArcGIS.Desktop.Editing
{
  /// <summary>The measure (M) information of a feature that a provider hands to the editing tools.</summary>
  internal class FeatureMInfo
  {
  }
}
