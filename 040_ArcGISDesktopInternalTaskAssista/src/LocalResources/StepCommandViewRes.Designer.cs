namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class StepCommandViewRes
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
        if ((StepCommandViewRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepCommandViewRes", typeof(StepCommandViewRes).Assembly);
          StepCommandViewRes.resourceMan = temp;
        }
        return StepCommandViewRes.resourceMan;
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

      public static string ApplyChangesMsg {
          get {
              return GetResourceString("ApplyChangesMsg");
          }
      }
    
      public static string CommandLabel {
          get {
              return GetResourceString("CommandLabel");
          }
      }
    
      public static string CommandTypeLabel {
          get {
              return GetResourceString("CommandTypeLabel");
          }
      }
    
      public static string EmbedDisabledDesc {
          get {
              return GetResourceString("EmbedDisabledDesc");
          }
      }
    
      public static string EmbedEnabledDesc {
          get {
              return GetResourceString("EmbedEnabledDesc");
          }
      }
    
      public static string EmbedLabel {
          get {
              return GetResourceString("EmbedLabel");
          }
      }
    
      public static string GetAttributesLabel {
          get {
              return GetResourceString("GetAttributesLabel");
          }
      }
    
      public static string GPToolLabel {
          get {
              return GetResourceString("GPToolLabel");
          }
      }
    
      public static string NoTypeLabel {
          get {
              return GetResourceString("NoTypeLabel");
          }
      }
    
      public static string ParametersLabel {
          get {
              return GetResourceString("ParametersLabel");
          }
      }
    
      public static string RestoreDefaultsLabel {
          get {
              return GetResourceString("RestoreDefaultsLabel");
          }
      }
    
      public static string RestoreDefaultsTooltip {
          get {
              return GetResourceString("RestoreDefaultsTooltip");
          }
      }
    
      public static string SelectedCommandLabel {
          get {
              return GetResourceString("SelectedCommandLabel");
          }
      }
    
      public static string SelectedGPToolLabel {
          get {
              return GetResourceString("SelectedGPToolLabel");
          }
      }
    
      public static string Title {
          get {
              return GetResourceString("Title");
          }
      }
    
      public static string AddAttributeLabel {
          get {
              return GetResourceString("AddAttributeLabel");
          }
      }

      public static string SelectCommand {
          get {
              return GetResourceString("SelectCommand");
          }
      }

      public static string SelectGPTool {
          get {
              return GetResourceString("SelectGPTool");
          }
      }

      public static string GPToolStartEditing {
          get {
              return GetResourceString("GPToolStartEditing");
          }
      }

      public static string GPToolStartEditingTooltip {
          get {
              return GetResourceString("GPToolStartEditingTooltip");
          }
      }
  }
