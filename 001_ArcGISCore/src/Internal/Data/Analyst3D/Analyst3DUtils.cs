/*
 * Reprojects a geometry into a target spatial reference when both references exist and differ,
 * else returns it unchanged; also exposes a constraint's UID.
 */
namespace ArcGIS.Core.Internal.Data.Analyst3D;

using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Geometry;

public static class Analyst3DUtils {
    public static Geometry AdjustGeometry(Geometry g, SpatialReference sr) {
        Geometry g2 = g;
        if (g?.SpatialReference != null && sr != null && !sr.IsEqual(g.SpatialReference, false)) {
            g2 = GeometryEngine.Instance.Project(g, sr);
        }

        return g2;
    }

    public static string UIDAsString(this SurfaceConstraint c) => c.UID;
}
