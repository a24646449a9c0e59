/*
 * Wraps a geometry input info object and exposes its ID, name, shape type, raster origin,
 * individual-feature flag and extent through the IRasterFunctionInputGeometry interface. The
 * constructor stores the info and at once deserializes its extent XML into a cached envelope,
 * which Extent then returns with no further work. The other properties check IsValid first and
 * return a fixed fallback when no info was supplied.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RFxInputGeometryProxy : IRasterFunctionInputGeometry
    {
        private ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor.RFxGeometryInputInfo _info;
        /// <summary>
        /// Holds the result of the last successful GetExtent call; it stays null if deserialization
        /// never succeeded.
        /// </summary>
        private ArcGIS.Core.Internal.CIM.EnvelopeN _extent;

        public RFxInputGeometryProxy(ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor.RFxGeometryInputInfo info)
        {
            _info = info;
            GetExtent();
        }

        internal bool IsValid
        {
            get
            {
                return _info != null;
            }
        }

        #region IRasterFunctionInputGeometry implementation


        public long ID
        {
            get
            {
                // long.MinValue is the sentinel ID for a proxy built without info.
                if (!IsValid)
                    return long.MinValue;

                return _info.ID;
            }
        }

        public string Name
        {
            get
            {
                if (!IsValid)
                    return string.Empty;

                return _info.Name;
            }
        }

        public ArcGIS.Core.Internal.CIM.EnvelopeN Extent
        {
            get { return _extent; }
        }

        public mitaDorType ShapeType
        {
            get
            {
                if (!IsValid)
                    return mitaDorType.mitaDorNull;

                return _info.ShapeType;
            }
        }

        public bool IsFromRaster
        {
            get
            {
                if (!IsValid)
                    return false;

                return _info.IsFromRaster;
            }
        }

        public bool UsingIndividualFeatures
        {
            get
            {
                if (!IsValid)
                    return false;

                return _info.UsingIndividualFeatures;
            }
        }

        /// <summary>
        /// With no info this yields an empty string, through Name's fallback.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Re-reads ExtentXml on every call and updates the cache only when deserialization
        /// succeeds. On any exception, including the null reference when no info exists, it returns
        /// null and leaves _extent unchanged.
        /// </summary>
        public ArcGIS.Core.Internal.CIM.EnvelopeN GetExtent()
        {
            try
            {
                _extent = RFxEditorUtils.DeserializeXMLObject<ArcGIS.Core.Internal.CIM.EnvelopeN>(_info.ExtentXml);

                return _extent;
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
