using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Proxy/Stub IOP interface for IField.
  /// NOTE: All values in this structure should be in the format that makes it easy to use from managed code.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct FieldInfo
  {
    /// <summary>
    /// Field Name.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String name;
    
    /// <summary>
    /// Alias Name.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String aliasName;
    
    /// <summary>
    /// Model Name.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String modelName;

    /// <summary>
    /// Is field nullable.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isNullable;

    /// <summary>
    /// Is the dboman fixed.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isDomainFixed;

    /// <summary>
    /// Is field required.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isRequired;

    /// <summary>
    /// Is field editable.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isEditable;

    /// <summary>
    /// Has field a default value.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean hasDefaultValue;


    /// <summary>
    /// Does field has alias name set.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isAliasNameSet;

    /// <summary>
    /// Does field have model name set.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public Boolean isModelNameSet;

    /// <summary>
    /// Field Type.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public Int32 fieldType;

    /// <summary>
    /// Field Length.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public Int32 length;

    /// <summary>
    /// Field scale. .
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public Int32 scale;

    /// <summary>
    /// Field precision.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public Int32 precision;

    /// <summary>
    /// Field DBMS Type.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public Int32 dbmsType;

    /// <summary>
    /// Geometry Def Handle.
    /// </summary>
    public IntPtr geometryDefHandle;
  }
}
