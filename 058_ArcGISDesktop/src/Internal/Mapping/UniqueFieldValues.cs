/*
 * Marshals a field's type and value with arrays of distinct values and their counts for COM.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
  internal struct UniqueFieldValues
  {
    public esriFieldType FieldType;
    [MarshalAs(UnmanagedType.BStr)]
    public string FieldValue;
    /// <summary>
    /// Each element crosses as a VARIANT, so values of mixed types fit; the counts array's length
    /// is not tied to this array.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] UniqueValues;
    [MarshalAs(UnmanagedType.SafeArray)]
    public long[] UniqueValuesCount;
  }
}
