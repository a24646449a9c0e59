using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The context menu that is open, and the command last run from each menu.</summary>
  public static partial class FrameworkApplication
  {
    /// <summary>Changes the command IDs of a context menu before its items are made ("separator" for a separator).</summary>
    public delegate IEnumerable<string> CreateContextMenuDelegate(string[] cmdIDs);

    private static readonly ConcurrentDictionary<string, string> _lastCommands = new ConcurrentDictionary<string, string>();

    /// <summary>The ID of the context menu that is open; empty when none.</summary>
    internal static string CurrentMenu { get; set; } = string.Empty;

    /// <summary>The ID of the command last run from the menu of the ID; null when none ran yet.</summary>
    internal static string GetLastCommand(string menuID) =>
      menuID != null && _lastCommands.TryGetValue(menuID, out string commandID) ? commandID : null;

    /// <summary>Records the command run from the menu, so the menu reopens with it under the cursor.</summary>
    internal static void SetLastCommand(string menuID, string commandID)
    {
      if (!string.IsNullOrEmpty(menuID) && !string.IsNullOrEmpty(commandID))
        _lastCommands[menuID] = commandID;
    }
  }
}
