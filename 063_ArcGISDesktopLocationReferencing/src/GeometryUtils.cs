using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The geometry operations of the route edits that may take the Zs into account.</summary>
  internal static partial class GeometryUtils
  {
    /// <summary>The union of the two geometries, on the worker thread (the Zs of both are kept as they are).</summary>
    internal static Task<Geometry> Union(Geometry geometry1, Geometry geometry2, bool considerZs)
    {
      return QueuedTask.Run(() => GeometryEngine.Instance.Union(geometry1, geometry2));
    }

    /// <summary>Whether the geometries share no point, in 3D when considerZs.</summary>
    internal static bool Disjoint(Geometry geometry1, Geometry geometry2, bool considerZs)
    {
      return considerZs ? GeometryEngine.Instance.Disjoint3D(geometry1, geometry2) : GeometryEngine.Instance.Disjoint(geometry1, geometry2);
    }
  }
}
