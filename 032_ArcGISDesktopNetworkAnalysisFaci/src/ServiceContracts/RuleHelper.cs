/*
 * Declares three COM-visible data structs whose sequential layout fixes field order for marshaling
 * between managed and unmanaged code. None has methods, so callers fill and read the fields
 * directly. Reordering, adding or retyping a field changes the native layout that the other side
 * reads.
 */
namespace ServiceContracts
{
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  #region Structs

  [StructLayout(LayoutKind.Sequential)]
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct TracingFlagInfo
  {
    public esriTracingFlagType tracingFlagType;
    /// <summary>
    /// Strings in these structs marshal as BSTRs, and the R8 doubles below as 8-byte floating-point
    /// values.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string layerPath;
    [MarshalAs(UnmanagedType.R8)]
    public double x;
    [MarshalAs(UnmanagedType.R8)]
    public double y;

  }


  #region TracingMapFeature

  [StructLayout(LayoutKind.Sequential)]
  [ComVisible(true)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct TracingMapFeature
  {
    /// <summary>
    /// A C# long is always 64 bits, so this field takes eight bytes in the native layout.
    /// </summary>
    public long objectID;
    public int layerID;
    [MarshalAs(UnmanagedType.BStr)]
    public string layerName;
    public int sourceID;
    public int subtype;
    public int assetType;
    public Guid globalID;
    public long featureOID;
    public int terminalID;
    public double percentAlong;

    //Display properties
    [MarshalAs(UnmanagedType.BStr)]
    public string displayName;
    /// <summary>
    /// I1 sends each such bool as one byte rather than the default four-byte Win32 BOOL, which
    /// changes the offsets of the fields after it.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool isVisible;
    public double displayX;
    public double displayY;
    public double displayZ;
    public Int16 firstUnit;
    public Int16 lastUnit;
    [MarshalAs(UnmanagedType.I1)]
    public bool isFilterBarrier;
    [MarshalAs(UnmanagedType.I1)]
    public bool isGroupedFeature;
    public Int16 colorScheme;
    [MarshalAs(UnmanagedType.I1)]
    public bool isCircuitLocationCategory;

  }

  #endregion

  #region UnitInfo

  [StructLayout(LayoutKind.Sequential)]
  [ComVisible(true)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct UnitInfo
  {
    /// <summary>
    /// A Guid marshals as a 16-byte value.
    /// </summary>
    public Guid globalID;
    [MarshalAs(UnmanagedType.BStr)]
    public string displayName;
    [MarshalAs(UnmanagedType.BStr)]
    public string tableName;
    public long OID;
    public int layerID;
    public int networkSourceID;
    public int assetType;
    public int assetGroup;

    public Int16 firstUnit;
    public Int16 lastUnit;
    [MarshalAs(UnmanagedType.I1)]
    public bool isJunctionUnitContainer;
    [MarshalAs(UnmanagedType.I1)]
    public bool isEdgeUnitContainer;
    [MarshalAs(UnmanagedType.I1)]
    public bool isUnitIdentifiable;
  }

  #endregion
  #endregion
}
