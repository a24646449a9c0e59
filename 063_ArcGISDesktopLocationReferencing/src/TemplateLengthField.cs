using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One length column of a data template, as the template wizard's length fields page lists it
  /// (beside TemplateFeatureCountField, its count column); the unique values dialog adds to the list.
  /// </summary>
  internal class TemplateLengthField : PropertyChangedBase
  {
  }
}
