namespace ArcGIS.Desktop.FullMotionVideo.LocalResources
{
  using System;
  
  
  internal class FMVVideoSearchResources
  {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static global::System.Resources.ResourceManager ResourceManager
    {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVVideoSearchResources", typeof(FMVVideoSearchResources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
        global::System.Globalization.CultureInfo resourceCulture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;

        string val = ResourceManager.GetString(key, resourceCulture);

        for (int i = 0; i < tokens.Length; i+=2)
        {
            val = val.Replace(tokens[i], tokens[i + 1]);
        }

        if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
        {
            try
            {
                val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
            }
            catch
            {
            }
        }

        return val;
    }
    
    public static string AddFeatureClasses
    {
      get
      {
        return GetResourceString("AddFeatureClasses");
      }
    }
    
    public static string AddFolders
    {
      get
      {
        return GetResourceString("AddFolders");
      }
    }
    
    public static string AddToCurrentMap
    {
      get
      {
        return GetResourceString("AddToCurrentMap");
      }
    }
    
    public static string AddVideoOrFolder
    {
      get
      {
        return GetResourceString("AddVideoOrFolder");
      }
    }
    
    public static string AddVideos
    {
      get
      {
        return GetResourceString("AddVideos");
      }
    }
    
    public static string BeginTimestamp
    {
      get
      {
        return GetResourceString("BeginTimestamp");
      }
    }
    
    public static string BoundingBox
    {
      get
      {
        return GetResourceString("BoundingBox");
      }
    }
    
    public static string CurrentMapExtent
    {
      get
      {
        return GetResourceString("CurrentMapExtent");
      }
    }
    
    public static string EndDate
    {
      get
      {
        return GetResourceString("EndDate");
      }
    }
    
    public static string EndTimestamp
    {
      get
      {
        return GetResourceString("EndTimestamp");
      }
    }
    
    public static string Feature
    {
      get
      {
        return GetResourceString("Feature");
      }
    }
    
    public static string FeatureClass
    {
      get
      {
        return GetResourceString("FeatureClass");
      }
    }
    
    public static string Folder
    {
      get
      {
        return GetResourceString("Folder");
      }
    }
    
    public static string InputFiles
    {
      get
      {
        return GetResourceString("InputFiles");
      }
    }
    
    public static string LowerRight
    {
      get
      {
        return GetResourceString("LowerRight");
      }
    }
    
    public static string Path
    {
      get
      {
        return GetResourceString("Path");
      }
    }
    
    public static string RemoveVideoOrFolder
    {
      get
      {
        return GetResourceString("RemoveVideoOrFolder");
      }
    }
    
    public static string Search
    {
      get
      {
        return GetResourceString("Search");
      }
    }
    
    public static string SearchByDate
    {
      get
      {
        return GetResourceString("SearchByDate");
      }
    }
    
    public static string SearchByExtent
    {
      get
      {
        return GetResourceString("SearchByExtent");
      }
    }
    
    public static string SelectedFeatures
    {
      get
      {
        return GetResourceString("SelectedFeatures");
      }
    }
    
    public static string SelectExtent
    {
      get
      {
        return GetResourceString("SelectExtent");
      }
    }
    
    public static string StartDate
    {
      get
      {
        return GetResourceString("StartDate");
      }
    }
    
    public static string UpperLeft
    {
      get
      {
        return GetResourceString("UpperLeft");
      }
    }
    
    public static string Video
    {
      get
      {
        return GetResourceString("Video");
      }
    }
    
    public static string VideoFilename
    {
      get
      {
        return GetResourceString("VideoFilename");
      }
    }
  }
}
