using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;
using System.Linq;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents the panel used to host the tabs and tab content within a <see cref="QuaneniaSoftware.Windows.Controls.Bars.Ribbon" />.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class RibbonPanel : Panel {

    #region Private Properties

    /// <summary>
    /// The Ribbon is two template levels up; returns null if this panel is not in that template.
    /// </summary>
    private Ribbon Owner {
      get {
        var templatedParent = this.TemplatedParent as FrameworkElement;
        if (templatedParent == null)
          return null;

        return templatedParent.TemplatedParent as Ribbon;
      }
    }
    #endregion

    #region Protected Overrides

    /// <summary>
    /// Arranges the content of a <see cref="T:System.Windows.Controls.Panel" /> element.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    protected override Size ArrangeOverride(Size finalSize) {
      // Arrange only the first selected tab
      var bounds = new Rect(new Point(), finalSize);
      // Every selected visible tab gets the full area, although the intent suggests only one is
      // selected; the others are arranged to an empty rect so they take no space.
      var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed);
      foreach (var child in childElements) {
        var tab = child as RibbonTabItem;
        if (tab?.IsSelected == true)
          child.Arrange(bounds);
        else
          child.Arrange(new Rect());
      }

      return finalSize;
    }
    
    /// <summary>
    /// Measures the child elements of a <see cref="T:System.Windows.Controls.Panel" /> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)" /> pass.
    /// </summary>
    /// <param name="constraint">An upper limit <see cref="T:System.Windows.Size" /> that should not be exceeded.</param>
    /// <returns>The <see cref="T:System.Windows.Size" /> that represents the desired size of the element.</returns>
    protected override Size MeasureOverride(Size constraint) {
      var owner = this.Owner;
      // Starts from the owner's ItemsPresenterMinHeight so the panel keeps its height when tabs
      // are small or missing.
      double maxWidth = 0, maxHeight = (owner == null ? 0 : owner.ItemsPresenterMinHeight);
      var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed);
      foreach (var child in childElements) {
        // Every visible tab is measured, not just the selected one, so the size stays stable when
        // the selection changes.
        child.Measure(constraint);
        maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
        maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
      }

      return new Size(maxWidth, maxHeight);
    }
    #endregion
  }
}
