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

        /// <summary>
        /// Loads the native object tracking module; false when it can't be loaded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool LoadObjectTrackingModule();

        /// <summary>
        /// Extracts the archive at filePath (a deep learning package) into folderPath.
        /// </summary>
        void Unzip(string filePath, string folderPath);
    }
}
