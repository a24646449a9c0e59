namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Tiles3DLayerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.Tiles3DLayerRes", typeof(Tiles3DLayerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }
        
        public static string AddTiles3DLayerTitle => GetResourceString("AddTiles3DLayerTitle");
        
        public static string DataSourceErrorsToolTip => GetResourceString("DataSourceErrorsToolTip");
        
        public static string ErrorsDialogTitle => GetResourceString("ErrorsDialogTitle");
        
        public static string GoogleBasemapInvalidViewModeNotificationMessage => GetResourceString("GoogleBasemapInvalidViewModeNotificationMessage");
        
        public static string GoogleBasemapWillNotDrawToastMessage => GetResourceString("GoogleBasemapWillNotDrawToastMessage");
        
        public static string GoogleBasemapWillNotDrawToastTitle => GetResourceString("GoogleBasemapWillNotDrawToastTitle");
        
        public static string InputDataSource => GetResourceString("InputDataSource");
        
        public static string Layer3DWillNotDrawToastTitle => GetResourceString("Layer3DWillNotDrawToastTitle");

        public static string Layer3DInvalidViewModeNotificationMessage => GetResourceString("Layer3DInvalidViewModeNotificationMessage");
        
        public static string Layer3DWillNotDrawToastMessage => GetResourceString("Layer3DWillNotDrawToastMessage");
        
        public static string LayerType => GetResourceString("LayerType");
        
        public static string LayerType3DObject => GetResourceString("LayerType3DObject");
        
        public static string LayerTypeIntegratedMesh => GetResourceString("LayerTypeIntegratedMesh");
        
        public static string LearnMoreAbout3DTilesLayer => GetResourceString("LearnMoreAbout3DTilesLayer");
        
        public static string SelectInputDataSourceTooltip => GetResourceString("SelectInputDataSourceTooltip");
        
        public static string GoogleBasemapAPIKeyDisabledNotificationMessage => GetResourceString("GoogleBasemapAPIKeyDisabledNotificationMessage");
        
        public static string GoogleBasemapAPIKeyDisabledNotificationDetails => GetResourceString("GoogleBasemapAPIKeyDisabledNotificationDetails");
    }
}
