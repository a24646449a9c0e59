using System;
using ArcGIS.Core.Geometry;
using System.ComponentModel;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Represents a network diagram junction element.
  /// </summary>
  /// <remarks>
  /// You can use a DiagramJunctionElement to represent an element in a network diagram.
  /// 
  /// A DiagramJunctionElement has its own location in a diagram.
  /// </remarks>
  public sealed class DiagramJunctionElement : DiagramElement
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private double _rotation;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramJunctionElement(int ID, int containerID, long objectID, Guid globalID, int assClassID,
      Guid assGlobalID, IntPtr geometryHandle, double rotation)
      : base(ID, containerID, objectID, globalID, assClassID, assGlobalID, geometryHandle)
    {
      // Rotation is kept on the managed side only; changing the Rotation property later does not
      // pass through to the native geometry handle.
      _rotation = rotation;
    }

    #region Overrides
    /// <summary>
    /// Returns the geometry type of the diagram element.
    /// </summary>
    /// <remarks>
    /// Returns <see cref="ArcGIS.Core.Geometry.GeometryType.Point"/>, since network
    /// junction elements use point geometries.
    /// </remarks>
    protected override GeometryType GeometryType { get { return GeometryType.Point; } }
    #endregion


    /// <summary>
    /// Specifies the diagram feature rotation.
    /// </summary>
    public double Rotation
    {
      get { return _rotation; }
      // Any double is accepted; there is no range check or normalization of the angle.
      set { _rotation = value; }
    }
  }
}
