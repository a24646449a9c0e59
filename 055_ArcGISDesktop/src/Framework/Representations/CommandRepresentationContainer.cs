using System.Collections.Generic;

namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>A command that holds other commands (a split button or palette) and the items it shows, in order.</summary>
  public class CommandRepresentationContainer : CommandRepresentation
  {
    public CommandRepresentationContainer(string id, IEnumerable<CommandRepresentation> items) : base(id)
    {
      Items = new List<CommandRepresentation>(items ?? new CommandRepresentation[0]);
    }

    /// <summary>The commands the container holds.</summary>
    public IList<CommandRepresentation> Items { get; }
  }
}
