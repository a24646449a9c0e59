using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>A shortcut of a shortcut table as a list shows it: its command and its keys as the user types them.</summary>
  public sealed record ShortcutListItem(string CommandRefID, string DisplayString);

  public static partial class FrameworkApplication
  {
    /// <summary>
    /// The shortcuts of a shortcut table of the configuration (empty: no such table, or the application not started).
    /// </summary>
    public static IReadOnlyList<ShortcutListItem> GetShortcutList(string tableID)
    {
      var manager = ArcGIS.Desktop.Framework.FrameworkApplication.ShortcutManager;
      if (manager == null || string.IsNullOrEmpty(tableID))
        return new List<ShortcutListItem>();
      return manager.GetShortcutList(new[] { tableID }).Select(s => new ShortcutListItem(s.CommandRefID, s.DisplayString)).ToList();
    }
  }
}
