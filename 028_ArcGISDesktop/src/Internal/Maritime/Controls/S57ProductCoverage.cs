/*
 * Holds a polygon footprint and whether coverage is available.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    class S57ProductCoverage
    {
        public Polygon Geometry { get; set; }

        public bool CoverageAvailable { get; set; }
    }
}
