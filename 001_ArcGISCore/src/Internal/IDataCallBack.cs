using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("C4A34A68-7C58-45F8-8089-C1C328C3A4A4")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDataCallBack
  {
    /// <summary>
    /// We do not call any IDataCallBack functions from Core. The Geodatabase will call the
    /// Callback function even if the event function has not been defined.
    /// </summary>
    bool Callback();
  }
}
