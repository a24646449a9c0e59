using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Wrappers;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The application's handling of context menus.</summary>
  internal sealed class ContextMenuHelper
  {
    /// <summary>True when the user chose menus that stay open after a command runs.</summary>
    internal bool AreStickyContextMenusEnabled() => FrameworkApplication.RegSettings.StickyMenus;

    /// <summary>
    /// One context menu of the commands of the menus and then of the merged menus (each command once),
    /// whose list of IDs the caller may change ("separator" for a separator) before the items are made.
    /// </summary>
    internal ContextMenu CreateContextMenu(List<string> menuIDs, FrameworkApplication.CreateContextMenuDelegate createFn, string[] mergeMenuIDs)
    {
      var ids = new List<string>();
      foreach (string menuID in menuIDs.Concat(mergeMenuIDs ?? new string[0]))
      {
        foreach (string id in ArcGIS.Desktop.Framework.FrameworkApplication.GetMenuItemIDs(menuID) ?? new List<string>())
        {
          if (id == "separator" || !ids.Contains(id))
            ids.Add(id);
        }
      }
      IEnumerable<string> itemIDs = createFn != null ? createFn(ids.ToArray()) : ids;
      return ArcGIS.Desktop.Framework.FrameworkApplication.CreateContextMenu(menuIDs.FirstOrDefault(), itemIDs);
    }

    /// <summary>
    /// On opening: the menu becomes the open one, what it was opened on becomes the context item, and
    /// its items with a command ID take their command's enabled and checked state.
    /// </summary>
    internal void BindContextMenuCmds(ContextMenu menu)
    {
      var app = ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent;
      FrameworkApplication.CurrentMenu = (menu as ProContextMenu)?.DamlID ?? string.Empty;
      ArcGIS.Desktop.Framework.FrameworkApplication.ActiveContextMenu = menu;
      app?.SetContextItem(menu.DataContext);
      app?.SetContextItemVM(menu.DataContext);
      if (ArcGIS.Desktop.Framework.FrameworkWindow.Current != null)
        ArcGIS.Desktop.Framework.FrameworkWindow.Current.IsContextMenuOpen = true;
      BindItems(menu);
    }

    /// <summary>On closing: the items with a command ID forget their command's state.</summary>
    internal void DisconnectContextMenuCmds(ContextMenu menu) => DisconnectItems(menu);

    private static void BindItems(ItemsControl items)
    {
      foreach (object item in items.Items)
      {
        if (item is ProMenuItem menuItem && !string.IsNullOrEmpty(menuItem.DamlID)
          && ArcGIS.Desktop.Framework.FrameworkApplication.GetCommandWrapper(menuItem.DamlID) is CommandWrapper wrapper)
        {
          menuItem.IsEnabled = wrapper.Enabled;
          menuItem.IsChecked = wrapper.Checked;
        }
        if (item is ItemsControl inner)
          BindItems(inner);
      }
    }

    private static void DisconnectItems(ItemsControl items)
    {
      foreach (object item in items.Items)
      {
        if (item is ProMenuItem menuItem && !string.IsNullOrEmpty(menuItem.DamlID))
        {
          menuItem.ClearValue(System.Windows.UIElement.IsEnabledProperty);
          menuItem.ClearValue(MenuItem.IsCheckedProperty);
        }
        if (item is ItemsControl inner)
          DisconnectItems(inner);
      }
    }
  }
}
