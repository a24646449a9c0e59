/*
 * Serves the general page's display texts by key. Each static property passes its own name, as a
 * literal, to one lookup helper, which asks a single lazily created ResourceManager for the string
 * in the calling thread's current UI culture. Nothing but the manager is kept here, so a culture
 * change shows up on the next read.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    using System.Globalization;
    using System.Resources;
    using System.Threading;

    /// <summary>
    /// The texts of the network dataset's general property page, read from the assembly's resources
    /// for the current UI culture on every read.
    /// </summary>
    internal class GeneralNetworkDatasetPropertyPageViewRes
    {
        /// <summary>
        /// Null until the first property read; then shared by every later read.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The base name is the class's full name, so the embedded resources must be named after
        /// this namespace and class; moving or renaming the class breaks every lookup.
        /// </summary>
        private static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager(typeof(GeneralNetworkDatasetPropertyPageViewRes).FullName, typeof(GeneralNetworkDatasetPropertyPageViewRes).Assembly);

        private static string GetResourceString(string key)
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
            return ResourceManager.GetString(key, cultureInfo);
        }

        /// <summary>
        /// A key with no entry in any culture gives null rather than an exception.
        /// </summary>
        public static string NetworkDatasetWarning_UsedByLayersInOpenedMaps => GetResourceString("NetworkDatasetWarning_UsedByLayersInOpenedMaps");
        public static string PrivilegeStatus_Compressed => GetResourceString("PrivilegeStatus_Compressed");
        public static string PrivilegeStatus_Editing => GetResourceString("PrivilegeStatus_Editing");
        public static string PrivilegeStatus_HasSchemaGenerationLessThanThree => GetResourceString("PrivilegeStatus_HasSchemaGenerationLessThanThree");
        public static string PrivilegeStatus_NAExtensionLicense => GetResourceString("PrivilegeStatus_NAExtensionLicense");
        public static string PrivilegeStatus_ProductLevel => GetResourceString("PrivilegeStatus_ProductLevel");
        public static string PrivilegeStatus_ReadOnly => GetResourceString("PrivilegeStatus_ReadOnly");
        public static string PrivilegeStatus_SchemaLock => GetResourceString("PrivilegeStatus_SchemaLock");
        public static string PrivilegeStatus_TransportationNetwork => GetResourceString("PrivilegeStatus_TransportationNetwork");
        public static string PrivilegeStatus_UnknownSchema => GetResourceString("PrivilegeStatus_UnknownSchema");
        public static string PrivilegeStatus_UnsupportedEvaluatorAssignments => GetResourceString("PrivilegeStatus_UnsupportedEvaluatorAssignments");
    }
}
