using System.Linq;
 using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Layer Control Tree View Item
  /// </summary>
  public interface ILayerTreeViewItem
  {
    /// <summary>
    /// Name
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Automation Id of the Tree View Item
    /// </summary>
    string AutomationId { get; }

  }

  /// <summary>What the layer tree view items share.</summary>
  internal static class ILayerTreeViewItemHelpers
  {
    /// <summary>The automation id of an item: its name without the characters an id can't hold (letters, digits and '_' stay).</summary>
    internal static string GetAutomationIdFromName(string name) =>
      new string((name ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
  }
}
