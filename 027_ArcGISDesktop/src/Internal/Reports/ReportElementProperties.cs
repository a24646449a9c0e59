using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// An element's binding to a field in its report section: the element, the section that holds it, the section's list of
  /// element field properties and the entry for this element and field.
  /// </summary>
  internal class ReportElementProperties
  {
    public Element Element { get; set; }

    public ReportSectionElement ParentSection { get; set; }

    public List<CIMReportElementFieldProperties> FieldPropertiesList { get; set; }

    public CIMReportElementFieldProperties FieldProperties { get; set; }

    /// <summary>
    /// The element's properties for the field (matched without case) in the section the report holds it in: true with the
    /// section's entry where it has one, else false with a new entry for the element and field.
    /// </summary>
    internal static Tuple<bool, ReportElementProperties> Create(Report report, Element element, string fieldName)
    {
      ReportSectionElement section = report?.FindParentSection(element?.Name);
      List<CIMReportElementFieldProperties> list = section?.GetCIMReportElementFieldProperties() ?? new List<CIMReportElementFieldProperties>();
      CIMReportElementFieldProperties entry = list.FirstOrDefault(p => p.Element == element?.Name && string.Equals(p.Field, fieldName, StringComparison.OrdinalIgnoreCase));
      var properties = new ReportElementProperties
      {
        Element = element,
        ParentSection = section,
        FieldPropertiesList = list,
        FieldProperties = entry ?? new CIMReportElementFieldProperties { Element = element?.Name, Field = fieldName },
      };
      return Tuple.Create(entry != null, properties);
    }
  }
}
