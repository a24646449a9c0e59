/*
 * Carries one field's time settings: name, format, extent, a full-search flag and its unique time
 * values, with blank-string defaults for the text fields.
 */
using ArcGIS.Core.CIM;


namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.StandaloneTable
{
  internal class FieldTimeInfo
  {
    public string FieldName { get; set; } = string.Empty;

    public string FieldFormat { get; set; } = string.Empty;

    public TimeExtent TimeExtent { get; set; }

    public bool FullSearch { get; set; } = false;

    public double[] UniqueTimes { get; set; }
  }
}
