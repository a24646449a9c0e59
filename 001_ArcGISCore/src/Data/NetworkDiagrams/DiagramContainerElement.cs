using System;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
    /// <summary>
    /// The contents of a diagram element for a diagram container. This class is returned by a search on a diagram class.
    /// </summary>
    /// <remarks>
    ///<para>New in version 3.7</para>
    /// </remarks>
  public sealed class DiagramContainerElement : DiagramElement
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramContainerElement(int ID, int containerID, long objectID, Guid globalID,
      int assClassID, Guid assGlobalID, IntPtr geometryHandle)
      : base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    { }

    /// <summary>
    /// Container shapes must be polygons; the base Shape setter enforces this.
    /// </summary>
    protected override GeometryType GeometryType
    {
      get { return GeometryType.Polygon; }
    }
  }
}
