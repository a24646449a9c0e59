namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class GetAttributeSetViewRes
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
        if ((GetAttributeSetViewRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.GetAttributeSetViewRes", typeof(GetAttributeSetViewRes).Assembly);
          GetAttributeSetViewRes.resourceMan = temp;
        }
        return GetAttributeSetViewRes.resourceMan;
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

      public static string AddLabel {
          get {
              return GetResourceString("AddLabel");
          }
      }
    
      public static string UpdateLabel {
          get {
              return GetResourceString("UpdateLabel");
          }
      }
  }
