/*
 * Holds a list of report element properties together with a field name, and can be built either
 * from given values or as a copy of another instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal class ReportElementEditingFieldProperties
  {
    /// <summary>
    /// Keeps the passed list itself, so later changes made through the caller's list show up here.
    /// </summary>
    public ReportElementEditingFieldProperties(List<ReportElementProperties> fieldProperties, string orginalFieldName)
    {
      this.FieldProperties = fieldProperties;
      this.OriginalFieldName = orginalFieldName;
    }

    public ReportElementEditingFieldProperties(ReportElementEditingFieldProperties otherFieldProperties)
    {
      // ToList gives this copy its own list holding the same items; a null source or null list
      // leaves FieldProperties null.
      this.FieldProperties = otherFieldProperties?.FieldProperties?.ToList();
      this.OriginalFieldName = otherFieldProperties?.OriginalFieldName;
    }

    public List<ReportElementProperties> FieldProperties { get; set; }

    public string OriginalFieldName { get; set; }
  }
}
