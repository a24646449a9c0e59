/*
 * Provides table-of-contents view models for two kinds of child under a catalog layer: a footprint
 * layer and a layers-in-view container. Each requires its parent to be a catalog layer and listens
 * to the parent's PropertyChanged. Each re-raises FlagIsEnabled when ThresholdScale changes, and
 * the flag reads false once disposed or while the threshold scale is above zero. The container
 * also subscribes to map view time and range changes and asks the parent to refresh when they come
 * from the active view. Dispose removes each subscription the constructor added.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
    class TOCCatalogLayer_FootprintViewModel : TOCLayerViewModel
    {
        #region constructor
        public TOCCatalogLayer_FootprintViewModel(Layer layer, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent) : base(layer, control, root, parent)
        {
            // The base constructor has already run with this layer before the check happens.
            if (layer == null)
                throw new ArgumentException("TOC item cannot be created without a valid footprint layer.");

            // The parent must be a catalog layer. Later members rely on this when they cast Parent
            // with as and use the result directly.
            if (!(layer.Parent is Internal.Mapping.CatalogLayer parentLayer))
                throw new ArgumentException("Parent TOC is not a Catalog Layer item.");

            // Removed in Dispose; until then the parent's event holds a reference to this view
            // model through the handler.
            parentLayer.PropertyChanged += CatalogLayer_PropertyChanged;
        }
        #endregion

        #region Member Events
        private void CatalogLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ThresholdScale changes are forwarded, since FlagIsEnabled depends on that
            // value.
            if (e.PropertyName == nameof(Internal.Mapping.CatalogLayer.ThresholdScale))
            {
                NotifyPropertyChanged(() => this.FlagIsEnabled);
            }
        }
        #endregion

        #region Overrides


        public override void Dispose()
        {
            // A repeated Dispose returns here, so the handler is removed only once.
            if (_disposed)
                return;

            (this.Layer.Parent as Internal.Mapping.CatalogLayer).PropertyChanged -= CatalogLayer_PropertyChanged;

            base.Dispose();
        }

        public override bool FlagIsEnabled
        {
            get
            {
                if (_disposed)
                    return false;

                // Any positive threshold disables the flag. For example, 0 falls through to the
                // base value, while 10000 gives false.
                if ((this.Layer.Parent as Internal.Mapping.CatalogLayer).ThresholdScale > 0)
                    return false;

                return base.FlagIsEnabled;
            }
        }
        #endregion
    }

    class TOCCatalogLayer_LayersInViewViewModel : TOCLayerContainerWithTablesViewModel
    {
        #region constructor
        public TOCCatalogLayer_LayersInViewViewModel(CompositeLayerWithTables compositeLayerWithTables, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null) : base(compositeLayerWithTables, control, root, parent)
        {
            if (compositeLayerWithTables == null)
                throw new ArgumentException("TOC item cannot be created without a valid layer.");

            // Here the check uses this.Layer, which the base constructor set from the argument
            // above.
            if (!(this.Layer.Parent is Internal.Mapping.CatalogLayer parentLayer))
                throw new ArgumentException("Parent TOC is not a Catalog Layer item.");

            parentLayer.PropertyChanged += CatalogLayer_PropertyChanged;

            MapViewTimeChangedEvent.Subscribe(OnMapViewTimeChangedEvent, false);
            // Dispose unsubscribes with a new delegate for the same method and target, which
            // compares equal to this one.
            MapViewRangeChangedEvent.Subscribe(new System.Action<MapViewRangeChangedEventArgs>(this.OnRangeChanged), false);
        }
        #endregion

        #region Member Events
        private void CatalogLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Internal.Mapping.CatalogLayer.ThresholdScale))
            {
                NotifyPropertyChanged(() => this.FlagIsEnabled);
            }
        }
        #endregion

        #region Overrides
        public override void Dispose()
        {
            if (_disposed)
                return;

            MapViewTimeChangedEvent.Unsubscribe(OnMapViewTimeChangedEvent);
            MapViewRangeChangedEvent.Unsubscribe(new System.Action<MapViewRangeChangedEventArgs>(this.OnRangeChanged));

            (this.Layer.Parent as Internal.Mapping.CatalogLayer).PropertyChanged -= CatalogLayer_PropertyChanged;

            base.Dispose();
        }

        public override bool FlagIsEnabled
        {
            get
            {
                if (_disposed)
                    return false;

                // Same rule as the footprint view model: any threshold scale above zero disables
                // the flag.
                if ((this.Layer.Parent as Internal.Mapping.CatalogLayer).ThresholdScale > 0)
                    return false;

                return base.FlagIsEnabled;
            }
        }
        #endregion
        #region Member Functions

        /// <summary>
        /// Invoked when the time of a map view changes
        /// </summary>
        /// <param name="e">The EventArgs object</param>
        private void OnMapViewTimeChangedEvent(MapViewTimeChangedEventArgs e)
        {
            // Ignores events with no view, events from views other than the active one, and
            // parents with no map. This matches RefreshCatalogLayer, which updates for the active
            // map view.
            if (e.MapView == null || e.MapView.MapViewInternal == null || e.MapView.MapViewInternal != MappingModule.ActiveMapViewInternal
                || (this.Layer.Parent as Internal.Mapping.CatalogLayer)?.Map == null)
                return;

            (this.Layer.Parent as Internal.Mapping.CatalogLayer)?.RefreshCatalogLayer();
        }

        private void OnRangeChanged(MapViewRangeChangedEventArgs e)
        {
            // Uses the same filter as the time handler, so a range change on the active view
            // triggers the same refresh.
            if (e.MapView == null || e.MapView.MapViewInternal == null || e.MapView.MapViewInternal != MappingModule.ActiveMapViewInternal
                || (this.Layer.Parent as Internal.Mapping.CatalogLayer)?.Map == null)
                return;

            (this.Layer.Parent as Internal.Mapping.CatalogLayer)?.RefreshCatalogLayer();
        }

        #endregion
    }
}
