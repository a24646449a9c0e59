/*
 * Feature layer for oriented imagery footprints that keeps two native property sets, the dataset
 * properties and the property overrides, alongside the ordinary layer state. Initialize reads both
 * from the property set when their keys are present. SyncProperty refreshes them after the base
 * sync, and each change is announced through SetProperty.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Feature Layer for Oriented Imagery footprints.
    /// </summary>
    public sealed class OrientedImageryLayer : FeatureLayer
    {
        INativePropertySet _orientedImageryDatasetProperties;
        INativePropertySet _orientedImageryPropertyOverrides;

        /// <inheritdoc/>
        public override bool GetIsFeatureDrawOrderSupported()
        {
            return false;
        }

        /// <summary>
        /// The setter is private, so only Initialize and SyncProperty replace this set, and each
        /// replacement goes through SetProperty.
        /// </summary>
        internal INativePropertySet OrientedImageryDatasetProperties
        {
            get => _orientedImageryDatasetProperties;
            private set => SetProperty(ref _orientedImageryDatasetProperties, value);
        }

        internal INativePropertySet OrientedImageryPropertyOverrides
        {
            get => _orientedImageryPropertyOverrides;
            private set => SetProperty(ref _orientedImageryPropertyOverrides, value);
        }

        #region Setup Get Sync

        internal OrientedImageryLayer() { }

        protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
        {
            base.Initialize(properties, managedProperties, creating, fireAny);

            // A missing key leaves the current value in place rather than clearing it.
            if (properties.ContainsKey(LayerProperty.OrientedImageryDatasetProperties))
            {
                OrientedImageryDatasetProperties = (INativePropertySet)properties.GetValue(LayerProperty.OrientedImageryDatasetProperties);
            }

            if (properties.ContainsKey(LayerProperty.OrientedImageryPropertyOverrides))
            {
                OrientedImageryPropertyOverrides = (INativePropertySet)properties.GetValue(LayerProperty.OrientedImageryPropertyOverrides);
            }
        }

        protected internal override void SyncProperty(LayerProperty prop, object value)
        {
            // A null value is dropped before the base sync, so no property can be set to null
            // through sync.
            if (value is null)
                return;

            // The base sync runs first; the matching oriented imagery set is then cached from the
            // same value.
            base.SyncProperty(prop, value);

            if (prop == LayerProperty.OrientedImageryDatasetProperties)
            {
                OrientedImageryDatasetProperties = (INativePropertySet)value;
            }

            if (prop == LayerProperty.OrientedImageryPropertyOverrides)
            {
                OrientedImageryPropertyOverrides = (INativePropertySet)value;
            }
        }
        #endregion
	}
}
