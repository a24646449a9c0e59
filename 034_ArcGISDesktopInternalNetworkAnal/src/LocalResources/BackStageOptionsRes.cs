/*
 * Supplies localized text for the network analysis backstage options page, covering the default
 * network data source path setting and the point and line location symbol settings. Each static
 * property passes its own key to GetResourceString. GetResourceString reads the string for the
 * current UI culture through one ResourceManager that is created lazily and shared by the class.
 * Before the text is returned, token pairs are substituted, and when the host application's name
 * is not "ArcGIS Pro", each whole-word "ArcGIS Pro" is replaced with that name. No value is
 * cached, so every property read does a fresh lookup.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    internal class BackStageOptionsRes {
        
        /// <summary>
        /// Stays null until ResourceManager is first read, then holds the single manager used by
        /// every lookup in this class.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Builds the manager for the named resource set inside the assembly that holds this class.
        /// If that name matches no embedded resources, GetString throws
        /// MissingManifestResourceException instead of returning text.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.Utility.BackStageOptions.BackStageOptionsRes", typeof(BackStageOptionsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Looks up key and then rewrites the text. Tokens are read in pairs of search text and
        /// replacement, so passing "{0}" and "Routes" turns "Add {0}" into "Add Routes".
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call, so a change to the thread's UI culture shows up
            // on the next property read. ResourceManager falls back through parent cultures to the
            // neutral resources when a culture lacks the key.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var resourceManager = ResourceManager;
            // GetString returns null when the key exists in no culture's resources.
            string resourceFormat = resourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2)
            {
                resourceFormat = resourceFormat.Replace(tokens[i], tokens[i + 1]);
            }
            // Each property in this class passes only a key, so the token loop above never runs
            // for them and this rename is the only change they see.
            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // The word boundaries limit the match to the whole phrase, so "ArcGIS
                    // Professional" is left alone while "ArcGIS Pro's" becomes the app name
                    // followed by "'s". Any exception here, such as from a null string for a
                    // missing key, is swallowed, and the text built so far is returned.
                    resourceFormat = System.Text.RegularExpressions.Regex.Replace(resourceFormat, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }
            return resourceFormat;
        }

        /// <summary>
        /// Like every property below, this reads the resource again on each access instead of
        /// keeping the result.
        /// </summary>
        public static string Caption {
            get {
                return GetResourceString("Caption");
            }
        }

        public static string AdminLockTip {
            get {
                return GetResourceString("AdminLockTip");
            }
        }

        public static string LearnMoreAbout {
            get {
                return GetResourceString("LearnMoreAbout");
            }
        }

        public static string DefaultNewAnalysisNetworkDataSourcePath_Header {
            get {
                return GetResourceString("DefaultNewAnalysisNetworkDataSourcePath_Header");
            }
        }

        public static string DefaultNewAnalysisNetworkDataSourcePath_Instructions_HeaderWithAccessKey {
            get {
                return GetResourceString("DefaultNewAnalysisNetworkDataSourcePath_Instructions_HeaderWithAccessKey");
            }
        }

        public static string AutomationName_DefaultAnalysisNetworkDataSourcePathErrorValidationTextBox {
            get {
                return GetResourceString("AutomationName_DefaultAnalysisNetworkDataSourcePathErrorValidationTextBox");
            }
        }

        public static string AutomationName_BrowseToDefaultAnalysisNetworkDataSourcePathButton {
            get {
                return GetResourceString("AutomationName_BrowseToDefaultAnalysisNetworkDataSourcePathButton");
            }
        }

        public static string DefaultNewAnalysisNetworkDataSourcePath_BrowseTip {
            get {
                return GetResourceString("DefaultNewAnalysisNetworkDataSourcePath_BrowseTip");
            }
        }

        public static string SymbologyTitle {
            get {
                return GetResourceString("SymbologyTitle");
            }
        }

        public static string Form {
            get {
                return GetResourceString("Form");
            }
        }

        public static string Size {
            get {
                return GetResourceString("Size");
            }
        }

        public static string Width {
            get {
                return GetResourceString("Width");
            }
        }

        public static string Color {
            get {
                return GetResourceString("Color");
            }
        }

        public static string OutlineColor {
            get {
                return GetResourceString("OutlineColor");
            }
        }

        public static string OutlineWidth {
            get {
                return GetResourceString("OutlineWidth");
            }
        }

        public static string Angle {
            get {
                return GetResourceString("Angle");
            }
        }

        public static string ExploreLocationsHeader {
            get {
                return GetResourceString("ExploreLocationsHeader");
            }
        }

        public static string PointLocationSymbolsHeader {
            get {
                return GetResourceString("PointLocationSymbolsHeader");
            }
        }

        public static string PointLocationSymbolsGroup {
            get {
                return GetResourceString("PointLocationSymbolsGroup");
            }
        }

        /// <summary>
        /// The location-state labels from here through LocatedAtOrigin each read the resource key
        /// that matches the property name exactly, so renaming a property without renaming its key
        /// breaks the lookup.
        /// </summary>
        public static string Located {
            get {
                return GetResourceString("Located");
            }
        }

        public static string LocatedOnNotClosest {
            get {
                return GetResourceString("LocatedOnNotClosest");
            }
        }

        public static string NotLocated {
            get {
                return GetResourceString("NotLocated");
            }
        }

        public static string Indeterminate {
            get {
                return GetResourceString("Indeterminate");
            }
        }

        public static string LocatedAtOrigin {
            get {
                return GetResourceString("LocatedAtOrigin");
            }
        }

        public static string LineLocationSymbolsHeader {
            get {
                return GetResourceString("LineLocationSymbolsHeader");
            }
        }

        public static string LineLocationSymbolsGroup {
            get {
                return GetResourceString("LineLocationSymbolsGroup");
            }
        }

        public static string LocationsConnectorLine {
            get {
                return GetResourceString("LocationsConnectorLine");
            }
        }
    }
}
