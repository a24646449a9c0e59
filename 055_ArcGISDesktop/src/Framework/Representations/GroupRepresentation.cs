using System.Collections.Generic;

namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>A ribbon group as the configuration declares it: its caption and its controls in order; the group control made from it keeps it.</summary>
  public class GroupRepresentation
  {
    public GroupRepresentation(string id, string caption = null, IEnumerable<CommandRepresentation> items = null)
    {
      ID = id;
      Caption = caption;
      Items = new List<CommandRepresentation>(items ?? new CommandRepresentation[0]);
    }

    /// <summary>The group's ID in the configuration.</summary>
    public string ID { get; }

    /// <summary>The group's caption, or null when the configuration gives none.</summary>
    public string Caption { get; }

    /// <summary>The commands the group shows, in order.</summary>
    public IList<CommandRepresentation> Items { get; }
  }
}
