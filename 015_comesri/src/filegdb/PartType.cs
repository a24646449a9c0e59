/*
 * Geometry part kinds: triangle strips, fans and lists, several ring kinds, and unknown.
 */
namespace com.esri.filegdb
{
    internal enum PartType
    {
        triangleStrip,
        triangleFan,
        outerRing,
        innerRing,
        firstRing,
        ring,
        triangles,
        unknown
    }
}
