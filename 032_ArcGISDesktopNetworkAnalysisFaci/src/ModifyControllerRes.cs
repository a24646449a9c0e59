/*
 * Looks up localized strings for its properties from its own embedded resource set, keyed by each
 * property's name, in the calling thread's UI culture. All properties go through
 * GetResourceString, which uses a lazily created, cached ResourceManager. It also replaces
 * whole-word "ArcGIS Pro" with the running application's name when the two differ.
 */
#pragma warning disable 1591

namespace ArcGIS.Desktop.NetworkAnalysis.Facility {

    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
#pragma warning disable SA1204, RS0041
    internal class ModifyControllerRes {

        /// <summary>
        /// Shared by every property; built on the first lookup and kept for the life of the
        /// process.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

#pragma warning disable
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name points at the ModifyControllerRes resources, so keys here
                    // resolve only against that set, even where another class has the same key.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ModifyControllerRes", typeof(ArcGIS.Desktop.NetworkAnalysis.Facility.ModifyControllerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var localizedString = ResourceManager.GetString(key, culture);

            // Tokens are pairs of old and new values. An odd count throws on the unmatched last
            // item, and a null text with any tokens throws on Replace.
            for (int i = 0; i < tokens.Length; i += 2)
                localizedString = localizedString.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro") {
                try {
                    // Failures here are ignored, and the text keeps the form it had before this
                    // step.
                    localizedString = System.Text.RegularExpressions.Regex.Replace(localizedString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }

            return localizedString;
        }

        /// <summary>
        /// Every getter here calls without tokens, so each returns the resource text as stored,
        /// apart from the application-name rewrite; a key absent from the resources yields null.
        /// </summary>
        public static string EnterSubnetworkControllerName {
            get {
                return GetResourceString("EnterSubnetworkControllerName");
            }
        }

        public static string ModifyFeatureCaption {
            get {
                return GetResourceString("ModifyFeatureCaption");
            }
        }

        public static string SubnetworkControllerName {
            get {
                return GetResourceString("SubnetworkControllerName");
            }
        }

        public static string EnterSubnetworkName {
            get {
                return GetResourceString("EnterSubnetworkName");
            }
        }

        public static string SelectionError {
            get {
                return GetResourceString("SelectionError");
            }
        }

        public static string SelectTierMessage {
            get {
                return GetResourceString("SelectTierMessage");
            }
        }

        public static string SetFeatureCaption {
            get {
                return GetResourceString("SetFeatureCaption");
            }
        }

        public static string Tier {
            get {
                return GetResourceString("Tier");
            }
        }

        public static string SubnetworkName {
            get {
                return GetResourceString("SubnetworkName");
            }
        }
    }
}

#pragma warning restore 1591
