namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    
    internal class TerrainDatasetRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.TerrainDatasetRes", typeof(TerrainDatasetRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);

            // do a word replacement on "ArcGIS Pro" with FrameworkApplication.AppName
            if(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }

            return resource;
        }

        public static string DataSourceCount_Label {
            get {
                return GetResourceString("DataSourceCount_Label");
            }
        }

        public static string PyramidLevels_Label {
            get {
                return GetResourceString("PyramidLevels_Label");
            }
        }

        public static string PyramidLevel_Id {
            get {
                return GetResourceString("PyramidLevel_Id");
            }
        }

        public static string PyramidLevel_MaximumScale {
            get {
                return GetResourceString("PyramidLevel_MaximumScale");
            }
        }

        public static string PyramidLevel_WindowSize {
            get {
                return GetResourceString("PyramidLevel_WindowSize");
            }
        }

        public static string PyramidLevel_ZTolerance {
            get {
                return GetResourceString("PyramidLevel_ZTolerance");
            }
        }

        public static string PyramidType_Label {
            get {
                return GetResourceString("PyramidType_Label");
            }
        }

        public static string Status_Label {
            get {
                return GetResourceString("Status_Label");
            }
        }

        public static string TerrainStatus_Dirty {
            get {
                return GetResourceString("TerrainStatus_Dirty");
            }
        }

        public static string TerrainStatus_Invalid {
            get {
                return GetResourceString("TerrainStatus_Invalid");
            }
        }

        public static string TerrainStatus_Label {
            get {
                return GetResourceString("TerrainStatus_Label");
            }
        }

        public static string TerrainStatus_Valid {
            get {
                return GetResourceString("TerrainStatus_Valid");
            }
        }

        public static string TileCount_Format {
            get {
                return GetResourceString("TileCount_Format");
            }
        }

        public static string TileCount_Label {
            get {
                return GetResourceString("TileCount_Label");
            }
        }

        public static string TileSize_Label {
            get {
                return GetResourceString("TileSize_Label");
            }
        }

        public static string TotalPoints_Label {
            get {
                return GetResourceString("TotalPoints_Label");
            }
        }

        public static string DataSource_AnchorPoints {
            get {
                return GetResourceString("DataSource_AnchorPoints");
            }
        }

        public static string DataSource_Embedded {
            get {
                return GetResourceString("DataSource_Embedded");
            }
        }

        public static string DataSource_FeatureClass {
            get {
                return GetResourceString("DataSource_FeatureClass");
            }
        }

        public static string DataSource_Group {
            get {
                return GetResourceString("DataSource_Group");
            }
        }
        
        public static string DataSource_HeightSource {
            get {
                return GetResourceString("DataSource_HeightSource");
            }
        }

        public static string DataSource_Overview {
            get {
                return GetResourceString("DataSource_Overview");
            }
        }

        public static string DataSource_SFType {
            get {
                return GetResourceString("DataSource_SFType");
            }
        }

        public static string DataSource_Max_Window_Size {
            get {
                return GetResourceString("DataSource_Max_Window_Size");
            }
        }

        public static string DataSource_Max_Z_Tolerance {
            get {
                return GetResourceString("DataSource_Max_Z_Tolerance");
            }
        }

        public static string DataSource_Min_Window_Size {
            get {
                return GetResourceString("DataSource_Min_Window_Size");
            }
        }

        public static string DataSource_Min_Z_Tolerance {
            get {
                return GetResourceString("DataSource_Min_Z_Tolerance");
            }
        }

        public static string WindowSize_Method_Label {
            get {
                return GetResourceString("WindowSize_Method_Label");
            }
        }

        public static string WindowSize_SecondaryThinning_Label {
            get {
                return GetResourceString("WindowSize_SecondaryThinning_Label");
            }
        }

        public static string WindowSize_Threshold_Label {
            get {
                return GetResourceString("WindowSize_Threshold_Label");
            }
        }

        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        public static string WindowSizeMethod_Z_Average {
            get {
                return GetResourceString("WindowSizeMethod_Z_Average");
            }
        }

        public static string WindowSizeMethod_Z_Maximum {
            get {
                return GetResourceString("WindowSizeMethod_Z_Maximum");
            }
        }

        public static string WindowSizeMethod_Z_Minimum {
            get {
                return GetResourceString("WindowSizeMethod_Z_Minimum");
            }
        }

        public static string WindowSizeMethod_Z_MinMax {
            get {
                return GetResourceString("WindowSizeMethod_Z_MinMax");
            }
        }

        public static string WindowSize_ZThresholdMildThinning {
            get {
                return GetResourceString("WindowSize_ZThresholdMildThinning");
            }
        }

        public static string WindowSize_ZThresholdModerateThinning {
            get {
                return GetResourceString("WindowSize_ZThresholdModerateThinning");
            }
        }

        public static string WindowSize_ZThresholdStrongThinning {
            get {
                return GetResourceString("WindowSize_ZThresholdStrongThinning");
            }
        }

        public static string Point_DataSources {
            get {
                return GetResourceString("Point_DataSources");
            }
        }

        public static string SurfaceConstraint_DataSources {
            get {
                return GetResourceString("SurfaceConstraint_DataSources");
            }
        }

        public static string DataSource_EmbeddedMassPoints {
            get {
                return GetResourceString("DataSource_EmbeddedMassPoints");
            }
        }

        public static string DataSource_MassPoints {
            get {
                return GetResourceString("DataSource_MassPoints");
            }
        }
        
        public static string TerrainProperties {
            get {
                return GetResourceString("TerrainProperties");
            }
        }
        
        public static string Constrained_Delaunay_Label {
            get {
                return GetResourceString("Constrained_Delaunay_Label");
            }
        }
    }
}
