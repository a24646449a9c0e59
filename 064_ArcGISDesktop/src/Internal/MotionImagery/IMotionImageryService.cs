using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// Slots follow declaration order; keep this order matching the native interface.
    /// </summary>
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("50725D4B-BAA8-4975-8944-300178D73A6A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMotionImageryService
    {
        string GetVideoCacheFolderPath();

        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet CreateNativePropertySet();

        /// <summary>
        /// Results come back in a native property set rather than managed types.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryAllDataSourceInfo(string source);
    }
}
