using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// All members are stateless and only read shared application resources.
    /// </summary>
    public static class ImageResourceUtilities
    {
        /// <summary>
        /// Looks for a Resource Dictionary entry, that is specified by the given resource key, in the merged dictionaries.
        /// If there is no match then returns null;
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <returns>Instance of an ImageSource for the given key, or null if no match.</returns>
        internal static System.Windows.Media.ImageSource FindResourceImage(string resourceKey)
        {
            // Application.Current is read before the key is checked, so this needs a running WPF
            // Application even when the key is blank.
            var resDict = System.Windows.Application.Current.Resources;
            if (string.IsNullOrWhiteSpace(resourceKey))
                return null;

            // Only the merged dictionaries are searched, not entries defined directly in
            // Application.Current.Resources. The first dictionary containing the key wins. If that
            // entry is not an ImageSource, the result is null, even if a later dictionary holds an
            // image under the same key.
            return resDict.MergedDictionaries.Where(d => d.Contains(resourceKey))
                                             .Select(d => d[resourceKey] as ImageSource)
                                             .FirstOrDefault();
        }

        /// <summary>
        /// Returns the key for the image resource constructed from this method's parameters formatted as follows:
        /// prefix + modifier + basename + suffix. Returns null if the basename is empty.
        /// </summary>
        /// <param name="modifier">used to specify alternate versions of the image eg "Collapse", "Expand"</param>
        /// <param name="basename">the basic core name minus some suffix and prefix eg if the image file is 
        /// AnalyzeAddLocations16.png then the basename may be AnalyzeAddLocations</param>
        /// <param name="suffix">suffix to image type</param>
        /// <param name="prefix">typically the assembly namespace that the image path is relative to.</param>
        /// <returns>Return null if the basename is null, empty or white space</returns>
        internal static string GetImageResourceKey(string modifier, string basename, string suffix = "", string prefix = @"NetworkAnalyst")
        {
            if (string.IsNullOrWhiteSpace(basename))
                return null;
            // Null or empty modifier, prefix or suffix add nothing to the key. For example
            // ("Expand", "AnalyzeAddLocations", "16") gives
            // "NetworkAnalystExpandAnalyzeAddLocations16".
            var key = string.Format(@"{0}{1}{2}{3}", prefix, modifier, basename, suffix);
            return key;
        }

        /// <summary>
        /// Creates a formatted string that can be used to build a path pointing to the Images folder in an assembly.
        /// </summary>
        /// <param name="imagesAssemblyNS"></param>
        /// <param name="imagesFolder"></param>
        /// <returns>Returns a formatted path string.</returns>
        private static string GetImageUriBase(string imagesAssemblyNS, string imagesFolder = @"Images")
        {
            var uriBase = string.Format(@"pack://application:,,,/{0};component/{1}", imagesAssemblyNS, imagesFolder);
            return uriBase;
        }

        /// <summary>
        /// Zero or negative sizes fall back: width defaults to 16, and height defaults to the
        /// width. For example (0,0) gives "16", (24,-1) gives "24", and (16,32) gives "16x32".
        /// </summary>
        internal static string GetSizeDescriptor(int width = 16, int height = 0)
        {
            if (width <= 0)
                width = 16;

            if (height <= 0)
                height = width;

            string sizeDescriptor = string.Empty;

            if (height == width)
            {
                //Use invariant culture so that this function is culture safe.
                sizeDescriptor = width.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                //Use invariant culture so that this function is culture safe.
                sizeDescriptor =
                    String.Concat(width.ToString(System.Globalization.CultureInfo.InvariantCulture), "x",
                                        height.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            return sizeDescriptor;
        }
    }
}
