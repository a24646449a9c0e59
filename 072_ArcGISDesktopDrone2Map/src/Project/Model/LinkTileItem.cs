/*
 * Tile item with nothing of its own: the constructor passes title, description, image, start-page
 * resource, automation label and id, and size straight to ResourcesTileItem.
 */
using ArcGIS.Desktop.Drone2Map.UI.Resources;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Project.Model
{
    internal class LinkTileItem : ResourcesTileItem
    {
        public LinkTileItem(string title, string description, object image, StartPageResource resource,
            string automationLabel, string automationId, double width, double height)
            : base(title, description, image, resource, automationLabel, automationId, width, height)
        {
        }

    }
}
