using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework
{
  public partial class FrameworkApplication
  {
    /// <summary>
    /// Builds the context menu of the configured menu for an element: when the menu opens, what
    /// getContext gives becomes the <see cref="ContextMenuDataContext"/> that the menu's commands
    /// read. Null when no menu of the ID is configured.
    /// </summary>
    public static ContextMenu CreateContextMenu<T>(string menuID, Func<T> getContext) where T : class
    {
      var menu = CreateContextMenu(menuID, (Func<System.Windows.Point?>)null);
      if (menu != null)
        menu.Opened += (sender, args) => _this?.SetContextItem(getContext?.Invoke());
      return menu;
    }
  }
}
