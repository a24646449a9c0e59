/*
 * Holds process-wide defaults in static members: constant values, a list of image extensions, two
 * spatial references that are built on first read and then reused, two folder paths recomputed
 * under the user's Documents folder on every read, and a settable processing engine choice.
 * Nothing needs initialising first, because each getter produces its value on demand.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using static System.Environment;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map
{
    class Drone2MapSettings
    {
        public const double ObliqueAngleDefault = 10.0;
        /// <summary>
        /// Define the current version of the template.  This is useful if we need to define the template version that is 
        /// supported by the current system.  Import/Export will not work if the versions do not match.
        /// </summary>
        public const int ImportExportTemplateVersion = 2;
        public const string DefaultImageExtension = "jpg";

        /// <summary>
        /// List of commonly supported image extensions.
        /// </summary>
        public static IList<string> CommonImageExtensions = new List<string>
        {
            DefaultImageExtension,
            "Tif",
            "TIF",
            "jpeg",
            "bmp",
            "gif",
            "png",
            "tiff",
            "jp2",
            "ecw",
            "lrc",
            "sid",
            "crf",
            "dng"
        };

        private static SpatialReference _defaultSourceImageSpatialReference;
        public static SpatialReference DefaultSourceImageSpatialReference
        {
            get
            {
                // Built on first read and stored in the backing field, so later reads return the
                // same instance. The number 5773 is passed as the vertical coordinate system id.
                if (_defaultSourceImageSpatialReference is null)
                {
                    _defaultSourceImageSpatialReference = ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference(SpatialReferences.WGS84.Wkid, 5773);
                }
                return _defaultSourceImageSpatialReference;
            }
        }

        private static SpatialReference _defaultProjectSpatialReference;

        public static SpatialReference DefaultProjectSpatialReference
        {
            get
            {
                if (_defaultProjectSpatialReference is null)
                {
                    // Uses the same caching as the source image reference. It pairs the Web
                    // Mercator horizontal id with the same vertical id, 5773.
                    _defaultProjectSpatialReference = ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference(SpatialReferences.WebMercator.Wkid, 5773);
                }
                return _defaultProjectSpatialReference;
            }
        }

        public static string DefaultBatchProjectLocation
        {
            get
            {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'CurrentUserFolderPath' is unsupported on: 'ios', 'maccatalyst'
                // Recomputed on each read and never created on disk. The result is
                // <Documents>\Drone2Map\Batch Projects.
                var defaultBatchDirectory = Path.Combine(GetFolderPath(SpecialFolder.MyDocuments), "Drone2Map", "Batch Projects");
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'CurrentUserFolderPath' is unsupported on: 'ios', 'maccatalyst'

                return defaultBatchDirectory;
            }
        }

        public static string DefaultProjectLocation
        {
            get
            {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'CurrentUserFolderPath' is unsupported on: 'ios', 'maccatalyst'
                var defaultBatchDirectory = Path.Combine(GetFolderPath(SpecialFolder.MyDocuments), "Drone2Map", "Projects");
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'CurrentUserFolderPath' is unsupported on: 'ios', 'maccatalyst'

                return defaultBatchDirectory;
            }
        }

        /// <summary>
        /// Static, so one value is shared by the whole process. Until it is set, it holds the
        /// enum's default value.
        /// </summary>
        public static ServiceContracts.ProcessingEngineEnum ProcessingEngine { get; set; }

    }
}
