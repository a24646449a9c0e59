/*
 * Holds the HTML report document string that a view binds to, and raises a property-change
 * notification each time it is replaced.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal class ReportViewerViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts empty rather than null, so bindings read an empty string until a report is set.
        /// </summary>
        private string _htmlRptDocument = string.Empty;

        public ReportViewerViewModel()
        {
        }

        public string HtmlReportDocument
        {
            get
            {
                return _htmlRptDocument;
            }
            set
            {
                SetProperty(ref _htmlRptDocument, value, () => HtmlReportDocument);
            }
        }
    }
}
