/*
 * Gives typed read access to the geostatistics strings. A resource manager for the embedded
 * resource base name is created on first use. Each property then looks up its own key for the
 * current thread's UI culture on every read, so a culture change shows in the next read.
 */
namespace ArcGIS.Desktop.Geostatistics.LocalResources
{
  /// <summary>The part's strings, read from Local.resx for the current UI culture.</summary>
  internal class Local
  {
    /// <summary>
    /// Set once by the ??= in ResourceManager, with no lock.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// The base name must match the embedded resource's namespace and file name. If it doesn't,
    /// GetString throws MissingManifestResourceException because no neutral resources are found.
    /// </summary>
    internal static global::System.Resources.ResourceManager ResourceManager =>
      resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.Geostatistics.LocalResources.Local", typeof(Local).Assembly);

    /// <summary>
    /// The culture is read at each call, not cached. A missing culture entry falls back to the
    /// neutral resources, and a key that is missing everywhere gives null.
    /// </summary>
    private static string GetResourceString(string key) =>
      ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

    /// <summary>
    /// Each property's key equals its own name. For example, Local.Prediction returns the
    /// "Prediction" entry, which GASymbologyUtil shows as the prediction output type's display
    /// name.
    /// </summary>
    public static string ClipboardFormatExtent => GetResourceString("ClipboardFormatExtent");
    public static string ClipboardFormatNameValuePair => GetResourceString("ClipboardFormatNameValuePair");
    public static string ColorRampAnalytical => GetResourceString("ColorRampAnalytical");
    public static string ColorRampMultihue => GetResourceString("ColorRampMultihue");
    public static string ColorRampQualitative => GetResourceString("ColorRampQualitative");
    public static string ColorRampSequential => GetResourceString("ColorRampSequential");
    public static string Contours => GetResourceString("Contours");
    public static string DataSourceUnavailable => GetResourceString("DataSourceUnavailable");
    public static string EqualIntervals => GetResourceString("EqualIntervals");
    public static string FilledContours => GetResourceString("FilledContours");
    public static string GeometricalIntervals => GetResourceString("GeometricalIntervals");
    public static string LayerChangingDatasourceError => GetResourceString("LayerChangingDatasourceError");
    public static string Loading => GetResourceString("Loading");
    public static string Manual => GetResourceString("Manual");
    public static string NoGALicense => GetResourceString("NoGALicense");
    public static string NumberOfClassesError => GetResourceString("NumberOfClassesError");
    public static string Quantile => GetResourceString("Quantile");
    public static string Symbology => GetResourceString("Symbology");
    public static string SymbologyHypen => GetResourceString("SymbologyHypen");
    public static string Prediction => GetResourceString("Prediction");
    public static string PredictionStandardError => GetResourceString("PredictionStandardError");
    public static string Probability => GetResourceString("Probability");
    public static string StandardErrorOfIndicators => GetResourceString("StandardErrorOfIndicators");
    public static string ConditionNumber => GetResourceString("ConditionNumber");
  }
}
