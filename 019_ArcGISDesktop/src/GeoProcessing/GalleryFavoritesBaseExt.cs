using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The tools pinned to a gallery of another part (the BIM and CAD galleries): kept under their own root name, with
  /// their default tools from their own category and their items' own context menu. A change to one tool marks the
  /// project changed, as the geoprocessing gallery's does.
  /// </summary>
  internal abstract class GalleryFavoritesBaseExt : FavoritesBase
  {
    private readonly string _root_node_name;
    private readonly string _context_menu;
    private Lazy<ContextMenu> _menu;

    protected GalleryFavoritesBaseExt(string rootName, string toolsId, string context_menu)
      : base(toolsId)
    {
      _root_node_name = rootName;
      _context_menu = context_menu;
    }

    protected override string root_node_name => _root_node_name;

    protected override ToolInfo newToolInfo(in XElement e)
    {
      if (_menu == null)
        _menu = new Lazy<ContextMenu>(() => Application.Current.Dispatcher.Invoke(() => ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(_context_menu)));
      return FavoritesToolInfoViewModel.newGalleryVM(convert(in e), _menu);
    }

    protected override void Notify(in ToolInfo t)
    {
      if (t != null)
        Project.Current?.SetDirty(true);
    }
  }
}
