/*
 * Abstract base holding the fields shared by diagram elements: element ID, container ID, object
 * ID, global ID, associated source and global IDs, and a shape. Subclasses fix their geometry type
 * by overriding GeometryType; for example, edges use Polyline and containers use Polygon. The
 * Shape setter uses that type to reject geometry of any other kind.
 */
using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Diag = System.Diagnostics;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
    /// <summary>
    /// The contents of a diagram element.
    /// </summary>
    /// <remarks>
    ///<para>New in version 3.1</para>
    /// </remarks>
  public abstract class DiagramElement
  {

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private long _objectID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _containerID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _globalID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _associatedSourceID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _associatedGlobalID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Geometry.Geometry _shape;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramElement(int ID, int containerID, long objectID, Guid globalID,
      int associatedSourceID, Guid associatedGlobalID, IntPtr geometryHandle)
    {
      _ID = ID;
      _objectID = objectID;
      _containerID = containerID;
      _globalID = globalID;
      _associatedSourceID = associatedSourceID;
      _associatedGlobalID = associatedGlobalID;
      // The shape is null when the geometry handle is zero; otherwise it is a wrapper built on the
      // native geometry handle.
      _shape = geometryHandle == IntPtr.Zero ? null :
        ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geometryHandle, false);
    }

    public int ID
    {
      get { return _ID; }
    }

    public long ObjectID
    {
      get { return _objectID; }
    }

    public Guid GlobalID
    {
      get { return _globalID; }
    }

    public int ContainerID
    {
      get { return _containerID; }
    }

    public int AssociatedSourceID
    {
      get { return _associatedSourceID; }
    }

    public Guid AssociatedGlobalID
    {
      get { return _associatedGlobalID; }
    }

    public Geometry.Geometry Shape
    {
      get { return _shape; }
      set
      {
        // Assigning null clears the shape. Any other value must match the subclass's GeometryType,
        // so assigning a polyline to a container element, whose type is Polygon, throws
        // ArgumentException.
        if (value == null || value.GeometryType == GeometryType)
          _shape = value;
        else
          throw new ArgumentException("Invalid Geometry Type");
      }
    }

    /// <summary>
    /// This property is getter-only and has no body here; subclasses override it to return their
    /// fixed type.
    /// </summary>
    protected virtual GeometryType GeometryType
    { get; }
  }
}
