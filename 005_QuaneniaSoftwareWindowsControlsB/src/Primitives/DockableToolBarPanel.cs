namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  using QuaneniaSoftware.Windows.Extensions;
  using System;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Represents a panel used within a <see cref="DockableToolBar"/>.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class DockableToolBarPanel : Panel, IOrientedElement {

    /// <summary>
    /// Identifies the <see cref="ItemSpacing"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register(nameof(ItemSpacing), typeof(double), typeof(DockableToolBarPanel), new FrameworkPropertyMetadata(0.0));

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(DockableToolBarPanel), new FrameworkPropertyMetadata(Orientation.Horizontal));

    /// <summary>
    /// Ensures the parent is bound.
    /// </summary>
    private void EnsureOwnerBound() {
      // Registers this panel as the owner's items host. This only works once the templated parent
      // chain reaches a DockableToolBar.
      var owner = this.Owner;
      if (owner != null)
        owner.ItemsHostPanel = this;
    }

    /// <summary>
    /// Gets the owning <see cref="DockableToolBar"/>.
    /// </summary>
    internal DockableToolBar Owner => (this.TemplatedParent as FrameworkElement)?.TemplatedParent as DockableToolBar;

    /// <summary>
    /// Updates the orientation and item spacing based on the current owner values.
    /// </summary>
    private void UpdateOrientationAndSpacerExtentFromOwner() {
      var owner = this.Owner;
      // Orientation and spacing are always copied from the owner before each measure pass. Without
      // an owner the panel falls back to Horizontal with no spacing, which wipes out any value set
      // earlier.
      this.Orientation = owner?.Orientation ?? Orientation.Horizontal;
      this.ItemSpacing = owner?.ItemSpacing ?? 0;
    }

    /// <summary>
    /// When implemented in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    protected override Size ArrangeOverride(Size finalSize) {
      var topOrLeft = 0d;
      var itemSpacing = this.ItemSpacing;

      // Collapsed children are skipped here exactly as in measure, so the arranged offsets match
      // the measured extent.
      foreach (var child in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed)) {
        if (VariantSizeItemContainerHelper.GetIsHiddenSeparator(child)) {
          // A hidden separator is placed at an offset of 10000 on the cross axis, which is well
          // outside the bar. It also neither advances the running offset nor adds spacing.
          child.Arrange(this.CreateRect(topOrLeft, 10000, this.GetSizeExtent(child.DesiredSize), this.GetSizeAscent(finalSize)));
          continue;
        }
        // Spacing goes only between visible items, never before the first one. For example, items
        // 20 and 30 wide with a spacing of 4 are placed at 0 and 24.
        if (topOrLeft > 0)
          topOrLeft += itemSpacing;
        child.Arrange(this.CreateRect(topOrLeft, 0, this.GetSizeExtent(child.DesiredSize), this.GetSizeAscent(finalSize)));
        topOrLeft += this.GetSizeExtent(child.DesiredSize);
      }

      // Children are placed from the start edge, and the returned size is always the full final
      // size whatever the total item extent is.
      return finalSize;
    }

    /// <summary>
    /// Gets or sets the extent of the empty space between each pair of adjacent items.
    /// </summary>
    /// <returns>A <see cref="System.Double"/> value indicating the pixel distance between each pair of adjacent items.  The default is 0.</returns>
    public double ItemSpacing {
      get => (double)this.GetValue(ItemSpacingProperty);
      set => this.SetValue(ItemSpacingProperty, value);
    }

    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
    /// </summary>
    /// <param name="availableSize">The available size that parent elements can give to the child elements.</param>
    /// <returns>The size that this element determines it needs during layout, based on its calculations of child element sizes.</returns>
    protected override Size MeasureOverride(Size availableSize) {
      // Runs at the start of every measure pass, so orientation changes on the owner take effect
      // on the next layout.
      this.UpdateOrientationAndSpacerExtentFromOwner();

      double extent = 0;
      double ascent = 0;
      var orientation = this.Orientation;
      var itemSpacing = this.ItemSpacing;
      foreach (var child in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed)) {
        // Writes to the child only when its value differs, so an unchanged child does not get a
        // property change on every measure.
        if (BarControlService.GetItemLayoutOrientation(child) != orientation)
          BarControlService.SetItemLayoutOrientation(child, orientation);

        // The main axis is capped at 5000 instead of infinity, so children measure against a
        // finite length along the bar. The cross axis uses whatever size is available.
        child.Measure(this.CreateSize(5000, this.GetSizeAscent(availableSize)));
        if (!VariantSizeItemContainerHelper.GetIsHiddenSeparator(child)) {
          // Mirrors the spacing rule in ArrangeOverride. For example, extents 20, 30 and 10 with a
          // spacing of 4 give a total of 68. Hidden separators are still measured but count toward
          // neither extent nor ascent.
          if (extent > 0)
            extent += itemSpacing;
          extent += this.GetSizeExtent(child.DesiredSize);
          ascent = Math.Max(ascent, this.GetSizeAscent(child.DesiredSize));
        }
      }

      return this.CreateSize(extent, ascent);
    }

    /// <summary>
    /// Called when the value of the <see cref="Panel.IsItemsHost"/> property changes.
    /// </summary>
    /// <param name="oldIsItemsHost">The old value.</param>
    /// <param name="newIsItemsHost">The new value.</param>
    protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
      base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);

      this.EnsureOwnerBound();
    }

    /// <summary>
    /// Gets or sets the orientation of a <see cref="DockableToolBarPanel"/>.
    /// </summary>
    /// <returns>A <see cref="System.Windows.Controls.Orientation"/> value that specifies the <see cref="DockableToolBarPanel"/> orientation.
    /// The default is <b>Horizontal</b>.
    /// </returns>
    public Orientation Orientation {
      get => (Orientation)this.GetValue(OrientationProperty);
      private set => this.SetValue(OrientationProperty, value);
    }
  }
}
