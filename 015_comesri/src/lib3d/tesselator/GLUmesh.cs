/*
 * Owns one head vertex, one head face and two head half-edges, flagged first and not first.
 */
namespace com.esri.lib3d.tesselator;


internal class GLUmesh
{
    internal GLUvertex vHead = new GLUvertex();
    internal GLUface fHead = new GLUface();
    internal GLUhalfEdge eHead = new GLUhalfEdge(true);
    internal GLUhalfEdge eHeadSym = new GLUhalfEdge(false);
}
