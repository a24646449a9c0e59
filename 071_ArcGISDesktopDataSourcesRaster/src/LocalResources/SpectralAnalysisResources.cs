/*
 * Supplies the spectral analysis texts, such as wizard titles, descriptions and method names, as
 * static properties. The properties share one lazily built ResourceManager and GetResourceString,
 * which reads the calling thread's UI culture on every call, so the text follows that culture at
 * read time.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of spectral analysis (anomaly detection, the spectral viewer), looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class SpectralAnalysisResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The first read stores a new manager in _resourceManager. The literal base name must stay
        /// equal to the embedded resource's name, otherwise reads throw instead of returning text.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.SpectralAnalysisResources", typeof(SpectralAnalysisResources).Assembly));

        /// <summary>
        /// A key missing from the requested culture falls back through the parent cultures to the
        /// neutral resources, and gives null only if it is absent there too.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string AnomalyCalculation => GetResourceString("AnomalyCalculation");

        public static string AnomalyDetection => GetResourceString("AnomalyDetection");

        public static string AnomalyDetectionWizardDesc => GetResourceString("AnomalyDetectionWizardDesc");

        public static string AnomalyDetectionWizardTitle => GetResourceString("AnomalyDetectionWizardTitle");

        public static string BackgroundRegion => GetResourceString("BackgroundRegion");

        public static string BackgroundRegionInfoTip => GetResourceString("BackgroundRegionInfoTip");

        public static string DetectImageAnomalies => GetResourceString("DetectImageAnomalies");

        public static string FullExtent => GetResourceString("FullExtent");

        public static string KMEANS => GetResourceString("KMEANS");

        /// <summary>
        /// KMEANS, RXD and UTD each have a separate Desc key, so a name and its description are
        /// looked up, and can be missing, independently.
        /// </summary>
        public static string KMEANSDesc => GetResourceString("KMEANSDesc");

        public static string MicrometersAbbreviation => GetResourceString("MicrometersAbbreviation");

        public static string Preprocessing => GetResourceString("Preprocessing");

        public static string RXD => GetResourceString("RXD");

        public static string RXDDesc => GetResourceString("RXDDesc");

        /// <summary>
        /// Reflectance here is read from this class's resource file, separately from
        /// OrthoMappingResources.Reflectance, so the two can hold different texts.
        /// </summary>
        public static string Reflectance => GetResourceString("Reflectance");

        public static string SignatureDefaultNamePrefix => GetResourceString("SignatureDefaultNamePrefix");

        public static string SpectralLibraryBrowseDesc => GetResourceString("SpectralLibraryBrowseDesc");

        public static string SpectralLibraryBrowseTitle => GetResourceString("SpectralLibraryBrowseTitle");

        public static string SpectralSignatureViewer => GetResourceString("SpectralSignatureViewer");

        public static string SpectralSignatureViewerDesc => GetResourceString("SpectralSignatureViewerDesc");

        public static string SpectralSignatureViewerTitle => GetResourceString("SpectralSignatureViewerTitle");

        public static string SpectralSignatures => GetResourceString("SpectralSignatures");

        public static string TargetDetectionWizardDesc => GetResourceString("TargetDetectionWizardDesc");

        public static string TargetDetectionWizardTitle => GetResourceString("TargetDetectionWizardTitle");

        public static string UTD => GetResourceString("UTD");

        public static string UTDDesc => GetResourceString("UTDDesc");

        /// <summary>
        /// WavelengthMicrons and MicrometersAbbreviation are distinct keys, and no text here is
        /// derived from another. This last property, like all others, looks up its key anew on
        /// every read.
        /// </summary>
        public static string WavelengthMicrons => GetResourceString("WavelengthMicrons");
    }
}
