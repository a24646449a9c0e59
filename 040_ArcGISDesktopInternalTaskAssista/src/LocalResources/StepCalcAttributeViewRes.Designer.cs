namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class StepCalcAttributeViewRes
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
        if ((StepCalcAttributeViewRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepCalcAttributeViewRes", typeof(StepCalcAttributeViewRes).Assembly);
          StepCalcAttributeViewRes.resourceMan = temp;
        }
        return StepCalcAttributeViewRes.resourceMan;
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

      public static string ExpressionTypeLabel {
          get {
              return GetResourceString("ExpressionTypeLabel");
          }
      }
    
      public static string FieldArcade {
          get {
              return GetResourceString("FieldArcade");
          }
      }
    
      public static string FieldPython {
          get {
              return GetResourceString("FieldPython");
          }
      }

      public static string ApplyChangesMsg {
          get {
              return GetResourceString("ApplyChangesMsg");
          }
      }
    
      public static string DoneLabel {
          get {
              return GetResourceString("DoneLabel");
          }
      }
    
      public static string FieldLabel {
          get {
              return GetResourceString("FieldLabel");
          }
      }
    
      public static string InputLabel {
          get {
              return GetResourceString("InputLabel");
          }
      }
    
      public static string TableLabel {
          get {
              return GetResourceString("TableLabel");
          }
      }
    
      public static string TaskVariables {
          get {
              return GetResourceString("TaskVariables");
          }
      }
    
      public static string Title {
          get {
              return GetResourceString("Title");
          }
      }
    
      public static string TitleExec {
          get {
              return GetResourceString("TitleExec");
          }
      }
    
      public static string TitlePost {
          get {
              return GetResourceString("TitlePost");
          }
      }
    
      public static string TitlePre {
          get {
              return GetResourceString("TitlePre");
          }
      }
  }
