namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Ellipse parameters
    /// </summary>
    public sealed class GeodesicEllipseParameter
    {

        /// <summary>
        /// All fields keep their defaults until set: zero lengths, zero vertex count and the
        /// default Coordinate2D centre. The setters accept any value without checks.
        /// </summary>
        private double _axisDirection;
        private Coordinate2D _center;
        private LinearUnit _linearUnit;
        private GeometryType _outGeometryType;
        private double _semiAxis1Length;
        private double _semiAxis2Length;
        /// <summary>
        /// Unsigned, so negative counts cannot be stored; zero is still allowed.
        /// </summary>
        private uint _vertexCount;

        /// <summary>
        /// Gets the axis direction for geodesic ellipse.
        /// </summary>
        /// <value>
        /// The axis direction for geodesic ellipse.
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
        /// Gets the center point for geodesic ellipse.
        /// </summary>
        /// <value>
        /// The center point for geodesic ellipse.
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
        /// Gets the linear unit for geodesic ellipse.
        /// </summary>
        /// <value>
        /// The linear unit for geodesic ellipse.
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
        /// Gets the semi axis 1 length for geodesic ellipse.
        /// </summary>
        /// <value>
        /// The semi axis 1 length for geodesic ellipse.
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
        /// Gets the semi axis 2 length for geodesic ellipse.
        /// </summary>
        /// <value>
        /// The semi axis 2 length for geodesic ellipse.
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
        /// Gets the number of vertices for each ellipse ring.
        /// </summary>
        /// <value>
        /// The number of vertices for each ellipse ring.
        /// </value>
        public uint VertexCount
        {
            get
            {
                return _vertexCount;
            }
            set
            {
                _vertexCount = value;
            }
        }
    }
}
