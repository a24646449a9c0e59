using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// Extension helpers over strings that hold layer or map URIs, field picker values and service
    /// URLs.
    /// </summary>
    internal static class ExtensionsForString
    {
        public static string RemoveWhitespace(this string input)
        {
            // Removes every whitespace character, including interior ones, so "a b\tc" becomes
            // "abc". A null input throws.
            return new string(input.ToCharArray().Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>
        /// The field picker has some special text for NONE. This method returns the empty string if
        /// the field = "NONE"
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string ConvertFieldPickerNoneToEmptyString(this string field)
        {
            string fld = field ?? string.Empty;
            // A null field is treated as empty, so the result is never null.
            fld = string.Equals(ArcGIS.Desktop.Internal.Mapping.CommonControls.FieldsPickerProperties.NoneString, fld) ? string.Empty : fld;
            return fld;
        }

        /// <summary>
        /// Returns a bool based on whether the url string value is valid and is a http or https scheme
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsURL(this string value)
        {
            Uri uriResult;
            // Only absolute http and https URIs pass. Relative paths, file URIs and other schemes
            // return false.
            return Uri.TryCreate(value, UriKind.Absolute, out uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Returns a bool based on whether the url string value can be accessed and responds
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public async static Task<bool> IsServiceAliveAsync(this string value)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(value);
                // Redirects are not followed, so a 3xx answer is not taken as the service being
                // alive.
                request.AllowAutoRedirect = false;
                // HEAD asks only for headers, so no response body is downloaded just to check
                // reachability.
                request.Method = "HEAD";
                // The response is disposed at once to release the connection. Its status is never
                // read, because any error status raises an exception.
                using (await request.GetResponseAsync())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure, whether a malformed URL, a timeout or an error status, is logged
                // and reported as false rather than thrown.
                ModuleICAP.Instance?.EventLogger?.EventLogException(e, "IsServiceAliveAsync");
                return false;
            }
        }

        /// <summary>
        /// Returns a FeatureLayer if the FeatureLayer.URI is equal to this value (string)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static FeatureLayer GetFeatureLayerFromURI(this string value)
        {
            // If the URI is empty, not a CIMPATH, or we're in test mode, exit the method
            if (string.IsNullOrWhiteSpace(value) || !value.IsCIMPATH() || FrameworkApplication.TestMode) { return null; }
            // Layer enumeration must run on the main CIM thread. A call from any other thread
            // throws here.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            FeatureLayer layerFound = null;
            // Loop through all the Maps
            foreach (Map map in Project.Current.GetMaps())
            {
                // For each map, try to find a FeatureLayer with a URI equalt to the input URI
                layerFound = map.GetLayersAsFlattenedList()
                                .FirstOrDefault(p =>
                                {
                                    if (p is FeatureLayer flyr)
                                    {
                                        // Only FeatureLayer items are compared, so a layer of
                                        // another type with the same URI is never returned.
                                        return flyr.URI == value;
                                    }
                                    else { return false; }
                                }
                                ) as FeatureLayer;
                // If we find a layer, we're done
                if (layerFound != null) { break; }
            }
            // The search stops at the first match, so the first map in project order wins. If
            // nothing matches, the result is null.
            return layerFound;
        }

        /// <summary>
        /// Async version of GetFeatureLayerFromURI
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Task<FeatureLayer> GetFeatureLayerFromURIAsync(this string value)
        {
            // If the URI is empty, not a CIMPATH, or we're in test mode, exit the method
            if (string.IsNullOrWhiteSpace(value) || !value.IsCIMPATH() || FrameworkApplication.TestMode) { return Task.FromResult<FeatureLayer>(null); }
            // The project is read before QueuedTask.Run, so the search uses the project that was
            // current at call time.
            var project = ArcGIS.Desktop.Core.Project.Current;
            return QueuedTask.Run(() =>
            {
                // Loop through all Maps
                foreach (Map map in project.GetMaps())
                {
                    // For each map, try to find a FeatureLayer with a URI equalt to the input URI
                    FeatureLayer flyr = map.GetLayersAsFlattenedList().FirstOrDefault(p =>
                    {
                        // The same search as GetFeatureLayerFromURI, but marshalled onto
                        // QueuedTask so callers need not already be on the main CIM thread.
                        return p is FeatureLayer fltr && fltr.URI.Equals(value);
                    }
                    ) as FeatureLayer;
                    // If we find a layer, we're done
                    if (flyr != null) { return flyr; }
                }
                return null;
            });
        }

        public static Task<Layer> GetLayerFromURIAsync(this string value)
        {
            // It returns the same null results as the feature-layer lookups for blank, non-CIMPATH
            // or test-mode input.
            if (string.IsNullOrWhiteSpace(value) || !value.IsCIMPATH() || FrameworkApplication.TestMode) { return Task.FromResult<Layer>(null); }
            var project = ArcGIS.Desktop.Core.Project.Current;
            return QueuedTask.Run(() =>
            {
                foreach (Map map in project.GetMaps())
                {
                    // Unlike the feature-layer lookups, this matches a layer of any type.
                    Layer layer = map?.GetLayersAsFlattenedList()?.FirstOrDefault(p => p is Layer lyr && ((Layer)lyr).URI.Equals(value)) as Layer;
                    if (layer != null)
                    {
                        return layer;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// Determines if the string is a CIMPATH as read in from a .lpkx file
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsCIMPATH(this string value)
        {
            // The match is an ordinal, case-sensitive substring test, not a prefix test. A null
            // value throws.
            return value.Contains("CIMPATH=");
        }

        /// <summary>
        /// Returns an IMapPane object (which includes the MapView object) from a URL. Note: MapView will only be created/hydrated once it is in view.
        /// </summary>
        /// <param name="mapURI"></param>
        /// <returns></returns>
        public static ArcGIS.Desktop.Mapping.IMapPane GetMapPaneFromURI(this string mapURI)
        {
            if (string.IsNullOrWhiteSpace(mapURI))
            {
                return null;
            }

            // Only panes of the esri_mapping_mapPane type are searched. The match is on ContentID,
            // not on any other URI.
            return FrameworkApplication.Panes.Find("esri_mapping_mapPane").FirstOrDefault(p => { return p.ContentID.Equals(mapURI); }) as ArcGIS.Desktop.Mapping.IMapPane;
        }

        /// <summary>
        /// Get a map based on map URI
        /// </summary>
        /// <param name="mapURI"></param>
        /// <returns></returns>
        internal static Map GetMap(this string mapURI)
        {
            // The map is loaded only if an item's Path exactly equals mapURI. If nothing matches,
            // the result is null.
            var mapProjectItems = Project.Current.GetItems<MapProjectItem>();
            if (mapProjectItems == null) { return null; }
            return mapProjectItems.FirstOrDefault((p) => { return (p != null && p.Path.Equals(mapURI)); })?.GetMap();
        }

        /// <summary>
        /// This extension method allows the developer to specify the string comparison as part of the extension method
        /// </summary>
        /// <param name="source">The string to examine</param>
        /// <param name="toCheck">The string we're looking for</param>
        /// <param name="comp">How to compare them</param>
        /// <returns>True if found</returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // A null source gives null, and null >= 0 is false, so this returns false instead of
            // throwing.
            return source?.IndexOf(toCheck, comp) >= 0;
        }
    }
}
