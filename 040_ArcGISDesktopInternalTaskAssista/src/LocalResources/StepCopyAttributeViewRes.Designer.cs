namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    
    
    internal class StepCopyAttributeViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepCopyAttributeViewRes", typeof(StepCopyAttributeViewRes).Assembly);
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
        
        public static string AddLabel {
            get {
                return GetResourceString("AddLabel");
            }
        }
        
        public static string ApplyChangesMsg {
            get {
                return GetResourceString("ApplyChangesMsg");
            }
        }
        
        public static string AttributeDisplayString {
            get {
                return GetResourceString("AttributeDisplayString");
            }
        }
        
        public static string AttributesLabel {
            get {
                return GetResourceString("AttributesLabel");
            }
        }

        public static string DeleteTooltip {
            get {
                return GetResourceString("DeleteTooltip");
            }
        }
        
        public static string DoneLabel {
            get {
                return GetResourceString("DoneLabel");
            }
        }
        
        public static string EditTooltip {
            get {
                return GetResourceString("EditTooltip");
            }
        }

        public static string InputLabel {
            get {
                return GetResourceString("InputLabel");
            }
        }
        
        public static string TableLabel {
            get {
                return GetResourceString("TableLabel");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string TitleExec {
            get {
                return GetResourceString("TitleExec");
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
        
        public static string VariableLabel {
            get {
                return GetResourceString("VariableLabel");
            }
        }
    }
}
