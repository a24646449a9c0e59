/*
 * Typed access to the image classification wizard's strings. Each property passes its own name, as
 * a literal key, to GetResourceString, which asks one shared ResourceManager for the text in the
 * calling thread's current UI culture. Only the manager is cached, not the strings. A property
 * read after the UI culture changes therefore returns the new culture's text, and every read
 * repeats the lookup.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of the image classification wizard, its pages and tools, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ImageClassificationResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The manager is built on the first property read and kept. Its base name must match the
        /// embedded resource's manifest name in this assembly for lookups to find their strings.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.ImageClassificationResources", typeof(ImageClassificationResources).Assembly));

        /// <summary>
        /// GetString returns null for a key absent from the resources. When the UI culture has no
        /// entry, it falls back through parent cultures to the neutral resources.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// Keys are spelled exactly as their properties, ActiveChromactivityColor included.
        /// Changing either side alone makes the property return null.
        /// </summary>
        public static string ActiveChromactivityColor => GetResourceString("ActiveChromactivityColor");

        public static string AutoReview => GetResourceString("AutoReview");

        public static string BrowseExistingSchema => GetResourceString("BrowseExistingSchema");

        public static string BrowseExistingSchemaDesc => GetResourceString("BrowseExistingSchemaDesc");

        public static string ClassPropsEditFailed => GetResourceString("ClassPropsEditFailed");

        public static string ClassPropsEdited => GetResourceString("ClassPropsEdited");

        public static string ClassificationSchema => GetResourceString("ClassificationSchema");

        public static string Classify => GetResourceString("Classify");

        public static string Compactness => GetResourceString("Compactness");

        public static string CountOfPixels => GetResourceString("CountOfPixels");

        public static string DefaultSchemaName => GetResourceString("DefaultSchemaName");

        /// <summary>
        /// The enable and disable texts are separate keys, so each needs its own entry in the
        /// resources.
        /// </summary>
        public static string DisableMulticlickInteractiveSegmentation => GetResourceString("DisableMulticlickInteractiveSegmentation");

        public static string EditClassProps => GetResourceString("EditClassProps");

        public static string EnableMulticlickInteractiveSegmentation => GetResourceString("EnableMulticlickInteractiveSegmentation");

        public static string EqualizedStratifiedRandom => GetResourceString("EqualizedStratifiedRandom");

        public static string ExportTrainingDataForDLEx => GetResourceString("ExportTrainingDataForDLEx");

        public static string Failed => GetResourceString("Failed");

        /// <summary>
        /// Each option here has a name key and a matching Desc key, read independently. A missing
        /// Desc entry gives null while the name still resolves.
        /// </summary>
        public static string GenerateSchemaFromRaster => GetResourceString("GenerateSchemaFromRaster");

        public static string GenerateSchemaFromRasterDesc => GetResourceString("GenerateSchemaFromRasterDesc");

        public static string GenerateSchemaFromTrainingSamples => GetResourceString("GenerateSchemaFromTrainingSamples");

        public static string GenerateSchemaFromTrainingSamplesDesc => GetResourceString("GenerateSchemaFromTrainingSamplesDesc");

        public static string Histogram => GetResourceString("Histogram");

        /// <summary>
        /// Both letter cases come from their own keys; neither is made from the other by case
        /// conversion, so both must be set in the resources.
        /// </summary>
        public static string LKeyLowerCase => GetResourceString("LKeyLowerCase");

        public static string LKeyUpperCase => GetResourceString("LKeyUpperCase");

        public static string LabeledSamplesNotSaved => GetResourceString("LabeledSamplesNotSaved");

        public static string LoadObjectDetectionModel => GetResourceString("LoadObjectDetectionModel");

        public static string LoadOrGenerateSchemaDesc => GetResourceString("LoadOrGenerateSchemaDesc");

        public static string MeanDigitalNumber => GetResourceString("MeanDigitalNumber");

        public static string NoLabeledSamples => GetResourceString("NoLabeledSamples");

        public static string NotAvailable => GetResourceString("NotAvailable");

        public static string OutputClassifiedLocation => GetResourceString("OutputClassifiedLocation");

        public static string Random => GetResourceString("Random");

        public static string Rectangularity => GetResourceString("Rectangularity");

        public static string Running => GetResourceString("Running");

        public static string SegmentationToolName => GetResourceString("SegmentationToolName");

        public static string StandardDeviation => GetResourceString("StandardDeviation");

        public static string StratifiedRandom => GetResourceString("StratifiedRandom");

        public static string UseDefaultSchema => GetResourceString("UseDefaultSchema");

        public static string UseDefaultSchemaDesc => GetResourceString("UseDefaultSchemaDesc");
    }
}
