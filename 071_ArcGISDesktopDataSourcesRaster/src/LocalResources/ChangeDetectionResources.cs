/*
 * Supplies localized display strings for the change detection features. Each public static
 * property passes a key equal to its own name to GetResourceString, which reads the entry for the
 * current UI culture from a ResourceManager created on first use. The raw text then goes through
 * two rewrites in a fixed order: token pairs are substituted first, and then, when the host
 * application's name is not "ArcGIS Pro", whole-word occurrences of "ArcGIS Pro" are replaced by
 * that name. No result is stored here, so every property read repeats the lookup and both
 * rewrites, and a later change of culture or application name shows up on the next read.
 */
using System;
using System.Text;

namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// Holds only static members, and all of them share the single ResourceManager kept in
    /// resourceMan. Because the class is internal, its public properties can be reached only from
    /// inside its own assembly.
    /// </summary>
    internal class ChangeDetectionResources
    {
        /// <summary>
        /// Stays null until the first string is requested, then holds the manager that every later
        /// lookup uses. Nothing in the class sets it back to null, so that first manager lasts for
        /// the rest of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The Advanced editor-browsable state only hides this member from normal IntelliSense
        /// listings; it has no effect at run time.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            // The manager is built on the first call and the same instance is returned on every
            // call after that.
            get
            {
                // A null field is the only signal that the manager still has to be created.
                if ((resourceMan == null))
                {
                    // The base name must match the full name of the embedded resource, namespace
                    // plus class, and resources are looked up in the assembly that contains this
                    // class. The constructor does not check the name, so a mismatch only shows up
                    // as a MissingManifestResourceException on the first GetString call.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.ChangeDetectionResources", typeof(ChangeDetectionResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Returns the text stored under key after applying replacements. tokens is read as a flat
        /// list of pairs, with the search text at each even index and its replacement at the next
        /// odd index. For example, passing ("{n}", "5") turns a stored "Found {n}" into "Found 5".
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read from the calling thread on every call, so the text follows
            // whatever UI culture that thread has at the time of the read. When no closer match
            // exists, ResourceManager falls back through parent cultures to the neutral resources.
            global::System.Globalization.CultureInfo cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString returns null for a key missing from every culture. If tokens is not empty,
            // the Replace call below then throws NullReferenceException, which is not caught. With
            // no tokens, the null is either returned directly or makes Regex.Replace throw, and
            // the empty catch then lets the null through.
            string str = ResourceManager.GetString(key, cultureInfo);

            // The step of 2 uses up one pair per iteration. With an odd token count, the last
            // tokens[i + 1] read runs past the end of the array and throws
            // IndexOutOfRangeException. Pairs are applied in order, so a later pair also sees text
            // written by an earlier one: the pairs ("a", "b", "b", "c") turn "a" into "c".
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // string.Replace compares ordinally and case-sensitively and replaces every
                // occurrence. It throws if the search token is null or empty, and a null
                // replacement removes the matches.
                str = str.Replace(tokens[i], tokens[i + 1]);
            }

            // Rebranding runs only when the host name differs from the exact, case-sensitive text
            // "ArcGIS Pro"; under that name the substituted text is returned as is. This step
            // comes after token substitution, so token values containing "ArcGIS Pro" are
            // rewritten as well.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Any exception from the rewrite is swallowed, and str keeps the token-substituted
                // text, or null in the missing-key case traced above.
                try
                {
                    // The \b anchors restrict matches to whole words. With an application name of
                    // "Viewer", "Open in ArcGIS Pro." becomes "Open in Viewer.", while "ArcGIS
                    // Profile" is left alone because a word character follows "Pro". The match is
                    // case-sensitive, so "arcgis pro" is also left alone. The application name is
                    // treated as a .NET replacement pattern, so a "$" in it is read as a
                    // substitution marker.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }


        /// <summary>
        /// Every property below passes Array.Empty&lt;string&gt;(), a shared zero-length array, so
        /// the token loop never runs. For these properties only the culture lookup and the
        /// rebranding step shape the result.
        /// </summary>
        public static string AllDirections
        {
            get
            {
                return GetResourceString("AllDirections", Array.Empty<string>());
            }
        }

        /// <summary>
        /// The key literal decides which entry is read, not the property name. Renaming the
        /// property leaves the lookup as it was, while changing the literal needs a matching entry
        /// in the resource file.
        /// </summary>
        public static string AnalyzeTimeSeries
        {
            get
            {
                return GetResourceString("AnalyzeTimeSeries", Array.Empty<string>());
            }
        }

        public static string AverageColor
        {
            get
            {
                return GetResourceString("AverageColor", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Read under its own key, separate from AverageColor, so editing or removing one entry
        /// leaves the other unchanged.
        /// </summary>
        public static string AverageColorDesc
        {
            get
            {
                return GetResourceString("AverageColorDesc", Array.Empty<string>());
            }
        }

        public static string BandDifference
        {
            get
            {
                return GetResourceString("BandDifference", Array.Empty<string>());
            }
        }

        public static string BandDifferenceIndex
        {
            get
            {
                return GetResourceString("BandDifferenceIndex", Array.Empty<string>());
            }
        }

        public static string BandDifferenceMethod
        {
            get
            {
                return GetResourceString("BandDifferenceMethod", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Since no tokens are passed, any placeholder text stored in this entry comes back
        /// unchanged, and filling it in is left to whoever reads the property.
        /// </summary>
        public static string BandDifferenceSingle
        {
            get
            {
                return GetResourceString("BandDifferenceSingle", Array.Empty<string>());
            }
        }

        public static string BandIndex
        {
            get
            {
                return GetResourceString("BandIndex", Array.Empty<string>());
            }
        }

        public static string BestModelProportion
        {
            get
            {
                return GetResourceString("BestModelProportion", Array.Empty<string>());
            }
        }

        public static string CategoricalChange
        {
            get
            {
                return GetResourceString("CategoricalChange", Array.Empty<string>());
            }
        }

        public static string CategoricalChangeDesc
        {
            get
            {
                return GetResourceString("CategoricalChangeDesc", Array.Empty<string>());
            }
        }

        /// <summary>
        /// By default ResourceManager matches keys case-sensitively, so "ChangeAnalysisCCDC" must
        /// appear in the resources with exactly this capitalization.
        /// </summary>
        public static string ChangeAnalysisCCDC
        {
            get
            {
                return GetResourceString("ChangeAnalysisCCDC", Array.Empty<string>());
            }
        }

        public static string ChangeAnalysisLandTrendr
        {
            get
            {
                return GetResourceString("ChangeAnalysisLandTrendr", Array.Empty<string>());
            }
        }

        public static string ChangeAnalysisMethod
        {
            get
            {
                return GetResourceString("ChangeAnalysisMethod", Array.Empty<string>());
            }
        }

        public static string ChangeAnalysisRaster
        {
            get
            {
                return GetResourceString("ChangeAnalysisRaster", Array.Empty<string>());
            }
        }

        public static string ChangeDetectionMethod
        {
            get
            {
                return GetResourceString("ChangeDetectionMethod", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Each read repeats the culture lookup and the regex pass. Reading the property in a loop
        /// gives a newly produced string each time, equal in content as long as the culture and
        /// application name stay the same.
        /// </summary>
        public static string ChangeDetectionWizard
        {
            get
            {
                return GetResourceString("ChangeDetectionWizard", Array.Empty<string>());
            }
        }

        public static string ChangeDetectionWizardDesc
        {
            get
            {
                return GetResourceString("ChangeDetectionWizardDesc", Array.Empty<string>());
            }
        }

        public static string ChangeDirection
        {
            get
            {
                return GetResourceString("ChangeDirection", Array.Empty<string>());
            }
        }

        public static string ChangeType
        {
            get
            {
                return GetResourceString("ChangeType", Array.Empty<string>());
            }
        }

        /// <summary>
        /// When this key is missing from every culture, the getter returns null instead of
        /// throwing, as traced in GetResourceString, so code that works with the result has to
        /// allow for null.
        /// </summary>
        public static string ChiSqThreshold
        {
            get
            {
                return GetResourceString("ChiSqThreshold", Array.Empty<string>());
            }
        }

        public static string ClassConfig
        {
            get
            {
                return GetResourceString("ClassConfig", Array.Empty<string>());
            }
        }

        public static string ClassifyDifference
        {
            get
            {
                return GetResourceString("ClassifyDifference", Array.Empty<string>());
            }
        }

        public static string ClassifyOutput
        {
            get
            {
                return GetResourceString("ClassifyOutput", Array.Empty<string>());
            }
        }

        public static string DetectChange
        {
            get
            {
                return GetResourceString("DetectChange", Array.Empty<string>());
            }
        }

        public static string DetectChangeBands
        {
            get
            {
                return GetResourceString("DetectChangeBands", Array.Empty<string>());
            }
        }

        public static string DifferenceType
        {
            get
            {
                return GetResourceString("DifferenceType", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeAbsolute
        {
            get
            {
                return GetResourceString("DifferenceTypeAbsolute", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeRelative
        {
            get
            {
                return GetResourceString("DifferenceTypeRelative", Array.Empty<string>());
            }
        }

        public static string Dimension
        {
            get
            {
                return GetResourceString("Dimension", Array.Empty<string>());
            }
        }

        public static string ExploreDifferences
        {
            get
            {
                return GetResourceString("ExploreDifferences", Array.Empty<string>());
            }
        }

        /// <summary>
        /// If the stored text contains "ArcGIS Pro" as a whole word, it is returned with the host
        /// application's name instead, the same as for every other key read through
        /// GetResourceString.
        /// </summary>
        public static string FailedToGenerateDateOfChangeRaster
        {
            get
            {
                return GetResourceString("FailedToGenerateDateOfChangeRaster", Array.Empty<string>());
            }
        }

        /// <summary>
        /// FillMajority through FillStdDev are seven separate keys. Adding another one takes both a
        /// property here and an entry in the neutral resources. Translated cultures may leave it
        /// out and fall back to the neutral text.
        /// </summary>
        public static string FillMajority
        {
            get
            {
                return GetResourceString("FillMajority", Array.Empty<string>());
            }
        }

        public static string FillMaximum
        {
            get
            {
                return GetResourceString("FillMaximum", Array.Empty<string>());
            }
        }

        public static string FillMean
        {
            get
            {
                return GetResourceString("FillMean", Array.Empty<string>());
            }
        }

        public static string FillMedian
        {
            get
            {
                return GetResourceString("FillMedian", Array.Empty<string>());
            }
        }

        public static string FillMinimum
        {
            get
            {
                return GetResourceString("FillMinimum", Array.Empty<string>());
            }
        }

        public static string FillMinority
        {
            get
            {
                return GetResourceString("FillMinority", Array.Empty<string>());
            }
        }

        public static string FillStdDev
        {
            get
            {
                return GetResourceString("FillStdDev", Array.Empty<string>());
            }
        }

        public static string FilterByAttributes
        {
            get
            {
                return GetResourceString("FilterByAttributes", Array.Empty<string>());
            }
        }

        public static string FilterByDuration
        {
            get
            {
                return GetResourceString("FilterByDuration", Array.Empty<string>());
            }
        }

        public static string FilterByMagnitude
        {
            get
            {
                return GetResourceString("FilterByMagnitude", Array.Empty<string>());
            }
        }

        public static string FilterByYear
        {
            get
            {
                return GetResourceString("FilterByYear", Array.Empty<string>());
            }
        }

        public static string FromClasses
        {
            get
            {
                return GetResourceString("FromClasses", Array.Empty<string>());
            }
        }

        public static string FromColor
        {
            get
            {
                return GetResourceString("FromColor", Array.Empty<string>());
            }
        }

        public static string FromColorDesc
        {
            get
            {
                return GetResourceString("FromColorDesc", Array.Empty<string>());
            }
        }

        /// <summary>
        /// SegmentStart sits out of alphabetical order among the From members. Member order has no
        /// effect, because every lookup goes by key string.
        /// </summary>
        public static string SegmentStart
        {
            get
            {
                return GetResourceString("SegmentStart", Array.Empty<string>());
            }
        }

        public static string FromRaster
        {
            get
            {
                return GetResourceString("FromRaster", Array.Empty<string>());
            }
        }

        public static string FromRasterBand
        {
            get
            {
                return GetResourceString("FromRasterBand", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Independent of ToRasterBandIndexParams further down, even though the names match; each
        /// reads only its own entry.
        /// </summary>
        public static string FromRasterBandIndexParams
        {
            get
            {
                return GetResourceString("FromRasterBandIndexParams", Array.Empty<string>());
            }
        }

        public static string FromSlice
        {
            get
            {
                return GetResourceString("FromSlice", Array.Empty<string>());
            }
        }

        public static string Increasing
        {
            get
            {
                return GetResourceString("Increasing", Array.Empty<string>());
            }
        }

        public static string InputRaster
        {
            get
            {
                return GetResourceString("InputRaster", Array.Empty<string>());
            }
        }

        /// <summary>
        /// KeepAll, KeepChanged and KeepUnchanged each have a separate Desc key below them, and
        /// each of the six is looked up on its own.
        /// </summary>
        public static string KeepAll
        {
            get
            {
                return GetResourceString("KeepAll", Array.Empty<string>());
            }
        }

        public static string KeepAllDesc
        {
            get
            {
                return GetResourceString("KeepAllDesc", Array.Empty<string>());
            }
        }

        public static string KeepChanged
        {
            get
            {
                return GetResourceString("KeepChanged", Array.Empty<string>());
            }
        }

        public static string KeepChangedDesc
        {
            get
            {
                return GetResourceString("KeepChangedDesc", Array.Empty<string>());
            }
        }

        public static string KeepUnchanged
        {
            get
            {
                return GetResourceString("KeepUnchanged", Array.Empty<string>());
            }
        }

        public static string KeepUnchangedDesc
        {
            get
            {
                return GetResourceString("KeepUnchangedDesc", Array.Empty<string>());
            }
        }

        public static string MaxDuration
        {
            get
            {
                return GetResourceString("MaxDuration", Array.Empty<string>());
            }
        }

        public static string Maximum
        {
            get
            {
                return GetResourceString("Maximum", Array.Empty<string>());
            }
        }

        public static string MaxNumberOfChanges
        {
            get
            {
                return GetResourceString("MaxNumberOfChanges", Array.Empty<string>());
            }
        }

        public static string MaxNumSegments
        {
            get
            {
                return GetResourceString("MaxNumSegments", Array.Empty<string>());
            }
        }

        public static string MinAnomaly
        {
            get
            {
                return GetResourceString("MinAnomaly", Array.Empty<string>());
            }
        }

        public static string MinDuration
        {
            get
            {
                return GetResourceString("MinDuration", Array.Empty<string>());
            }
        }

        public static string Minimum
        {
            get
            {
                return GetResourceString("Minimum", Array.Empty<string>());
            }
        }

        public static string MinNumObs
        {
            get
            {
                return GetResourceString("MinNumObs", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Text comes in the UI culture of the thread that reads the property. A background thread
        /// whose CurrentUICulture differs from that of the UI thread gets text in its own culture.
        /// </summary>
        public static string NoChangesMade
        {
            get
            {
                return GetResourceString("NoChangesMade", Array.Empty<string>());
            }
        }

        public static string NumberOfChanges
        {
            get
            {
                return GetResourceString("NumberOfChanges", Array.Empty<string>());
            }
        }

        public static string Only
        {
            get
            {
                return GetResourceString("Only", Array.Empty<string>());
            }
        }

        public static string OutputDateOfChangeRaster
        {
            get
            {
                return GetResourceString("OutputDateOfChangeRaster", Array.Empty<string>());
            }
        }

        public static string OutputOtherBands
        {
            get
            {
                return GetResourceString("OutputOtherBands", Array.Empty<string>());
            }
        }

        /// <summary>
        /// FilterMethod sits between OutputOtherBands and PixelValueChange. Where it sits changes
        /// nothing about how it is looked up.
        /// </summary>
        public static string FilterMethod
        {
            get
            {
                return GetResourceString("FilterMethod", Array.Empty<string>());
            }
        }

        public static string PixelValueChange
        {
            get
            {
                return GetResourceString("PixelValueChange", Array.Empty<string>());
            }
        }

        public static string PixelValueChangeDesc
        {
            get
            {
                return GetResourceString("PixelValueChangeDesc", Array.Empty<string>());
            }
        }

        public static string PostProcessing
        {
            get
            {
                return GetResourceString("PostProcessing", Array.Empty<string>());
            }
        }

        public static string PreventOneYearRecovery
        {
            get
            {
                return GetResourceString("PreventOneYearRecovery", Array.Empty<string>());
            }
        }

        public static string ProcessingBand
        {
            get
            {
                return GetResourceString("ProcessingBand", Array.Empty<string>());
            }
        }

        /// <summary>
        /// The returned string is only display text. Nothing here parses it or checks it against
        /// any threshold value.
        /// </summary>
        public static string PValueThreshold
        {
            get
            {
                return GetResourceString("PValueThreshold", Array.Empty<string>());
            }
        }

        public static string RecoveryThreshold
        {
            get
            {
                return GetResourceString("RecoveryThreshold", Array.Empty<string>());
            }
        }

        public static string RemainingValuesAsNoData
        {
            get
            {
                return GetResourceString("RemainingValuesAsNoData", Array.Empty<string>());
            }
        }

        public static string SaveAsDataset
        {
            get
            {
                return GetResourceString("SaveAsDataset", Array.Empty<string>());
            }
        }

        public static string SaveAsRFxChain
        {
            get
            {
                return GetResourceString("SaveAsRFxChain", Array.Empty<string>());
            }
        }

        public static string SaveResultAs
        {
            get
            {
                return GetResourceString("SaveResultAs", Array.Empty<string>());
            }
        }

        public static string Slope
        {
            get
            {
                return GetResourceString("Slope", Array.Empty<string>());
            }
        }

        public static string SegmentDate
        {
            get
            {
                return GetResourceString("SegmentDate", Array.Empty<string>());
            }
        }

        /// <summary>
        /// The grid sizes in Smoothing3x3, Smoothing5x5 and Smoothing7x7 are part of fixed key
        /// literals. No key is built from numbers at run time, so a new size needs its own property
        /// and entry.
        /// </summary>
        public static string Smoothing3x3
        {
            get
            {
                return GetResourceString("Smoothing3x3", Array.Empty<string>());
            }
        }

        public static string Smoothing5x5
        {
            get
            {
                return GetResourceString("Smoothing5x5", Array.Empty<string>());
            }
        }

        public static string Smoothing7x7
        {
            get
            {
                return GetResourceString("Smoothing7x7", Array.Empty<string>());
            }
        }

        public static string SmoothingNeighborhood
        {
            get
            {
                return GetResourceString("SmoothingNeighborhood", Array.Empty<string>());
            }
        }

        public static string SnappingDate
        {
            get
            {
                return GetResourceString("SnappingDate", Array.Empty<string>());
            }
        }

        public static string SpikeThreshold
        {
            get
            {
                return GetResourceString("SpikeThreshold", Array.Empty<string>());
            }
        }

        public static string StatisticsFillMethod
        {
            get
            {
                return GetResourceString("StatisticsFillMethod", Array.Empty<string>());
            }
        }

        public static string TimeOfEarliestChange
        {
            get
            {
                return GetResourceString("TimeOfEarliestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfFastestChange
        {
            get
            {
                return GetResourceString("TimeOfFastestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfLargestChange
        {
            get
            {
                return GetResourceString("TimeOfLargestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfLatestChange
        {
            get
            {
                return GetResourceString("TimeOfLatestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfLongestChange
        {
            get
            {
                return GetResourceString("TimeOfLongestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfShortestChange
        {
            get
            {
                return GetResourceString("TimeOfShortestChange", Array.Empty<string>());
            }
        }

        public static string TimeOfSlowestChange
        {
            get
            {
                return GetResourceString("TimeOfSlowestChange", Array.Empty<string>());
            }
        }

        /// <summary>
        /// TimeSeriesChange and TimeSeriesChangeDesc are separate entries, so a missing Desc entry
        /// gives null only for that property.
        /// </summary>
        public static string TimeSeriesChange
        {
            get
            {
                return GetResourceString("TimeSeriesChange", Array.Empty<string>());
            }
        }

        public static string TimeSeriesChangeDesc
        {
            get
            {
                return GetResourceString("TimeSeriesChangeDesc", Array.Empty<string>());
            }
        }

        public static string TmaskBands
        {
            get
            {
                return GetResourceString("TmaskBands", Array.Empty<string>());
            }
        }

        public static string ToClasses
        {
            get
            {
                return GetResourceString("ToClasses", Array.Empty<string>());
            }
        }

        public static string ToColor
        {
            get
            {
                return GetResourceString("ToColor", Array.Empty<string>());
            }
        }

        public static string ToColorDesc
        {
            get
            {
                return GetResourceString("ToColorDesc", Array.Empty<string>());
            }
        }

        public static string SegmentEnd
        {
            get
            {
                return GetResourceString("SegmentEnd", Array.Empty<string>());
            }
        }

        public static string ToRaster
        {
            get
            {
                return GetResourceString("ToRaster", Array.Empty<string>());
            }
        }

        public static string ToRasterBand
        {
            get
            {
                return GetResourceString("ToRasterBand", Array.Empty<string>());
            }
        }

        public static string ToRasterBandIndexParams
        {
            get
            {
                return GetResourceString("ToRasterBandIndexParams", Array.Empty<string>());
            }
        }

        public static string ToSlice
        {
            get
            {
                return GetResourceString("ToSlice", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Like the other getters, this one yields whatever the current culture's entry holds, so
        /// translated text can differ in length and wording from the neutral text.
        /// </summary>
        public static string TransitionClassColorMethod
        {
            get
            {
                return GetResourceString("TransitionClassColorMethod", Array.Empty<string>());
            }
        }

        public static string UpdatePreview
        {
            get
            {
                return GetResourceString("UpdatePreview", Array.Empty<string>());
            }
        }

        public static string UpdatingFrequency
        {
            get
            {
                return GetResourceString("UpdatingFrequency", Array.Empty<string>());
            }
        }

        public static string Variable
        {
            get
            {
                return GetResourceString("Variable", Array.Empty<string>());
            }
        }

        public static string VertexCountOvershoot
        {
            get
            {
                return GetResourceString("VertexCountOvershoot", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Decreasing comes after the alphabetical run, far from Increasing. The two share nothing
        /// beyond the common GetResourceString path.
        /// </summary>
        public static string Decreasing
        {
            get
            {
                return GetResourceString("Decreasing", Array.Empty<string>());
            }
        }
        
        public static string RecoveryIncreasingTrend
        {
            get
            {
                return GetResourceString("RecoveryIncreasingTrend", Array.Empty<string>());
            }
        }

        public static string FeatureClass
        {
            get
            {
                return GetResourceString("FeatureClass", Array.Empty<string>());
            }
        }

        public static string CellSizeType
        {
            get
            {
                return GetResourceString("CellSizeType", Array.Empty<string>());
            }
        }

        /// <summary>
        /// The stored value is returned as is, apart from the rebranding step. No trimming or
        /// separator handling happens here.
        /// </summary>
        public static string ChangeDetectionPrefix
        {
            get
            {
                return GetResourceString("ChangeDetectionPrefix", Array.Empty<string>());
            }
        }

        public static string ExtentType
        {
            get
            {
                return GetResourceString("ExtentType", Array.Empty<string>());
            }
        }

        public static string FailedToGenerateChangeRaster
        {
            get
            {
                return GetResourceString("FailedToGenerateChangeRaster", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// FirstOf through UnionOf are seven keys that are looked up separately. A missing entry
        /// affects only the property that names it.
        /// </summary>
        public static string FirstOf
        {
            get
            {
                return GetResourceString("FirstOf", Array.Empty<string>());
            }
        }

        public static string IntersectionOf
        {
            get
            {
                return GetResourceString("IntersectionOf", Array.Empty<string>());
            }
        }

        public static string LastOf
        {
            get
            {
                return GetResourceString("LastOf", Array.Empty<string>());
            }
        }

        public static string MaxOf
        {
            get
            {
                return GetResourceString("MaxOf", Array.Empty<string>());
            }
        }

        public static string MeanOf
        {
            get
            {
                return GetResourceString("MeanOf", Array.Empty<string>());
            }
        }

        public static string MinOf
        {
            get
            {
                return GetResourceString("MinOf", Array.Empty<string>());
            }
        }

        public static string UnionOf
        {
            get
            {
                return GetResourceString("UnionOf", Array.Empty<string>());
            }
        }
    

        /// <summary>
        /// Read under its own key, separate from BandDifferenceIndex above, so the two can be
        /// translated or changed independently.
        /// </summary>
        public static string BandDifferenceIndexDesc
        {
            get
            {
                return GetResourceString("BandDifferenceIndexDesc", Array.Empty<string>());
            }
        }

        public static string BandDifferenceSingleDesc
        {
            get
            {
                return GetResourceString("BandDifferenceSingleDesc", Array.Empty<string>());
            }
        }

        /// <summary>
        /// Rebranding also applies to longer text like this entry, and every whole-word "ArcGIS
        /// Pro" in it is replaced, not just the first.
        /// </summary>
        public static string DetectTimeSeriesChangeWarningTooltip
        {
            get
            {
                return GetResourceString("DetectTimeSeriesChangeWarningTooltip", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeAbsoluteDesc
        {
            get
            {
                return GetResourceString("DifferenceTypeAbsoluteDesc", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeRelativeDesc
        {
            get
            {
                return GetResourceString("DifferenceTypeRelativeDesc", Array.Empty<string>());
            }
        }

        public static string ExploreDifferencesInfoTooltip
        {
            get
            {
                return GetResourceString("ExploreDifferencesInfoTooltip", Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Nothing here inserts progress values or counts; the entry text is returned with no
        /// tokens applied.
        /// </summary>
        public static string GeneratingFeatureClass
        {
            get
            {
                return GetResourceString("GeneratingFeatureClass", Array.Empty<string>());
            }
        }

        public static string JoiningFields
        {
            get
            {
                return GetResourceString("JoiningFields", Array.Empty<string>());
            }
        }

        public static string ClassifyDifferenceInValues
        {
            get
            {
                return GetResourceString("ClassifyDifferenceInValues", Array.Empty<string>());
            }
        }

        public static string DetectDateOfChange
        {
            get
            {
                return GetResourceString("DetectDateOfChange", Array.Empty<string>());
            }
        }

        public static string ProcessingExtent
        {
            get
            {
                return GetResourceString("ProcessingExtent", Array.Empty<string>());
            }
        }

        public static string StatsHistogramComputation
        {
            get
            {
                return GetResourceString("StatsHistogramComputation", Array.Empty<string>());
            }
        }

        public static string UseIndividualFeatures
        {
            get
            {
                return GetResourceString("UseIndividualFeatures", Array.Empty<string>());
            }
        }

        /// <summary>
        /// A change to this entry's text in the resources takes effect without code changes, since
        /// the getter only forwards the key.
        /// </summary>
        public static string ComputeHistogramInfoMsg
        {
            get
            {
                return GetResourceString("ComputeHistogramInfoMsg", Array.Empty<string>());
            }
        }

        public static string ComputeStatsHistogram
        {
            get
            {
                return GetResourceString("ComputeStatsHistogram", Array.Empty<string>());
            }
        }

        /// <summary>
        /// DifferenceTypeMostChangedBand, DifferenceTypeSpectralAngle and
        /// DifferenceTypeSpectralDistance each have a Desc partner, and each of the six is a
        /// separate lookup.
        /// </summary>
        public static string DifferenceTypeMostChangedBand
        {
            get
            {
                return GetResourceString("DifferenceTypeMostChangedBand", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeMostChangedBandDesc
        {
            get
            {
                return GetResourceString("DifferenceTypeMostChangedBandDesc", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeSpectralAngle
        {
            get
            {
                return GetResourceString("DifferenceTypeSpectralAngle", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeSpectralAngleDesc
        {
            get
            {
                return GetResourceString("DifferenceTypeSpectralAngleDesc", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeSpectralDistance
        {
            get
            {
                return GetResourceString("DifferenceTypeSpectralDistance", Array.Empty<string>());
            }
        }

        public static string DifferenceTypeSpectralDistanceDesc
        {
            get
            {
                return GetResourceString("DifferenceTypeSpectralDistanceDesc", Array.Empty<string>());
            }
        }

        /// <summary>
        /// SpectralChange and SpectralDifference are distinct keys, and neither falls back to the
        /// other when missing.
        /// </summary>
        public static string SpectralChange
        {
            get
            {
                return GetResourceString("SpectralChange", Array.Empty<string>());
            }
        }

        public static string SpectralChangeDesc
        {
            get
            {
                return GetResourceString("SpectralChangeDesc", Array.Empty<string>());
            }
        }

        public static string SpectralDifference
        {
            get
            {
                return GetResourceString("SpectralDifference", Array.Empty<string>());
            }
        }

        public static string TwoColorViewChange
        {
            get
            {
                return GetResourceString("TwoColorViewChange", Array.Empty<string>());
            }
        }

        public static string TwoColorViewChangeDesc
        {
            get
            {
                return GetResourceString("TwoColorViewChangeDesc", Array.Empty<string>());
            }
        }

        /// <summary>
        /// The getters from here to the end of the class follow the same pattern, with no blank
        /// lines between them; the layout does not affect behaviour.
        /// </summary>
        public static string OutputGeneration
        {
            get
            {
                return GetResourceString("OutputGeneration", Array.Empty<string>());
            }
        }
        public static string BuildingAttributeTable
        {
            get
            {
                return GetResourceString("BuildingAttributeTable", Array.Empty<string>());
            }
        }
        public static string FromClassNameField
        {
            get
            {
                return GetResourceString("FromClassNameField", Array.Empty<string>());
            }
        }
        public static string ToClassNameField
        {
            get
            {
                return GetResourceString("ToClassNameField", Array.Empty<string>());
            }
        }
        /// <summary>
        /// The stored entry is returned as text only. Whether and when it is shown is decided
        /// wherever the property is read.
        /// </summary>
        public static string AttributeTableNotFoundWarningMsg
        {
            get
            {
                return GetResourceString("AttributeTableNotFoundWarningMsg", Array.Empty<string>());
            }
        }
        public static string ClassColorFieldsNotFoundWarningMsg
        {
            get
            {
                return GetResourceString("ClassColorFieldsNotFoundWarningMsg", Array.Empty<string>());
            }
        }
        /// <summary>
        /// Last key in the class. A new entry goes in as another property that passes its exact key
        /// literal and Array.Empty&lt;string&gt;().
        /// </summary>
        public static string FieldNames
        {
            get
            {
                return GetResourceString("FieldNames", Array.Empty<string>());
            }
        }
  
    }
}
