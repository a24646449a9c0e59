using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// Fields are laid out sequentially, so their order and types must match the native struct.
  /// VariantBool fields are two bytes each, with true sent as -1.
  /// </summary>
  internal struct Placement
  {
    public double x;
    public double y;
    public double width;
    public double height;
    public double left;
    public double bottom;
    /// <summary>
    /// Each "Changed" flag tells the receiver which of the values in this struct to apply.
    /// </summary>
    public Anchor anchor;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool anchorChanged;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool lockedAspect;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool lockedAspectChanged;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool lockedAspectDisabled;
    public double rotation;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool rotationChanged;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool sizeChanged;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool scaleSymbols;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool reprojected;

    /// <summary>A copy of the placement to change apart from it (the struct holds values only, so the copy is a whole one).</summary>
    public Placement Clone() => this;
  }
}
