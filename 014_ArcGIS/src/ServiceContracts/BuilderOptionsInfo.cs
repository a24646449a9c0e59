/*
 * Holds a string array marshalled as a SAFEARRAY of BSTR and an object array marshalled as a
 * SAFEARRAY of VARIANT.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  internal struct BuilderOptionsInfo
  {
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] names;
  
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] values;
  }
}
