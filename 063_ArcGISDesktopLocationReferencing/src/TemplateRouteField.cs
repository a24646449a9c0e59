using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The route column of a data template (length and route log products), as the template wizard keeps it.
  /// </summary>
  internal class TemplateRouteField : PropertyChangedBase
  {
  }
}
