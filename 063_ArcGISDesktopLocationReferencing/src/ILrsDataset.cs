using ArcGIS.Core.Data;
        
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The main interface for an LRS data source.
  /// </summary>
  interface ILrsDataset
  {
    /// <summary>
    /// Takes both a name and an existing feature class for the same open request.
    /// </summary>
    FeatureClass OpenFeatureClass(string featureClassName, FeatureClass featureClass);
  }
}
