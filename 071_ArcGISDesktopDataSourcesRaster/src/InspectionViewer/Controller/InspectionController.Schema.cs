/*
 * Keeps the current inspection schema and a single modeless editor for a field's coded values.
 * CreateNewInspectionSchemaAsync builds the schema from the configuration's fields and completes
 * at once. ShowManageDomainWindow either retargets the open editor or builds a new one owned by
 * the main window. The editor's Closed handler disposes its view model and clears the reference,
 * so the next request builds a fresh window.
 */
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The current inspection's schema, made from a configuration's fields, and the window that edits a
    /// field's coded values (one at a time: asking for another field's shows that field in it).
    /// </summary>
    internal sealed partial class InspectionController
    {
        /// <summary>
        /// Null until CreateNewInspectionSchemaAsync first succeeds.
        /// </summary>
        private InspectionSchema _currentSchema;
        /// <summary>
        /// Null while no editor is open; the Closed handler resets it.
        /// </summary>
        private DomainEditorView _manageDomainWindow;

        internal InspectionSchema GetCurrentInspectionSchema() => _currentSchema;

        /// <summary>The configuration's fields become the current inspection's schema.</summary>
        internal Task<bool> CreateNewInspectionSchemaAsync(InspectionViewerConfiguration configuration)
        {
            // A null configuration, or one without fields, returns false and leaves any earlier
            // schema in place.
            if (configuration?.InspectionFields == null)
                return Task.FromResult(false);
            _currentSchema = new InspectionSchema(configuration.InspectionFields);
            return Task.FromResult(true);
        }

        internal void ShowManageDomainWindow(InspectionFeatureAttribute field)
        {
            // When an editor is open, Init retargets its view model to the new field and Activate
            // brings it forward, so only one editor exists at a time.
            if (_manageDomainWindow?.DataContext is DomainEditorViewModel viewModel)
            {
                viewModel.Init(field);
                _manageDomainWindow.Activate();
                return;
            }
            _manageDomainWindow = new DomainEditorView
            {
                DataContext = new DomainEditorViewModel(field),
                Owner = Application.Current?.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            _manageDomainWindow.Closed += (s, e) =>
            {
                ((s as DomainEditorView)?.DataContext as DomainEditorViewModel)?.Dispose();
                // Clears the field only if it still points at the window that closed, so a newer
                // window's reference is never dropped.
                if (_manageDomainWindow == s)
                    _manageDomainWindow = null;
            };
            _manageDomainWindow.Show();
        }

        internal void CloseManageDomainWindow()
        {
            // Closing raises Closed, which disposes the view model and resets the field.
            _manageDomainWindow?.Close();
        }
    }
}
