namespace com.esri.lib3d.tesselator;

/// <summary>
/// A vertex of the tessellator's half-edge mesh: a node of the circular vertex list, one edge
/// leaving it, its caller data, its 3D coordinates, and s, t, its position projected on the
/// sweep plane.
/// </summary>
internal class GLUvertex
{
    internal GLUvertex next;
    internal GLUvertex prev;
    internal GLUhalfEdge anEdge;
    internal object data;
    internal double[] coords = new double[3];
    internal double s, t;
    internal int pqHandle;
}
