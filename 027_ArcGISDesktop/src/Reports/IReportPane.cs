/*
 * Mirrors IPresentationPane for reports: a settable caption, the ReportView, and a view state
 * typed as CIMLayoutView.
 */
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Reports
{
    public interface IReportPane
    {
        string Caption { get; set; }

        ReportView ReportView { get; }

        CIMLayoutView ViewState { get; }
    }
}
