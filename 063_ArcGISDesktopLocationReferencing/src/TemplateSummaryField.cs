using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One summary column of a data template, as the template wizard's summary list keeps it.
  /// </summary>
  internal class TemplateSummaryField : PropertyChangedBase
  {
  }
}
