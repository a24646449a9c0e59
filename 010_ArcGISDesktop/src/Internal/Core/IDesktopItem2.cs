/*
 * Adds an Init call and a read-only folder flag for items.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    interface IDesktopItem2 // #ArcGIS #ProjectItems
    {
        void Init();

        bool IsFolder
        {
            get;
        }
    }
}
