/*
 * Declares a COM interface with one member, which simplifies a geometry given by handle using
 * tangent segments and returns a handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Interface designed to support Cadastral Parcel utilities
	/// </summary>
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("2F0BDB94-4DA9-4AFB-A719-679EB55DCB69")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IParcelUtilitiesIOP
	{
		/// <summary>
		/// maxOffset and offsetRatio are doubles, and the anchor points are passed as a native
		/// handle of their own.
		/// </summary>
		IntPtr SimplifyShapeByTangentSegments(IntPtr geometryHandle, double maxOffset, double offsetRatio, IntPtr anchorPointsHandle);
	}
}
