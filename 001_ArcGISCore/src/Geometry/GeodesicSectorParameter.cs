namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Sector parameters
    /// </summary>
    public sealed class GeodesicSectorParameter
    {

        /// <summary>
        /// Unsigned, so only zero or positive counts can be stored; this is kept separately from
        /// RadiusVertexCount, so arc and radius densities are set independently.
        /// </summary>
        private uint _arcVertexCount;
        private double _axisDirection;
        private Coordinate2D _center;
        private LinearUnit _linearUnit;
        private GeometryType _outGeometryType;
        private uint _radiusVertexCount;
        private double _sectorAngle;
        private double _semiAxis1Length;
        private double _semiAxis2Length;
        /// <summary>
        /// Stored unnormalised. It is independent of AxisDirection, which sets the ellipse
        /// orientation, and it is not checked against SectorAngle.
        /// </summary>
        private double _startDirection;

        /// <summary>
        /// Gets the number of vertices for the generated geometry.
        /// </summary>
        /// <value>
        /// The number of vertices for the generated geometry.
        /// </value>
        public uint ArcVertexCount
        {
            get
            {
                return _arcVertexCount;
            }
            set
            {
                _arcVertexCount = value;
            }
        }

        /// <summary>
        /// Gets the axis direction for geodesic sector.
        /// </summary>
        /// <value>
        /// The axis direction for geodesic sector.
        /// </value>
        public double AxisDirection
        {
            get
            {
                return _axisDirection;
            }
            set
            {
                _axisDirection = value;
            }
        }

        /// <summary>
        /// Gets the center point for geodesic sector.
        /// </summary>
        /// <value>
        /// The center point for geodesic sector.
        /// </value>
        public Coordinate2D Center
        {
            get
            {
                return _center;
            }
            set
            {
                _center = value;
            }
        }

        /// <summary>
        /// Gets the linear units for geodesic sector.
        /// </summary>
        /// <value>
        /// The linear units for geodesic sector.
        /// </value>
        public LinearUnit LinearUnit
        {
            get
            {
                return _linearUnit;
            }
            set
            {
                _linearUnit = value;
            }
        }

        /// <summary>
        /// Gets the out GeometryType for the generated geometry.
        /// </summary>
        /// <value>
        /// The out GeometryType for the generated geometry.
        /// </value>
        public GeometryType OutGeometryType
        {
            get
            {
                return _outGeometryType;
            }
            set
            {
                _outGeometryType = value;
            }
        }

        /// <summary>
        /// Gets the number of vertices for the radii.
        /// </summary>
        /// <value>
        /// The number of vertices for the radii.
        /// </value>
        public uint RadiusVertexCount
        {
            get
            {
                return _radiusVertexCount;
            }
            set
            {
                _radiusVertexCount = value;
            }
        }

        /// <summary>
        /// Gets the sector angle value.
        /// </summary>
        /// <value>
        /// The sector angle value.
        /// </value>
        public double SectorAngle
        {
            get
            {
                return _sectorAngle;
            }
            set
            {
                _sectorAngle = value;
            }
        }

        /// <summary>
        /// Gets the semi axis 1 length for geodesic sector.
        /// </summary>
        /// <value>
        /// The semi axis 1 length for geodesic sector.
        /// </value>
        public double SemiAxis1Length
        {
            get
            {
                return _semiAxis1Length;
            }
            set
            {
                _semiAxis1Length = value;
            }
        }

        /// <summary>
        /// Gets the semi axis 2 length for geodesic sector.
        /// </summary>
        /// <value>
        /// The semi axis 2 length for geodesic sector.
        /// </value>
        public double SemiAxis2Length
        {
            get
            {
                return _semiAxis2Length;
            }
            set
            {
                _semiAxis2Length = value;
            }
        }

        /// <summary>
        /// Gets the direction of start radius.
        /// </summary>
        /// <value>
        /// The direction of start radius.
        /// </value>
        public double StartDirection
        {
            get
            {
                return _startDirection;
            }
            set
            {
                _startDirection = value;
            }
        }
    }
}
