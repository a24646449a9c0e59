using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Primitives;
using System.Linq;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents the items host panel for a <see cref="RibbonMultiRowControlGroup"/>.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class RibbonMultiRowControlGroupPanel : AnimatedPanelBase {

    /// <summary>
    /// Flags attribute lets kinds combine, but the code here only ever compares against a single
    /// value (None, Spacer or Separator).
    /// </summary>
    [Flags]
    private enum SpacerKind {

      None = 0,
      Spacer = 1,
      Separator = 2,
    }

    #region Public Properties

    /// <summary>
    /// The panel sits in a template whose templated parent is itself templated by the group, so the
    /// owner is two TemplatedParent hops away; returns null when either hop is missing.
    /// </summary>
    internal RibbonMultiRowControlGroup Owner {
      get {
        var templatedParent = this.TemplatedParent as FrameworkElement;
        if (templatedParent == null) {
          return null;
        }

        return templatedParent.TemplatedParent as RibbonMultiRowControlGroup;
      }
    }
    #endregion

    #region Private Static Read-Only Fields

    /// <summary>
    /// Private attached property recording which row (0, 1 or 2) a child was assigned to during
    /// measure; arrange reads it back, so measure must run first.
    /// </summary>
    private static readonly DependencyProperty RowIndexProperty = 
      DependencyProperty.RegisterAttached("RowIndex", typeof(int), typeof(RibbonMultiRowControlGroupPanel), new FrameworkPropertyMetadata(0));
    #endregion

    // Implementation

    #region Private Fields

    private List<Rect> separatorBoundsList;

    private const double SeparatorExtent = 1d;
    private const double SpacerExtent = 2d;
    private const double StackingSeparatorMarginExtent = 6d;
    private const double StackingSeparatorVerticalIndent = 7d;
    #endregion
    
    #region Private Methods

    /// <summary>
    /// Lays children out left to right in one row. Separators are only computed when the mode is
    /// Stacking; any other mode reaching here gets plain spacers.
    /// </summary>
    private Size ArrangeUsingStackingLayoutMode(Size finalSize, RibbonGroupPanelLayoutMode panelLayoutMode) {
      // Reset so a separator list from an earlier multi-row arrange is never drawn over a stacked
      // layout.
      this.separatorBoundsList = null;

      // childrenCount is a double only because it shares the declaration; it just counts visible
      // children.
      double offset = 0, childrenCount = 0, prevSpacerExtent = 0;
      bool isStacking = (panelLayoutMode == RibbonGroupPanelLayoutMode.Stacking);

      var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();

      for (int index = 0; index < childElements.Count; index++) {
        var child = childElements[index];

        double childLeadingSpacerExtent, childTrailingSpacerExtent;
        BarsHelper.GetSpacerExtentAroundChild(child, out childLeadingSpacerExtent, out childTrailingSpacerExtent);

        Rect arrangeBounds;

        // Add a spacer if this is not the first child
        if ((child.DesiredSize.Width > 0) && (childrenCount++ > 0)) {
          // Check for no width before adding spacer
          if (child.DesiredSize.Width > 0) {
            // Calculate the spacer kind
            var spacerKind = (isStacking ? RibbonMultiRowControlGroupPanel.GetStackedSpacerKind(childElements, index) : RibbonMultiRowControlGroupPanel.SpacerKind.Spacer);

            // A separator takes its margin on both sides. For example, a margin of 6 gives 1 + 2 *
            // 6 = 13 units of width, and the line is drawn 6 units after the previous child.
            if (isStacking && (spacerKind == RibbonMultiRowControlGroupPanel.SpacerKind.Separator)) {
              // Add an extra space for the separator
              double separatorOffset = Math.Max(RibbonMultiRowControlGroupPanel.StackingSeparatorMarginExtent, Math.Max(prevSpacerExtent, childLeadingSpacerExtent));
              if (this.separatorBoundsList == null)
                this.separatorBoundsList = new List<Rect>();

              // Inset 7 from top and bottom, clamped at zero so a panel shorter than 14 units gets
              // a zero-height separator instead of a negative one.
              this.separatorBoundsList.Add(new Rect(offset + separatorOffset, RibbonMultiRowControlGroupPanel.StackingSeparatorVerticalIndent, RibbonMultiRowControlGroupPanel.SeparatorExtent, Math.Max(0d, finalSize.Height - (2 * RibbonMultiRowControlGroupPanel.StackingSeparatorVerticalIndent))));
              offset += RibbonMultiRowControlGroupPanel.SeparatorExtent + (2 * separatorOffset);
            }
            else
              offset += Math.Max(RibbonMultiRowControlGroupPanel.SpacerExtent, Math.Max(prevSpacerExtent, childLeadingSpacerExtent));
          }
        }

        // Arrange the child
        arrangeBounds = new Rect(offset, 0, child.DesiredSize.Width, finalSize.Height);
        // Zero-width children still get arranged at the current offset; they just receive no
        // spacer before them.
        ArrangeChildWithAnimation(child, arrangeBounds);
        offset += child.DesiredSize.Width;
        // The trailing extent of this child competes with the next child's leading extent; the
        // larger one wins. A zero-width child is skipped, as in measure.
        if (child.DesiredSize.Width > 0)
          prevSpacerExtent = childTrailingSpacerExtent;
      }

      // Round up the width so the GroupsPresenter will not clip the children
      offset = Math.Ceiling(offset);
      var elementSize = new Size(offset, finalSize.Height);

      return elementSize;
    }
    
    /// <summary>
    /// Shared two- and three-row arrange. Expects row indexes already set by measure and the same
    /// child order measure used, otherwise widths and rows will not match.
    /// </summary>
    private Size ArrangeUsingMultipleRowLayoutMode(Size finalSize, IList<UIElement> childElements, double[] rowYLocations) {
      this.separatorBoundsList = new List<Rect>();

      // Track total row widths
      var rowWidths = new double[rowYLocations.Length];

      // Track whether an element is stretchable
      var rowStretchableChildElements = new ISupportsStarSizing[rowYLocations.Length];

      // Calculate row widths
      var separatorExtent = (finalSize.Height - (2 * RibbonMultiRowControlGroupPanel.SpacerExtent)) / 3;
      // Row band height is computed from finalSize unrounded here, while the callers round it up
      // with Math.Ceiling, so the two can differ by up to one unit.
      var isThreeRowLayoutMode = rowYLocations.Length == 3;
      for (int index = 0; index < childElements.Count; index++) {
        var child = childElements[index];
        int rowIndex = RibbonMultiRowControlGroupPanel.GetRowIndex(child);

        RibbonMultiRowControlGroupPanel.SpacerKind spacerKind;
        var spacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, index, isThreeRowLayoutMode, out spacerKind);
        // First pass sums each row's width, including spacers, so the widest row can set the panel
        // width.
        rowWidths[rowIndex] += spacerWidth + child.DesiredSize.Width;

        var stretchableChildElement = child as ISupportsStarSizing;
        // Only the first star-sizable child in each row receives the row's leftover width.
        if ((stretchableChildElement != null) && (stretchableChildElement.IsStarSizingAllowed))
          if (rowStretchableChildElements[rowIndex] == null)
            rowStretchableChildElements[rowIndex] = stretchableChildElement;
      }

      // Calculate max row width
      double maxRowWidth = Math.Ceiling(rowWidths.Max());

      // Arrange children
      var runningOffsets = new double[rowYLocations.Length];
      for (int index = 0; index < childElements.Count; index++) {
        var child = childElements[index];
        int rowIndex = RibbonMultiRowControlGroupPanel.GetRowIndex(child);

        RibbonMultiRowControlGroupPanel.SpacerKind spacerKind;
        var spacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, index, isThreeRowLayoutMode, out spacerKind);
        // Separator is inset 2 units from the row start and from the top and bottom of the band.
        if (spacerKind == RibbonMultiRowControlGroupPanel.SpacerKind.Separator)
          this.separatorBoundsList.Add(new Rect(runningOffsets[rowIndex] + 2, rowYLocations[rowIndex] + 2, RibbonMultiRowControlGroupPanel.SeparatorExtent, Math.Max(0d, separatorExtent - (2 * 2))));

        runningOffsets[rowIndex] += spacerWidth;

        // Calculate vertical center
        var rowTop = Math.Ceiling(rowYLocations[rowIndex] + ((separatorExtent - child.DesiredSize.Height) / 2));
        var arrangeBounds = new Rect(runningOffsets[rowIndex], rowTop, child.DesiredSize.Width, child.DesiredSize.Height);

        // Increment horizontal offset for next child
        runningOffsets[rowIndex] += child.DesiredSize.Width;

        // Check if this is a stretchable child element
        if (rowStretchableChildElements[rowIndex] == child) {
          // Extra width makes a narrower row stretch to the widest row. For example, rows of 80
          // and 100 give the stretchable child in the first row 20 more units.
          var extraSpace = Math.Max(0, maxRowWidth - rowWidths[rowIndex]);
          if (extraSpace > 0) {
            // Adjust the arrange bounds
            arrangeBounds.Width += extraSpace;

            // Increment the rolling offset
            runningOffsets[rowIndex] += extraSpace;
          }
        }

        ArrangeChildWithAnimation(child, arrangeBounds);
      }

      // Width is the widest row, rounded up; height is always the full height it was given.
      return new Size(maxRowWidth, finalSize.Height);
    }
    
    /// <summary>
    /// Arranges the children with three rows.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    private Size ArrangeUsingThreeRowLayoutMode(Size finalSize) {
      // Get children that are visible
      var childElements = this.GetSortedMultipleRowChildren(true);

      // Adjust offsets for three rows
      var separatorExtent = Math.Ceiling((finalSize.Height - (2 * RibbonMultiRowControlGroupPanel.SpacerExtent)) / 3);
      // Rows sit at the top, the middle and the bottom. For example, a height of 66 gives a band
      // of ceil(62/3) = 21, so rows start at 0, 23 and 45.
      var rowYLocations = new double[] { 0, Math.Round((finalSize.Height - separatorExtent) / 2), Math.Round(finalSize.Height - separatorExtent) };

      return this.ArrangeUsingMultipleRowLayoutMode(finalSize, childElements, rowYLocations);
    }
    
    /// <summary>
    /// Arranges the children with two rows.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    private Size ArrangeUsingTwoRowLayoutMode(Size finalSize) {
      // Get children that are visible
      var childElements = this.GetSortedMultipleRowChildren(false);
      
      // Adjust offsets for two rows
      var separatorExtent = Math.Ceiling((finalSize.Height - (2 * RibbonMultiRowControlGroupPanel.SpacerExtent)) / 3);

      // Two rows are pulled in from the edges. For example, a band of 21 gives an inset of
      // ceil(8.4) = 9, so with a height of 66 the rows start at 9 and 36.
      var rowYOffsetTop = Math.Max(0, Math.Ceiling(separatorExtent / 2.5));
      var rowYLocations = new[] { Math.Round(rowYOffsetTop), Math.Round(finalSize.Height - rowYOffsetTop - separatorExtent) };

      return this.ArrangeUsingMultipleRowLayoutMode(finalSize, childElements, rowYLocations);
    }
    
    /// <summary>
    /// Ensures the supplied owner is bound to this instance.
    /// </summary>
    private void EnsureOwnerBound() {
      RibbonMultiRowControlGroup newOwner = this.Owner;
      if (newOwner != null)
        newOwner.ItemsHostPanel = this;
    }
    
    /// <summary>
    /// Gets the current layout mode of the panel.
    /// </summary>
    /// <returns>A <see cref="RibbonGroupPanelLayoutMode"/> value indicating the current layout mode of the panel.</returns>
    private RibbonGroupPanelLayoutMode GetLayoutMode() {
      // Falls back to stacking when no owner is found, for example before the template is applied.
      return this.Owner?.PanelLayoutMode ?? RibbonGroupPanelLayoutMode.Stacking;
    }

    /// <summary>
    /// Decides whether a separator goes before the child at index. Both neighbours must allow it (a
    /// neighbour that is not a control group counts as neutral), and at least one must ask for it.
    /// </summary>
    private static RibbonMultiRowControlGroupPanel.SpacerKind GetStackedSpacerKind(IList<UIElement> childElements, int index) {
      if ((0 < index) && (index < childElements.Count)) {
        // Step backwards to see if there is a previous child that should have a visible separator or spacer
        UIElement spacerSourceChild = null;
        // Every entry is already visible because the callers filter, so in practice this picks
        // index - 1.
        for (int stepBack = (index - 1); ((spacerSourceChild == null) && (stepBack >= 0)); stepBack--) {
          var candidate = childElements[stepBack];
          if (candidate.Visibility != Visibility.Collapsed)
            spacerSourceChild = candidate;
        }

        if (spacerSourceChild != null) {
          bool? showLeading = null;
          bool? showTrailing = null;

          var spacerTargetChild = childElements[index];

          var previousControlGroup = spacerSourceChild as RibbonControlGroup;
          if (previousControlGroup != null) {
            switch (previousControlGroup.SeparatorMode) {
              case RibbonControlGroupSeparatorMode.Always:
                showLeading = true;
                break;
              case RibbonControlGroupSeparatorMode.StackingNeighborDifferentVariantSize:
                showLeading = BarControlService.GetVariantSize(spacerSourceChild) != BarControlService.GetVariantSize(spacerTargetChild);
                break;
              case RibbonControlGroupSeparatorMode.StackingNeighborSameVariantSize:
                showLeading = BarControlService.GetVariantSize(spacerSourceChild) == BarControlService.GetVariantSize(spacerTargetChild);
                break;
              default:
                showLeading = false;
                break;
            }
          }
          // The current child's mode is only checked when the previous child did not refuse.
          if (showLeading != false) {
            var controlGroup = childElements[index] as RibbonControlGroup;
            if (controlGroup != null) {
              switch (controlGroup.SeparatorMode) {
                case RibbonControlGroupSeparatorMode.Always:
                  showTrailing = true;
                  break;
                case RibbonControlGroupSeparatorMode.StackingNeighborDifferentVariantSize:
                  showTrailing = BarControlService.GetVariantSize(spacerSourceChild) != BarControlService.GetVariantSize(spacerTargetChild);
                  break;
                case RibbonControlGroupSeparatorMode.StackingNeighborSameVariantSize:
                  showTrailing = BarControlService.GetVariantSize(spacerSourceChild) == BarControlService.GetVariantSize(spacerTargetChild);
                  break;
                default:
                  showTrailing = false;
                  break;
              }
            }
          }

          if ((showLeading != false) && (showTrailing != false)) {
            if ((showLeading == true) || (showTrailing == true))
              return RibbonMultiRowControlGroupPanel.SpacerKind.Separator;
          }
        }
      }

      return RibbonMultiRowControlGroupPanel.SpacerKind.None;
    }

    private static int GetRowIndex(DependencyObject obj) {
      if (obj == null)
        throw new ArgumentNullException(nameof(obj));

      return (int)obj.GetValue(RibbonMultiRowControlGroupPanel.RowIndexProperty);
    }

    private static void SetRowIndex(DependencyObject obj, int value) {
      if (obj == null)
        throw new ArgumentNullException(nameof(obj));

      obj.SetValue(RibbonMultiRowControlGroupPanel.RowIndexProperty, value);
    }

    /// <summary>
    /// Sums width (children plus spacers) and tallest height for each row from the assigned row
    /// indexes.
    /// </summary>
    private static Size[] GetMultipleRowSizes(IList<UIElement> childElements, bool isThreeRowLayoutMode) {
      // Combine widths of children by row index
      var rowSizes = new Size[(isThreeRowLayoutMode ? 3 : 2)];
      for (int index = 0; index < childElements.Count; index++) {
        var child = childElements[index];
        int rowIndex = RibbonMultiRowControlGroupPanel.GetRowIndex(child);

        var existingSize = rowSizes[rowIndex];
        RibbonMultiRowControlGroupPanel.SpacerKind spacerKind;
        var spacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, index, isThreeRowLayoutMode, out spacerKind);
        rowSizes[rowIndex] = new Size(
          existingSize.Width + spacerWidth + child.DesiredSize.Width,
          Math.Max(existingSize.Height, child.DesiredSize.Height));
      }

      return rowSizes;
    }
    
    /// <summary>
    /// Width of the gap before the child at index, which must match in measure and arrange. A
    /// separator always costs 2 * 2 + 1 = 5 units.
    /// </summary>
    private static double GetMultipleRowSpacerExtentBetweenChildren(IList<UIElement> childElements, int index, bool isThreeRowLayoutMode, out RibbonMultiRowControlGroupPanel.SpacerKind spacerKind) {
      spacerKind = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerKind(childElements, index, isThreeRowLayoutMode);
      switch (spacerKind) {
        case RibbonMultiRowControlGroupPanel.SpacerKind.Spacer:
          // Compares against index - 1 by list position, and the caller only reports a spacer when
          // both children share a row.
          if (index > 0) {
            double previousLeadingSpacerExtent, previousTrailingSpacerExtent, childLeadingSpacerExtent, childTrailingSpacerExtent;
            BarsHelper.GetSpacerExtentAroundChild(childElements[index - 1], out previousLeadingSpacerExtent, out previousTrailingSpacerExtent);
            BarsHelper.GetSpacerExtentAroundChild(childElements[index], out childLeadingSpacerExtent, out childTrailingSpacerExtent);
            return Math.Max(RibbonMultiRowControlGroupPanel.SpacerExtent, Math.Max(previousTrailingSpacerExtent, childLeadingSpacerExtent));
          }
          return 0;

        case RibbonMultiRowControlGroupPanel.SpacerKind.Separator:
          return ((2 * RibbonMultiRowControlGroupPanel.SpacerExtent) + RibbonMultiRowControlGroupPanel.SeparatorExtent);

        default:
          return 0;
      }
    }

    /// <summary>
    /// No gap is placed before a child that starts a row or follows a child in another row.
    /// </summary>
    private static SpacerKind GetMultipleRowSpacerKind(IList<UIElement> childElements, int index, bool isThreeRowLayoutMode) {
      // Default is a separator; only Never or a mode tied to the other row count turns it into a
      // plain spacer.
      if ((index > 0) && (index < childElements.Count) && (RibbonMultiRowControlGroupPanel.GetRowIndex(childElements[index - 1]) == RibbonMultiRowControlGroupPanel.GetRowIndex(childElements[index]))) {
        bool? showLeading = true;
        bool? showTrailing = true;

        var previousControlGroup = childElements[index - 1] as RibbonControlGroup;
        if (previousControlGroup != null) {
          switch (previousControlGroup.SeparatorMode) {
            case RibbonControlGroupSeparatorMode.Never:
              showLeading = false;
              break;
            case RibbonControlGroupSeparatorMode.MultiRowThreeRowOnly:
              showLeading = isThreeRowLayoutMode;
              break;
            case RibbonControlGroupSeparatorMode.MultiRowTwoRowOnly:
              showLeading = !isThreeRowLayoutMode;
              break;
          }
        }
        if (showLeading == true) {
          var controlGroup = childElements[index] as RibbonControlGroup;
          if (controlGroup != null) {
            switch (controlGroup.SeparatorMode) {
              case RibbonControlGroupSeparatorMode.Never:
                showTrailing = false;
                break;
              case RibbonControlGroupSeparatorMode.MultiRowThreeRowOnly:
                showTrailing = isThreeRowLayoutMode;
                break;
              case RibbonControlGroupSeparatorMode.MultiRowTwoRowOnly:
                showTrailing = !isThreeRowLayoutMode;
                break;
            }
          }
        }

        return (showLeading.GetValueOrDefault() && showTrailing.GetValueOrDefault() ? RibbonMultiRowControlGroupPanel.SpacerKind.Separator : RibbonMultiRowControlGroupPanel.SpacerKind.Spacer);
      }

      return RibbonMultiRowControlGroupPanel.SpacerKind.None;
    }

    /// <summary>
    /// In three-row mode, ThreeRowItemSortOrder entries come first, ignoring out-of-range and
    /// duplicate indexes; the rest follow in their original order. Collapsed children are dropped
    /// afterwards.
    /// </summary>
    private IList<UIElement> GetSortedMultipleRowChildren(bool isThreeRowLayoutMode) {
      // Optionally pre-sort for three rows
      int totalCount = this.Children.Count;
      Int32Collection sortedIndexes = null;
      if (isThreeRowLayoutMode) {
        sortedIndexes = new Int32Collection();

        // Check for custom sorting
        var threeRowItemSortOrder = this.Owner?.ThreeRowItemSortOrder;
        if (threeRowItemSortOrder != null) {
          foreach (int index in threeRowItemSortOrder) {
            // Contains scans the whole list, so building the order costs quadratic time, which
            // only matters for large groups.
            if ((index >= 0) && (index < totalCount) && (!sortedIndexes.Contains(index)))
              sortedIndexes.Add(index);
          }
        }

        // Add unsorted indexes at the end
        for (int index = 0; index < totalCount; index++) {
          if (!sortedIndexes.Contains(index))
            sortedIndexes.Add(index);
        }
      }

      // Get children that are visible
      var list = new List<UIElement>(totalCount);
      for (int index = 0; index < totalCount; index++) {
        int actualIndex = (isThreeRowLayoutMode ? sortedIndexes[index] : index);
        var child = this.Children[actualIndex];
        if (child.Visibility != Visibility.Collapsed)
          list.Add(child);
      }

      return list;
    }

    /// <summary>
    /// Measures the children with stacking flow direction.
    /// </summary>
    /// <param name="availableSize">The available size that this object can give to child objects.
    /// Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
    /// <param name="panelLayoutMode">The panel layout mode to use.</param>
    /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
    private Size MeasureUsingStackingLayoutMode(Size availableSize, RibbonGroupPanelLayoutMode panelLayoutMode) {
      double width = 0, height = 0, childrenCount = 0, prevSpacerExtent = 0;
      bool isStacking = (panelLayoutMode == RibbonGroupPanelLayoutMode.Stacking);

      var childElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();

      for (int index = 0; index < childElements.Count; index++) {
        var child = childElements[index];

        // Children may be as wide as they like but are limited to the panel's height.
        child.Measure(new Size(Double.PositiveInfinity, availableSize.Height));

        // Check for no width before adding spacer
        if (child.DesiredSize.Width > 0) {
          double childLeadingSpacerExtent, childTrailingSpacerExtent;
          BarsHelper.GetSpacerExtentAroundChild(child, out childLeadingSpacerExtent, out childTrailingSpacerExtent);

          // Add a spacer if this is not the first child
          if (childrenCount++ > 0) {
            // Calculate the spacer kind
            var spacerKind = (isStacking ? RibbonMultiRowControlGroupPanel.GetStackedSpacerKind(childElements, index) : RibbonMultiRowControlGroupPanel.SpacerKind.Spacer);

            if (isStacking && (spacerKind == RibbonMultiRowControlGroupPanel.SpacerKind.Separator))
              // Add an extra space for the separator
              width += RibbonMultiRowControlGroupPanel.SeparatorExtent + 2 * Math.Max(RibbonMultiRowControlGroupPanel.StackingSeparatorMarginExtent, Math.Max(prevSpacerExtent, childLeadingSpacerExtent));
            else
              width += Math.Max(RibbonMultiRowControlGroupPanel.SpacerExtent, Math.Max(prevSpacerExtent, childLeadingSpacerExtent));
          }

          width += child.DesiredSize.Width;
          height = Math.Max(height, child.DesiredSize.Height);
          prevSpacerExtent = childTrailingSpacerExtent;
        }
      }

      // Round up the width so the GroupsPresenter will not clip the children
      width = Math.Ceiling(width);
      var elementSize = new Size(width, height);

      return elementSize;
    }
    
    /// <summary>
    /// Measures the children with three rows.
    /// </summary>
    /// <param name="availableSize">The available size that this object can give to child objects.
    /// Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
    /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
    private Size MeasureUsingThreeRowLayoutMode(Size availableSize) {
      // Get children that are visible
      var childElements = this.GetSortedMultipleRowChildren(true);

      // Measure
      RibbonMultiRowControlGroupPanel.MeasureUsingTwoRowLayoutModeWithoutSpacers(availableSize, childElements, 2);
      
      // The first split puts children only in rows 0 and 2; the loop below then moves children
      // from either side of the boundary into the middle row.
      var multipleRowSizes = RibbonMultiRowControlGroupPanel.GetMultipleRowSizes(childElements, true);

      // Find the first child that is not in the top row
      var firstRow2ChildIndex = -1;
      for (int index = 0; index < childElements.Count; index++) {
        if (RibbonMultiRowControlGroupPanel.GetRowIndex(childElements[index]) > 0) {
          firstRow2ChildIndex = index;
          break;
        }
      }

      if (firstRow2ChildIndex != -1) {
        var leftBound = firstRow2ChildIndex - 1;
        var rightBound = firstRow2ChildIndex;
        // Grows outward from the boundary between rows 0 and 2, taking the left side while row 0
        // is wider than row 2. leftBound > 0 means the first child never moves.
        while ((leftBound >= 0) && (rightBound < childElements.Count)) {
          // Move to the row that will decrease the amount of total width
          int childIndex;
          if ((leftBound > 0) && (multipleRowSizes[0].Width > multipleRowSizes[2].Width))
            // Add to left partial row
            childIndex = leftBound--;
          else {
            // The last child always stays in its row.
            if (rightBound >= childElements.Count - 1)
              break;
            
            // Add to right partial row
            childIndex = rightBound++;
          }
          var secondRowChild = childElements[childIndex];

          // Move the child to the middle row if that row stays narrower
          if (RibbonMultiRowControlGroupPanel.GetRowIndex(secondRowChild) == 0) {
            // Only moves a child if its source row would still be wider than the middle row, so
            // the middle row never becomes the widest; the first refusal ends the loop.
            if (multipleRowSizes[0].Width - secondRowChild.DesiredSize.Width > multipleRowSizes[1].Width) {
              RibbonMultiRowControlGroupPanel.SpacerKind spacerKind;
              var spacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, childIndex, true, out spacerKind);

              multipleRowSizes[0].Width -= (secondRowChild.DesiredSize.Width + spacerWidth);
              RibbonMultiRowControlGroupPanel.SetRowIndex(secondRowChild, 1);
              // The spacer after the moved child is charged to the middle row (index + 1). Costing
              // this way is approximate, since neighbours may fall in other rows.
              var nextSpacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, (childIndex + 1), true, out spacerKind);
              multipleRowSizes[1].Width += (secondRowChild.DesiredSize.Width + nextSpacerWidth);
              continue;
            }
          }
          else if (RibbonMultiRowControlGroupPanel.GetRowIndex(secondRowChild) == 2) {
            if (multipleRowSizes[2].Width - secondRowChild.DesiredSize.Width > multipleRowSizes[1].Width) {
              RibbonMultiRowControlGroupPanel.SpacerKind spacerKind;
              var spacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, (childIndex + 1), true, out spacerKind);
             
              multipleRowSizes[2].Width -= (secondRowChild.DesiredSize.Width + spacerWidth);
              RibbonMultiRowControlGroupPanel.SetRowIndex(secondRowChild, 1);
              var prevSpacerWidth = RibbonMultiRowControlGroupPanel.GetMultipleRowSpacerExtentBetweenChildren(childElements, childIndex, true, out spacerKind);
              multipleRowSizes[1].Width += (secondRowChild.DesiredSize.Width + prevSpacerWidth);
              continue;
            }
          }

          break;
        }
      }

      // Height allows room for three rows of the tallest child plus two spacer gaps.
      return new Size(Math.Ceiling(Math.Max(multipleRowSizes[0].Width, Math.Max(multipleRowSizes[1].Width, multipleRowSizes[2].Width))), (Math.Max(Math.Max(multipleRowSizes[0].Height, multipleRowSizes[1].Height), multipleRowSizes[2].Height) * 3) + (2 * RibbonMultiRowControlGroupPanel.SpacerExtent));
    }
    
    /// <summary>
    /// Measures the children with two rows.
    /// </summary>
    /// <param name="availableSize">The available size that this object can give to child objects.
    /// Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
    /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
    private Size MeasureUsingTwoRowLayoutMode(Size availableSize) {
      // Get children that are visible
      var childElements = this.GetSortedMultipleRowChildren(false);

      // Measure
      RibbonMultiRowControlGroupPanel.MeasureUsingTwoRowLayoutModeWithoutSpacers(availableSize, childElements, 1);

      var multipleRowSizes = RibbonMultiRowControlGroupPanel.GetMultipleRowSizes(childElements, false);

      // Two-row mode reports the same height as three-row mode, three row bands plus spacers, so
      // switching modes does not change the ribbon height.
      return new Size(Math.Ceiling(Math.Max(multipleRowSizes[0].Width, multipleRowSizes[1].Width)), (Math.Max(multipleRowSizes[0].Height, multipleRowSizes[1].Height) * 3) + (2 * RibbonMultiRowControlGroupPanel.SpacerExtent));
    }

    /// <summary>
    /// Splits children between row 0 and bottomRowIndex by taking from the front into row 0 while
    /// it is not wider, or else from the back. This keeps the original order across the rows,
    /// without counting spacers.
    /// </summary>
    private static Size[] MeasureUsingTwoRowLayoutModeWithoutSpacers(Size availableSize, IList<UIElement> childElements, int bottomRowIndex) {
      foreach (var child in childElements)
        child.Measure(availableSize);
    
      // Initialize new row sizes
      var rowSizes = new Size[bottomRowIndex + 1];

      // Loop until all children are assigned
      var leftBound = 0;
      var rightBound = childElements.Count - 1;
      // With an empty list no rows are assigned and all sizes stay zero.
      while (leftBound <= rightBound) {
        // Determine if a left child can be used
        var canUseLeftChild = (rowSizes[0].Width <= rowSizes[bottomRowIndex].Width);
        var childIndex = (canUseLeftChild ? leftBound++ : rightBound--);
        var child = childElements[childIndex];
        var rowIndex = (canUseLeftChild ? 0 : bottomRowIndex);

        RibbonMultiRowControlGroupPanel.SetRowIndex(child, rowIndex);
        rowSizes[rowIndex] = new Size(rowSizes[rowIndex].Width + child.DesiredSize.Width, Math.Max(rowSizes[rowIndex].Height, child.DesiredSize.Height));
      }

      return rowSizes;
    }
    
    /// <summary>
    /// Handles post-processing when <see cref="P:System.Windows.Controls.Panel.IsItemsHost" /> is changed.
    /// </summary>
    /// <param name="oldIsItemsHost">Indicates whether the <see cref="P:System.Windows.Controls.Panel.IsItemsHost" /> property was previously <c>true</c>.</param>
    /// <param name="newIsItemsHost">Indicates whether the <see cref="P:System.Windows.Controls.Panel.IsItemsHost" /> property presently is <c>true</c>.</param>
    protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
      base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
      this.EnsureOwnerBound();
    }
    #endregion
    #region Protected Overrides
    
    /// <summary>
    /// Arranges the content of a <see cref="T:System.Windows.Controls.Panel" /> element.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    protected override Size ArrangeOverride(Size finalSize) {
      var layoutMode = this.GetLayoutMode();
      // The stacking branch handles every mode other than TwoRow and ThreeRow.
      var arrangeSize = (layoutMode == RibbonGroupPanelLayoutMode.TwoRow ? this.ArrangeUsingTwoRowLayoutMode(finalSize) : (layoutMode == RibbonGroupPanelLayoutMode.ThreeRow ? this.ArrangeUsingThreeRowLayoutMode(finalSize) : this.ArrangeUsingStackingLayoutMode(finalSize, layoutMode)));

      // Bubble the measured size to the overflow presenter
      var overflowPresenter = VisualTreeHelperExtended.GetAncestor<OverflowPresenter>(this);
      // The overflow presenter gets the width the content actually needs, even though this method
      // returns finalSize.
      if (overflowPresenter != null)
        overflowPresenter.MinChildExtent = arrangeSize.Width;

      return finalSize;
    }
    
    /// <summary>
    /// Measures the child elements of a <see cref="T:System.Windows.Controls.Panel" /> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)" /> pass.
    /// </summary>
    /// <param name="availableSize">The available size that this object can give to child objects.
    /// Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
    /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
    protected override Size MeasureOverride(Size availableSize) {
      var layoutMode = this.GetLayoutMode();
      return (layoutMode == RibbonGroupPanelLayoutMode.TwoRow ? this.MeasureUsingTwoRowLayoutMode(availableSize) : (layoutMode == RibbonGroupPanelLayoutMode.ThreeRow ? this.MeasureUsingThreeRowLayoutMode(availableSize) : this.MeasureUsingStackingLayoutMode(availableSize, layoutMode)));
    }
    
    /// <summary>
    /// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
    /// The rendering instructions for this element are not used directly when this method is invoked, and are instead
    /// preserved for later asynchronous use by layout and drawing.
    /// </summary>
    /// <param name="dc">The drawing instructions for a specific element. This context is provided to the layout system.</param>
    protected override void OnRender(DrawingContext dc) {
      // Separator rectangles are computed during arrange; if the owner has no SeparatorBrush,
      // nothing is drawn.
      base.OnRender(dc);

      if (this.separatorBoundsList != null) {
        var brush = this.Owner?.SeparatorBrush;
        if (brush != null) {
          foreach (var rect in this.separatorBoundsList)
            dc.DrawRectangle(brush, null, rect);
        }
      }
    }
    #endregion
  }
}
