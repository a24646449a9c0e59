using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One display value of a summary field, as the template wizard lists it for deletion.
  /// </summary>
  internal class FieldDisplayValue : PropertyChangedBase
  {
  }
}
