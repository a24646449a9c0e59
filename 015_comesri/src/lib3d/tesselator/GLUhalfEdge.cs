namespace com.esri.lib3d.tesselator;


internal class GLUhalfEdge
{
    internal GLUhalfEdge next;
    /// <summary>
    /// Sym is the opposite half-edge. first tells the two halves of a pair apart, as eHead and
    /// eHeadSym do.
    /// </summary>
    internal GLUhalfEdge Sym;
    internal GLUhalfEdge Onext;
    internal GLUhalfEdge Lnext;
    internal GLUvertex Org;
    internal GLUface Lface;
    internal ActiveRegion activeRegion;
    internal int winding; // change in winding number when crossing from the right face to the left face
    internal bool first;

    internal GLUhalfEdge(bool first)
    {
        this.first = first;
    }
}
