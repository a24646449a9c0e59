namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>How a command shows on the ribbon or a menu (its control's representation).</summary>
  public class CommandRepresentation
  {
    public CommandRepresentation(string id)
    {
      ID = id;
    }

    /// <summary>The command's ID in the configuration.</summary>
    public string ID { get; }
  }
}
