using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
    /// <summary>
    /// Result set returned by the Diagram class to identify the result from a find diagram route.
    /// </summary>
    /// <remarks>
    ///<para>New in version 3.7</para>
    /// </remarks>
  public sealed class DiagramFlag
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkDiagramFlagType _flagType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private MapPoint _shape;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramFlag(int ID, NetworkDiagramFlagType flagType, IntPtr geometryHandle)
    {
      _ID = ID;
      _flagType = flagType;
      // A geometry that does not wrap as a MapPoint becomes a null Position through the 'as' cast,
      // not an exception.
      _shape = geometryHandle == IntPtr.Zero ? null :
        ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geometryHandle, false) as MapPoint;
    }

    public MapPoint Position
    {
      get { return _shape; }
    }

    /// <summary>
    /// The ID of the flag. If the flag is on a junction this ElementID will be the same as the ElementID of the junction it is on. 
    /// If the flag is on an edge it will be a unique negative number.
    /// </summary>
    public int ElementID
    {
      get { return _ID; }
    }

    public NetworkDiagramFlagType FlagType
    {
      get { return _flagType; }
    }
  }
}
