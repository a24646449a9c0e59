namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LabelPriorityViewRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LabelPriorityViewRes", typeof(LabelPriorityViewRes).Assembly);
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
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter with name selector.
        /// </summary>
        public static string FilterButtonTooltip {
            get {
                return GetResourceString("FilterButtonTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        public static string GroupBoxHeader {
            get {
                return GetResourceString("GroupBoxHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Configuring.htm#Prioritizing_labels/003r00000063000000/ .
        /// </summary>
        public static string HelpTopicString {
            get {
                return GetResourceString("HelpTopicString");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes.
        /// </summary>
        public static string LabelClassListCaption {
            get {
                return GetResourceString("LabelClassListCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labels that cannot be placed on the map..
        /// </summary>
        public static string LabelClassListGrayItemsTip {
            get {
                return GetResourceString("LabelClassListGrayItemsTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To prioritize labels, give them a higher rank in the list..
        /// </summary>
        public static string LabelClassListHint {
            get {
                return GetResourceString("LabelClassListHint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label class priority order from lowest to highest..
        /// </summary>
        public static string LabelClassListPriorityOrderTip {
            get {
                return GetResourceString("LabelClassListPriorityOrderTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced Label Placement and Conflict Resolution.
        /// </summary>
        public static string LabelPriorityTitle {
            get {
                return GetResourceString("LabelPriorityTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlabeled:.
        /// </summary>
        public static string UnlabeledButtonHeader {
            get {
                return GetResourceString("UnlabeledButtonHeader");
            }
        }
    }
}
