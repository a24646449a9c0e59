/*
 * Declares a COM interface, called through IUnknown vtable slots, that asks whether a feature
 * class handle is a 3D object class and lists that class's 3D object fields.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Proxy/Stub IOP interface for I3DObjectFeatureClass.
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("6F170444-AF40-4F46-A20F-B34A4ED861AF")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface I3DObjectFeatureClassIOP
  {
		bool I3DObjectFeatureClass_Is3DObjectFeatureClass(IntPtr featureClassHandle);

    string[] I3DObjectFeatureClass_Get3DObjectFields(IntPtr featureClassHandle);
  }
}
