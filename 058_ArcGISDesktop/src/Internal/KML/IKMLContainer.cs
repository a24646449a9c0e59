/*
 * Declares a COM interface over a KML container's children. GetCount and GetFeature(index) reach
 * each feature, and GetIsOpen returns a one-byte bool marshaled as I1.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("079EF9C4-177B-418B-8A2C-4B30FC7CD437")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLContainer
  {
    void StartReading();

    void FinishReading();

    int GetCount();

    IKMLFeature GetFeature(int index);

    KMLListItemType GetListItemType();

    [return: MarshalAs(UnmanagedType.I1)]
    bool GetIsOpen();
  }
}
