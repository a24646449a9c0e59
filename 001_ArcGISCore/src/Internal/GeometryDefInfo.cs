using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Geometry def information.
  /// NOTE: All values in this structure should be in the format that makes it easy to use from managed code.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct GeometryDefInfo
  {
    /// <summary>
    /// Average number of points in feature class.
    /// </summary>
    public Int32 avgNumPoints;

    /// <summary>
    /// Geometry type.
    /// </summary>
    public Int32 geometryType;

    /// <summary>
    /// Grid size 0.
    /// </summary>
    public Double gridSize0;

    /// <summary>
    /// Grid size 1.
    /// </summary>
    public Double gridSize1;

    /// <summary>
    /// Grid size 2.
    /// </summary>
    public Double gridSize2;
    
    /// <summary>
    /// Is grid size 0 specified.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean gridSize0Specified;

    /// <summary>
    /// Is grid size 1 specified.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean gridSize1Specified;

    /// <summary>
    /// Is grid size 2 specified.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean gridSize2Specified;
    
    /// <summary>
    /// Has M.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean hasM;

    /// <summary>
    /// Has Z.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public Boolean hasZ;

    /// <summary>
    /// 	IntPtr spatial reference handle.
    /// </summary>
    public IntPtr spatialReferenceHandle;
  }
}
