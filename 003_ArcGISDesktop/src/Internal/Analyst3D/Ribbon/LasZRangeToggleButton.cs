/*
 * Ribbon toggle showing and setting the Z-range filter's enabled state on the single selected LAS
 * dataset layer, delegating both the query and the change to LasZRangeFilterViewModel's static
 * helpers. It re-queries when the selection changes or when any LAS layer's properties change.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Threading.Tasks;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Analyst3D.Ribbon
{
    internal sealed class LasZRangeToggleButton : ToggleButtonBase, IDisposable
    {
        // The table of contents hooked at construction, so Dispose unhooks the same one.
        private readonly ArcGIS.Desktop.Internal.Mapping.MapTOC _toc = Analyst3DModule.MappingInternal.ActiveTOC;

        public LasZRangeToggleButton()
        {
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberChanged, false);
            _toc.SelectedLayers.CollectionChanged += SelectedLayersChanged;
        }

        void IDisposable.Dispose()
        {
            MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberChanged);
            _toc.SelectedLayers.CollectionChanged -= SelectedLayersChanged;
        }

        /// <summary>
        /// Yields false with no single LAS layer selected, and null when the layer has no filter.
        /// </summary>
        public override Task<bool?> QueryAsync()
        {
            return LasZRangeFilterViewModel.IsFilterEnabledOnSelectedLayer();
        }

        public override Task ApplyAsync(bool flag)
        {
            return LasZRangeFilterViewModel.SetFilterEnabledOnSelectedLayer(flag);
        }

        /// <summary>
        /// Any changed LAS layer triggers a refresh, not only the selected one, since the selected
        /// layer is not checked here.
        /// </summary>
        private void OnMapMemberChanged(MapMemberPropertiesChangedEventArgs args)
        {
            if (args.MapMembers.Any(mm => mm is LasDatasetLayer))
            {
                _ = RefreshAsync();
            }
        }

        private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _ = RefreshAsync();
        }
    }
}
