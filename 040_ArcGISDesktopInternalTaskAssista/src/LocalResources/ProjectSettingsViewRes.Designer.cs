namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class ProjectSettingsViewRes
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
        if ((ProjectSettingsViewRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.ProjectSettingsViewRes", typeof(ProjectSettingsViewRes).Assembly);
          ProjectSettingsViewRes.resourceMan = temp;
        }
        return ProjectSettingsViewRes.resourceMan;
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

      public static string BrowseTooltip {
          get {
              return GetResourceString("BrowseTooltip");
          }
      }
    
      public static string CreateHistoryTableLabel {
          get {
              return GetResourceString("CreateHistoryTableLabel");
          }
      }
    
      public static string EnableHistoryLabel {
          get {
              return GetResourceString("EnableHistoryLabel");
          }
      }
    
      public static string GDBDoesNotExistMsg {
          get {
              return GetResourceString("GDBDoesNotExistMsg");
          }
      }
    
      public static string GeodatabaseLabel {
          get {
              return GetResourceString("GeodatabaseLabel");
          }
      }
    
      public static string HistoryHeading {
          get {
              return GetResourceString("HistoryHeading");
          }
      }
    
      public static string InvalidGDBTitle {
          get {
              return GetResourceString("InvalidGDBTitle");
          }
      }
    
      public static string Loading {
          get {
              return GetResourceString("Loading");
          }
      }
    
      public static string NewHistoryTable {
          get {
              return GetResourceString("NewHistoryTable");
          }
      }
    
      public static string OptionsLink {
          get {
              return GetResourceString("OptionsLink");
          }
      }
    
      public static string SelectGDBTitle {
          get {
              return GetResourceString("SelectGDBTitle");
          }
      }
    
      public static string TableLabel {
          get {
              return GetResourceString("TableLabel");
          }
      }
    
      public static string TaskSettingsHeader {
          get {
              return GetResourceString("TaskSettingsHeader");
          }
      }
  }
