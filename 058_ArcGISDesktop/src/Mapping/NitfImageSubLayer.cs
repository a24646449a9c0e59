/*
 * Represents one raster image inside a NITF layer and implements the internal raster layer
 * contract on top of the basic raster layer. Raster attribute table selection is routed to the
 * layer's selected-ID methods, while the surface and line-of-sight members check the calling
 * thread and return fixed values. Two cached flags, whether the layer is a function raster and
 * whether its source has function templates, are filled in Initialize, then kept current by
 * SyncProperty and read back through GetProperty.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A sublayer within a natively ntif layer that has attributes and a footprint presentation
    /// </summary>
    public sealed class NitfImageSubLayer : BasicRasterLayer, IInternalRasterLayer
    {
        /// <summary>
        /// Cached function-raster flag; it is set in Initialize and SyncProperty and returned by
        /// both the interface property and GetProperty.
        /// </summary>
        private bool _isFxRasterLayer;
        /// <summary>
        /// Taken from the source raster properties during Initialize; it stays false when those
        /// properties are absent.
        /// </summary>
        private bool _hasFxTemplates;
        #region Constructors

        internal NitfImageSubLayer()
        {
        }

        /// <summary>
        /// Casts to the explicitly implemented interface so that members such as
        /// SourceRasterProperties and IsFunctionRasterLayer can be reached from inside the class.
        /// </summary>
        private IInternalRasterLayer Internal => this;

        #endregion
        #region IInternalRasterLayer
        bool IInternalRasterLayer.IsFunctionRasterLayer => _isFxRasterLayer;
        bool IInternalRasterLayer.HasFunctionTemplates => _hasFxTemplates;

        /// <summary>
        /// The raster attribute table selection is the layer's ordinary selected-ID set, so reading
        /// and writing it go through the same selection calls.
        /// </summary>
        Task<long[]> IInternalRasterLayer.GetRasterAttributeTableSelectionAsync()
        {
            return GetSelectedIDsAsync();
        }

        Task IInternalRasterLayer.SetRasterAttributeTableSelectionAsync(long[] oids)
        {
            return SetSelectedIDsAsync(oids);
        }

        Task<string> IInternalRasterLayer.QueryRasterFunctionInfosAsync()
        {
            return QueryRasterFunctionInfosAsync();
        }

        LineOfSightResultInternal IInternalRasterLayer.GetLineOfSightInternal(LineOfSightParamsInternal lineOfSightParamsInternal)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            return new LineOfSightResultInternal(false, null, null, null, false, false, -1);
        }

        Geometry IInternalRasterLayer.InterpolateShape(Geometry geometry, double stepSize)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            return null;
        }

        Geometry IInternalRasterLayer.InterpolateShapeVertices(Multipart multipart)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            return null;
        }

        double IInternalRasterLayer.QuerySurfaceLength(Multipart multipart, double stepSize)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            return 0;
        }

        void IInternalRasterLayer.GetSurfaceValues(MapPoint point, out double elevation, out double slopeRadians, out double slopePercent, out double aspectRadians)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            elevation = slopeRadians = slopePercent = aspectRadians = 0;
        }
        #endregion
        #region Properties Set | Sync | Get

        protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
        {
            base.Initialize(properties, managedProperties, creating, fireAny);

            // Reads the function-raster flag from the incoming property set into the cached field,
            // after the base class has applied the shared properties.
            TrySetProperty(properties, LayerProperty.IsFunctionRasterLayer, ref _isFxRasterLayer, !creating);

            if (Internal.SourceRasterProperties != null)
            {
                _hasFxTemplates = Internal.SourceRasterProperties.HasFunctionTemplates;
            }

            // Only when an existing layer is re-initialised (creating is false) are subscribers
            // told that its connection status may have changed; a newly created layer publishes
            // nothing here.
            if (!creating)
            {
                MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(
                    new[] { MapMemberEventHint.ConnectionStatus }, new[] { this }));
            }
        }

        protected internal override void SyncProperty(LayerProperty prop, object value)
        {
            // A null value for the function-raster flag is ignored, so sync can never clear the
            // cached flag.
            if (value == null && prop == LayerProperty.IsFunctionRasterLayer)
                return;

            // The flag is kept only in the cached field, and the method returns before the base
            // sync, so the base class never receives this property.
            if (prop == LayerProperty.IsFunctionRasterLayer)
            {
                _isFxRasterLayer = (bool)value;
                return;
            }

            base.SyncProperty(prop, value);
        }

        protected internal override object GetProperty(LayerProperty prop)
        {
            if (prop == LayerProperty.IsFunctionRasterLayer)
                return Internal.IsFunctionRasterLayer;

            return base.GetProperty(prop);
        }
        #endregion
    }
}
