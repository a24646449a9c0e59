/*
 * Bundles the export parameters, the presentation-specific settings and a feedback object that
 * receives the export's outcome.
 */
namespace ServiceContracts
{
    using ArcGIS.Desktop.Internal.DesktopService;

    internal class PresentationExportInput
    {
        public ExportParameters ExportParameters { get; set; }
        public PresentationExportParams PresentationExportParams { get; set; }
        public PresentationExportFeedback ExportFeedback { get; set; }
    }
}
