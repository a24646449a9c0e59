/*
 * Exposes localized text for the charts feature as static read-only string properties. Each
 * property getter passes a literal key to GetResourceString. That method asks one shared
 * ResourceManager for the value in the calling thread's current UI culture. The manager is created
 * on the first read of any property and kept in a static field for every later read. No call order
 * is required, and the string values themselves are never cached, so each read performs a fresh
 * lookup.
 */
namespace ArcGIS.Desktop.Charts.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Local {
        
        /// <summary>
        /// Holds the shared manager. It is null until the ResourceManager getter first runs, and
        /// after that it holds the same instance for the life of the process, which every property
        /// below uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
                
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager lazily on the first read, so no resource work happens until
                // a string is actually requested. ReferenceEquals is a plain reference test
                // against null that no overloaded operator can change.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded resources in this
                    // class's assembly. If it does not match, the failure shows up later as a
                    // MissingManifestResourceException from GetString rather than here, because
                    // the constructor does not open the resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Charts.LocalResources.Local", typeof(Local).Assembly);
                    // The field is assigned only after the manager has been fully constructed, so
                    // a later reader sees either null or a complete instance.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a string for the current UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key) {
            // The culture is read from the current thread on every call, so a change to
            // CurrentUICulture affects the next property read. The ResourceManager searches from
            // the specific culture up through its parents to the neutral resources. For example, a
            // request under fr-CA tries fr-CA, then fr, then neutral. If the key is found nowhere,
            // GetString returns null rather than throwing.
            return ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);
        }
        
        /// <summary>
        /// The key is a string literal that happens to equal the property name, so renaming the
        /// property leaves the lookup unchanged. To change which resource is read, edit the literal
        /// so it matches an entry in the resources.
        /// </summary>
        public static string ChartDescChangeDetection {
            get {
                return GetResourceString("ChartDescChangeDetection");
            }
        }
        
        public static string ChartDescDimensionProfile {
            get {
                return GetResourceString("ChartDescDimensionProfile");
            }
        }
        
        public static string ChartDescSurfaceProfile {
            get {
                return GetResourceString("ChartDescSurfaceProfile");
            }
        }
        
        public static string ChartDescTemporalProfile {
            get {
                return GetResourceString("ChartDescTemporalProfile");
            }
        }
        
        /// <summary>
        /// Reads the ChartName entries. Each is an independent lookup, so the name and description
        /// for the same chart type can come from different cultures if the UI culture changes
        /// between the two reads.
        /// </summary>
        public static string ChartNameChangeDetection {
            get {
                return GetResourceString("ChartNameChangeDetection");
            }
        }
        
        public static string ChartNameDimensionProfile {
            get {
                return GetResourceString("ChartNameDimensionProfile");
            }
        }
        
        /// <summary>
        /// Starts the ChartNamePrefix family. Each entry is a separate key, and nothing here
        /// combines a prefix with another string. Any joining of a prefix with other text happens
        /// in the caller.
        /// </summary>
        public static string ChartNamePrefix {
            get {
                return GetResourceString("ChartNamePrefix");
            }
        }
        
        public static string ChartNamePrefixBar {
            get {
                return GetResourceString("ChartNamePrefixBar");
            }
        }
        
        public static string ChartNamePrefixBoxPlot {
            get {
                return GetResourceString("ChartNamePrefixBoxPlot");
            }
        }
        
        public static string ChartNamePrefixCalendarHeat {
            get {
                return GetResourceString("ChartNamePrefixCalendarHeat");
            }
        }
        
        public static string ChartNamePrefixChangeDetection {
            get {
                return GetResourceString("ChartNamePrefixChangeDetection");
            }
        }
        
        public static string ChartNamePrefixComboChart {
            get {
                return GetResourceString("ChartNamePrefixComboChart");
            }
        }
        
        public static string ChartNamePrefixDataClock {
            get {
                return GetResourceString("ChartNamePrefixDataClock");
            }
        }
        
        /// <summary>
        /// Follows the same pattern as the other prefixes. If this key is missing from every
        /// culture in the fallback chain, the getter returns null, so callers that concatenate the
        /// value get an empty piece of text rather than an exception.
        /// </summary>
        public static string ChartNamePrefixDimensionProfile {
            get {
                return GetResourceString("ChartNamePrefixDimensionProfile");
            }
        }
        
        public static string ChartNamePrefixHistogram {
            get {
                return GetResourceString("ChartNamePrefixHistogram");
            }
        }
        
        public static string ChartNamePrefixLine {
            get {
                return GetResourceString("ChartNamePrefixLine");
            }
        }
        
        public static string ChartNamePrefixMatrixHeat {
            get {
                return GetResourceString("ChartNamePrefixMatrixHeat");
            }
        }
        
        public static string ChartNamePrefixProbabilityPlot {
            get {
                return GetResourceString("ChartNamePrefixProbabilityPlot");
            }
        }
        
        public static string ChartNamePrefixProfileGraph {
            get {
                return GetResourceString("ChartNamePrefixProfileGraph");
            }
        }
        
        public static string ChartNamePrefixScatter {
            get {
                return GetResourceString("ChartNamePrefixScatter");
            }
        }
        
        public static string ChartNamePrefixScatterPlotMatrix {
            get {
                return GetResourceString("ChartNamePrefixScatterPlotMatrix");
            }
        }
        
        public static string ChartNamePrefixSpectralProfile {
            get {
                return GetResourceString("ChartNamePrefixSpectralProfile");
            }
        }
        
        public static string ChartNamePrefixSurfaceProfile {
            get {
                return GetResourceString("ChartNamePrefixSurfaceProfile");
            }
        }
        
        public static string ChartNamePrefixTemporalProfile {
            get {
                return GetResourceString("ChartNamePrefixTemporalProfile");
            }
        }
        
        public static string ChartNamePrefixTrajectoryProfile {
            get {
                return GetResourceString("ChartNamePrefixTrajectoryProfile");
            }
        }
        
        public static string ChartNameSurfaceProfile {
            get {
                return GetResourceString("ChartNameSurfaceProfile");
            }
        }
        
        public static string ChartNameTemporalProfile {
            get {
                return GetResourceString("ChartNameTemporalProfile");
            }
        }
        
        /// <summary>
        /// Reads the axis text entries for ChartSurfaceProfile through the same per-call culture
        /// lookup.
        /// </summary>
        public static string ChartSurfaceProfileXAxis {
            get {
                return GetResourceString("ChartSurfaceProfileXAxis");
            }
        }
        
        public static string ChartSurfaceProfileYAxis {
            get {
                return GetResourceString("ChartSurfaceProfileYAxis");
            }
        }
        
        /// <summary>
        /// Starts the ChartTitle entries. Whatever placeholders or formatting the stored text
        /// contains is returned unchanged, because no formatting is applied here.
        /// </summary>
        public static string ChartTitleAxisYCount {
            get {
                return GetResourceString("ChartTitleAxisYCount");
            }
        }
        
        public static string ChartTitleBarAggregatedCount {
            get {
                return GetResourceString("ChartTitleBarAggregatedCount");
            }
        }
        
        public static string ChartTitleChangeDetection {
            get {
                return GetResourceString("ChartTitleChangeDetection");
            }
        }
        
        public static string ChartTitleHistogram {
            get {
                return GetResourceString("ChartTitleHistogram");
            }
        }
        
        public static string ChartTitleLineAggregatedCount {
            get {
                return GetResourceString("ChartTitleLineAggregatedCount");
            }
        }
        
        public static string ChartTitleProfileGraph {
            get {
                return GetResourceString("ChartTitleProfileGraph");
            }
        }
        
        public static string ChartTitleSurfaceProfile {
            get {
                return GetResourceString("ChartTitleSurfaceProfile");
            }
        }
        
        public static string ChartTitleTemporalProfile {
            get {
                return GetResourceString("ChartTitleTemporalProfile");
            }
        }
        
        public static string ChartTitleTrajectoryProfile {
            get {
                return GetResourceString("ChartTitleTrajectoryProfile");
            }
        }
        
        /// <summary>
        /// Reads the entry with the key "Charts", whose key equals its property name exactly.
        /// </summary>
        public static string Charts {
            get {
                return GetResourceString("Charts");
            }
        }
        
        /// <summary>
        /// Starts the ColorRamp entries, which are three separate keys read in the same way as the
        /// others.
        /// </summary>
        public static string ColorRampDiverging {
            get {
                return GetResourceString("ColorRampDiverging");
            }
        }
        
        public static string ColorRampQualitative {
            get {
                return GetResourceString("ColorRampQualitative");
            }
        }
        
        public static string ColorRampSequential {
            get {
                return GetResourceString("ColorRampSequential");
            }
        }
        
        public static string CustomTheme {
            get {
                return GetResourceString("CustomTheme");
            }
        }
        
        /// <summary>
        /// Reads the LayerInvalidSource entry. As with every property here, a missing key yields
        /// null rather than an error.
        /// </summary>
        public static string LayerInvalidSource {
            get {
                return GetResourceString("LayerInvalidSource");
            }
        }
        
        /// <summary>
        /// Starts the LineStyle entries. These are six independent lookups with no shared ordering
        /// or indexing between them.
        /// </summary>
        public static string LineStyleDash {
            get {
                return GetResourceString("LineStyleDash");
            }
        }
        
        public static string LineStyleDashDot {
            get {
                return GetResourceString("LineStyleDashDot");
            }
        }
        
        public static string LineStyleDot {
            get {
                return GetResourceString("LineStyleDot");
            }
        }
        
        public static string LineStyleLongDash {
            get {
                return GetResourceString("LineStyleLongDash");
            }
        }
        
        public static string LineStyleLongDashDot {
            get {
                return GetResourceString("LineStyleLongDashDot");
            }
        }
        
        public static string LineStyleSolid {
            get {
                return GetResourceString("LineStyleSolid");
            }
        }
        
        /// <summary>
        /// Reads the entry with the key "Of". A lookup this short still goes through the full
        /// culture fallback on each read.
        /// </summary>
        public static string Of {
            get {
                return GetResourceString("Of");
            }
        }
        
        /// <summary>
        /// The HelpID entries are returned as stored strings. Any meaning they carry is decided by
        /// the code that reads them, not by this class.
        /// </summary>
        public static string ProbabilityPlotHelpID {
            get {
                return GetResourceString("ProbabilityPlotHelpID");
            }
        }
        
        public static string ProfileGraphHelpID {
            get {
                return GetResourceString("ProfileGraphHelpID");
            }
        }
        
        /// <summary>
        /// Reads the ProfileGraphMustSelectFeatures entry.
        /// </summary>
        public static string ProfileGraphMustSelectFeatures {
            get {
                return GetResourceString("ProfileGraphMustSelectFeatures");
            }
        }
        
        /// <summary>
        /// Reads the RecentGroup entry.
        /// </summary>
        public static string RecentGroup {
            get {
                return GetResourceString("RecentGroup");
            }
        }
        
        /// <summary>
        /// Reads the SSPBannerHelpID entry, which follows the same lookup as the other HelpID
        /// properties.
        /// </summary>
        public static string SSPBannerHelpID {
            get {
                return GetResourceString("SSPBannerHelpID");
            }
        }
        
        public static string SurfaceProfileHelpID {
            get {
                return GetResourceString("SurfaceProfileHelpID");
            }
        }
        
        public static string TemporalProfileChartHelpID {
            get {
                return GetResourceString("TemporalProfileChartHelpID");
            }
        }
        
        public static string TrajectoryProfileHelpID {
            get {
                return GetResourceString("TrajectoryProfileHelpID");
            }
        }
        
        /// <summary>
        /// Reads the entry with the key "Variables".
        /// </summary>
        public static string Variables {
            get {
                return GetResourceString("Variables");
            }
        }
        
        /// <summary>
        /// Reads the entry with the key "XAxis". This key is separate from
        /// ChartSurfaceProfileXAxis, so the two values can differ even though both name an X axis.
        /// </summary>
        public static string XAxis {
            get {
                return GetResourceString("XAxis");
            }
        }
        
        /// <summary>
        /// Reads the entry with the key "YAxis". It is likewise separate from
        /// ChartSurfaceProfileYAxis, so changing one resource value does not change the other.
        /// </summary>
        public static string YAxis {
            get {
                return GetResourceString("YAxis");
            }
        }
    }
}
