namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LabelGeneralViewRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LabelGeneralViewRes", typeof(LabelGeneralViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var s = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                s = s.Replace(tokens[i], tokens[i + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro") {
                try {
                    // refactor name
                    s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return s;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow labels to overlap the symbol&apos;s outline:.
        /// </summary>
        public static string AllowBorderOverlapCheckBoxText {
            get {
                return GetResourceString("AllowBorderOverlapCheckBoxText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines whether labels can hang over the symbol&apos;s outline or must be positioned within the outline. Selecting this check box overrides the setting for specific symbol classes in the label engine symbols file..
        /// </summary>
        public static string AllowBorderOverlapToolTip {
            get {
                return GetResourceString("AllowBorderOverlapToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Label Engine.
        /// </summary>
        public static string ChangeLabelEngineCaption {
            get {
                return GetResourceString("ChangeLabelEngineCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This option will be changed to the Maplex label engine. Maplex uses cartographic principles and has the most placement options..
        /// </summary>
        public static string ChangeLabelEngineMessage {
            get {
                return GetResourceString("ChangeLabelEngineMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maplex General.
        /// </summary>
        public static string HeaderText {
            get {
                return GetResourceString("HeaderText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Configuring.htm#Maplex_labeling/002k00000028000000/ .
        /// </summary>
        public static string HelpTopicString {
            get {
                return GetResourceString("HelpTopicString");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inverted label tolerance:.
        /// </summary>
        public static string InvertedLabelToleranceText {
            get {
                return GetResourceString("InvertedLabelToleranceText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum rotation allowable for a label to be used. If the label must be rotated by this value plus 90 degress, the feature being labeled will not be labeled..
        /// </summary>
        public static string InvertedLabelToleranceToolTip {
            get {
                return GetResourceString("InvertedLabelToleranceToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inverted label tolerance units:.
        /// </summary>
        public static string InvertedLabelToleranceUnits {
            get {
                return GetResourceString("InvertedLabelToleranceUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defines the unit used for the inverted label tolerance..
        /// </summary>
        public static string InvertedLabelToleranceUnitsToolTip {
            get {
                return GetResourceString("InvertedLabelToleranceUnitsToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate label with map display:.
        /// </summary>
        public static string RotateLabelWithDisplayText {
            get {
                return GetResourceString("RotateLabelWithDisplayText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unplaced label color:.
        /// </summary>
        public static string UnplacedLabelColorText {
            get {
                return GetResourceString("UnplacedLabelColorText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The color to draw labels that are unplaced..
        /// </summary>
        public static string UnplacedLabelColorToolTip {
            get {
                return GetResourceString("UnplacedLabelColorToolTip");
            }
        }
    }
}
