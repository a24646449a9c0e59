using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Framework.Shortcuts
{
  /// <summary>
  /// The application's keyboard shortcuts: the shortcut tables of the configurations
  /// (shortcutTables/insertShortcutTable with its shortcut elements). A table with a targetID
  /// belongs to that pane, dock pane or tool and counts while its condition (if any) is true; a
  /// table without one is global.
  /// </summary>
  internal sealed class ShortcutManager
  {
    private sealed class Table
    {
      public string ID;
      public string TargetID;
      public string Condition;
      public List<ShortCut> Shortcuts;
    }

    private ArcGIS.Desktop.Framework.Registry.CustomizationRegistry _readFrom;
    private List<Table> _tables = new List<Table>();

    private List<Table> Tables
    {
      get
      {
        var registry = Model.CustomizationRegistry;
        if (!ReferenceEquals(registry, _readFrom))
        {
          _tables = registry?.GetShortcutTables().Select(Read).Where(t => !string.IsNullOrEmpty(t.ID)).ToList() ?? new List<Table>();
          _readFrom = registry;
        }
        return _tables;
      }
    }

    private static Table Read(XElement table) => new Table
    {
      ID = (string)table.Attribute("id"),
      TargetID = (string)table.Attribute("targetID"),
      Condition = (string)table.Attribute("condition"),
      Shortcuts = table.Elements().Where(e => e.Name.LocalName == "shortcut")
        .Select(e => ShortCut.Read((string)e.Attribute("refID"), (string)e.Attribute("key"), (string)e.Attribute("flags"),
          string.Equals((string)e.Attribute("isDisabled"), "true", StringComparison.OrdinalIgnoreCase)))
        .Where(s => s != null).ToList(),
    };

    /// <summary>The IDs of the tables of the pane, dock pane or tool whose conditions are true now.</summary>
    public List<string> GetActiveTableIDs(string targetID) =>
      Tables.Where(t => !string.IsNullOrEmpty(targetID) && t.TargetID == targetID && (string.IsNullOrEmpty(t.Condition) || Model.IsConditionTrue(t.Condition)))
        .Select(t => t.ID).ToList();

    /// <summary>The shortcuts of the tables, in table order.</summary>
    public IReadOnlyCollection<ShortCut> GetShortcutList(IEnumerable<string> tableIDs)
    {
      var ids = tableIDs?.ToList() ?? new List<string>();
      return ids.SelectMany(id => Tables.Where(t => t.ID == id)).SelectMany(t => t.Shortcuts).ToList();
    }

    /// <summary>The shortcut of the command in the global tables (the first one), or null.</summary>
    public ShortCut GetGlobalShortcut(string commandID) =>
      Tables.Where(t => string.IsNullOrEmpty(t.TargetID)).SelectMany(t => t.Shortcuts).FirstOrDefault(s => s.CommandRefID == commandID);
  }
}
