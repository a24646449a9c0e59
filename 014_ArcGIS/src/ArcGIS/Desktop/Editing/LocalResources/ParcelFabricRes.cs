/*
 * Holds the message and operation texts of the parcel fabric commands as resources. Each property
 * fetches its string on every read, through a manager created once on first access.
 */
namespace ArcGIS.Desktop.Editing
{
    /// <summary>
    /// The strings of the parcel fabric commands, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ParcelFabricRes
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Editing.ParcelFabricRes", typeof(ParcelFabricRes).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Each command has a message and an operation name under separate keys: one pair for
        /// adding to the active record and one for building.
        /// </summary>
        public static string AddToActiveRecordMessage => GetResourceString("AddToActiveRecordMessage");

        public static string AddToActiveRecordOperation => GetResourceString("AddToActiveRecordOperation");

        public static string BuildMessage => GetResourceString("BuildMessage");

        public static string BuildOperation => GetResourceString("BuildOperation");
    }
}
