/*
 * Provides the settings view model for a disconnected-polylines check. Primary layers are limited
 * to line layers by a static filter. The secondary list is built from source-map layers that pass
 * a workspace filter tied to the primary layer and share its datum. The constructor starts
 * initialization asynchronously: it seeds selections from the rule's saved secondary URIs, then
 * rebuilds the list whenever the primary layer changes. Each selection change rewrites the
 * "featurestocompare" parameter.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class FindDisconnectedPolylinesCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
    {
        private IEnumerable<SelectableViewModel> _secondaryMapLayers;

        /// <summary>
        /// Built once and shared by every instance, since the filter does not depend on the rule or
        /// map view.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter
            {
                new LineFilter()
            };
        }

        public FindDisconnectedPolylinesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView) : base(rule, ReviewerRuleType.FindDisconnectedPolylines, mapView)
        {
            // A constructor cannot await, so initialization is started here and completes later;
            // SetInitialized marks its end.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);

            // These won't be set anywhere higher the stack, do them here
            if (SelectedMapLayer != null)
            {
                // The rule's saved secondary URIs are passed as the old selection, so matching
                // layers start selected.
                await PopulateSecondaryLayers(rule.SecondaryLayers?.ToArray()); // First pass, we want to seed the Initialized selections
            }
            else
            {
                SecondaryMapLayers = Array.Empty<SelectableViewModel>();
            }

            // Registered after the seeding pass, so later primary-layer changes rebuild the list
            // with no old URIs and every item starts deselected.
            PropertyChanged += async (sender, e) =>
            {
                if (e.PropertyName == nameof(SelectedMapLayer))
                {
                    await PopulateSecondaryLayers(); // Second pass, we want to parse what was selected previously
                }
            };

            SetInitialized();
        }

        //When the user selects a new primary layer, update the list of eligible secondary layers
        private async Task PopulateSecondaryLayers(IReadOnlyCollection<string> old = null)
        {
            if (!(SelectedMapLayer is Layer primaryLayer))
            {
                SecondaryMapLayers = Array.Empty<SelectableViewModel>();
                return;
            }

            var filter = new SecondaryWorkspaceFilter(primaryLayer)
            {
                new RunDataCheckBasicFilter()
            };

            var layers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, filter, await ReviewerRulesUtilities.GetDatumName(primaryLayer));

            // Layers are matched by URI with exact invariant-culture string comparison.
            layers.RemoveAll(secondaryLayer =>
                    StringComparer.InvariantCulture.Equals(primaryLayer.URI, secondaryLayer.URI)); // Remove the primary from the list of eligible secondaries

            SecondaryMapLayers = layers
                .Select(layer => new SelectableViewModel(layer, old?.Contains(layer.URI) ?? false, OnSelectionChanged))
                .ToList();

            // Refreshes the parameter for the new list; an empty or unselected list yields an
            // empty string.
            OnSelectionChanged(null, null);
        }

        private void OnSelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Backslashes are doubled before commas get a backslash prefix, so "a\b,c" becomes
            // "a\\b\,c". Escaping commas first would double their new backslashes. Selected layers
            // that are not feature layers contribute empty entries.
            CheckParameters["featurestocompare"] = string.Join(",", SecondaryMapLayers
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => (x.Model as FeatureLayer)?.URI?.Replace("\\", "\\\\").Replace(",", "\\,") ?? ""));
        }

        public IEnumerable<SelectableViewModel> SecondaryMapLayers //Arcgis returns to us the full list of map layers, saved selected state is set previously
        {
            get => _secondaryMapLayers;
            set => SetProperty(ref _secondaryMapLayers, value);
        }

        /// <summary>
        /// A selected layer that is not a FeatureLayer appears here as a null entry.
        /// </summary>
        public IReadOnlyList<MapMember> SelectedSecondaryMapLayers => Array.ConvertAll(SecondaryMapLayers
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.Model as FeatureLayer)
                .ToArray(), x => (MapMember)x);

        /// <summary>
        /// Supplies one false per selected secondary layer, matching the count in
        /// SelectedSecondaryMapLayers.
        /// </summary>
        public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers
            => new List<bool>(Enumerable.Repeat(false, SecondaryMapLayers
                                .Where(x => x.IsSelected.GetValueOrDefault()).Count()));
    }
}
