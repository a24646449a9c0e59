namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    
    
    internal class StepQAViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepQAViewRes", typeof(StepQAViewRes).Assembly);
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

        public static string ApplyChangesMsg {
            get {
                return GetResourceString("ApplyChangesMsg");
            }
        }
        
        public static string ConditionLabel {
            get {
                return GetResourceString("ConditionLabel");
            }
        }

        public static string DoneLabel {
            get {
                return GetResourceString("DoneLabel");
            }
        }
        
        public static string ErrorMessageLabel {
            get {
                return GetResourceString("ErrorMessageLabel");
            }
        }
        
        public static string ExpressionLabel {
            get {
                return GetResourceString("ExpressionLabel");
            }
        }

        public static string IfConditionNotMetLabel {
            get {
                return GetResourceString("IfConditionNotMetLabel");
            }
        }
        
        public static string IfExpressionNotMetLabel {
            get {
                return GetResourceString("IfExpressionNotMetLabel");
            }
        }
        
        public static string InputLabel {
            get {
                return GetResourceString("InputLabel");
            }
        }

        public static string NotImplemented {
            get {
                return GetResourceString("NotImplemented");
            }
        }
        
        public static string OperatorEqualTo {
            get {
                return GetResourceString("OperatorEqualTo");
            }
        }
        
        public static string OperatorGreaterThan {
            get {
                return GetResourceString("OperatorGreaterThan");
            }
        }
        
        public static string OperatorGreaterThanEqualTo {
            get {
                return GetResourceString("OperatorGreaterThanEqualTo");
            }
        }
        
        public static string OperatorLessThan {
            get {
                return GetResourceString("OperatorLessThan");
            }
        }
        
        public static string OperatorLessThanEqualTo {
            get {
                return GetResourceString("OperatorLessThanEqualTo");
            }
        }
        
        public static string OperatorNotEqualTo {
            get {
                return GetResourceString("OperatorNotEqualTo");
            }
        }
        
        public static string RemainingChars {
            get {
                return GetResourceString("RemainingChars");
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

        public static string SqlLabel {
            get {
                return GetResourceString("SqlLabel");
            }
        }

        public static string ArcadeLabel {
            get {
                return GetResourceString("ArcadeLabel");
            }
        }
    }
}
