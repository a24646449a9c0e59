namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NATaskItemsViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.NATaskItemsViewRes", typeof(NATaskItemsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; (i < tokens.Length); i = unchecked((i + 2)))
            {
                str = str.Replace(tokens[i], tokens[unchecked((i + 1))]);
            }
            return str;
        }

        public static string AnalysisTaskType_Header {
            get {
                return GetResourceString("AnalysisTaskType_Header");
            }
        }

        public static string AnalysisTaskType_LoadLocations_Header {
            get {
                return GetResourceString("AnalysisTaskType_LoadLocations_Header");
            }
        }

        public static string AnalysisTaskType_MakeNewNALayer_Header {
            get {
                return GetResourceString("AnalysisTaskType_MakeNewNALayer_Header");
            }
        }

        public static string AnalysisTaskType_MakeNewNALayer_Header_Format_SolveTypeArg {
            get {
                return GetResourceString("AnalysisTaskType_MakeNewNALayer_Header_Format_SolveTypeArg");
            }
        }

        public static string AnalysisTaskType_MakeNewNALayer_NewName_Format_SolveTypeArg {
            get {
                return GetResourceString("AnalysisTaskType_MakeNewNALayer_NewName_Format_SolveTypeArg");
            }
        }

        public static string AnalysisTaskType_ShareRouteData_Header {
            get {
                return GetResourceString("AnalysisTaskType_ShareRouteData_Header");
            }
        }

        public static string AnalysisTaskType_SolveType_Header {
            get {
                return GetResourceString("AnalysisTaskType_SolveType_Header");
            }
        }

        public static string AnalysisTaskType_Undefined {
            get {
                return GetResourceString("AnalysisTaskType_Undefined");
            }
        }

        public static string Messages {
            get {
                return GetResourceString("Messages");
            }
        }

        public static string NoRecentResults_Format_TaskTypeArg {
            get {
                return GetResourceString("NoRecentResults_Format_TaskTypeArg");
            }
        }

        public static string TimeStamp_Today_Format_DateTimeArg {
            get {
                return GetResourceString("TimeStamp_Today_Format_DateTimeArg");
            }
        }
    }
}
