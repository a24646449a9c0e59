namespace ArcGIS.Desktop.Intelligence.Common.Models
{
    /// <summary>The symbol image scale the timeline service reads under the common models' name.</summary>
    internal static class ImageSourceUtilities
    {
        /// <summary>
        /// Symbols are drawn at this many times their display size, so an image's size divided by
        /// it is its size on screen (the link chart side of 023 draws at the same scale).
        /// </summary>
        internal static int ImageScaler => 2;
    }
}
