/*
 * Declares a COM interface over feature handles: one slot returns a handle from a feature, and the
 * other sets a 3D object on a feature from a handle.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Proxy/Stub IOP interface for I3DObjectFeature.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("6F170444-AF39-4F46-A20F-B34A4ED861AF")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface I3DObjectFeatureIOP
  {
    IntPtr I3DObjectFeature_GetHandle(IntPtr featureHandle);

    void I3DObjectFeature_Set3DObjectFromHandle(IntPtr featureHandle, IntPtr c3DObjectHandle);
  }
}
