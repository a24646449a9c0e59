/*
 * Supplies localized text for mosaic methods, mosaic operators and related settings, each as a
 * static property that forwards its own key to a private helper. Every getter takes the same path.
 * First, a lazily built ResourceManager is bound to this assembly's MosaicRuleViewRes resources.
 * Next comes a lookup in the calling thread's UI culture. Finally, the whole-word phrase "ArcGIS
 * Pro" is replaced with the running application name when the two differ. Most keys come in pairs:
 * a short name, and the same name with a Desc suffix.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    internal class MosaicRuleViewRes {
        
        /// <summary>
        /// Holds the manager once it is built. It is null until the first string is requested, and
        /// after that it is reused for every key.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.MosaicRuleViewRes", typeof(MosaicRuleViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString falls back through parent cultures to the neutral resources when the
            // current culture has no entry for key.
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                // Each pair replaces every occurrence, ordinally and case-sensitively. For
                // example, tokens ("%1", "Nadir") turn "Sort by %1" into "Sort by Nadir".
                resourceString = resourceString.Replace(tokens[i], tokens[(i + 1)]);
            }
            // When the host reports the standard name, the rename is skipped, so the text is
            // returned as stored after token substitution.
            if ((ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")) {
                try {
                    // The word boundaries confine the match to the standalone phrase. A failing
                    // replace is swallowed by the empty catch, so the caller still gets the text
                    // as it was before the rename.
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return resourceString;
        }
        
        /// <summary>
        /// Keys are literal strings equal to the property names. The literal, not the property
        /// name, is what the resource file must contain.
        /// </summary>
        public static string LockRasterID {
            get {
                return GetResourceString("LockRasterID");
            }
        }
        
        public static string MosaicMethod {
            get {
                return GetResourceString("MosaicMethod");
            }
        }
        
        public static string MosaicMethodAttribute {
            get {
                return GetResourceString("MosaicMethodAttribute");
            }
        }
        
        public static string MosaicMethodAttributeDesc {
            get {
                return GetResourceString("MosaicMethodAttributeDesc");
            }
        }
        
        public static string MosaicMethodCenter {
            get {
                return GetResourceString("MosaicMethodCenter");
            }
        }
        
        public static string MosaicMethodCenterDesc {
            get {
                return GetResourceString("MosaicMethodCenterDesc");
            }
        }
        
        public static string MosaicMethodDesc {
            get {
                return GetResourceString("MosaicMethodDesc");
            }
        }
        
        /// <summary>
        /// The two Group keys have no Desc companion. Like every getter, they are read from
        /// resources again on each access.
        /// </summary>
        public static string MosaicMethodGroupPreset {
            get {
                return GetResourceString("MosaicMethodGroupPreset");
            }
        }
        
        public static string MosaicMethodGroupSystem {
            get {
                return GetResourceString("MosaicMethodGroupSystem");
            }
        }
        
        public static string MosaicMethodLeastCloudCover {
            get {
                return GetResourceString("MosaicMethodLeastCloudCover");
            }
        }
        
        public static string MosaicMethodLeastCloudCoverDesc {
            get {
                return GetResourceString("MosaicMethodLeastCloudCoverDesc");
            }
        }
        
        public static string MosaicMethodLockRaster {
            get {
                return GetResourceString("MosaicMethodLockRaster");
            }
        }
        
        public static string MosaicMethodLockRasterDesc {
            get {
                return GetResourceString("MosaicMethodLockRasterDesc");
            }
        }
        
        public static string MosaicMethodMostRecent {
            get {
                return GetResourceString("MosaicMethodMostRecent");
            }
        }
        
        public static string MosaicMethodMostRecentDesc {
            get {
                return GetResourceString("MosaicMethodMostRecentDesc");
            }
        }
        
        public static string MosaicMethodNadir {
            get {
                return GetResourceString("MosaicMethodNadir");
            }
        }
        
        public static string MosaicMethodNadirDesc {
            get {
                return GetResourceString("MosaicMethodNadirDesc");
            }
        }
        
        public static string MosaicMethodNone {
            get {
                return GetResourceString("MosaicMethodNone");
            }
        }
        
        public static string MosaicMethodNoneDesc {
            get {
                return GetResourceString("MosaicMethodNoneDesc");
            }
        }
        
        public static string MosaicMethodNorthWest {
            get {
                return GetResourceString("MosaicMethodNorthWest");
            }
        }
        
        public static string MosaicMethodNorthWestDesc {
            get {
                return GetResourceString("MosaicMethodNorthWestDesc");
            }
        }
        
        public static string MosaicMethodOldest {
            get {
                return GetResourceString("MosaicMethodOldest");
            }
        }
        
        public static string MosaicMethodOldestDesc {
            get {
                return GetResourceString("MosaicMethodOldestDesc");
            }
        }
        
        public static string MosaicMethodSeamline {
            get {
                return GetResourceString("MosaicMethodSeamline");
            }
        }
        
        public static string MosaicMethodSeamlineDesc {
            get {
                return GetResourceString("MosaicMethodSeamlineDesc");
            }
        }
        
        public static string MosaicMethodViewPoint {
            get {
                return GetResourceString("MosaicMethodViewPoint");
            }
        }
        
        public static string MosaicMethodViewPointDesc {
            get {
                return GetResourceString("MosaicMethodViewPointDesc");
            }
        }
        
        /// <summary>
        /// The operator keys follow the same name-plus-Desc layout as the method keys above.
        /// </summary>
        public static string MosaicOperator {
            get {
                return GetResourceString("MosaicOperator");
            }
        }
        
        public static string MosaicOperatorBlend {
            get {
                return GetResourceString("MosaicOperatorBlend");
            }
        }
        
        public static string MosaicOperatorBlendDesc {
            get {
                return GetResourceString("MosaicOperatorBlendDesc");
            }
        }
        
        public static string MosaicOperatorDesc {
            get {
                return GetResourceString("MosaicOperatorDesc");
            }
        }
        
        public static string MosaicOperatorFirst {
            get {
                return GetResourceString("MosaicOperatorFirst");
            }
        }
        
        public static string MosaicOperatorFirstDesc {
            get {
                return GetResourceString("MosaicOperatorFirstDesc");
            }
        }
        
        public static string MosaicOperatorLast {
            get {
                return GetResourceString("MosaicOperatorLast");
            }
        }
        
        public static string MosaicOperatorLastDesc {
            get {
                return GetResourceString("MosaicOperatorLastDesc");
            }
        }
        
        public static string MosaicOperatorMax {
            get {
                return GetResourceString("MosaicOperatorMax");
            }
        }
        
        public static string MosaicOperatorMaxDesc {
            get {
                return GetResourceString("MosaicOperatorMaxDesc");
            }
        }
        
        public static string MosaicOperatorMean {
            get {
                return GetResourceString("MosaicOperatorMean");
            }
        }
        
        public static string MosaicOperatorMeanDesc {
            get {
                return GetResourceString("MosaicOperatorMeanDesc");
            }
        }
        
        public static string MosaicOperatorMin {
            get {
                return GetResourceString("MosaicOperatorMin");
            }
        }
        
        public static string MosaicOperatorMinDesc {
            get {
                return GetResourceString("MosaicOperatorMinDesc");
            }
        }
        
        public static string MosaicOperatorSum {
            get {
                return GetResourceString("MosaicOperatorSum");
            }
        }

        public static string MosaicOperatorSumDesc {
            get {
                return GetResourceString("MosaicOperatorSumDesc");
            }
        }

        /// <summary>
        /// The last four keys have no Desc companions. They are returned as stored, and no
        /// placeholder filling is done here.
        /// </summary>
        public static string OrderAscending {
            get {
                return GetResourceString("OrderAscending");
            }
        }
        
        public static string ResetMosaicRule {
            get {
                return GetResourceString("ResetMosaicRule");
            }
        }
        
        public static string TileOrderBaseValue {
            get {
                return GetResourceString("TileOrderBaseValue");
            }
        }
        
        /// <summary>
        /// Like every getter in this class, it reads CurrentUICulture at call time, so a label
        /// fetched before and after a culture switch can differ.
        /// </summary>
        public static string TileOrderFieldName {
            get {
                return GetResourceString("TileOrderFieldName");
            }
        }
    }
}
