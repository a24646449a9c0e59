namespace ArcGIS.Desktop.Defense
{
    internal static class DefenseConstants
    {
        /// <summary>
        /// The program's key under a registry hive; starts with a backslash as it is appended to the hive name.
        /// </summary>
        internal const string REGISTRY_LOCATION_ARCGIS = "\\SOFTWARE\\ESRI\\ElraVo";
    }
}
