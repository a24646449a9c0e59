using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents a panel that is used to present the items of a gallery.
  /// </summary>
  [ToolboxItem(false)]
  public class BarMenuGalleryPanel : Panel {

    /// <summary>
    /// Cell size shared by every grid item, set during measure and reused by arrange, so arrange is
    /// only valid after a measure of the same children.
    /// </summary>
    private Size childSize;

    /// <summary>
    /// Arranges the content of the element.
    /// </summary>
    /// <param name="finalSize">The final size that is defined by the parent element.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    private Size ArrangeUsingMultipleColumnStackingLayout(Size finalSize) {
      double itemSpacing = this.ItemSpacing;
      Thickness outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);

      var visibleChildElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToArray();
      var isFirstChildElementMenuItemLayout = IsMenuItemLayout(GetChildItemLayoutBehavior(visibleChildElements.FirstOrDefault()));
      var isLastChildElementMenuItemLayout = IsMenuItemLayout(GetChildItemLayoutBehavior(visibleChildElements.LastOrDefault()));

      // A menu-style first item sits flush with the top, matching the top padding that measure
      // leaves out.
      double childX = outerItemSpacing.Left, childY = (isFirstChildElementMenuItemLayout ? 0d : outerItemSpacing.Top);
      // Columns that fit: one cell plus as many spacing-plus-cell pairs as remain after the outer
      // spacing. For example, width 200 with outer 4 and 4, cells 40 and spacing 4 gives 1 +
      // (int)(112 / 44) = 3.
      var columnCount = 1 + (this.childSize.Width > 0
        ? (int)(Math.Max(0, Math.Ceiling(finalSize.Width) - outerItemSpacing.Left - this.childSize.Width - outerItemSpacing.Right) / (itemSpacing + this.childSize.Width))
        : 0);
      // The fit is still capped by the owner's column limit; arrange does not re-apply the
      // minimum, so it can pack fewer columns than measure assumed.
      columnCount = Math.Min(columnCount, this.MaxColumnCount);

      int colunmIndex = 0;
      BarGalleryItemLayoutBehavior? previousItemLayoutBehavior = null;

      // Loop through each child
      foreach (var childElement in visibleChildElements) {
        BarGalleryItemLayoutBehavior currentItemLayoutBehavior = GetChildItemLayoutBehavior(childElement);

        // Add spacing for a group start between items with differing layout behaviors
        if (this.IsSpaceRequiredBetweenItemsWithDifferingLayoutBehaviors(previousItemLayoutBehavior, currentItemLayoutBehavior))
          childY += itemSpacing;

        previousItemLayoutBehavior = currentItemLayoutBehavior;

        if (IsMenuItemLayout(currentItemLayoutBehavior)) {
          // Close an unfinished grid row before a full-width menu item, because the row's height
          // was never added.
          if (colunmIndex > 0)
            childY += this.childSize.Height;

          // Menu-style items span the whole panel width from x = 0 and ignore the outer left and
          // right spacing.
          var elementRect = new Rect(0, childY, finalSize.Width, childElement.DesiredSize.Height);
          childElement.Arrange(elementRect);
          colunmIndex = 0;
          childX = outerItemSpacing.Left;
          childY += childElement.DesiredSize.Height;
        }
        else {
          // This should account for items with the group start layout behavior
          if (colunmIndex++ > 0) {
            // Wrap to next row if needed
            if ((columnCount == 1) || (colunmIndex % columnCount == 1)) {
              childX = outerItemSpacing.Left;
              // The gap before a new row depends on the item that opens it; a group start gets
              // triple spacing.
              childY += this.childSize.Height + GetVerticalItemSpacing(childElement, itemSpacing);
            }
          }

          // Horizontal spacing goes only between cells, never before the first cell of a row.
          if (childX > outerItemSpacing.Left)
            childX += itemSpacing;

          Rect elementRect = new Rect(childX, childY, this.childSize.Width, this.childSize.Height);
          childElement.Arrange(elementRect);
          childX += this.childSize.Width;
        }
      }

      // The final childY is not returned, since arrange always hands back finalSize; it only
      // mirrors the height sums in measure.
      if (colunmIndex > 0)
        childY += this.childSize.Height;

      childY += (isLastChildElementMenuItemLayout ? 0 : outerItemSpacing.Bottom);

      return finalSize;
    }

    /// <summary>
    /// Arranges the content of the gallery.
    /// </summary>
    /// <param name="finalSize">The final size that is defined by the parent element.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    private Size ArrangeUsingSingleColumnStackingLayout(Size finalSize) {
      double itemSpacing = this.ItemSpacing;
      Thickness outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);
      // This path does not skip top padding for menu-style items, unlike the grid path.
      double childY = outerItemSpacing.Top;

      int childIndex = 0;
      foreach (var childElement in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed)) {
        BarGalleryItemLayoutBehavior itemLayoutBehavior = GetChildItemLayoutBehavior(childElement);

        // Spacing goes before every item except the first, and never before a menu-style item.
        if ((childIndex++ > 0) && IsInnerItemSpacingAllowed(itemLayoutBehavior))
          childY += itemSpacing;

        // Width is clamped at zero so a panel narrower than its padding never produces a negative
        // rect width.
        var elementRect = new Rect(outerItemSpacing.Left, childY, Math.Max(0d, finalSize.Width - outerItemSpacing.Left - outerItemSpacing.Right), childElement.DesiredSize.Height);
        childElement.Arrange(elementRect);
        childY += elementRect.Height;
      }

      childY += outerItemSpacing.Bottom;

      return finalSize;
    }

    /// <summary>
    /// Returns the <see cref="BarGalleryItemLayoutBehavior"/> for the <see cref="BarGalleryItem"/> contained as a child.
    /// </summary>
    /// <param name="childElement">The child element to examine.</param>
    /// <returns>A <see cref="BarGalleryItemLayoutBehavior"/> for the specified element.</returns>
    private static BarGalleryItemLayoutBehavior GetChildItemLayoutBehavior(UIElement childElement) {
      // Children that are not gallery items are treated as Default.
      return childElement is BarGalleryItem ? (childElement as BarGalleryItem).LayoutBehavior : BarGalleryItemLayoutBehavior.Default;
    }

    /// <summary>
    /// Gets the proper column count for a measure operation.
    /// </summary>
    /// <param name="constraint">The constraint for the measure operation.</param>
    /// <param name="maxRunChildCount">The maximum count of children in a run.</param>
    /// <param name="maxChildWidth">The maximum width of a child.</param>
    /// <param name="innerItemSpacing">The inner item spacing.</param>
    /// <returns>An <see cref="Int32"/> that indicates how many columns to render with the specified constraint.</returns>
    private Int32 GetColumnCountForMeasure(Size constraint, Int32 maxRunChildCount, Double maxChildWidth, Double innerItemSpacing) {
      // Unbounded width starts from the minimum column count, because otherwise every item in the
      // longest run would be placed in one row.
      var columnCount = (Double.IsPositiveInfinity(constraint.Width) ? this.MinColumnCount : maxRunChildCount);

      if (Double.IsPositiveInfinity(constraint.Width)) {
        var galleryMinWidth = this.Owner?.GetResolvedGalleryMinWidth();
        if ((galleryMinWidth > 0d) && (maxChildWidth > 0d))
          columnCount = Math.Max(columnCount, (int)((galleryMinWidth + innerItemSpacing) / (maxChildWidth + innerItemSpacing)));
        // Never more columns than the longest run has items, so no empty columns are reserved.
        columnCount = Math.Min(columnCount, maxRunChildCount);
      }

      if (!Double.IsPositiveInfinity(constraint.Width)) {
        var outerItemSpacing = this.GetOuterItemSpacing(innerItemSpacing);
        columnCount = Math.Min(columnCount, (int)((constraint.Width - outerItemSpacing.Left - outerItemSpacing.Right + innerItemSpacing) / (maxChildWidth + innerItemSpacing)));
      }

      // Apply the minimum and maximum column count
      columnCount = Math.Max(this.MinColumnCount, Math.Min(columnCount, this.MaxColumnCount));

      return columnCount;
    }

    /// <summary>
    /// Returns the outer item spacing from padding, with a minimum value from item spacing.
    /// </summary>
    /// <param name="innerItemSpacing">The inner item spacing.</param>
    /// <returns>A <see cref="Thickness"/> that represents the outer item spacing.</returns>
    private Thickness GetOuterItemSpacing(Double innerItemSpacing) {
      var owner = this.Owner;
      var ownerPadding = (owner?.Padding ?? new Thickness());
      var useMenuItemIndent = (owner?.UseMenuItemIndent ?? false);
      // Each side uses at least the item spacing, or the owner padding if larger. With the
      // menu-item indent, left and right are zero so items can reach the edges.
      return new Thickness(
          Math.Max(0d, (useMenuItemIndent ? 0d : Math.Max(innerItemSpacing, ownerPadding.Left))),
          Math.Max(0d, Math.Max(innerItemSpacing, ownerPadding.Top)),
          Math.Max(0d, (useMenuItemIndent ? 0d : Math.Max(innerItemSpacing, ownerPadding.Right))),
          Math.Max(0d, Math.Max(innerItemSpacing, ownerPadding.Bottom))
        );
    }

    /// <summary>
    /// Gets the vertical item spacing for the specified child element.
    /// </summary>
    /// <param name="childElement">The child element.</param>
    /// <param name="innerItemSpacing">The inner item spacing.</param>
    /// <returns>An <see cref="Double"/> that represents the vertical item spacing to use for the specified child element.</returns>
    private static Double GetVerticalItemSpacing(UIElement childElement, Double innerItemSpacing) {
      var itemLayoutBehavior = BarGalleryItemLayoutBehavior.Default;
      if (childElement is BarGalleryItem)
        itemLayoutBehavior = (childElement as BarGalleryItem).LayoutBehavior;

      switch (itemLayoutBehavior) {
        case BarGalleryItemLayoutBehavior.Default:
          return innerItemSpacing;

        case BarGalleryItemLayoutBehavior.GroupStart:
          // A group start opens its row with three spacings, which visibly separates groups.
          return (innerItemSpacing * 3);

        default:
          // Other behaviors, such as MenuItem, add no vertical gap here.
          return 0;
      }
    }

    /// <summary>
    /// Gets a value indicating if inner item spacing is allowed for an item with the specified <see cref="BarGalleryItemLayoutBehavior"/>.
    /// </summary>
    /// <param name="itemLayoutBehavior">The <see cref="BarGalleryItemLayoutBehavior"/> to check.</param>
    /// <returns>
    /// <c>true</c> if inner item spacing is allowed for the specified <see cref="BarGalleryItemLayoutBehavior"/>; otherwise, <c>false</c>.
    /// </returns>
    private Boolean IsInnerItemSpacingAllowed(BarGalleryItemLayoutBehavior itemLayoutBehavior) {
      return !this.IsMenuItemLayout(itemLayoutBehavior);
    }

    /// <summary>
    /// Gets a value indicating if the specified <see cref="BarGalleryItemLayoutBehavior"/> should use itemizing layout.
    /// </summary>
    /// <param name="itemLayoutBehavior">The <see cref="BarGalleryItemLayoutBehavior"/> to check.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="BarGalleryItemLayoutBehavior"/> should use itemizing layout; otherwise, <c>false</c>.
    /// </returns>
    private Boolean IsMenuItemLayout(BarGalleryItemLayoutBehavior itemLayoutBehavior) {
      // When the owner uses the menu-item appearance, every item is treated as menu-style,
      // whatever its own behavior.
      return (itemLayoutBehavior == BarGalleryItemLayoutBehavior.MenuItem) || (this.Owner?.UseMenuItemAppearance ?? false); 
    }

    /// <summary>
    /// Gets a value indicating whether a space is required between items with the specified drop down orientations.
    /// </summary>
    /// <param name="layoutBehavior1">The first <see cref="BarGalleryItemLayoutBehavior"/> to check.</param>
    /// <param name="layoutBehavior2">The second <see cref="BarGalleryItemLayoutBehavior"/> to check.</param>
    /// <returns>
    /// <c>true</c> if a space is required between items with the specified <see cref="BarGalleryItemLayoutBehavior"/>s; otherwise, <c>false</c>.
    /// </returns>
    private Boolean IsSpaceRequiredBetweenItemsWithDifferingLayoutBehaviors(BarGalleryItemLayoutBehavior? layoutBehavior1, BarGalleryItemLayoutBehavior layoutBehavior2) {
      // The first item has no predecessor, so it never gets the transition gap.
      if (layoutBehavior1 != null)
        return (IsMenuItemLayout(layoutBehavior1.Value) != this.IsMenuItemLayout(layoutBehavior2));

      return false;
    }

    /// <summary>
    /// Gets the scaled item spacing value.
    /// </summary>
    /// <value>A <see cref="Double"/> that represents the scaled item spacing value.</value>
    private Double ItemSpacing {
      get {
        // Negative or missing spacing becomes 0, so every spacing sum stays non-negative.
        return Math.Max(0d, this.Owner?.ItemSpacing ?? 0);
      }
    }

    /// <summary>
    /// Gets the maximum count of columns used.
    /// </summary>
    /// <value>The maximum count of columns used.</value>
    private Int32 MaxColumnCount {
      get {
        // Never below the minimum, so min and max are consistent; with no owner it is effectively
        // unlimited.
        return Math.Max(this.MinColumnCount, this.Owner?.MaxColumnCount ?? Int32.MaxValue);
      }
    }

    /// <summary>
    /// Measures the gallery for a layout with multiple item columns.
    /// </summary>
    /// <param name="constraint">The size constraint.</param>
    /// <returns>
    /// The desired size required to stack gallery items with multiple columns.
    /// </returns>
    private Size MeasureUsingMultipleColumnStackingLayout(Size constraint) {
      var owner = this.Owner;
      // Owner minimums set the lower bound of the shared cell size before any child is seen.
      double childMaxWidth = Math.Max(0d, owner?.MinItemWidth ?? 0), childMaxHeight = Math.Max(0d, owner?.MinItemHeight ?? 0);
      Double menuItemMaxWidth = 0;

      // Measure to include at least the owner's minimum item height
      double itemSpacing = this.ItemSpacing;
      Thickness outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);

      // Measure items to find desired size (the largest item size)
      int maxRunChildCount = 0, childCount = 0;
      var visibleChildElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToArray();
      foreach (var childElement in visibleChildElements) {
        var itemLayoutBehavior = GetChildItemLayoutBehavior(childElement);

        if (this.IsMenuItemLayout(itemLayoutBehavior)) {
          // Menu item layouts are full-width, so measure to the constraint width and infinite height
          childElement.Measure(new Size(constraint.Width, Double.PositiveInfinity));

          // Use MaxColumnCount = 1 logic for menu items
          menuItemMaxWidth = Math.Max(menuItemMaxWidth, Math.Round(childElement.DesiredSize.Width, MidpointRounding.AwayFromZero));
          // A menu item ends a grid run, and the longest run limits how many columns are useful.
          maxRunChildCount = Math.Max(maxRunChildCount, childCount);
          childCount = default;
        }
        else {
          // Normal item layouts are wrapped as a grid, so measure to infinite width and height to get desired size
          childElement.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

          childMaxWidth = Math.Max(childMaxWidth, Math.Round(childElement.DesiredSize.Width, MidpointRounding.AwayFromZero));
          childMaxHeight = Math.Max(childMaxHeight, Math.Round(childElement.DesiredSize.Height, MidpointRounding.AwayFromZero));
          childCount++;
        }
      }
      // Cell width is at least 16 so the column divisions in arrange and in the column count never
      // divide by a zero width.
      childMaxWidth = Math.Max(16, childMaxWidth);
      this.childSize = new Size(childMaxWidth, childMaxHeight);

      // Count the run that is still open after the last child.
      maxRunChildCount = Math.Max(maxRunChildCount, childCount);

      // Find out how many items can fit in a row to determine the desired width
      var columnCount = this.GetColumnCountForMeasure(constraint, maxRunChildCount, childMaxWidth, itemSpacing);
      // The grid width is outer + n*cell + (n-1)*spacing, but never narrower than the widest
      // menu-style item.
      var rawDesiredWidth = Math.Round(Math.Max((outerItemSpacing.Left + ((columnCount * childMaxWidth) + (Math.Max(0, columnCount - 1) * itemSpacing)) + outerItemSpacing.Right), menuItemMaxWidth), MidpointRounding.AwayFromZero);
      if (Double.IsPositiveInfinity(constraint.Width)) {
        // When width is unbounded, the resizable host records the natural width so a later user
        // resize cannot shrink below it.
        var resizablePopupContentHost = VisualTreeHelperExtended.GetAncestor<BarMenuGalleryResizablePanel>(this);
        if (resizablePopupContentHost != null)
          resizablePopupContentHost.MinimumMeasureWidth = Math.Max(resizablePopupContentHost.MinimumMeasureWidth, rawDesiredWidth);
      }

      // Loop through children (again) to determine the height of the desired size including inner item spacing for some items
      double childHeightWithItemSpacing = 0d;
      // This second pass must mirror the row logic of arrange exactly, or the measured height and
      // the arranged rows will not match.
      childCount = 0;
      BarGalleryItemLayoutBehavior? previousItemLayoutBehavior = null;
      foreach (var childElement in visibleChildElements) {
        var itemLayoutBehavior = GetChildItemLayoutBehavior(childElement);

        // Add spacing for a group start between items with differing layout behaviors
        if (this.IsSpaceRequiredBetweenItemsWithDifferingLayoutBehaviors(previousItemLayoutBehavior, itemLayoutBehavior))
          childHeightWithItemSpacing += itemSpacing;

        previousItemLayoutBehavior = itemLayoutBehavior;

        if (this.IsMenuItemLayout(itemLayoutBehavior)) {
          if (childCount > 0)
            childHeightWithItemSpacing += childMaxHeight;
          childCount = 0;

          childHeightWithItemSpacing += Math.Round(childElement.DesiredSize.Height, MidpointRounding.AwayFromZero);
        }
        else {
          // This should account for items with the group start layout behavior
          if (childCount++ > 0) {
            // Check if wrapping to next row will be needed
            if ((columnCount == 1) || (childCount % columnCount == 1))
              childHeightWithItemSpacing += GetVerticalItemSpacing(childElement, itemSpacing) + childMaxHeight;
          }
        }
      }

      // Add the height of the last row, which is still open.
      if (childCount > 0)
        childHeightWithItemSpacing += childMaxHeight;
      childHeightWithItemSpacing = Math.Round(childHeightWithItemSpacing, MidpointRounding.AwayFromZero);

      bool isFirstChildElementMenuItemLayout = IsMenuItemLayout(GetChildItemLayoutBehavior(visibleChildElements.FirstOrDefault()));
      bool isLastChildElementMenuItemLayout = IsMenuItemLayout(GetChildItemLayoutBehavior(visibleChildElements.LastOrDefault()));
      // Top and bottom padding are dropped beside menu-style first and last items, matching the
      // flush placement used in arrange.
      childHeightWithItemSpacing += (isFirstChildElementMenuItemLayout ? 0 : outerItemSpacing.Top) + (isLastChildElementMenuItemLayout ? 0 : outerItemSpacing.Bottom);

      // Restrict width/height by constraint
      if (!Double.IsPositiveInfinity(constraint.Width))
        rawDesiredWidth = Math.Min(constraint.Width, rawDesiredWidth);
      if (!Double.IsPositiveInfinity(constraint.Height))
        childHeightWithItemSpacing = Math.Min(constraint.Height, childHeightWithItemSpacing);

      return new Size(rawDesiredWidth, childHeightWithItemSpacing);
    }

    /// <summary>
    /// Measures the gallery for a layout with a single item column (stacking gallery items vertically).
    /// </summary>
    /// <param name="constraint">The size constraint.</param>
    /// <returns>
    /// The desired size required to stack gallery items.
    /// </returns>
    private Size MeasureUsingSingleColumnStackingLayout(Size constraint) {
      var owner = this.Owner;
      double childMaxWidth = Math.Max(0d, owner?.MinItemWidth ?? 0d), childMaxHeight = Math.Max(0d, owner?.MinItemHeight ?? 0);
      double desiredWidth = 0d, desiredHeight = 0d;

      double itemSpacing = this.ItemSpacing;
      Thickness outerItemSpacing = this.GetOuterItemSpacing(itemSpacing);

      // Measure items to find desired size (the largest item size)
      var childIndex = 0;
      foreach (var childElement in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed)) {
        var itemLayoutBehavior = GetChildItemLayoutBehavior(childElement);

        if ((childIndex++ > 0) && this.IsInnerItemSpacingAllowed(itemLayoutBehavior))
          desiredHeight += itemSpacing;

        // Children are measured with the full constraint, not reduced by the outer spacing that
        // arrange applies.
        childElement.Measure(constraint);

        // Use MaxColumnCount = 1 logic for items that should be presented in this way
        childMaxWidth = Math.Max(childMaxWidth, Math.Round(childElement.DesiredSize.Width, MidpointRounding.AwayFromZero));
        childMaxHeight = Math.Max(childMaxHeight, Math.Round(childElement.DesiredSize.Height, MidpointRounding.AwayFromZero));

        desiredWidth = Math.Max(desiredWidth, childElement.DesiredSize.Width);
        desiredHeight += childElement.DesiredSize.Height;
      }

      // The single-column path still updates the cell size, in case the column count later changes
      // and the grid arrange runs.
      this.childSize = new Size(childMaxWidth, childMaxHeight);

      // Restrict width/height by constraint
      desiredWidth = Math.Round(outerItemSpacing.Left + desiredWidth + outerItemSpacing.Right, MidpointRounding.AwayFromZero);
      desiredHeight = Math.Round(outerItemSpacing.Top + desiredHeight + outerItemSpacing.Bottom, MidpointRounding.AwayFromZero);

      if (!Double.IsPositiveInfinity(constraint.Width))
        desiredWidth = Math.Min(constraint.Width, desiredWidth);
      if (!Double.IsPositiveInfinity(constraint.Height))
        desiredHeight = Math.Min(constraint.Height, desiredHeight);
      return new Size(desiredWidth, desiredHeight);
    }

    /// <summary>
    /// Gets the minimum count of columns used.
    /// </summary>
    /// <value>The minimum count of columns used.</value>
    private Int32 MinColumnCount {
      get {
        return Math.Max(1, this.Owner?.MinColumnCount ?? 1);
      }
    }

    /// <summary>
    /// The owning <see cref="BarMenuGallery"/>.
    /// </summary>
    private BarMenuGallery Owner {
      get {
        return VisualTreeHelperExtended.GetAncestor<BarMenuGallery>(this);
      }
    }

    /// <summary>
    /// A maximum of one column switches both measure and arrange to the plain stacking path; the
    /// two must always choose the same path.
    /// </summary>
    private Boolean UseSingleColumnStackingLayout {
      get {
        return (this.MaxColumnCount == 1);
      }
    }

    /// <summary>
    /// Provides the behavior for the Arrange pass.  Classes can override this method to define their own Arrange pass behavior.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    protected override Size ArrangeOverride(Size finalSize) {
      return (this.UseSingleColumnStackingLayout ? this.ArrangeUsingSingleColumnStackingLayout(finalSize) : this.ArrangeUsingMultipleColumnStackingLayout(finalSize));
    }

    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
    /// </summary>
    /// <param name="constraint">The available size that parent elements can give to the child elements.</param>
    /// <returns>
    /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </returns>
    protected override Size MeasureOverride(Size constraint) {
      return (this.UseSingleColumnStackingLayout ? this.MeasureUsingSingleColumnStackingLayout(constraint) : this.MeasureUsingMultipleColumnStackingLayout(constraint));
    }
  }
}
