/*
 * Plain record of an upper half-edge, its dictionary node, winding number and flags.
 */
namespace com.esri.lib3d.tesselator;



internal class ActiveRegion
{
    internal GLUhalfEdge eUp;
    internal DictNode nodeUp;
    internal int windingNumber;
    internal bool inside;
    internal bool sentinel;
    internal bool dirty;
    internal bool fixUpperEdge;
}
