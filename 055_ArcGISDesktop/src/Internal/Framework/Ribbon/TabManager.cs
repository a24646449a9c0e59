using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Representations;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Framework.Ribbon
{
  /// <summary>
  /// The main window's handling of its ribbon tabs: the tabs of the configurations (with their
  /// groups and commands), whether a contextual tab shows now, and the user's choice to keep the
  /// tab shown when another pane becomes active.
  /// </summary>
  public sealed class TabManager
  {
    private List<TabRepresentation> _tabs = new List<TabRepresentation>();

    /// <summary>The ribbon keeps the tab the user chose when another pane becomes active (the user's setting).</summary>
    public bool TabKeptActive
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.KeepTabActive;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.KeepTabActive = value;
    }

    /// <summary>The tabs read last (Load), in the order the configurations declare them.</summary>
    internal IReadOnlyList<TabRepresentation> Tabs => _tabs;

    /// <summary>Reads the tabs of the configurations that the application has read.</summary>
    internal IReadOnlyList<TabRepresentation> Load()
    {
      _tabs = Model.CustomizationRegistry.GetTabs();
      return _tabs;
    }

    /// <summary>True when the tab shows: always for a tab without condition, while its condition is true for a contextual tab.</summary>
    internal bool IsShown(TabRepresentation tab) => string.IsNullOrEmpty(tab.Condition) || Model.IsConditionTrue(tab.Condition);
  }
}
