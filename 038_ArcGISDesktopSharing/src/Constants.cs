/*
 * Holds the string codes for layer subtypes and server types, and the REST API version strings of
 * portal releases. GetRestAPIVersion maps a numeric server version onto those version strings. It
 * walks a ladder of ascending upper bounds and returns the string for the first bound the value
 * does not exceed, so each bound belongs to the band below it.
 */
namespace ArcGIS.Desktop.Sharing
{
    internal static class Constants
    {
        public const string SubType3DUnknown = "";
        public const string SubType3DMultipatch = "3DMultiPatch";
        public const string SubType3DPoint = "3DPoint";
        public const string SubType3DLine = "3DLine";
        public const string SubType3DPolygon = "3DPolygon";
        public const string SubTypeIntegratedMesh = "IntegratedMesh";
        public const string SubTypePointCloud = "SceneServicePointCloud";
        public const string SubTypeImageServiceLERC = "ImageServiceLERC";
        public const string SubType3DBuilding = "Building";
        public const string SubTypeVoxel = "3DVoxel";
        public const string SubType3DObject = "3DObject";
        public const string SubTypeGaussianSplat = "GaussianSplat";

        public const string SubTypeElevationServer = "ElevationServer";
        public const string SubTypeGoogleBaseMap = "GoogleBasemap";
        public const string SubTypeMapServer = "MapServer";
        public const string SubTypeSceneServer = "SceneServer";
        public const string SubTypeVectorTileServer = "VectorTileServer";
        public const string SubTypeImageServer = "ImageServer";

        //Portal REST API Server Versions
        public const string Portal106RestAPIVersion = "5.3";
        public const string Portal1061RestAPIVersion = "6.1";
        public const string Portal107RestAPIVersion = "6.4";
        public const string Portal1071RestAPIVersion = "7.1";
        public const string Portal108RestAPIVersion = "7.3";
        public const string Portal1081RestAPIVersion = "8.2";
        public const string Portal109RestAPIVersion = "8.3";
        public const string Portal1091RestAPIVersion = "9.2";
        public const string Portal110RestAPIVersion = "10.1";
        public const string Portal111RestAPIVersion = "10.3";
        public const string Portal112RestAPIVersion = "2023.2";
        public const string Portal113RestAPIVersion = "2024.1";
        public const string Portal114RestAPIVersion = "2024.2";
        public const string Portal115RestAPIVersion = "2025.1";
        public const string Portal120RestAPIVersion = "2025.2";
        public const string Portal121RestAPIVersion = "2026.1";
        /// <summary>
        /// PortalCurrentRestAPIVersion is a separate constant that holds the same text as
        /// Portal121RestAPIVersion, so changing one does not change the other.
        /// </summary>
        public const string PortalCurrentRestAPIVersion = "2026.1";

        public const string NoPortalConnection = "NoPortalConnection";

        /// <summary>
        /// Bounds are inclusive and checked from lowest to highest. For example, 10.6 returns
        /// "5.3", 10.65 passes 10.61 and stops at 10.70 to return "6.4", and 11.0 returns "10.1".
        /// Any value at or below double.Epsilon takes the default, and that includes zero and
        /// negatives.
        /// </summary>
        public static string GetRestAPIVersion(double serverVersion)
        {
            // Use an older default server version (Portal1091RestAPIVersion) instead of the
            // current version to avoid offering features that aren't
            // actually supported at the given server version.
            if(serverVersion <= double.Epsilon)
            {
                return Constants.Portal1091RestAPIVersion;
            }

            // The first four bands return literal strings rather than named constants. For
            // example, 10.1 gives "3.7", 10.4 gives "3.10", and 10.51 gives "5.1".
            if (serverVersion <= 10.31)
            {
                return "3.7";
            }
            else if (serverVersion <= 10.41)
            {
                return "3.10";
            }
            else if (serverVersion <= 10.50)
            {
                return "4.4";
            }
            else if (serverVersion <= 10.51)
            {
                return "5.1";
            }
            else if (serverVersion <= 10.60)
            {
                return Constants.Portal106RestAPIVersion;
            }
            else if (serverVersion <= 10.61)
            {
                return  Constants.Portal1061RestAPIVersion;
            }
            else if (serverVersion <= 10.70)
            {
                return Constants.Portal107RestAPIVersion;
            }
            else if (serverVersion <= 10.71)
            {
                return Constants.Portal1071RestAPIVersion;
            }
            else if (serverVersion <= 10.80)
            {
                return Constants.Portal108RestAPIVersion;
            }
            else if (serverVersion <= 10.81)
            {
                return Constants.Portal1081RestAPIVersion;
            }
            else if (serverVersion <= 10.90)
            {
                return  Constants.Portal109RestAPIVersion;
            }
            else if (serverVersion <= 10.91)
            {
                return Constants.Portal1091RestAPIVersion;
            }
            else if (serverVersion <= 11.0)
            {
                return Constants.Portal110RestAPIVersion;
            }
            else if (serverVersion <= 11.1)
            {
                return Constants.Portal111RestAPIVersion;
            }
            else
            {
                // Every version above 11.1 maps to the 2023.2 string and never to a later
                // constant. For example, 11.4 returns "2023.2".
                return Constants.Portal112RestAPIVersion;
            }
        }
    }
}
