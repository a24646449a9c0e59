using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The referent column of a route log data template (where a referent is located), as the template wizard keeps it.
  /// </summary>
  internal class TemplateReferentField : PropertyChangedBase
  {
  }
}
