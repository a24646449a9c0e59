using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Image.Model;

namespace ArcGIS.Desktop.Drone2Map.Image
{
    /// <summary>
    /// Helpers of drone images: their size in gigapixels and the file types a project takes.
    /// </summary>
    internal class ImageUtils
    {
        public static ImageUtils Instance { get; } = new ImageUtils();

        /// <summary>
        /// The images grouped by the camera that took them (an image without a camera id goes under
        /// the empty id); with enabledOnly, disabled images are left out.
        /// </summary>
        public IReadOnlyDictionary<string, List<ProjectImageInfo>> SeparateImagesByCamID(IEnumerable<ProjectImageInfo> images, bool enabledOnly)
        {
            return (images ?? Enumerable.Empty<ProjectImageInfo>())
                .Where(x => x != null && (!enabledOnly || x.IsEnabled))
                .GroupBy(x => x.CameraIdentifier ?? string.Empty)
                .ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>
        /// The images' pixels in whole gigapixels (rounded up, so any image counts).
        /// </summary>
        public int GetGigpixelCountForImages(IEnumerable<ImageInfo> images)
        {
            long pixels = images?.Where(x => x != null).Sum(x => (long)x.Width * x.Height) ?? 0L;
            return (int)((pixels + 999_999_999L) / 1_000_000_000L);
        }

        /// <summary>
        /// The image file extensions (with the dot) that a project takes.
        /// </summary>
        public string[] GetDroneImageExtensionArrayString() =>
            Drone2MapSettings.CommonImageExtensions.Select(x => "." + x.ToLowerInvariant()).Distinct().ToArray();
    }
}
