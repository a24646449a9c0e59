using System;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  // Contains the results of a search (see Diagram class) on a diagram edge element feature class.
  /// <summary>
  /// The contents of a diagram element for a diagram edge. This class is returned by a search on a diagram class.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  public sealed class DiagramEdgeElement : DiagramElement
  {

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _fromID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _toID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramEdgeElement(int ID, int containerID, long objectID, Guid globalID,
     int assClassID, Guid assGlobalID, IntPtr geometryHandle, int fromID, int toID)
     : base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    {
      this._fromID = fromID;
      this._toID = toID;
    }

    /// <summary>
    /// Edge shapes must be polylines; the base Shape setter enforces this.
    /// </summary>
    protected override GeometryType GeometryType
    {
      get { return GeometryType.Polyline; }
    }

    /// <summary>
    /// From and To are diagram element IDs of the end junctions.
    /// </summary>
    public int FromID
    {
      get { return this._fromID; }
    }

    public int ToID
    {
      get { return this._toID; }
    }
  }
}
