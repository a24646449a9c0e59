using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The inspection features selected in the inspections table, in the order they were selected,
    /// and the reset of the state when another feature loads or the viewer starts over.
    /// </summary>
    internal sealed partial class CurrentInspectionState
    {
        private readonly List<InspectionFeature> _selectedInspectionFeatures = new List<InspectionFeature>();

        internal IReadOnlyList<InspectionFeature> SelectedInspectionFeatures => _selectedInspectionFeatures;

        /// <summary>The open feature while it is selected; null when the selection holds no open feature.</summary>
        internal InspectionFeature SelectedInspectionEntry =>
            CurrentActiveInspectionFeature != null && _selectedInspectionFeatures.Contains(CurrentActiveInspectionFeature) ? CurrentActiveInspectionFeature : null;

        internal void AddSelectedInspectionFeatures(IEnumerable<InspectionFeature> features)
        {
            foreach (var feature in features)
            {
                if (feature != null && !_selectedInspectionFeatures.Contains(feature))
                    _selectedInspectionFeatures.Add(feature);
            }
        }

        internal void RemoveSelectedInspectionFeatures(IEnumerable<InspectionFeature> features)
        {
            foreach (var feature in features.ToList())
                _selectedInspectionFeatures.Remove(feature);
        }

        internal void ClearSelectedInspectionFeatures() => _selectedInspectionFeatures.Clear();

        /// <summary>
        /// Starts the state over for the feature being loaded (null: none): the other selected features,
        /// the entry's sketch and the sketches kept for the images, and the overlays drawn for them, each
        /// when asked; the viewer's contents are told. No filter of the inspections is kept in the build
        /// yet, so clearing it leaves nothing to do.
        /// </summary>
        internal async Task ResetAsync(InspectionFeature loadingInspectionFeature, bool clearSelection, bool clearFilter, bool clearSketches, bool clearOverlays)
        {
            if (clearSelection)
            {
                foreach (var feature in _selectedInspectionFeatures.Where(x => x != loadingInspectionFeature).ToList())
                {
                    feature.IsSelected = false;
                    _selectedInspectionFeatures.Remove(feature);
                }
            }
            CurrentActiveInspectionFeature = loadingInspectionFeature;
            if (clearSketches)
            {
                CurrentInspectionEntryFeature = null;
                _sketchesByImage.Clear();
            }
            if (clearOverlays)
                await InspectionViewerMapPaneController.Instance.ClearAllInspectionOverlaysAsync();
            await InspectionViewerConfigurationAwareViewModel.NotifyInspectionStateResetAsync(loadingInspectionFeature);
        }
    }
}
