namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class StepActionsViewRes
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
        if ((StepActionsViewRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepActionsViewRes", typeof(StepActionsViewRes).Assembly);
          StepActionsViewRes.resourceMan = temp;
        }
        return StepActionsViewRes.resourceMan;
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

      public static string ActionGetAttributes {
          get {
              return GetResourceString("ActionGetAttributes");
          }
      }
    
      public static string ActionQA {
          get {
              return GetResourceString("ActionQA");
          }
      }
    
      public static string ActionSelection {
          get {
              return GetResourceString("ActionSelection");
          }
      }
    
      public static string ActionCalcAttributes {
          get {
              return GetResourceString("ActionCalcAttributes");
          }
      }
    
      public static string EditTooltip {
          get {
              return GetResourceString("EditTooltip");
          }
      }
    
      public static string AddAction {
          get {
              return GetResourceString("AddAction");
          }
      }
    
      public static string CommandLabel {
          get {
              return GetResourceString("CommandLabel");
          }
      }
    
      public static string EmptyCommandLabel {
          get {
              return GetResourceString("EmptyCommandLabel");
          }
      }
    
      public static string GeoprocessingLabel {
          get {
              return GetResourceString("GeoprocessingLabel");
          }
      }
    
      public static string OnEnterLabel {
          get {
              return GetResourceString("OnEnterLabel");
          }
      }
    
      public static string OnEnterName {
          get {
              return GetResourceString("OnEnterName");
          }
      }
    
      public static string OnEnterTooltip {
          get {
              return GetResourceString("OnEnterTooltip");
          }
      }
    
      public static string OnExecutionLabel {
          get {
              return GetResourceString("OnExecutionLabel");
          }
      }
    
      public static string OnExecutionName {
          get {
              return GetResourceString("OnExecutionName");
          }
      }
    
      public static string OnExecutionTooltip {
          get {
              return GetResourceString("OnExecutionTooltip");
          }
      }
    
      public static string OnExitLabel {
          get {
              return GetResourceString("OnExitLabel");
          }
      }
    
      public static string OnExitName {
          get {
              return GetResourceString("OnExitName");
          }
      }
    
      public static string OnExitTooltip {
          get {
              return GetResourceString("OnExitTooltip");
          }
      }
    
      public static string RecordTooltip {
          get {
              return GetResourceString("RecordTooltip");
          }
      }
    
      public static string ResetTooltip {
          get {
              return GetResourceString("ResetTooltip");
          }
      }

      public static string DeleteTooltip {
          get {
              return GetResourceString("DeleteTooltip");
          }
      }

      public static string ApplySelectionLabel {
          get {
              return GetResourceString("ApplySelectionLabel");
          }
      }
    
      public static string ClearSelectionLabel {
          get {
              return GetResourceString("ClearSelectionLabel");
          }
      }
    
      public static string InvalidSelectionLabel {
          get {
              return GetResourceString("InvalidSelectionLabel");
          }
      }
    
      public static string CreateSelectionLabel {
          get {
              return GetResourceString("CreateSelectionLabel");
          }
      }
    
      public static string ActionInvalid {
          get {
              return GetResourceString("ActionInvalid");
          }
      }
    
      public static string CustomSelectionLabel {
          get {
              return GetResourceString("CustomSelectionLabel");
          }
      }
    
      public static string AdditionalActionsLabel {
          get {
              return GetResourceString("AdditionalActionsLabel");
          }
      }
    
      public static string SetCommandLabel {
          get {
              return GetResourceString("SetCommandLabel");
          }
      }
    
      public static string CalcFieldLabel {
          get {
              return GetResourceString("CalcFieldLabel");
          }
      }
    
      public static string ActionCopyAttributes {
          get {
              return GetResourceString("ActionCopyAttributes");
          }
      }
    
      public static string StepCopyAttributesLabel {
          get {
              return GetResourceString("StepCopyAttributesLabel");
          }
      }
    
      public static string InvalidCopyAttributeLabel {
          get {
              return GetResourceString("InvalidCopyAttributeLabel");
          }
      }
    
      public static string InvalidCalculateFieldLabel {
          get {
              return GetResourceString("InvalidCalculateFieldLabel");
          }
      }
    
      public static string InvalidQALabel {
          get {
              return GetResourceString("InvalidQALabel");
          }
      }
    
      public static string StepQASqlLabel {
          get {
              return GetResourceString("StepQASqlLabel");
          }
      }
    
      public static string StepQAArcadeLabel {
          get {
              return GetResourceString("StepQAArcadeLabel");
          }
      }
  }
