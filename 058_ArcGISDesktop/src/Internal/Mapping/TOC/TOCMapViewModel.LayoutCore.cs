using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public partial class TOCMapViewModel
  {
    private IVisibilityOverrideProvider _visibilityOverrideProvider;

    /// <summary>
    /// The item that gives the map's members visibilities of their own (a map frame or presentation page that
    /// overrides its layers' visibility); null when the members show their own. The layer items show the change.
    /// </summary>
    internal IVisibilityOverrideProvider VisibilityOverrideProvider
    {
      get => _visibilityOverrideProvider;
      set
      {
        if (_visibilityOverrideProvider == value)
          return;
        _visibilityOverrideProvider = value;
        foreach (var item in Find(i => i is TOCLayerViewModel))
          (item as TOCLayerViewModel)?.RefreshVisibility();
      }
    }

    /// <summary>The color management the map is shown with where it is not its own (a layout's for its map frame); null for the map's own.</summary>
    internal ColorManagementSettings AlternativeColorManagementSettings { get; set; }

    /// <summary>The items under the map's item (at any depth) that match.</summary>
    internal List<TreeViewItemViewModel> Find(Func<TreeViewItemViewModel, bool> match)
    {
      var found = new List<TreeViewItemViewModel>();
      Find(Children, match, found);
      return found;
    }

    private static void Find(IEnumerable<TreeViewItemViewModel> items, Func<TreeViewItemViewModel, bool> match, List<TreeViewItemViewModel> found)
    {
      if (items == null)
        return;
      foreach (var item in items)
      {
        if (match(item))
          found.Add(item);
        Find(item?.Children, match, found);
      }
    }
  }
}
