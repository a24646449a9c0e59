using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>The forms in which the presentation's contents view calls on its items and elements.</summary>
  internal static class PresentationContentsViewExtensions
  {
    /// <summary>The nearest element of the type above the element in the visual tree (null: none).</summary>
    internal static T FindVisualParent<T>(this UIElement element) where T : DependencyObject => UIHelper.FindVisualParent<T>(element);

    /// <summary>The first element of the type below the element in the visual tree (null: none).</summary>
    internal static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject => UIHelper.FindVisualChild<T>(element);

    /// <summary>Starts editing the title at once.</summary>
    internal static void StartEditing(this ITitleSource titleSource) => titleSource.StartEditing(0);

    /// <summary>Sets the flag on the item (<paramref name="turnOn"/>) and on its siblings (<paramref name="turnOff"/>).</summary>
    internal static Task SetSiblingsFlagAsync(this PresentationTOCItemViewModel item, ElementFlagTypes flagType, bool turnOn, bool turnOff, bool includeSiblings, bool includeChildren) =>
      item.SetSiblingsFlagAsync(flagType, turnOn, turnOff, includeSiblings, includeChildren);

    /// <summary>Expands (true) or collapses the item.</summary>
    internal static Task ExpandAsync(this TreeViewItemViewModel item, bool state) => item.ExpandAsync(state);
  }
}
