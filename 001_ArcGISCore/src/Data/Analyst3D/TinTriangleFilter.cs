using ArcGIS.Core.Data.Analyst3D;

namespace ArcGIS.Core.Data.Analyst3D
{
    /// <summary>
    /// TIN triangle filter class used to specify selection criteria when reading through TIN triangles.
    /// <para>
    /// TIN triangle filter class provides an alternate means of filtering TIN triangles, when the more versatile method of passing SQL expressions to tin nodes is unnecessary or cumbersome.
    /// Rather than using SQL expressions, this method filters triangles using criteria specific to TINs, which in the DataElementOnly attribute and FilterType.
    /// </para>
    /// <para>
    /// Often this method will be more efficient than global triangle, because TINs have additional storage of triangle data beyond the geometry itself. This can them be searched for the desired data.
    /// </para>
    /// </summary>
    public sealed class TinTriangleFilter : TinFilter
    {
    }
}
