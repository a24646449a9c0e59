/*
 * Reads a coded value domain through its native handle. It offers the entry count, two-way lookup
 * between a code value and its name, and bulk retrieval of codes, names, or both together. Code
 * values cross as objects marshaled from VARIANTs, because their type depends on the domain.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("A3200008-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICodedValueDomainIOP
  {
    /// <summary>
    /// CodedValueDomain.
    /// </summary>
    int CodedValueDomain_GetCount(IntPtr codedValueDomainHandle);

    string CodedValueDomain_GetName(IntPtr codedValueDomainHandle, object value);

    object CodedValueDomain_GetValue(IntPtr codedValueDomainHandle, string name);

    /// <summary>
    /// A SAFEARRAY of VT_VARIANT elements, so each code arrives as a boxed value of the domain's
    /// own type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] CodedValueDomain_GetCodes(IntPtr codedValueDomainHandle);

    string[] CodedValueDomain_GetNames(IntPtr codedValueDomainHandle);

    /// <summary>
    /// Returns codes and names in one native call, with names through the out array.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] CodedValueDomain_GetCodesAndNames(IntPtr codedValueDomainHandle, out string[] names);
  }
}
