namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// LayerFeatureOutline Selection Type
  /// </summary>
  internal enum LayerFeatureOutlineSelectionType
  {
    /// <summary>
    /// All Features in Feature Layer
    /// </summary>
    AllFeatures = 0,
    /// <summary>
    /// Selected Features
    /// </summary>
    SelectedFeatures = 1,
    /// <summary>
    /// Visible Features in View
    /// </summary>
    VisibleFeaturesInView = 2,
  }
}
