/*
 * Exposes one read-only IAGOBrowseService instance to callers.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using DesktopService;

    public interface IInternalAGOBrowseServiceProvider // #ArcGIS #ProjectItems
    {
        IAGOBrowseService AGOBrowseService { get; }
    }
}
