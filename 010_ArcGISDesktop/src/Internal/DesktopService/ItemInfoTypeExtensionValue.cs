using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// DesktopService.idl : an item type extension as the native item info type extension service
  /// registers and finds it (by type ID, workspace factory ID or file extension).
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct ItemInfoTypeExtensionValue
  {
    [MarshalAs(UnmanagedType.BStr)] public string typeID;
    [MarshalAs(UnmanagedType.BStr)] public string workspaceFactoryID;
    [MarshalAs(UnmanagedType.BStr)] public string fileExtension;
  }
}
