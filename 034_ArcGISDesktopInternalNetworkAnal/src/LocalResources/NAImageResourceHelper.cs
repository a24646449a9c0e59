using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping.NA;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources
{
    /// <summary>
    /// A helper to provide image resourcing for NA
    /// </summary>
    internal static class NAImageResourceHelper
    {
        // A basic caching mechanism for tool images of the underlying network analysis tools.
        private static Dictionary<NASolveType, ImageSource> _solveTypeToBaseLargeImageLookup;

        // dictionary for standard theme images since we need some of the directions button images for the analysis directions controls as well.
        private static ResourceDictionary _standardThemeImageResources;

        /// <summary>
        /// Retrieve reference to an image based on a unique resource key
        /// </summary>
        /// <param name="resourceKey">The identifying resource key for the embedded resource</param>
        /// <param name="useCurrentImagesTheme">Whether to lookup the value in the current images theme resource dictionary, or the standard images theme resource dictionary. 
        /// Some images will always be standard to avoid needing to create an entirely new set of images - particularly since the images of type we use are same in both themes.</param>
        /// <returns>An ImageSource to wire up to a control; null is returned if not found.</returns>
        internal static ImageSource FindResourceImage(string resourceKey, bool useCurrentImagesTheme = true)
        {
            // With the current theme requested, lookup goes to the application's merged resources.
            // Otherwise it goes to the cached standard-theme dictionary, which holds only
            // directions images.
            var currentResources = Application.Current.Resources;

            ResourceDictionary possibleResources = useCurrentImagesTheme ? currentResources : StandardThemeImageResources;

            // The check compares against false so that a null dictionary does not return early
            // here. That null would instead throw on the indexer below.
            if (possibleResources?.Contains(resourceKey) == false)
            {
                return null;
            }

            // A key that is present but does not hold an ImageSource also yields null.
            return possibleResources[resourceKey] as ImageSource;
        }
        //findresourceimage

        /// <summary>
        /// Retrieve the folder that holds the geoprocessing tool images.
        /// </summary>
        /// <returns>The folder path, or an empty string if the system resources path is not known.</returns>
        static string GetToolImageFileFolder()
        {
            // This folder depends on the host's system resources path, so when that path is not
            // set, no tool image file can be found.
            string DesktopPath = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.SystemPathUtility.ProSystemResourcesPath;
            // Defensive programming
            if (string.IsNullOrWhiteSpace(DesktopPath))
                return string.Empty;

            // For example, a system path of C:\Pro\Resources gives
            // C:\Pro\Resources\ArcToolBox\Images.
            return System.IO.Path.Combine(DesktopPath, "ArcToolBox", "Images");
        }
        //GetToolImageFileFolder

        /// <summary>
        /// Retrieve reference to a filename of a tool based on an alias (GP alias for instance) and a toolname.
        /// </summary>
        static string GetToolImageFileName(string toolbox_alias, string toolname)
        {
            // The name is built as GeoprocessingTool_<toolname>_<alias>, for example
            // GeoprocessingTool_MakeRouteAnalysisLayer_Na.png. In the dark theme, _dark comes
            // before the extension.
            string imageName = "GeoprocessingTool_" + toolname + "_" + toolbox_alias;
            if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
                imageName += "_dark";
            imageName += ".png";
            return imageName;
        }
        //GetToolImageFileName

        static string GetToolboxImageFileName(string toolbox_alias)
        {
            // The name is built as GeoprocessingToolbox_<alias>, for example
            // GeoprocessingToolbox_Na.png, or GeoprocessingToolbox_Na_dark.png in the dark theme.
            string imageName = "GeoprocessingToolbox_" + toolbox_alias;
            if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
                imageName += "_dark";
            imageName += ".png";
            return imageName;
        }
        //GetToolboxImageFileName

        /// <summary>
        /// Retrieve reference to the default large geoprocessing tool image
        /// </summary>
        /// <returns>An ImageSource to wire up to a control; null is returned if not found.</returns>
        internal static ImageSource GetDefaultToolBaseLargeImage()
        {
            var currentResources = Application.Current.Resources;


            // The check compares against false so that a null resource dictionary falls through to
            // the indexer and throws, instead of returning null.
            if (currentResources?.Contains("GeoprocessingTool32") == false)
            {
                return null;
            }

            return currentResources["GeoprocessingTool32"] as ImageSource;

        }
        //GetDefaultToolBaseLargeImage

        /// <summary>
        /// A lookup that contains the raw 32x32 images for each of the network analysis tools used to create new NA layers.
        /// This uses a simple cache so that once the images are retrieved they do not need to be retrieved again.
        /// </summary>
        internal static Dictionary<NASolveType, ImageSource> SolveTypeToBaseLargeImageLookup
        {
            get
            {
                // This is built once and never invalidated. The file names depend on the theme at
                // that moment, so a later theme switch keeps the first theme's images.
                if (_solveTypeToBaseLargeImageLookup == null)
                {

                    var solveTypeToBaseImgLookup = new Dictionary<NASolveType, ImageSource>();

                    // An empty folder path makes Directory.Exists false. In that case no search
                    // paths are added, and every solve type is left out of the lookup.
                    string imageFolder = GetToolImageFileFolder();
                    bool ImageFolderExists = System.IO.Directory.Exists(imageFolder);
                    string ToolboximageName = GetToolboxImageFileName("Na");

                    string ToolboximageSearchPath = System.IO.Path.Combine(imageFolder, ToolboximageName);

                    bool ToolboxImageFileExists = ImageFolderExists && File.Exists(ToolboximageSearchPath);

                    // Only concrete solve types get an entry. A type with no image found on disk
                    // is omitted rather than mapped to null, so callers should use TryGetValue.
                    var concreteSolveTypes = LayerHelperExtensions.GetConcreteSolveTypes();
                    foreach (var concreteSolveType in concreteSolveTypes)
                    {
                        var imageSearchPaths = new List<string>();

                        ImageSource imageSource;
                        if (ImageFolderExists)
                        {
                            //first use the ToolToolname
                            var toolname = Constants.GPTools.ToolNames.MakeNewNALayer.GetToolName(concreteSolveType);
                            if (!string.IsNullOrWhiteSpace(toolname))
                            {
                                var imageName = GetToolImageFileName("Na", toolname);
                                string imageSearchPath = System.IO.Path.Combine(imageFolder, imageName);
                                imageSearchPaths.Add(imageSearchPath);
                            }
                            // The toolbox image is reused for every solve type that lacks its own
                            // tool image. It is added only if the file exists.
                            if (ToolboxImageFileExists)
                            {
                                imageSearchPaths.Add(ToolboximageSearchPath);
                            }
                        }


                        imageSource = ImageResourceUtility.LoadImageFromSearchFilePaths(imageSearchPaths.ToArray());
                        if (imageSource != null)
                        {
                            solveTypeToBaseImgLookup[concreteSolveType] = imageSource;
                        }
                    }
                    // This is assigned only after the whole map is filled, so a reader never sees
                    // a partly built dictionary through the field.
                    _solveTypeToBaseLargeImageLookup = solveTypeToBaseImgLookup;
                }
                return _solveTypeToBaseLargeImageLookup;
            }
        }
        //SolveTypeToBaseLargeImageLookup

        /// <summary>
        /// A ResourceDictionary that contains only the network analysis directions images that will always be loaded from the standard theme, which is <see cref="ApplicationTheme.Default"/>.
        /// This uses a simple cache so that once the images are retrieved they do not need to be retrieved again.
        /// </summary>
        private static ResourceDictionary StandardThemeImageResources
        {
            get
            {
                if (_standardThemeImageResources == null)
                {
                    // Cached once from the default (light) theme. It keeps only keys that contain
                    // NetworkAnalystDirections.
                    _standardThemeImageResources = GetNAXDirectionsImageResources(ApplicationTheme.Default);
                }

                return _standardThemeImageResources;
            }
        }

        /// <summary>
        /// Given the theme type in terms of <see cref="ApplicationTheme"/>, retrieve the associated resource dictionary.
        /// This handles choosing between <see cref="ApplicationTheme.Default"/> and <see cref="ApplicationTheme.Dark"/> only as appropriate.
        /// </summary>
        private static ResourceDictionary GetImageResources(ApplicationTheme imagesThemeType)
        {
            bool isCurrentThemeDark = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

            // This parses as (imagesThemeType == Dark) == isCurrentThemeDark. It is true when the
            // requested theme matches the running one, so the live application resources already
            // hold those images.
            bool shouldLoadFromApp = imagesThemeType == ApplicationTheme.Dark == isCurrentThemeDark;

            if (shouldLoadFromApp)
            {
                return Application.Current.Resources;
            }

            // When the themes differ, the other theme's XAML image dictionary is loaded from the
            // shared resources assembly. Each call builds a new dictionary.
            string uriFileSuffix = imagesThemeType == ApplicationTheme.Dark ? "DarkXamlImages.xaml" : "XamlImages.xaml";
            var uri = new Uri("pack://application:,,,/ArcGIS.Desktop.Resources;component/" + uriFileSuffix);

            return new ResourceDictionary() { Source = uri };
        }
        //GetImageResources

        /// <summary>
        /// Given the theme type in terms of <see cref="ApplicationTheme"/>, retrieve the network analysis directions images of the associated resource dictionary.
        /// This handles choosing between <see cref="ApplicationTheme.Default"/> and <see cref="ApplicationTheme.Dark"/> only as appropriate.        
        /// </summary>
        private static ResourceDictionary GetNAXDirectionsImageResources(ApplicationTheme imagesThemeType)
        {
            var currentResources = GetImageResources(imagesThemeType);
            var resources_to_send = new ResourceDictionary();

            // Only top-level entries are enumerated. Entries held inside merged dictionaries are
            // not visited by this loop.
            foreach (var r in currentResources)
            {
                if (r is System.Collections.DictionaryEntry)
                {
                    var dict_entry = (System.Collections.DictionaryEntry)r;
                    // A case-insensitive substring match. Any key containing
                    // NetworkAnalystDirections qualifies. The cast throws InvalidCastException if
                    // a key is not a string.
                    if (System.Text.RegularExpressions.Regex.Match((String)dict_entry.Key, "NetworkAnalystDirections", System.Text.RegularExpressions.RegexOptions.IgnoreCase) .Success)
                    {
                        resources_to_send.Add(dict_entry.Key, dict_entry.Value);
                    }
                }

            }
            return resources_to_send;
        }
        //GetNAXDirectionsImageResources

        /// <summary>
        /// Call this to retrieve the image resource key for use in <see cref="FindResourceImage(string, bool)"/> for a set of base names and suffixes.
        /// </summary>
        /// <param name="basename">The name of the standard image type - Close, Layers, Home, Solve, etc. Use nameof generally so it is compile safe and
        /// so it uses the exact names.</param>
        /// <param name="suffix">The suffix such as the size descriptor "16" or "32".</param>
        /// <param name="prefix">By default this is 'NetworkAnalyst'. Only use prefix "" if you are using it for Directions which doesn't add the prefix.</param>

        internal static string GetImageResourceKey(string basename, string suffix = "", string prefix = "NetworkAnalyst")
        {
            // Null parts count as empty, so ("Solve", "16") gives NetworkAnalystSolve16, and with
            // prefix null it gives Solve16.
            return (prefix ?? string.Empty) +
                   (basename ?? string.Empty) +
                   (suffix ?? string.Empty);
        }

        /// <summary>
        /// This is primarily useful for specifying images since it converts to the standardized small and large naming convention images. 
        /// See the used resource images in your case for complete options.
        /// </summary>
        /// <param name="width">The width of the image, or if only one is specified (and height is less than or equal to 0) then it is square. Can be 16, 24, 32, 48, etc.</param>
        /// <param name="height">The height of the image, or 0 or less to use <paramref name="width"/></param>
        internal static string GetSizeDescriptor(int width = 16, int height = 0)
        {
            //by design until specified by a caller otherwise
            width = width <= 0 ? 16 : width;
            // Zero or negative values fall back to the defaults: (0, 0) gives "16", (24, 0) gives
            // "24", and (32, 24) gives "32x24".
            height = height <= 0 ? width : height;

            return height != width ? width.ToString(CultureInfo.InvariantCulture) + "x" + height.ToString(CultureInfo.InvariantCulture) : width.ToString(CultureInfo.InvariantCulture);
        }
        //GetSizeDescriptor

        /// <summary>
        /// Called internally to determine the base image resource key regardless of the size for one of the run analysis images.
        /// </summary>
        /// <param name="usesAGOL">Whether the network dataset layer uses AGOL</param>
        /// <param name="usesPortal">Whether the network dataset layer uses Portal</param>
        /// <param name="suffixNamePart">Optional suffix name part for a few run analysis images that are like the Run base build with a suffixNamePart attached</param>
        private static string GetRunAnalysisBaseImageResourceKey(bool usesAGOL, bool usesPortal, string suffixNamePart = "")
        {
            // AGOL takes precedence when both flags are set. Neither flag gives "Generic", so this
            // value is never empty.
            var webServiceType = usesAGOL || usesPortal ? usesAGOL ? "AGOLService" : "PortalService" : "Generic";

            if (String.IsNullOrEmpty(webServiceType))
            {
                return String.Empty;
            }

            // For example, usesPortal with suffix "Dropdown" gives PortalServiceRunDropdown.
            string baseName = webServiceType + "Run";
            if (!String.IsNullOrEmpty(suffixNamePart))
            {
                baseName += suffixNamePart;
            }
     
            return baseName;
        }//GetRunAnalysisBaseImageResourceKey

        /// <summary>
        /// This will leverage the current image resource keys for the Pro Map based Run Analysis images
        /// </summary>
        /// <param name="startsWithDefaultPrefix">Decide whether the image key should instead look for 'NetworkAnalyst' prefixed resources</param>
        /// <param name="usesAGOL">Whether the network dataset layer uses AGOL</param>
        /// <param name="usesPortal">Whether the network dataset layer uses Portal</param>
        /// <param name="suffixNamePart">Optional suffix name part for a few run analysis images that are like the Run base build with a suffixNamePart attached</param>
        /// <param name="size">The size in pixels for the run analysis image - 24 or 32 essentially</param>
        internal static string GetRunAnalysisImageResourceKey(bool startsWithDefaultPrefix, bool usesAGOL, bool usesPortal, string suffixNamePart = "",  int size = 32)
        {
            string baseName = GetRunAnalysisBaseImageResourceKey(usesAGOL, usesPortal, suffixNamePart);
            // Height 0 makes the descriptor square, so size 24 adds "24".
            string pixelDescriptor = GetSizeDescriptor(size, 0);

            string prefix = string.Empty;
            if (startsWithDefaultPrefix)
            {
                prefix = "NetworkAnalyst";
            }

            // For example, (true, true, false, "", 32) gives NetworkAnalystAGOLServiceRun32.
            return GetImageResourceKey(baseName, pixelDescriptor, prefix);
        }//GetRunAnalysisImageResourceKey
    }//NAImageResourceHelper
}
