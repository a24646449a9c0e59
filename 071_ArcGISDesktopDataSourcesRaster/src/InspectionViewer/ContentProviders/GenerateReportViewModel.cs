using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.PropertyPage;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// ReportTitle always holds the saved title or the default, set at construction, on a settings
    /// update and on cancel; only the user's edits differ from it.
    /// </summary>
    internal class GenerateReportViewModel : InspectionViewerConfigurationAwareViewModel
    {
        #region Public props

        public string ReportTitle
        {
            get => _reportTitle;
            // SetProperty raises change notification so the bound title field refreshes.
            set => SetProperty(ref _reportTitle, value);
        }

        #endregion

        private bool disposed;

        private string _reportTitle =

#pragma warning disable format
            // reference last used title or set to default
            !string.IsNullOrWhiteSpace(Properties.Settings.Default.InspectionViewer_ReportTile)
                ? Properties.Settings.Default.InspectionViewer_ReportTile
                : InspectionViewerResources.ArcGISDrone2MapInspectionReport;
#pragma warning restore format

        #region ctor and finalizer

        internal GenerateReportViewModel()
        {
            // subscribe here so the ReportTitle is updated if the settings are changed while the report viewer is 
            // open, i.e. the user clicked Settings and then Content button to navigate back 
            // to Report Viewer (which would not reset the report title since the viewer remains open, however
            // it would reset the report viewer settings view model since the content pane changes)
            InspectionViewerSettingsUpdatedEvent.Subscribe(HandleInspectionReporterSettingsUpdated, false);
        }

        /// <summary>
        /// The finalizer calls Dispose so the settings-event subscription is removed even if no
        /// owner disposes this view model; the disposed flag makes a second call a no-op.
        /// </summary>
        ~GenerateReportViewModel()
        {
            Dispose();
        }

        public override void Dispose()
        {
            //Cleanup
            if (disposed) return;

            // The flag is set before unsubscribing so a repeated Dispose, from the owner and then
            // the finalizer, never unsubscribes or disposes the base twice.
            disposed = true;

            InspectionViewerSettingsUpdatedEvent.Unsubscribe(HandleInspectionReporterSettingsUpdated);
            base.Dispose();
        }

        #endregion

        private void HandleInspectionReporterSettingsUpdated(EventArgs args)
        {
#pragma warning disable format
            // title was updated from the settings - use that updated title
            ReportTitle = !string.IsNullOrWhiteSpace(Properties.Settings.Default.InspectionViewer_ReportTile)
                ? Properties.Settings.Default.InspectionViewer_ReportTile
                : InspectionViewerResources.ArcGISDrone2MapInspectionReport;
#pragma warning restore format
        }

        internal override Task Cancel()
        {
#pragma warning disable format
            // Cancel discards any unsaved edit by reloading the saved title, falling back to the
            // default resource when the saved value is null, empty or whitespace.
            ReportTitle = !string.IsNullOrWhiteSpace(Properties.Settings.Default.InspectionViewer_ReportTile)
                ? Properties.Settings.Default.InspectionViewer_ReportTile
                : InspectionViewerResources.ArcGISDrone2MapInspectionReport;
#pragma warning restore format

            return base.Cancel();
        }
    }
}
