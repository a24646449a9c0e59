using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// The IBathymetryService interface is used to communicate between CAD and Desktop over IPC
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never),
    Guid("BD70D309-BCB2-4F4D-B43D-9E0615B2A660"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBathymetryService
    {
        /// <summary>
        /// Called to update the contents
        /// </summary>
        void UpdateContents(string text);
    }

    /// <summary>
    /// The IBathymetrySync interface is to sync ArcGIS and CAD
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never),
    Guid("F541A4A1-CD87-49EA-A098-F2BFA79EDB40"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBathymetrySync
    {
        /// <summary>
        /// Called when the contents have been updated
        /// </summary>
        void OnContentsUpdated(string[] strAry);
    }
}
