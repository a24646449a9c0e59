using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// ContingentValueInfo Structure.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct ContingentValueInfo
  {
    /// <summary>
    /// FieldName to which this contingent value applies.
    /// </summary>
    public String fieldName;

    /// <summary>
    /// ContingentValueType.
    /// </summary>
    public short contingentValueType;

    /// <summary>
    /// Minimum value.
    /// </summary>
    public Object minValue;

    /// <summary>
    /// Max Value.
    /// </summary>
    public Double maxValue;

    /// <summary>
    /// Code Name.
    /// </summary>
    public Double codeName;

    /// <summary>
    /// Coded Value.
    /// </summary>
    public Object codedValue;  
  }
}
