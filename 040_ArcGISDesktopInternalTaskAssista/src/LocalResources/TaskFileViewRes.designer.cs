namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TaskFileViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.TaskFileViewRes", typeof(TaskFileViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0}:.
        /// </summary>
        public static string ArcGISVersionLabel {
            get {
                return GetResourceString("ArcGISVersionLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Version of ArcGIS the task file was created with..
        /// </summary>
        public static string ArcGISVersionTooltip {
            get {
                return GetResourceString("ArcGISVersionTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Author:.
        /// </summary>
        public static string AuthorLabel {
            get {
                return GetResourceString("AuthorLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Name of person or group that produced the task..
        /// </summary>
        public static string AuthorTooltip {
            get {
                return GetResourceString("AuthorTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Auto Increment.
        /// </summary>
        public static string AutoIncrementLabel {
            get {
                return GetResourceString("AutoIncrementLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Auto increment the task file version when file is saved.
        /// </summary>
        public static string AutoIncrementTooltip {
            get {
                return GetResourceString("AutoIncrementTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Browse for a task file.
        /// </summary>
        public static string BrowseTooltip {
            get {
                return GetResourceString("BrowseTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Date:.
        /// </summary>
        public static string DateLabel {
            get {
                return GetResourceString("DateLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The date the task file was produced..
        /// </summary>
        public static string DateTooltip {
            get {
                return GetResourceString("DateTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Description:.
        /// </summary>
        public static string DescriptionLabel {
            get {
                return GetResourceString("DescriptionLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to A detailed description of the task, including assumptions and requirements for each step..
        /// </summary>
        public static string DescriptionTooltip {
            get {
                return GetResourceString("DescriptionTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The version of the task file..
        /// </summary>
        public static string FileVersionTooltipHelper {
            get {
                return GetResourceString("FileVersionTooltipHelper");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Log:.
        /// </summary>
        public static string LogLabel {
            get {
                return GetResourceString("LogLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameLabel {
            get {
                return GetResourceString("NameLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Name of the task file..
        /// </summary>
        public static string NameTooltip {
            get {
                return GetResourceString("NameTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Version:.
        /// </summary>
        public static string PublishedVersionLabel {
            get {
                return GetResourceString("PublishedVersionLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Version of the task file..
        /// </summary>
        public static string PublishedVersionTooltip {
            get {
                return GetResourceString("PublishedVersionTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save Task File As.
        /// </summary>
        public static string SaveAsCaption {
            get {
                return GetResourceString("SaveAsCaption");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task files, 24.1+ (*.zip)|*.zip| Task files, pre-24.1 (*.atbx)|*.atbx.
        /// </summary>
        public static string SaveAsFilter {
            get {
                return GetResourceString("SaveAsFilter");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Source:.
        /// </summary>
        public static string SourceLabel {
            get {
                return GetResourceString("SourceLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Summary:.
        /// </summary>
        public static string SummaryLabel {
            get {
                return GetResourceString("SummaryLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to A brief summary of the task file..
        /// </summary>
        public static string SummaryTooltip {
            get {
                return GetResourceString("SummaryTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Tags:.
        /// </summary>
        public static string TagsLabel {
            get {
                return GetResourceString("TagsLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to A list of task file tags used in search queries. Separate with commas or semi-colon..
        /// </summary>
        public static string TagsTooltip {
            get {
                return GetResourceString("TagsTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Version:.
        /// </summary>
        public static string TaskFileVersionLabel {
            get {
                return GetResourceString("TaskFileVersionLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Limitations on use:.
        /// </summary>
        public static string UseLimitationLabel {
            get {
                return GetResourceString("UseLimitationLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to A list of limitations on use for the task file..
        /// </summary>
        public static string UseLimitationTooltip {
            get {
                return GetResourceString("UseLimitationTooltip");
            }
        }
    }
}
