/*
 * Defines the edge form of a diagram element, which adds the IDs of its origin and destination
 * junctions to the shared element data, together with an internal enumerator that reads edges from
 * a native handle one at a time. Each Next call first runs ValidateCall and then asks the native
 * layer for the next edge. That call fills the identity, container, associated source, object and
 * global IDs and the endpoint IDs, and returns a geometry handle. A zero geometry handle ends the
 * sequence. Native COM failures come back as translated geodatabase exceptions.
 */
using ArcGIS.Core.Data.Exceptions;
using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a definition with information about an edge in a diagram image.
  /// </summary>
  /// <remarks>Use the <see cref="NetworkDiagram.GetDiagramElements(ArcGIS.Core.Geometry.Envelope)"/> method to get diagram elements in the diagram image.</remarks>
  public sealed class DiagramEdgeElement : DiagramElement
  {
    #region private members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _fromID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _toID;
    #endregion private members

    #region constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElement(int ID, int containerID, long objectID, Guid globalID, int assClassID, Guid assGlobalID, IntPtr geometryHandle, int fromID, int toID) :
        base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    {
      // The endpoint IDs are kept only in this subclass; the base constructor receives the shared
      // identity fields and the geometry handle.
      _fromID = fromID;
      _toID = toID;
    }
    #endregion constructors 

    #region public properties
    /// <summary>
    /// Gets the <see cref="ArcGIS.Core.Geometry.GeometryType">GeometryType</see> of this element.
    /// </summary>
    protected override GeometryType GeometryType
    {
      get
      {
        // Every edge reports Polyline whatever geometry handle it was built from.
        return GeometryType.Polyline;
      }
    }

    /// <summary>
    /// Gets the edge's origin junction's ID.
    /// </summary>
    public int FromID 
    {
      get
      {
        return _fromID;
      }
    }

    /// <summary>
    /// Gets the edge's destination junction's ID.
    /// </summary>
    public int ToID 
    {
      get
      {
        return _toID;
      }
    }
    #endregion public properties
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  /// <exclude/>
  internal class DiagramEdgeElementEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElementEnum(IntPtr datasetHandle)
    {
      // A zero handle is rejected before Attach, so this constructor never binds the enumerator to
      // an empty handle.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      this.Attach(datasetHandle);
    }
    /// <summary>
    /// This constructor attaches no handle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElementEnum()
    {
    }

    #endregion Constructors

    internal DiagramEdgeElement Next()
    {
      ValidateCall();
      try
      {
        long associatedObjectID;
        Guid globalID, associatedGlobalID;
        int ID, containerID, associatedSourceID, fromID, toID;
        // The returned geometry handle is also the end-of-sequence signal; the out values are used
        // only when it is non-zero.
        IntPtr geometryHandle = Interop.DiagramEdgeElementEnum.DiagramEdgeElementEnum_Next(
              this.Handle, out ID, out containerID, out associatedObjectID, out globalID, out associatedSourceID, out associatedGlobalID, out fromID, out toID);

        // With a zero handle the out values are discarded and null is returned, so callers loop
        // until Next yields null.
        if (geometryHandle == IntPtr.Zero) // No more elements
          return null;

        return new DiagramEdgeElement(ID, containerID, associatedObjectID, globalID, associatedSourceID, associatedGlobalID, geometryHandle, fromID, toID);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        // Raw COMException never reaches callers of Next; it is replaced by the translated
        // geodatabase exception.
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
