namespace ArcGIS.Desktop.Intelligence.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Intelligence.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i = i + 2)
            {
                val = val.Replace(tokens[i], tokens[i + 1]);
            }

            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = global::System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // ignore all exceptions
                }
            }

            return val;
        }

        
        public static string TipHeaderToggleFieldAlias {
            get {
                return GetResourceString("TipHeaderToggleFieldAlias");
            }
        }
        
        public static string TipToggleFieldAlias {
            get {
                return GetResourceString("TipToggleFieldAlias");
            }
        }
        
        public static string ReadoutSelectionCountFormat {
            get {
                return GetResourceString("ReadoutSelectionCountFormat");
            }
        }
        
        public static string EnumLinkChartNodeSymbologyTypeMap {
            get {
                return GetResourceString("EnumLinkChartNodeSymbologyTypeMap");
            }
        }
        
        public static string EnumLinkChartNodeSymbologyTypeSingle {
            get {
                return GetResourceString("EnumLinkChartNodeSymbologyTypeSingle");
            }
        }
        
        public static string MsgFeatureLayerNotConnected {
            get {
                return GetResourceString("MsgFeatureLayerNotConnected");
            }
        }
        
        public static string EnumLinkChartAnalysisCategory_Centrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisCategory_Centrality");
            }
        }
        
        public static string EnumLinkChartAnalysisCategory_Neighborhood {
            get {
                return GetResourceString("EnumLinkChartAnalysisCategory_Neighborhood");
            }
        }
        
        public static string EnumLinkChartAnalysisCategory_None {
            get {
                return GetResourceString("EnumLinkChartAnalysisCategory_None");
            }
        }
        
        public static string EnumLinkChartAnalysisCategory_Path {
            get {
                return GetResourceString("EnumLinkChartAnalysisCategory_Path");
            }
        }
        
        public static string EnumLinkChartAnalysisDirection_AllDirections {
            get {
                return GetResourceString("EnumLinkChartAnalysisDirection_AllDirections");
            }
        }
        
        public static string EnumLinkChartAnalysisDirection_Incoming {
            get {
                return GetResourceString("EnumLinkChartAnalysisDirection_Incoming");
            }
        }
        
        public static string EnumLinkChartAnalysisDirection_Outgoing {
            get {
                return GetResourceString("EnumLinkChartAnalysisDirection_Outgoing");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_AllPaths {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_AllPaths");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_BetweennessCentrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_BetweennessCentrality");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_ClosenessCentrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_ClosenessCentrality");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_DegreeCentrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_DegreeCentrality");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_Neighborhood {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_Neighborhood");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_NeighborhoodCompare {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_NeighborhoodCompare");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_None {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_None");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_Reachability {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_Reachability");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_ShortestPath {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_ShortestPath");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_BiconnectedComponent {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_BiconnectedComponent");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_EdgeBetweenness {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_EdgeBetweenness");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_HierarchicalClustering {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_HierarchicalClustering");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_KMeansClustering {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_KMeansClustering");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_EigenvectorCentrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_EigenvectorCentrality");
            }
        }
        
        public static string EnumLinkChartAnalysisMethod_PageRankCentrality {
            get {
                return GetResourceString("EnumLinkChartAnalysisMethod_PageRankCentrality");
            }
        }
        
        public static string EnumLinkChartAnalysisCategory_Clustering {
            get {
                return GetResourceString("EnumLinkChartAnalysisCategory_Clustering");
            }
        }
        
        public static string EnumTimelineScaleTypeMinute {
            get {
                return GetResourceString("EnumTimelineScaleTypeMinute");
            }
        }
        
        public static string EnumTimelineScaleTypeQuarterHour {
            get {
                return GetResourceString("EnumTimelineScaleTypeQuarterHour");
            }
        }
        
        public static string EnumTimelineScaleTypeHour {
            get {
                return GetResourceString("EnumTimelineScaleTypeHour");
            }
        }
        
        public static string EnumTimelineScaleTypeDay {
            get {
                return GetResourceString("EnumTimelineScaleTypeDay");
            }
        }
        
        public static string EnumTimelineScaleTypeWeek {
            get {
                return GetResourceString("EnumTimelineScaleTypeWeek");
            }
        }
        
        public static string EnumTimelineScaleTypeMonth {
            get {
                return GetResourceString("EnumTimelineScaleTypeMonth");
            }
        }
        
        public static string EnumTimelineScaleTypeYear {
            get {
                return GetResourceString("EnumTimelineScaleTypeYear");
            }
        }
        
        public static string EnumTimelineScaleTypeDecade {
            get {
                return GetResourceString("EnumTimelineScaleTypeDecade");
            }
        }
        
        public static string EnumTimelineScaleTypeFullExtent {
            get {
                return GetResourceString("EnumTimelineScaleTypeFullExtent");
            }
        }
        
        public static string EnumTimelineLaneOptionCollapsed {
            get {
                return GetResourceString("EnumTimelineLaneOptionCollapsed");
            }
        }
        
        public static string EnumTimelineLaneOptionPerLayer {
            get {
                return GetResourceString("EnumTimelineLaneOptionPerLayer");
            }
        }
        
        public static string CaptionPerformanceWarning {
            get {
                return GetResourceString("CaptionPerformanceWarning");
            }
        }
    }
}
