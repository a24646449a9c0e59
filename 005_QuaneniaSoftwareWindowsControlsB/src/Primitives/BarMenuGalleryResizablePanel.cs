using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents a resizable panel that is used to display a layout when the content of the gallery <see cref="System.Windows.Controls.Primitives.Popup"/> content host is resized.
  /// </summary>
  [ToolboxItem(false)]
  public class BarMenuGalleryResizablePanel : Panel {

    /// <summary>
    /// Calculates the minimum measure height for the panel.
    /// </summary>
    /// <returns>A <see cref="Double"/> that indicates the minimum measure height for the panel.</returns>
    private Double GetMinimumMeasureHeight() {
      // The floor height fits the two scroll buttons, so a shrunk popup still shows scroll
      // controls.
      var result = 2 * SystemParameters.VerticalScrollBarButtonHeight;
      var owner = this.Owner;

      // This should adjust itself internally
      if ((owner?.ItemContainerGenerator.ContainerFromIndex(0) is FrameworkElement firstItem) && (firstItem.IsVisible))
        result = Math.Max(result, ((owner.IsCategorizing ? 26 : 0) + firstItem.ActualHeight));

      return result;
    }

    /// <summary>
    /// Gets or sets the minimum measure width for the panel.
    /// </summary>
    /// <value>A <see cref="Double"/> that indicates the minimum measure width for the panel.</value>
    internal Double MinimumMeasureWidth { get; set; }

    /// <summary>
    /// Gets the owning <see cref="BarMenuGallery"/>.
    /// </summary>
    /// <value>The owning <see cref="BarMenuGallery"/>.</value>
    private BarMenuGallery Owner {
      get {
        // Only a templated parent that is a BarMenuGallery counts; otherwise there is no owner and
        // only the scroll-button floor applies.
        return this.TemplatedParent as BarMenuGallery;
      }
    }

    /// <summary>
    /// Gets or sets the requested panel size.
    /// </summary>
    /// <value>The requested panel size.</value>
    internal Size? RequestedSize { get; set; }

    /// <summary>
    /// Resets the <see cref="RequestedSize"/> and invalidates the measure of the panel.
    /// </summary>
    internal void ResetRequestedSize() {
      // Clearing both values returns the panel to its natural size; MinimumMeasureWidth is raised
      // again by the gallery panel's next unbounded measure.
      this.RequestedSize = null;
      this.MinimumMeasureWidth = 0;
      base.InvalidateMeasure();
    }

    /// <summary>
    /// Provides the behavior for the Arrange pass.  Classes can override this method to define their own Arrange pass behavior.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    protected override Size ArrangeOverride(Size finalSize) {
      foreach (UIElement childElement in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed))
        childElement.Arrange(new Rect(new Point(), finalSize));

      // Reset the measure override so size is fit
      if (this.RequestedSize.HasValue)
        this.RequestedSize = finalSize;
      return finalSize;
    }

    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
    /// </summary>
    /// <param name="constraint">The available size that parent elements can give to the child elements.</param>
    /// <returns>
    /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </returns>
    protected override Size MeasureOverride(Size constraint) {
      var desiredWidth = 0d;
      var desiredHeight = 0d;

      // The requested size is limited by the parent constraint and raised to the minimums;
      // scrollbar width is added so the content keeps its width when a vertical scrollbar appears.
      if (this.RequestedSize.HasValue)
        constraint = new Size(
          Math.Min(constraint.Width, Math.Max(this.MinimumMeasureWidth, this.RequestedSize.Value.Width) + SystemParameters.VerticalScrollBarWidth),
          Math.Min(constraint.Height, Math.Max(this.GetMinimumMeasureHeight(), this.RequestedSize.Value.Height))
        );

      foreach (UIElement childElement in this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed)) {
        // Measure each child
        childElement.Measure(constraint);

        desiredWidth = Math.Max(desiredWidth, Math.Round(childElement.DesiredSize.Width, MidpointRounding.AwayFromZero));
        desiredHeight = Math.Max(desiredHeight, Math.Round(childElement.DesiredSize.Height, MidpointRounding.AwayFromZero));
      }

      // The requested size can grow the result beyond the children's needs but cannot shrink it
      // below them.
      if (this.RequestedSize.HasValue) {
        desiredWidth = Math.Max(desiredWidth, this.RequestedSize.Value.Width);
        desiredHeight = Math.Max(desiredHeight, this.RequestedSize.Value.Height);
      }

      if (!Double.IsPositiveInfinity(constraint.Width))
        desiredWidth = Math.Min(constraint.Width, desiredWidth);
      if (!Double.IsPositiveInfinity(constraint.Height))
        desiredHeight = Math.Min(constraint.Height, desiredHeight);
      return new Size(desiredWidth, desiredHeight);
    }
  }
}
