namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>How a command shows on the ribbon or a menu (its control's representation).</summary>
  public class CommandRepresentation
  {
  }
}
