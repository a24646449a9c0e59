namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

using System;
using System.Reflection;

internal class RichTextBoxEditor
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
        if ((RichTextBoxEditor.resourceMan == null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.RichTextBoxEditor", typeof(RichTextBoxEditor).Assembly);
          RichTextBoxEditor.resourceMan = temp;
        }
        return RichTextBoxEditor.resourceMan;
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

      public static string ApplyButton {
          get {
              return GetResourceString("ApplyButton");
          }
      }
    
      public static string ElraVoLabel {
          get {
              return GetResourceString("ElraVoLabel");
          }
      }
    
      public static string BoldTooltip {
          get {
              return GetResourceString("BoldTooltip");
          }
      }
    
      public static string CharsLeftLabel {
          get {
              return GetResourceString("CharsLeftLabel");
          }
      }
    
      public static string CloseTooltip {
          get {
              return GetResourceString("CloseTooltip");
          }
      }
    
      public static string ItalicsTooltip {
          get {
              return GetResourceString("ItalicsTooltip");
          }
      }
    
      public static string LinkTooltip {
          get {
              return GetResourceString("LinkTooltip");
          }
      }
    
      public static string UnderlineTooltip {
          get {
              return GetResourceString("UnderlineTooltip");
          }
      }
    
      public static string URLLabel {
          get {
              return GetResourceString("URLLabel");
          }
      }
    
      public static string Text {
          get {
              return GetResourceString("Text");
          }
      }
  }
