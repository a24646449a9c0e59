/*
 * Returns localized strings from its own embedded resources, one static property per key, with the
 * key equal to the property name. Each read runs GetResourceString, where a ResourceManager
 * created on first use and held in a static field fetches the text for the current thread's UI
 * culture. Optional token pairs are then substituted, and whole-word "ArcGIS Pro" becomes the host
 * application's name if that differs. Reads need no order and share only the cached manager.
 */
#pragma warning disable 1591

namespace ArcGIS.Desktop.NetworkAnalysis.Facility {

    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
#pragma warning disable SA1204, RS0041
    internal class ModifyStartingPointsAndBarriersRes {

        /// <summary>
        /// Null until the first property read; afterwards every lookup reuses it. No locking guards
        /// the first assignment.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

#pragma warning disable
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // If no resource with this base name is embedded in the assembly, the failure
                    // shows as an exception at the first GetString, not at construction.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ModifyStartingPointsAndBarriersRes", typeof(ArcGIS.Desktop.NetworkAnalysis.Facility.ModifyStartingPointsAndBarriersRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Neither the culture read nor GetString is inside the try below, so errors from the
            // lookup reach the caller.
            var localizedString = ResourceManager.GetString(key, culture);

            // Example: tokens "{n}","2" turn "Load {n} features" into "Load 2 features"; each pair
            // replaces all matches, in array order.
            for (int i = 0; i < tokens.Length; i += 2)
                localizedString = localizedString.Replace(tokens[i], tokens[i + 1]);

            // The inequality is ordinal and case-sensitive, so only the exact name "ArcGIS Pro"
            // skips the rewrite.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro") {
                try {
                    // With AppName "Y", "Run in ArcGIS Pro." becomes "Run in Y."; the period
                    // counts as a word boundary.
                    localizedString = System.Text.RegularExpressions.Regex.Replace(localizedString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }

            return localizedString;
        }

        /// <summary>
        /// No property here passes tokens, so the loop never runs for them, and a key absent from
        /// the resources comes back as null.
        /// </summary>
        public static string Pane_StartingPoints {
            get {
                return GetResourceString("Pane_StartingPoints");
            }
        }

        public static string Pane_StoppingPoints {
            get {
                return GetResourceString("Pane_StoppingPoints");
            }
        }

        public static string SelectFeatures {
            get {
                return GetResourceString("SelectFeatures");
            }
        }

        /// <summary>
        /// Same name as in the other two classes, yet read from this class's resource set, so its
        /// text can differ from theirs.
        /// </summary>
        public static string SelectionError {
            get {
                return GetResourceString("SelectionError");
            }
        }

        public static string Pane_Barriers {
            get {
                return GetResourceString("Pane_Barriers");
            }
        }

        public static string Pane_NamedConfigurations {
            get {
                return GetResourceString("Pane_NamedConfigurations");
            }
        }

        public static string ClearAll {
            get {
                return GetResourceString("ClearAll");
            }
        }

        public static string FeaturesToDelete {
            get {
                return GetResourceString("FeaturesToDelete");
            }
        }

        public static string FeaturesToLoad {
            get {
                return GetResourceString("FeaturesToLoad");
            }
        }

        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }

        public static string BothOnSameFeature {
            get {
                return GetResourceString("BothOnSameFeature");
            }
        }

        /// <summary>
        /// Each read repeats the full lookup, so a change of UI culture on the thread shows on the
        /// next access.
        /// </summary>
        public static string AutoApply {
            get {
                return GetResourceString("AutoApply");
            }
        }

        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }

        public static string FilterBarrier {
            get {
                return GetResourceString("FilterBarrier");
            }
        }

        public static string ClearAllTraceResults {
            get {
                return GetResourceString("ClearAllTraceResults");
            }
        }

        public static string AggregatedLinesFileLocation {
            get {
                return GetResourceString("AggregatedLinesFileLocation");
            }
        }

        public static string AggregatedPointsFileLocation {
            get {
                return GetResourceString("AggregatedPointsFileLocation");
            }
        }

        public static string AggregatedPolygonsFileLocation {
            get {
                return GetResourceString("AggregatedPolygonsFileLocation");
            }
        }

        public static string TraceName {
            get {
                return GetResourceString("TraceName");
            }
        }

        public static string TraceCompletedMessage {
            get {
                return GetResourceString("TraceCompletedMessage");
            }
        }

        /// <summary>
        /// The key literal must stay identical to the resource entry name, spelled exactly as it
        /// is, or the getter returns null.
        /// </summary>
        public static string TraceFailedMessge {
            get {
                return GetResourceString("TraceFailedMessge");
            }
        }

        public static string ViewDetails {
            get {
                return GetResourceString("ViewDetails");
            }
        }

        public static string ClickRunToTrace {
            get {
                return GetResourceString("ClickRunToTrace");
            }
        }

        public static string TraceCompletedWithWarningMessage {
            get {
                return GetResourceString("TraceCompletedWithWarningMessage");
            }
        }

        public static string Trace {
            get {
                return GetResourceString("Trace");
            }
        }

        /// <summary>
        /// Adding a string means adding both a resource entry and a getter like this one; nothing
        /// in this class derives one from the other.
        /// </summary>
        public static string RefreshTraceConfigurationWarning {
            get {
                return GetResourceString("RefreshTraceConfigurationWarning");
            }
        }
    }
}

#pragma warning restore 1591
