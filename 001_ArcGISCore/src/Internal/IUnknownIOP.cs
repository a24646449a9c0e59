#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Slot order is significant for this COM import; do not reorder the members.
  /// </summary>
  [ComImport]
  [Guid("3EA81B53-C72C-468B-8438-23A324478A1B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUnknownIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUnknownIOP
  {
    IntPtr CreateObject(Guid clsid);
    /// <summary>
    /// Every handle kept on the managed side needs a matching DecrementReference, or the native
    /// object stays alive.
    /// </summary>
    void IncrementReference(IntPtr handle);
    void DecrementReference(IntPtr handle);
    /// <summary>
    /// Batch form of DecrementReference that releases each handle in the array once.
    /// </summary>
    void DecrementReferences(IntPtr[] handles);
    /// <summary>
    /// The clone is a separate handle with its own reference, and it must be released on its own.
    /// </summary>
    IntPtr Clone(IntPtr handle);
    /// <summary>
    /// The WithIID variants return the object through the requested interface instead of the
    /// default one.
    /// </summary>
    IntPtr CreateObjectWithIID(Guid clsid, Guid iid);
    IntPtr CloneWithIID(IntPtr handle, Guid iid);
  }
}
