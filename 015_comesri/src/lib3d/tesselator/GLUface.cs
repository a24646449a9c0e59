/*
 * Face record holding list links, one half-edge, a trail link and two flags.
 */
namespace com.esri.lib3d.tesselator;

internal class GLUface
{
    internal GLUface next;
    internal GLUface prev;
    internal GLUhalfEdge anEdge;
    internal GLUface trail;
    internal bool marked;
    internal bool inside;
}
