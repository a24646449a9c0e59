using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents a custom panel specifically designed to position <see cref="GradientStopThumb" /> controls properly.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [System.ComponentModel.ToolboxItem(false)]
    public class GradientStopSliderPanel : Panel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientStopSliderPanel" /> class.
        /// </summary>
        public GradientStopSliderPanel() {
        }

        #endregion


        #region Methods

        #region ArrangeOverride
        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="FrameworkElement" /> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize) {
            // Subtracting one makes offset 1 land on the last pixel column. Example: at width 201,
            // offset 0.5 maps to x = 100. The result is clamped at 0 for a width below one.
            double finalWidth = Math.Max(0, finalSize.Width - 1);
            foreach (UIElement child in this.Children) {
                // Children that are not GradientStopThumb, and thumbs without a GradientStop
                // DataContext, are skipped and get no arranged position.
                GradientStopThumb thumb = child as GradientStopThumb;
                if (thumb != null) {
                    GradientStop gradientStop = thumb.DataContext as GradientStop;
                    if (gradientStop != null) {
                        // The offset is clamped to 0 to 1 and the thumb is centred on it. Example:
                        // track 200, offset 0.25, thumb width 10 gives 50 - 5 = 45. Thumbs at
                        // either end extend half their width past the panel.
                        double posX = (Math.Max(0, Math.Min(1, gradientStop.Offset)) * finalWidth) - (thumb.DesiredSize.Width / 2);
                        // Every thumb gets the full panel height, whatever its desired height.
                        thumb.Arrange(new Rect(posX, 0, thumb.DesiredSize.Width, finalSize.Height));
                    }
                }
            }

            // Always claims the whole final size, independent of where the thumbs were placed.
            return finalSize;
        }
        #endregion

        #region MeasureOverride
        /// <summary>
        /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="FrameworkElement" />-derived class.
        /// </summary>
        /// <param name="availableSize">The available size that has been provided by the parent element.</param>
        /// <returns>The desired size that the object determines it needs. For more information on how to return a desired size, see the Returns section.</returns>
        protected override Size MeasureOverride(Size availableSize) {
            double desiredWidth = 0;
            double desiredHeight = 0;
            foreach (UIElement child in this.Children) {
                // Measure each child using the available size
                if (child != null) {
                    // Every non-null child is measured, including children that arrange later
                    // skips.
                    child.Measure(availableSize);
                    // Takes the largest child on each axis rather than a sum, because thumbs share
                    // one row and overlap.
                    desiredWidth = Math.Max(desiredWidth, child.DesiredSize.Width);
                    desiredHeight = Math.Max(desiredHeight, child.DesiredSize.Height);
                }
            }

            // Return the desired size
            return new Size(desiredWidth, desiredHeight);
        }
        #endregion

        #endregion
    }
}
