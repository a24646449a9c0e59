/*
 * Reads the metadata part's display strings from the assembly's embedded resources. One
 * ResourceManager is built on first use, and every property passes a fixed key to
 * GetResourceString, which reads it for the thread's UI culture. Nothing is cached per property,
 * so each get looks the string up again. A culture change on the thread therefore shows in later
 * reads.
 */
namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    /// <summary>
    /// The metadata part's strings, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Null until ResourceManager is first read; after that, every lookup goes through the
        /// instance stored here.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The base name must match the embedded resource set's name. ResourceManager falls back to
        /// the neutral resources when a culture has no entry of its own.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Metadata.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// For example, CAN_NOT_EDIT_MD asks for key "CAN_NOT_EDIT_MD" in the current UI culture.
        /// GetString returns null when the key is in no resource set it finds.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Each key below is written as a literal equal to its property's name. Renaming only one
        /// side leaves the property returning null.
        /// </summary>
        public static string Apply_Button_Disabled_ToolTip => GetResourceString("Apply_Button_Disabled_ToolTip");

        public static string Apply_Button_Enabled_ToolTip => GetResourceString("Apply_Button_Enabled_ToolTip");

        public static string CAN_NOT_EDIT_MD => GetResourceString("CAN_NOT_EDIT_MD");

        public static string CFG_LBL_ENTITYATTRIBUTEINFO => GetResourceString("CFG_LBL_ENTITYATTRIBUTEINFO");

        public static string CFG_LBL_GEOPROCESSING => GetResourceString("CFG_LBL_GEOPROCESSING");

        public static string CFG_LBL_KEYWORDS => GetResourceString("CFG_LBL_KEYWORDS");

        public static string CFG_LBL_LILINEAGE => GetResourceString("CFG_LBL_LILINEAGE");

        public static string CFG_LBL_LIPROCESSSTEP => GetResourceString("CFG_LBL_LIPROCESSSTEP");

        public static string CFG_LBL_LISOURCE => GetResourceString("CFG_LBL_LISOURCE");

        public static string CFG_LBL_LOCALES => GetResourceString("CFG_LBL_LOCALES");

        public static string EXPORT_MD_CAPTION => GetResourceString("EXPORT_MD_CAPTION");

        public static string EXPORT_MD_MESSAGE => GetResourceString("EXPORT_MD_MESSAGE");

        public static string IMPORT_MD_CAPTION => GetResourceString("IMPORT_MD_CAPTION");

        public static string IMPORT_MD_MESSAGE => GetResourceString("IMPORT_MD_MESSAGE");

        public static string LBL_EXTENTS_GEODESC => GetResourceString("LBL_EXTENTS_GEODESC");

        public static string MDImportMetadataFailureTitle => GetResourceString("MDImportMetadataFailureTitle");

        public static string MDSyncMetadataFailureTitle => GetResourceString("MDSyncMetadataFailureTitle");

        public static string MDUpgradeMetadataFailureTitle => GetResourceString("MDUpgradeMetadataFailureTitle");

        public static string SYNC_MD_CAPTION => GetResourceString("SYNC_MD_CAPTION");

        public static string SYNC_MD_MESSAGE => GetResourceString("SYNC_MD_MESSAGE");

        public static string Save_Button_Disabled_ToolTip => GetResourceString("Save_Button_Disabled_ToolTip");

        public static string Save_Button_Enabled_ToolTip => GetResourceString("Save_Button_Enabled_ToolTip");

        public static string UPGRADE_MD_CAPTION => GetResourceString("UPGRADE_MD_CAPTION");

        public static string UPGRADE_MD_MESSAGE => GetResourceString("UPGRADE_MD_MESSAGE");

        public static string UPGRADE_MD_NOTNEEDED_MESSAGE => GetResourceString("UPGRADE_MD_NOTNEEDED_MESSAGE");
    }
}
