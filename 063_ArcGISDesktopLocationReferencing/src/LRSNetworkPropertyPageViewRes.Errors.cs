namespace ArcGIS.Desktop.LocationReferencing {
    internal partial class LRSNetworkPropertyPageViewRes {
        /// <summary>Looks up the message shown when a layer is not an intersection class of a network.</summary>
        public static string ErrorNotIntersectionClass {
            get {
                return GetResourceString("ErrorNotIntersectionClass");
            }
        }
    }
}
