namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AutomationMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.AutomationMessages", typeof(AutomationMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            
        
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.
                CurrentUICulture;
            string result;
        
            result = ResourceManager.GetString(key, culture)!;
        
            for(int iToken = 0; iToken < tokens.Length; iToken += 2)
            {
                result = result.Replace(tokens[iToken], tokens[iToken+1]);
            }
        
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    if (!DontChangeStrings.Contains(key))
                        result = System.Text.RegularExpressions.Regex.Replace(result,"\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch (Exception ex)
                {
                }
        
            }
            return result;
        }
        
    
            public static string ArcGISD2M
            {
                get
                {
                    return GetResourceString("ArcGISD2M");
                }
            }
            
            public static string BatchTemplate
            {
                get
                {
                    return GetResourceString("BatchTemplate");
                }
            }
            
            public static string Blog
            {
                get
                {
                    return GetResourceString("Blog");
                }
            }
            
            public static string BrowseForFolder
            {
                get
                {
                    return GetResourceString("BrowseForFolder");
                }
            }
            
            public static string BrowseForImages
            {
                get
                {
                    return GetResourceString("BrowseForImages");
                }
            }
            
            public static string BrowseToProjectLocation
            {
                get
                {
                    return GetResourceString("BrowseToProjectLocation");
                }
            }
            
            public static string ChooseSR
            {
                get
                {
                    return GetResourceString("ChooseSR");
                }
            }
            
            public static string ClearImages
            {
                get
                {
                    return GetResourceString("ClearImages");
                }
            }
            
            public static string Community
            {
                get
                {
                    return GetResourceString("Community");
                }
            }
            
            public static string CreateProject
            {
                get
                {
                    return GetResourceString("CreateProject");
                }
            }
            
            public static string CreatingProject
            {
                get
                {
                    return GetResourceString("CreatingProject");
                }
            }
            
            public static string CustomTemplate
            {
                get
                {
                    return GetResourceString("CustomTemplate");
                }
            }
            
            public static string FlightPlanning
            {
                get
                {
                    return GetResourceString("FlightPlanning");
                }
            }
            
            public static string Help
            {
                get
                {
                    return GetResourceString("Help");
                }
            }
            
            public static string ImagesCleared
            {
                get
                {
                    return GetResourceString("ImagesCleared");
                }
            }
            
            public static string Newsletter
            {
                get
                {
                    return GetResourceString("Newsletter");
                }
            }
            
            public static string nImagesAdded
            {
                get
                {
                    return GetResourceString("nImagesAdded");
                }
            }
            
            public static string nImagesRemoved
            {
                get
                {
                    return GetResourceString("nImagesRemoved");
                }
            }
            
            public static string ProjectCreated
            {
                get
                {
                    return GetResourceString("ProjectCreated");
                }
            }
            
            public static string ProjectName
            {
                get
                {
                    return GetResourceString("ProjectName");
                }
            }
            
            public static string RapidTemplate
            {
                get
                {
                    return GetResourceString("RapidTemplate");
                }
            }
            
            public static string RemoveImages
            {
                get
                {
                    return GetResourceString("RemoveImages");
                }
            }
            
            public static string Support
            {
                get
                {
                    return GetResourceString("Support");
                }
            }
            
            public static string ThreeDProductsTemplate
            {
                get
                {
                    return GetResourceString("ThreeDProductsTemplate");
                }
            }
            
            public static string Tutorial
            {
                get
                {
                    return GetResourceString("Tutorial");
                }
            }
            
            public static string TwoDProductsTemplate
            {
                get
                {
                    return GetResourceString("TwoDProductsTemplate");
                }
            }
            
            public static string WhatsNew
            {
                get
                {
                    return GetResourceString("WhatsNew");
                }
            }
        private static System.Collections.Generic.List<string> DontChangeStrings = new() {"OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"};
    }
}
