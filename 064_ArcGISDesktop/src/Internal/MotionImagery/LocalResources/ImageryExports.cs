/*
 * Supplies localized strings for imagery export messages. A ResourceManager is created on first
 * use and then reused; each lookup reads the key under the calling thread's UI culture. Optional
 * find/replace token pairs are applied next. When the running application is not named "ArcGIS
 * Pro", whole-word occurrences of that name are rewritten to the actual application name. Every
 * public property is a thin wrapper that passes its own key to the shared lookup.
 */
using ArcGIS.Desktop.Internal.Framework;

using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Threading;

namespace ArcGIS.Desktop.Internal.MotionImagery.LocalResources
{
    internal class ImageryExports
    {
        /// <summary>
        /// Cached manager, null until the first read of ResourceManager builds it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Built only on the first access; later calls return the same cached instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name selects the embedded resource set, which is loaded from the
                    // assembly that contains this class.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.MotionImagery.LocalResources.ImageryExports", typeof(ImageryExports).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        static string GetResourceString(string key, params string[] tokens)
        {
            // The UI culture of the calling thread picks the satellite resources; the resource
            // manager falls back to neutral resources when that culture has none.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, culture);
            // Tokens are read in pairs, so their count must be even: each even entry is the text
            // to find, and the next entry is its replacement. For example, ("{0}", "5") turns
            // every "{0}" into "5". With no tokens, the loop does nothing.
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // The \b anchors match the name only as whole words. For example, "ArcGIS
                    // Professional" is left as it is, because "f" follows "Pro". Any exception
                    // here, such as a null string from a missing key, is swallowed and the text
                    // stays unreplaced.
                    resource = Regex.Replace(resource, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }

            return resource;
        }

        /// <summary>
        /// Each property does a fresh lookup on every read, so a change of UI culture shows up on
        /// the next access.
        /// </summary>
        public static string AddingToMosaicDataset
        {
            get
            {
                return GetResourceString("AddingToMosaicDataset");
            }
        }

        public static string ChipFrame_Error_Title
        {
            get
            {
                return GetResourceString("ChipFrame_Error_Title");
            }
        }

        public static string ChipFrame_Error_Unknown
        {
            get
            {
                return GetResourceString("ChipFrame_Error_Unknown");
            }
        }

        public static string ChipFrame_Success_Message
        {
            get
            {
                return GetResourceString("ChipFrame_Success_Message");
            }
        }

        public static string ChipFrame_Success_Title
        {
            get
            {
                return GetResourceString("ChipFrame_Success_Title");
            }
        }

        public static string Error_AddImageToMap
        {
            get
            {
                return GetResourceString("Error_AddImageToMap");
            }
        }

        public static string Error_AddToMosaicDataset
        {
            get
            {
                return GetResourceString("Error_AddToMosaicDataset");
            }
        }

        public static string Error_ExportingImage
        {
            get
            {
                return GetResourceString("Error_ExportingImage");
            }
        }

        public static string Error_VideoFrameSavedFailedMessage
        {
            get
            {
                return GetResourceString("Error_VideoFrameSavedFailedMessage");
            }
        }

        public static string ExportingImageCanceler
        {
            get
            {
                return GetResourceString("ExportingImageCanceler");
            }
        }

        public static string VideoFrameSavedNotificationTitle
        {
            get
            {
                return GetResourceString("VideoFrameSavedNotificationTitle");
            }
        }
    }
}
