using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>A menu item of a configured command: the command's ID, and whether it stands on the quick access toolbar's menu.</summary>
  internal class ProMenuItem : MenuItem
  {
    /// <summary>The configuration ID of the item's command.</summary>
    public string DamlID { get; set; }

    /// <summary>True for an item of the quick access toolbar's menu.</summary>
    public bool IsQAT { get; set; }
  }

  /// <summary>
  /// A split menu item: clicking it runs its first element's command, its arrow opens the other
  /// elements (its items).
  /// </summary>
  internal class ProSplitMenuItem : MenuItem
  {
    /// <summary>The configuration ID of the split button.</summary>
    public string DamlID { get; set; }

    /// <summary>The command ID of the first element, which a click on the item runs.</summary>
    public string FirstElementDamlID => Items.Count > 0 ? (Items[0] as ProMenuItem)?.DamlID : null;
  }

  /// <summary>An item of a radial (pie) menu; its screen tip shows the shortcut even while a dialog is open.</summary>
  internal class RadialMenuItem : ProMenuItem
  {
  }

  /// <summary>The data of a gallery item: the ID that the usage log records when the item is clicked.</summary>
  internal interface IGalleryItemInfo
  {
    string EueiID { get; }
  }
}
