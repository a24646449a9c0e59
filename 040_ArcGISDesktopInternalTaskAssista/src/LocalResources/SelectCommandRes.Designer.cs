namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class SelectCommandRes
{

    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    private static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((SelectCommandRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.SelectCommandRes", typeof(SelectCommandRes).Assembly);
          SelectCommandRes.resourceMan = temp;
        }
        return SelectCommandRes.resourceMan;
      }
    }

      [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
      static string GetResourceString(string key, params string[] tokens)
      {
          var cu = System.Threading.Thread.CurrentThread.CurrentUICulture;
          // Resource Manager
          string resourceValue = ResourceManager.GetString(key, cu);

          // If Tokens were passed into this function, replace the tokens with their value.
          for (int i = 0; i < tokens.Length; i = i + 2)
              resourceValue = resourceValue.Replace(tokens[i], tokens[i + 1]);

          // Name substitutions based upon current executing FrameworkApplication name
          if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
          {
              try
              {
                  resourceValue = System.Text.RegularExpressions.Regex.Replace(resourceValue, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
              }
              catch { }
          }
          return resourceValue;
      }

      public static string CancelLabel {
          get {
              return GetResourceString("CancelLabel");
          }
      }
    
      public static string CloseLabel {
          get {
              return GetResourceString("CloseLabel");
          }
      }
    
      public static string CommandTitle {
          get {
              return GetResourceString("CommandTitle");
          }
      }
    
      public static string FindToolsLabel {
          get {
              return GetResourceString("FindToolsLabel");
          }
      }
    
      public static string GPTitle {
          get {
              return GetResourceString("GPTitle");
          }
      }
    
      public static string OkLabel {
          get {
              return GetResourceString("OkLabel");
          }
      }
  }
