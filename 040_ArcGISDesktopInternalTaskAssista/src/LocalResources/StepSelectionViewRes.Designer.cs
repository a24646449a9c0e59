namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    
    
    internal class StepSelectionViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepSelectionViewRes", typeof(StepSelectionViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            System.Globalization.CultureInfo c = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string text = ResourceManager.GetString(key, c);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                text = text.Replace(tokens[i], tokens[i + 1]);
            }
            var appName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName;
            if (appName != "ArcGIS Pro")
            {
                try
                {
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"\bArcGIS Pro\b", appName);
                }
                catch (System.Exception ex)
                {
                    // swallow any Regex exceptions
                }
            }
            return text;
        }
        
        public static string ClearSelectionLabel {
            get {
                return GetResourceString("ClearSelectionLabel");
            }
        }
        
        public static string CustomLabel {
            get {
                return GetResourceString("CustomLabel");
            }
        }
        
        public static string FeaturesCreatedInStepLabel {
            get {
                return GetResourceString("FeaturesCreatedInStepLabel");
            }
        }
        
        public static string FeaturesCreatedInTaskLabel {
            get {
                return GetResourceString("FeaturesCreatedInTaskLabel");
            }
        }
        
        public static string FeaturesCurrentlySelectedLabel {
            get {
                return GetResourceString("FeaturesCurrentlySelectedLabel");
            }
        }
        
        public static string FeaturesModifiedInStepLabel {
            get {
                return GetResourceString("FeaturesModifiedInStepLabel");
            }
        }
        
        public static string FeaturesModifiedInTaskLabel {
            get {
                return GetResourceString("FeaturesModifiedInTaskLabel");
            }
        }
        
        public static string IntoLabel {
            get {
                return GetResourceString("IntoLabel");
            }
        }
        
        public static string SaveSelectionTypeLabel {
            get {
                return GetResourceString("SaveSelectionTypeLabel");
            }
        }
        
        public static string SelectionSetError {
            get {
                return GetResourceString("SelectionSetError");
            }
        }
        
        public static string SelectLabel {
            get {
                return GetResourceString("SelectLabel");
            }
        }
        
        public static string TitlePost {
            get {
                return GetResourceString("TitlePost");
            }
        }
        
        public static string TitlePre {
            get {
                return GetResourceString("TitlePre");
            }
        }
        
        public static string ExpressionLabel {
            get {
                return GetResourceString("ExpressionLabel");
            }
        }
        
        public static string InputLabel {
            get {
                return GetResourceString("InputLabel");
            }
        }
        
        public static string LayerLabel {
            get {
                return GetResourceString("LayerLabel");
            }
        }
        
        public static string SaveSelectionLabel {
            get {
                return GetResourceString("SaveSelectionLabel");
            }
        }
        
        public static string SelectionTypeLabel {
            get {
                return GetResourceString("SelectionTypeLabel");
            }
        }
        
        public static string ExistingSelectionLabel {
            get {
                return GetResourceString("ExistingSelectionLabel");
            }
        }
        
        public static string SelectionTypeAdd {
            get {
                return GetResourceString("SelectionTypeAdd");
            }
        }
        
        public static string SelectionTypeRemove {
            get {
                return GetResourceString("SelectionTypeRemove");
            }
        }
        
        public static string SelectionTypeSubset {
            get {
                return GetResourceString("SelectionTypeSubset");
            }
        }
        
        public static string SelectionTypeSwitch {
            get {
                return GetResourceString("SelectionTypeSwitch");
            }
        }
        
        public static string TitleExec {
            get {
                return GetResourceString("TitleExec");
            }
        }
        
        public static string SelectionSetPredefinedError {
            get {
                return GetResourceString("SelectionSetPredefinedError");
            }
        }
        
        public static string NoFilterLabel {
            get {
                return GetResourceString("NoFilterLabel");
            }
        }
        
        public static string SelectionTypeNew {
            get {
                return GetResourceString("SelectionTypeNew");
            }
        }

        public static string DoneLabel {
            get {
                return GetResourceString("DoneLabel");
            }
        }

        public static string ApplyChangesMsg {
            get {
                return GetResourceString("ApplyChangesMsg");
            }
        }
        
        public static string SelectionTitle {
            get {
                return GetResourceString("SelectionTitle");
            }
        }
        
        public static string FeatureCreatedInStepLabel {
            get {
                return GetResourceString("FeatureCreatedInStepLabel");
            }
        }
        
        public static string FeatureCreatedInTaskLabel {
            get {
                return GetResourceString("FeatureCreatedInTaskLabel");
            }
        }
        
        public static string FeatureCurrentlySelectedLabel {
            get {
                return GetResourceString("FeatureCurrentlySelectedLabel");
            }
        }
        
        public static string FeatureModifiedInStepLabel {
            get {
                return GetResourceString("FeatureModifiedInStepLabel");
            }
        }
        
        public static string FeatureModifiedInTaskLabel {
            get {
                return GetResourceString("FeatureModifiedInTaskLabel");
            }
        }
        
        public static string SelectionName {
            get {
                return GetResourceString("SelectionName");
            }
        }
    }
}
