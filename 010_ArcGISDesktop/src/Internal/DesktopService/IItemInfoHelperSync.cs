/*
 * Declares a one-method COM interface that takes an ItemInfoValue by reference, so changes reach
 * the caller's struct.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("280456B6-2EA3-4627-B36B-BD9550F95608")]
    public interface IItemInfoHelperSync
    {
        void UpdateItemInfo(ref ItemInfoValue iiv);
    }
}
