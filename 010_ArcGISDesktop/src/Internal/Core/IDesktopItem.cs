/*
 * Internal read-only flags that describe a desktop item: special folder, link, dragnet use and
 * virtual shell object.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    interface IDesktopItem // #ArcGIS #ProjectItems
    {
        bool IsSpecialFolder
        {
            get;
        }

        bool IsLink
        {
            get;
        }

        bool UseDragnet
        {
            get;
        }

        bool IsVirtualShellObject
        {
            get;
        }
    }
}
