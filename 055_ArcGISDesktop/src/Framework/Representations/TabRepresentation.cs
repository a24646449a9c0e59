using System.Collections.Generic;

namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>
  /// A ribbon tab as the configurations declare it: its caption, its groups in order (those of its
  /// own declaration, then those that other configurations add to it), and the condition of a
  /// contextual tab, which shows only while its condition is true.
  /// </summary>
  public class TabRepresentation
  {
    public TabRepresentation(string id, string caption, string condition, IEnumerable<GroupRepresentation> groups)
    {
      ID = id;
      Caption = caption;
      Condition = condition;
      Groups = new List<GroupRepresentation>(groups ?? new GroupRepresentation[0]);
    }

    /// <summary>The tab's ID in the configuration (ActivateTab and ActiveTab use it).</summary>
    public string ID { get; }

    /// <summary>The tab's caption, or null when the configuration gives none.</summary>
    public string Caption { get; }

    /// <summary>The condition of a contextual tab; null or empty for a tab that always shows.</summary>
    public string Condition { get; }

    /// <summary>The groups the tab shows, in order.</summary>
    public IList<GroupRepresentation> Groups { get; }
  }
}
