/*
 * Gives the explorer's localized strings through one lazily created ResourceManager. Each property
 * is a read-only wrapper that passes its own key and the shared Culture to GetString on every
 * read, so a value is looked up each time it is read rather than kept in a field. A key that is
 * absent from every culture's resources comes back as null rather than throwing. All lookups share
 * the manager and the Culture setting, so changing Culture takes effect on the next property read
 * in any caller.
 */
namespace ArcGIS.Desktop.NeighborhoodExplorer.LocalResources {
    /// <summary>The part's strings, looked up by name in NeighborhoodResources.resx, as generated resource classes do.</summary>
    internal class NeighborhoodResources {
        /// <summary>
        /// Stays null until ResourceManager is first read; nothing else writes it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The manager is created on first use and reused afterwards. The base name must match the
        /// manifest name of the embedded resources, namespace plus class name, or GetString throws
        /// MissingManifestResourceException when the resources are first needed.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.NeighborhoodExplorer.LocalResources.NeighborhoodResources", typeof(NeighborhoodResources).Assembly);

        /// <summary>
        /// Null by default, and then each lookup uses the calling thread's CurrentUICulture. Once
        /// set, every property of this class reads that culture, falling back to parent cultures
        /// and then to the neutral resources for keys it lacks.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each key is a string literal equal to the property's name, so renaming a property does
        /// not change what it looks up. For example, ConfigureToExplore reads the entry
        /// "ConfigureToExplore".
        /// </summary>
        internal static string ConfigureToExplore => ResourceManager.GetString("ConfigureToExplore", Culture);
        internal static string ContiguityCategoryLabel => ResourceManager.GetString("ContiguityCategoryLabel", Culture);
        internal static string ContiguityEdgeOnlyDesc => ResourceManager.GetString("ContiguityEdgeOnlyDesc", Culture);
        internal static string ContiguityEdgesCornerDesc => ResourceManager.GetString("ContiguityEdgesCornerDesc", Culture);
        internal static string DelaunyTriangulationDesc => ResourceManager.GetString("DelaunyTriangulationDesc", Culture);
        internal static string DisableEditing_Base => ResourceManager.GetString("DisableEditing_Base", Culture);
        internal static string DisableEditing_EditingOpen => ResourceManager.GetString("DisableEditing_EditingOpen", Culture);
        internal static string DistanceCategoryLabel => ResourceManager.GetString("DistanceCategoryLabel", Culture);
        internal static string EndEditingOperationWarning => ResourceManager.GetString("EndEditingOperationWarning", Culture);
        internal static string EndEditingOperation_CloseEditing => ResourceManager.GetString("EndEditingOperation_CloseEditing", Culture);
        internal static string EndEditingOperation_Dispose => ResourceManager.GetString("EndEditingOperation_Dispose", Culture);
        internal static string EndEditingOperation_Export => ResourceManager.GetString("EndEditingOperation_Export", Culture);
        internal static string EndEditingOperation_Save => ResourceManager.GetString("EndEditingOperation_Save", Culture);
        /// <summary>
        /// The properties follow ordinal order of their names, so Error_2 comes after Error_19, and
        /// Error__1 comes after Error_9 because '_' sorts after the digits. A new entry keeps that
        /// order by the same rule.
        /// </summary>
        internal static string Error_15 => ResourceManager.GetString("Error_15", Culture);
        internal static string Error_16 => ResourceManager.GetString("Error_16", Culture);
        internal static string Error_17 => ResourceManager.GetString("Error_17", Culture);
        internal static string Error_18 => ResourceManager.GetString("Error_18", Culture);
        internal static string Error_19 => ResourceManager.GetString("Error_19", Culture);
        internal static string Error_2 => ResourceManager.GetString("Error_2", Culture);
        internal static string Error_20 => ResourceManager.GetString("Error_20", Culture);
        internal static string Error_21 => ResourceManager.GetString("Error_21", Culture);
        internal static string Error_22 => ResourceManager.GetString("Error_22", Culture);
        internal static string Error_23 => ResourceManager.GetString("Error_23", Culture);
        internal static string Error_3 => ResourceManager.GetString("Error_3", Culture);
        internal static string Error_4 => ResourceManager.GetString("Error_4", Culture);
        internal static string Error_5 => ResourceManager.GetString("Error_5", Culture);
        internal static string Error_6 => ResourceManager.GetString("Error_6", Culture);
        internal static string Error_7 => ResourceManager.GetString("Error_7", Culture);
        internal static string Error_8 => ResourceManager.GetString("Error_8", Culture);
        internal static string Error_9 => ResourceManager.GetString("Error_9", Culture);
        internal static string Error__1 => ResourceManager.GetString("Error__1", Culture);
        internal static string FixedDistanceDesc => ResourceManager.GetString("FixedDistanceDesc", Culture);
        internal static string Information_1 => ResourceManager.GetString("Information_1", Culture);
        internal static string InversedDistanceDesc => ResourceManager.GetString("InversedDistanceDesc", Culture);
        internal static string KnnDesc => ResourceManager.GetString("KnnDesc", Culture);
        internal static string LayerNotValidMessage => ResourceManager.GetString("LayerNotValidMessage", Culture);
        internal static string LocalFeatureNotFound => ResourceManager.GetString("LocalFeatureNotFound", Culture);
        internal static string ManualDesc => ResourceManager.GetString("ManualDesc", Culture);
        internal static string NeighborhoodExplorer => ResourceManager.GetString("NeighborhoodExplorer", Culture);
        internal static string NoNeighbors => ResourceManager.GetString("NoNeighbors", Culture);
        /// <summary>
        /// Ordinal order is also why SWMDesc comes before SelectFCBarrier: the capital 'W' sorts
        /// before the lower-case 'e'.
        /// </summary>
        internal static string SWMDesc => ResourceManager.GetString("SWMDesc", Culture);
        internal static string SelectFCBarrier => ResourceManager.GetString("SelectFCBarrier", Culture);
        internal static string WeightCategoryLabel => ResourceManager.GetString("WeightCategoryLabel", Culture);
    }
}
