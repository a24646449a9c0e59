namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class OperationsRes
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
        if ((OperationsRes.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.OperationsRes", typeof(OperationsRes).Assembly);
          OperationsRes.resourceMan = temp;
        }
        return OperationsRes.resourceMan;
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

      public static string CategoryTaskDesigning {
          get {
              return GetResourceString("CategoryTaskDesigning");
          }
      }
    
      public static string CategoryTasks {
          get {
              return GetResourceString("CategoryTasks");
          }
      }
    
      public static string DeletePalette {
          get {
              return GetResourceString("DeletePalette");
          }
      }
    
      public static string DeleteStep {
          get {
              return GetResourceString("DeleteStep");
          }
      }
    
      public static string DeleteTask {
          get {
              return GetResourceString("DeleteTask");
          }
      }
    
      public static string DeleteTaskGroup {
          get {
              return GetResourceString("DeleteTaskGroup");
          }
      }
    
      public static string MoveGroup {
          get {
              return GetResourceString("MoveGroup");
          }
      }
    
      public static string MoveGroups {
          get {
              return GetResourceString("MoveGroups");
          }
      }
    
      public static string MoveStep {
          get {
              return GetResourceString("MoveStep");
          }
      }
    
      public static string MoveSteps {
          get {
              return GetResourceString("MoveSteps");
          }
      }
    
      public static string MoveTask {
          get {
              return GetResourceString("MoveTask");
          }
      }
    
      public static string MoveTasks {
          get {
              return GetResourceString("MoveTasks");
          }
      }
    
      public static string NewPalette {
          get {
              return GetResourceString("NewPalette");
          }
      }
    
      public static string NewStep {
          get {
              return GetResourceString("NewStep");
          }
      }
    
      public static string NewTask {
          get {
              return GetResourceString("NewTask");
          }
      }
    
      public static string NewTaskGroup {
          get {
              return GetResourceString("NewTaskGroup");
          }
      }
    
      public static string PastePalette {
          get {
              return GetResourceString("PastePalette");
          }
      }
    
      public static string PasteStep {
          get {
              return GetResourceString("PasteStep");
          }
      }
    
      public static string PasteTask {
          get {
              return GetResourceString("PasteTask");
          }
      }
    
      public static string PasteTaskGroup {
          get {
              return GetResourceString("PasteTaskGroup");
          }
      }
    
      public static string RemoveResource {
          get {
              return GetResourceString("RemoveResource");
          }
      }
    
      public static string RenameGroup {
          get {
              return GetResourceString("RenameGroup");
          }
      }
    
      public static string RenamePalette {
          get {
              return GetResourceString("RenamePalette");
          }
      }
    
      public static string RenameStep {
          get {
              return GetResourceString("RenameStep");
          }
      }
    
      public static string RenameTask {
          get {
              return GetResourceString("RenameTask");
          }
      }
    
      public static string RenameTaskFile {
          get {
              return GetResourceString("RenameTaskFile");
          }
      }
    
      public static string UpdatePalette {
          get {
              return GetResourceString("UpdatePalette");
          }
      }
    
      public static string UpdateResource {
          get {
              return GetResourceString("UpdateResource");
          }
      }

      public static string UpdateStep {
          get {
              return GetResourceString("UpdateStep");
          }
      }
    
      public static string UpdateTask {
          get {
              return GetResourceString("UpdateTask");
          }
      }
    
      public static string UpdateTaskFile {
          get {
              return GetResourceString("UpdateTaskFile");
          }
      }
    
      public static string UpdateTaskGroup {
          get {
              return GetResourceString("UpdateTaskGroup");
          }
      }
  }
