using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportInsertElementOperation
  {
    /// <summary>Field bindings that come with the inserted elements (a paste's), added to the section with them.</summary>
    protected void AddElementFieldProperties(IEnumerable<CIMReportElementFieldProperties> fieldProperties)
    {
      if (fieldProperties != null)
        _elementFieldProperties.AddRange(fieldProperties);
    }
  }

  /// <summary>
  /// The paste of copied report elements into a section of the report: they are inserted as the report's insert does,
  /// with the field bindings they were copied with (the source's extent and units are the copy's, not used here).
  /// </summary>
  internal class PasteReportElementOperation : ReportInsertElementOperation
  {
    public PasteReportElementOperation(Report report, string srcLayoutURI, WKSEnvelope srcExtent, int srcUnitID, CIMElement[] cimElements,
      CIMReportElementFieldProperties[] elementProperties, string sectionURI)
      : base(report.Layout, cimElements, sectionURI)
    {
      AddElementFieldProperties(elementProperties);
    }
  }
}
