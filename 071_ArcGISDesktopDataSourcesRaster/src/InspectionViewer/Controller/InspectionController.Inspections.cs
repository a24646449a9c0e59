using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The current inspection's features: opening the one selected and deleting the selected ones or
    /// all of them; and the viewer's error log. Nothing in the build opens an inspection yet, so the
    /// list stays empty until something hands it features.
    /// </summary>
    internal sealed partial class InspectionController
    {
        private readonly List<InspectionFeature> _inspections = new List<InspectionFeature>();

        internal IReadOnlyList<InspectionFeature> Inspections => _inspections;

        /// <summary>Opens the single selected feature: it becomes the active feature and its entry's sketch the current one.</summary>
        internal Task OpenSelectedInspectionFeatureAsync()
        {
            var selected = CurrentInspectionState.Instance.SelectedInspectionFeatures;
            if (selected.Count != 1)
                return Task.CompletedTask;
            var feature = selected[0];
            CurrentInspectionState.Instance.CurrentActiveInspectionFeature = feature;
            CurrentInspectionState.Instance.CurrentInspectionEntryFeature = feature.SourceEntity?.GeometryInfo;
            InspectionFeatureLoadedEvent.Publish(feature);
            return ShowInspectionViewerAsync();
        }

        internal Task DeleteSelectedInspectionsAsync() =>
            DeleteInspectionFeaturesAsync(CurrentInspectionState.Instance.SelectedInspectionFeatures.ToList());

        internal Task DeleteAllInspectionFeaturesAsync() => DeleteInspectionFeaturesAsync(_inspections.ToList());

        /// <summary>Each deleted feature leaves the list and the selection (and is closed if open); the viewer's contents are told.</summary>
        private async Task DeleteInspectionFeaturesAsync(IReadOnlyList<InspectionFeature> features)
        {
            var state = CurrentInspectionState.Instance;
            foreach (var feature in features)
            {
                if (!_inspections.Remove(feature))
                    continue;
                feature.IsSelected = false;
                state.RemoveSelectedInspectionFeatures(new[] { feature });
                if (state.CurrentActiveInspectionFeature == feature)
                    state.CurrentActiveInspectionFeature = null;
                await InspectionViewerConfigurationAwareViewModel.NotifyInspectionFeatureDeletedAsync(feature);
                InspectionFeatureUpdatedEvent.Publish(feature);
            }
        }

        /// <summary>Writes the error with where it happened to the trace; shown to the user when asked.</summary>
        internal void LogError(Exception ex, string owner, string method, bool showMessage)
        {
            Trace.WriteLine($"{owner}.{method}: {ex}");
            if (showMessage)
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
        }
    }
}
