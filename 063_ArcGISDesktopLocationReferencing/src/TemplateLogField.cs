using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One log column of a route log data template, as the template wizard's log fields list keeps it.
  /// </summary>
  internal class TemplateLogField : PropertyChangedBase
  {
  }
}
