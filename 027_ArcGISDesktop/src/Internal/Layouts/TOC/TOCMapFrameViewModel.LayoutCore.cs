using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  internal partial class TOCMapFrameViewModel
  {
    /// <summary>The items under the frame's item (at any depth) that match.</summary>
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

    /// <summary>The layer items of the frame's map show again the visibility that the frame's overrides give them.</summary>
    private void RefreshOverrideLayerVisibility()
    {
      foreach (var item in Find(i => i is TOCLayerViewModel))
        (item as TOCLayerViewModel)?.RefreshVisibility();
    }
  }
}
