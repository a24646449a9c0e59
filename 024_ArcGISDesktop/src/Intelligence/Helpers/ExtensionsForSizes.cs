using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// Replaces infinite dimensions, such as WPF measure constraints, with usable numbers.
    /// </summary>
    internal static class ExtensionsForSizes
    {
        /// <summary>
        /// Get a size where weight and height can be real numbers. If Width or Height are infinity,
        /// the fallback values will be used to set the size.
        /// </summary>
        /// <param name="size">Size with possible infinity weight and height.</param>
        /// <param name="fallbackWidth">Fallback width to use if Width is infinity.</param>
        /// <param name="fallbackHeight">Fallback height to use if Height is infinity.</param>
        /// <returns>A size object with width and height set from the current size or the fallback
        /// values if the current values are not real numbers.</returns>
        public static Size GetNonInfiniteSize(this Size size, double fallbackWidth = 0, double fallbackHeight = 0)
        {
            // Each dimension falls back on its own, so a 100 by infinity size with fallbacks 0 and
            // 50 becomes 100 by 50.
            var w = size.Width.GetRealNumber(fallbackWidth);
            var h = size.Height.GetRealNumber(fallbackHeight);
            return new Size(w, h);
        }
    }
}
