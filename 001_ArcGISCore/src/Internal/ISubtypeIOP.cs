/*
 * Reads a native subtype's code and name and, for a named field, its domain name and default
 * value. The default value call also takes the field's FieldType.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("499F8814-AE68-4A5F-ADAC-71F2CF031ADB")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISubtypeIOP
  {
    int Subtype_GetCode(IntPtr subtypeHandle);
    string Subtype_GetName(IntPtr subtypeHandle);
    string Subtype_GetDomainName(IntPtr subtypeHandle, string fieldName);
    object Subtype_GetDefaultValue(IntPtr subtypeHandle, string fieldName, FieldType fieldType);

  }
}
