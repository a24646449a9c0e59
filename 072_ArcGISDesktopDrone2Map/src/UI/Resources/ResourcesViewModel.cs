/*
 * Builds the start page's three tile lists (tutorials, blogs and links) once, in the constructor,
 * and exposes them as read-only lists. Every tile, including both link tiles, points to the same
 * help resource, so each opens the same start page of the web help.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.UI.Resources
{
    /// <summary>
    /// The learning resources of the start page: the tutorials, the blogs and the links, which open
    /// the application's help.
    /// </summary>
    internal class ResourcesViewModel : PropertyChangedBase
    {
        /// <summary>
        /// All tiles share this 240 by 120 size.
        /// </summary>
        private const double TileWidth = 240;
        private const double TileHeight = 120;

        public ResourcesViewModel()
        {
            // The URL is the web help base followed by the help start page, joined with no
            // separator added.
            var help = new StartPageResource(LinkStrings.Help, Constants.c_Drone2MapWebHelpURL + Constants.c_Drone2MapHelpStartPage);
            Tutorials = new List<ResourcesTileItem>()
            {
                Tile(Properties.Tutorials.Tutorial1, Properties.Tutorials.Tutorial1Desc, help, nameof(Properties.Tutorials.Tutorial1)),
                Tile(Properties.Tutorials.Tutorial2, Properties.Tutorials.Tutorial2Desc, help, nameof(Properties.Tutorials.Tutorial2)),
                Tile(Properties.Tutorials.Tutorial3, Properties.Tutorials.Tutorial3Desc, help, nameof(Properties.Tutorials.Tutorial3))
            };
            Blogs = new List<ResourcesTileItem>()
            {
                Tile(Properties.Blogs.Blog1, Properties.Blogs.Blog1Desc, help, nameof(Properties.Blogs.Blog1)),
                Tile(Properties.Blogs.Blog2, Properties.Blogs.Blog2Desc, help, nameof(Properties.Blogs.Blog2)),
                Tile(Properties.Blogs.Blog3, Properties.Blogs.Blog3Desc, help, nameof(Properties.Blogs.Blog3))
            };
            Links = new List<ResourcesTileItem>()
            {
                new LinkTileItem(LinkStrings.Help, LinkStrings.HelpDesc, null, help, LinkStrings.Help, nameof(LinkStrings.Help), TileWidth, TileHeight),
                new LinkTileItem(LinkStrings.WhatsNew, LinkStrings.WhatsNewDesc, null, help, LinkStrings.WhatsNew, nameof(LinkStrings.WhatsNew), TileWidth, TileHeight)
            };
        }

        /// <summary>
        /// The title also serves as the automation label, and no image is set. The id comes from
        /// nameof, so the resource property's name, such as "Tutorial1", becomes the automation id.
        /// </summary>
        private static ResourcesTileItem Tile(string title, string description, StartPageResource resource, string id) =>
            new ResourcesTileItem(title, description, null, resource, title, id, TileWidth, TileHeight);

        public IReadOnlyList<ResourcesTileItem> Tutorials { get; }

        public IReadOnlyList<ResourcesTileItem> Blogs { get; }

        public IReadOnlyList<ResourcesTileItem> Links { get; }
    }
}
