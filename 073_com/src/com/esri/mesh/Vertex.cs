/*
 * Represents a mesh vertex: a Vector extended with an integer label, a key drawn from a static
 * counter, a half-edge link and two float components stored in cc and cd. Every constructor ends
 * in the six-argument one, so each new instance (copies and interpolated points included) takes
 * the next key. compareTo orders by x, y and z, then by cc and cd when both sides are vertices.
 * get(int) exposes the five components by index.
 */
namespace com.esri.mesh {
  using System.Runtime.CompilerServices;
  using IKVM.Attributes;
  
  internal sealed class Vertex : global::com.esri.mesh.Vector {
    
    
    /// <summary>
    /// Holds the next key to hand out; each construction reads it and advances it by one.
    /// </summary>
    protected internal static int _currentKey;
    
    [ModifiersAttribute(Modifiers.Protected | Modifiers.Final)]
    protected internal global::java.lang.Integer key;
    
    [ModifiersAttribute(Modifiers.Final)]
    internal int label;
    
    internal global::com.esri.mesh.HalfEdge halfedge;
    
    internal float cc;
    
    internal float cd;
    
    [LineNumberTable(new byte[] {
            159, 127, 162, 115, 102, 115, 102, 115, 102, 105, 
            122, 102, 122, 134})]
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int compareTo(global::com.esri.mesh.Vector otherXYZ) {
      // Each later component is compared only when every earlier one gave 0.
      int num = global::com.esri.mesh.Utils.compareAbs(this.x, otherXYZ.x);
      if (num == 0) {
        num = global::com.esri.mesh.Utils.compareAbs(this.y, otherXYZ.y);
        if (num == 0) {
          num = global::com.esri.mesh.Utils.compareAbs(this.z, otherXYZ.z);
          if (num == 0) {
            // A plain Vector with equal x, y and z compares as 0 against a vertex, because cc and
            // cd are only compared between two vertices.
            Vertex vertex = otherXYZ as Vertex;
            if (vertex != null) {
              num = global::com.esri.mesh.Utils.compareAbs(this.cc, vertex.cc);
              if (num == 0) {
                num = global::com.esri.mesh.Utils.compareAbs(this.cd, vertex.cd);
              }
            }
          }
        }
      }
      return num;
    }
    
    /// <summary>
    /// The copy keeps the label and all five components but gets a new key and no half-edge.
    /// </summary>
    [LineNumberTable(new byte[] {159, 136, 98, 127, 14})]
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Vertex(Vertex v) : 
        this(v.label, v.x, v.y, v.z, v.cc, v.cd) {
    }
    
    [LineNumberTable(new byte[] {159, 128, 130, 104})]
    internal void setHalfedge(global::com.esri.mesh.HalfEdge halfedge) {
      this.halfedge = halfedge;
    }
    
    /// <summary>
    /// cc and cd come from v when it is a Vertex, otherwise both are 0.
    /// </summary>
    [LineNumberTable(new byte[] {159, 135, 98, 127, 9})]
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Vertex(int label, global::com.esri.mesh.Vector v) : 
        this(label, v.x, v.y, v.z, Vertex.u(v), Vertex.v(v)) {
    }
    
    [LineNumberTable(79)]
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Vertex interpolate(Vertex p0, Vertex p1, double t) {
      // Linear blend with label -1, e.g. p0.x = 2, p1.x = 6, t = 0.25 gives x = 3; t = 0 gives
      // p0's values and t = 1 gives p1's.
      return new Vertex(-1, p0.x + t * (p1.x - p0.x), p0.y + t * (p1.y - p0.y), p0.z + t * (p1.z - p0.z), (float)(p0.cc + (float)t * (p1.cc - p0.cc)), (float)(p0.cd + (float)t * (p1.cd - p0.cd)));
    }
    
    [LineNumberTable(new byte[] {159, 138, 98, 112, 121, 104, 106, 106})]
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Vertex(int label, double x, double y, double z, float u, float v) : 
              base(x, y, z) {
      // The key is the counter's value before it is incremented.
      int currentKey = _currentKey;
      _currentKey = currentKey + 1;
      this.key = global::java.lang.Integer.valueOf(currentKey);
      this.label = label;
      this.cc = u;
      this.cd = v;
    }
    
    [LineNumberTable(34)]
    private static float u(global::com.esri.mesh.Vector v) {
      return !(v is Vertex) ? 0.0f : ((Vertex)v).cc;
    }
    
    [LineNumberTable(38)]
    private static float v(global::com.esri.mesh.Vector v) {
      return !(v is Vertex) ? 0.0f : ((Vertex)v).cd;
    }
    
    [LineNumberTable(43)]
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override global::com.esri.mesh.Vector get() {
      // Like the copy constructor, this gives a new key and leaves the half-edge unset.
      return new Vertex(this.label, this.x, this.y, this.z, this.cc, this.cd);
    }
    
    [LineNumberTable(new byte[] {
            159, 131, 162, 125, 104, 104, 104, 105, 105
          })]
    internal double get(int i) {
      // Indices 0 to 4 map to x, y, z, cc and cd; any other index yields NaN rather than an
      // exception.
      switch (i) {
        case 0:
          return this.x;
        case 1:
          return this.y;
        case 2:
          return this.z;
        case 3:
          return (double)this.cc;
        case 4:
          return (double)this.cd;
        default:
          return double.NaN;
      }
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    [ModifiersAttribute(Modifiers.Public | Modifiers.Bridge | Modifiers.Synthetic)]
    [LineNumberTable(5)]
    public override int compareTo(object obj) {
      // An argument that is not a Vector makes the cast throw InvalidCastException.
      return this.compareTo((global::com.esri.mesh.Vector)obj);
    }
  }
}
