using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One location column of a route log data template, as the template wizard's location list keeps it.
  /// </summary>
  internal class TemplateLocationField : PropertyChangedBase
  {
  }
}
