/*
 * Gallery item kinds for bookmarks and map item kinds for ribbon elements. Content and Default are
 * each 0, so each is the default value of its enum.
 */
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Events;
using Geom = ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon;

internal enum BookmarkGalleryItemType
{
    Content,
    DummyContent,
    FolderName,
    Indent,
    Border
}

public enum MapItemType
{
    Default,
    MapView,
    Bookmark
}
