using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportElementGeneralSettingsOperation
  {
    /// <summary>
    /// The general settings the format tab edits (new page, repeat, cover page, growing text);
    /// the section's record-together, align-to-bottom and subsection-together stay as the
    /// section holds them. Made on the CIM thread: it reads the section.
    /// </summary>
    public ReportElementGeneralSettingsOperation(Layout layout, string elementName, bool startOnNewPage, bool repeatOnEveryPage, bool coverPage, bool autoGrowTextElements)
      : this(layout, elementName, startOnNewPage, repeatOnEveryPage, coverPage, autoGrowTextElements,
          (Section(layout, elementName) as CIMReportDetails)?.KeepRecordTogether ?? false,
          (Section(layout, elementName) as CIMReportFooter)?.AlignSubsectionToBottom ?? (Section(layout, elementName) as CIMGroupFooter)?.AlignSubsectionToBottom ?? false,
          Section(layout, elementName)?.KeepSubsectionTogether ?? false)
    {
    }

    /// <summary>The report section element of the name on the layout; null for none.</summary>
    private static CIMReportSectionElement Section(Layout layout, string elementName) =>
      (layout?.FindElement(elementName) as Element)?.CIMElement as CIMReportSectionElement;
  }
}
