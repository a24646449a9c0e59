namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>A command on the quick access toolbar.</summary>
  internal sealed class QuickAccessItem
  {
    /// <summary>The ID of the command (or "backstageID|tab", "sheet|page").</summary>
    public string refID;

    /// <summary>True when the command shows on the toolbar, not only in its list of common commands.</summary>
    public bool isChecked;
  }
}
