/*
 * Maps a CIM report-part element to the matching report section element for a layout or report.
 * The layout overload finds the layout's report and passes it on to the report overload. That
 * overload picks the section class by the CIM element's exact runtime type. It returns null for a
 * null element, a missing report or an unrecognised type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports
{
    #region Factory

    internal static class ReportElementFactory
    {
        /// <summary>
        /// A null layout yields a null report, so the result is null without any type check.
        /// </summary>
        internal static Element Create(CIMElement cimElement, IElementContainerInternal container, Layout layout)
        {
            return Create(cimElement, container, layout == null ? null : layout.FindReport());
        }

        internal static Element Create(CIMElement cimElement, IElementContainerInternal container, Report report)
        {
            Element element = null;
            if (cimElement != null && report != null)
            {
                System.Type type = cimElement.GetType();
                // The comparison is on the exact type, so a subclass of one of these CIM types
                // gets no element.
                if (type == typeof(CIMReportSection))
                    element = new ReportSection(container, report);
                else if (type == typeof(CIMReportPageHeader))
                    element = new ReportPageHeader(container, report);
                else if (type == typeof(CIMReportHeader))
                    element = new ReportHeader(container, report);
                else if (type == typeof(CIMReportFooter))
                    element = new ReportFooter(container, report);
                else if (type == typeof(CIMReportPageFooter))
                    element = new ReportPageFooter(container, report);
                else if (type == typeof(CIMGroupHeader))
                    element = new ReportGroupHeader(container, report);
                else if (type == typeof(CIMGroupFooter))
                    element = new ReportGroupFooter(container, report);
                else if (type == typeof(CIMReportDetails))
                    element = new ReportDetails(container, report);
            }
            return element;
        }
    }
    #endregion                                   
}
