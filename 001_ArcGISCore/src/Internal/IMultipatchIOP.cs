/*
 * Declares a COM interface, found by its GUID and called through the IUnknown vtable, that turns
 * multipatch shape buffers, 3D model files and 3D object XML into byte buffers and native handles,
 * and back again. Members map to vtable slots in the order they are declared, so reordering or
 * inserting one shifts every later call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Interface used to support multipatch related activities
	/// </summary>
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("415F2432-872F-48CB-A355-733B51336678")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMultipatchIOP
	{
		IntPtr GetLabelPoint(IntPtr handle);
		byte[] GetMultipatchUncompressedBuffer(byte[] compressedBuffer);
		string GetValid3DModelFileExtensions();
		/// <summary>
		/// The spatial reference is passed three ways at once, as a SpatialReferenceTiny value and
		/// two WKT strings. Besides the returned buffer, a flag and a native 3D object handle come
		/// back through the out parameters.
		/// </summary>
		byte[] Read3DModelFromFile(string filePath, SpatialReferenceTiny srTiny, string wkt, string vWkt, out bool outIsKnownSimple, out IntPtr ptr3DObject);
		IntPtr Create3DObjectHandleFromShapebuffer(byte[] shapeBuffer, SpatialReferenceTiny srTiny, string wkt, string vWkt);
		byte[] CreateBufferAndHandleFrom3DObjectXML(string xml, out IntPtr outSr, out bool outIsKnownSimple, out IntPtr ptr3DObject);
		string Convert3DObjectHandleTo3DObjectXML(IntPtr ptr3DObject, string format);
	}
}
