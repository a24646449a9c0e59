using System;
using Settings = ArcGIS.Desktop.Framework.Properties.Settings;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The user's choice of how the secondary panes of a pane type open (docked, stacked, floating,
  /// ...), and whether further ones stack with the first, kept in the user's settings by pane ID.
  /// </summary>
  public static class SecondaryPaneHelper
  {
    /// <summary>The stored behavior and stacking choice of the pane type; null when none is stored.</summary>
    public static Tuple<SecondaryPaneDockBehavior, bool> GetSecondaryPaneDockBehavior(string paneID)
    {
      if (paneID == null || !Settings.Default.SecondaryPaneDockBehaviors.TryGetValue(paneID, out string text))
        return null;
      string[] parts = text.Split(',');
      if (parts.Length != 2 || !Enum.TryParse(parts[0], out SecondaryPaneDockBehavior behavior) || !bool.TryParse(parts[1], out bool stackAdditional))
        return null;
      return Tuple.Create(behavior, stackAdditional);
    }

    /// <summary>Stores the behavior and stacking choice of the pane type (saved with the user's settings).</summary>
    public static void SetSecondaryPaneDockBehavior(string paneID, SecondaryPaneDockBehavior behavior, bool stackAdditional)
    {
      if (paneID == null)
        return;
      var behaviors = Settings.Default.SecondaryPaneDockBehaviors;
      behaviors[paneID] = behavior + "," + stackAdditional;
      Settings.Default.SecondaryPaneDockBehaviors = behaviors;
    }
  }
}
