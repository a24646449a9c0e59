namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Blogs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.Blogs", typeof(Blogs).Assembly);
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
        
    
            public static string Blog1 {
                get {
                    return GetResourceString("Blog1");
                }
            }
            
            public static string Blog1Desc {
                get {
                    return GetResourceString("Blog1Desc");
                }
            }
            
            public static string Blog2 {
                get {
                    return GetResourceString("Blog2");
                }
            }
            
            public static string Blog2Desc {
                get {
                    return GetResourceString("Blog2Desc");
                }
            }
            
            public static string Blog3 {
                get {
                    return GetResourceString("Blog3");
                }
            }
            
            public static string Blog3Desc {
                get {
                    return GetResourceString("Blog3Desc");
                }
            }
        private static System.Collections.Generic.List<string> DontChangeStrings = new() {"OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"};
    }
}
