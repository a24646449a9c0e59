/*
 * Converts fields between JSON text, FieldInfo structs and native handles, and geometry
 * definitions between handles and GeometryDefInfo structs. A caller first creates an IStream, in
 * memory or on a file. It then passes that stream to SaveFieldToStream with a field handle, or to
 * LoadFieldFromStream to get a new field handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("98EE1B1D-742B-4043-B109-32C98D9DD8A9")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICIMSerializationIOP
  {
    IntPtr JSONToField(string strJSON);

    string FieldToJSON(IntPtr handle);

    IntPtr CreateFieldHandleFromFieldInfo(ref FieldInfo fieldInfo);

    /// <summary>
    /// [In, Out] ref marshals the struct in both directions, so the native side fills the caller's
    /// GeometryDefInfo in place.
    /// </summary>
    void CreateGeometryDefInfoFromHandle(IntPtr handle, [In, Out] ref GeometryDefInfo outputGeometryDef);

    IntPtr CreateGeometryDefHandleFromInfo(ref GeometryDefInfo geometryDefInfo);

    /// <summary>
    /// MarshalAs Interface hands the stream back as a COM interface pointer wrapped in a runtime
    /// callable wrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    IStream CreateStreamInterop();

    [return: MarshalAs(UnmanagedType.Interface)]
    IStream CreateStreamInteropOnFile(string fileName);

    IntPtr LoadFieldFromStream([MarshalAs(UnmanagedType.Interface)] IStream stream);

    void SaveFieldToStream(IntPtr fieldHandle, [MarshalAs(UnmanagedType.Interface)] IStream stream);
  }
}
