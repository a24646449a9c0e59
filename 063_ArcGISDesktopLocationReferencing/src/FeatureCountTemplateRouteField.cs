using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The route column of a feature count data template, as the template wizard keeps it.
  /// </summary>
  internal class FeatureCountTemplateRouteField : PropertyChangedBase
  {
  }
}
