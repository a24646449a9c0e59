using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings for the Editor
  /// </summary>
  public static class EditorSettings
  {
    /// <summary>
    /// Administrator setting to indicate if explicit start editing is required
    /// </summary>
    public static AdministratorSetting<bool> RequireExplicitStartEditing
    {
      // Every access runs a fresh ReadSetting lookup and nothing is cached here. A caller that
      // needs one stable value across an operation should read it once and keep the result.
      get 
      { 
        // The path string is the lookup key. Renaming the property does not change what is read,
        // but changing this string does.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/RequireExplicitStartEditing");
      }
    }

    /// <summary>
    /// Administrator setting to show the workspace dropdown
    /// </summary>
    public static AdministratorSetting<bool> SingleWorkspaceEdit
    {
      get
      {
        // The key is "Editing/SelectWorkspace", not the property name, so the configuration entry
        // is found under SelectWorkspace.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/SelectWorkspace");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the save dialog
    /// </summary>
    public static AdministratorSetting<bool> ShowSaveDialog
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/ShowSaveDialog");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the discard dialog
    /// </summary>
    public static AdministratorSetting<bool> ShowDiscardDialog
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/ShowDiscardDialog");
      }
    }

    /// <summary>
    /// Administrator setting to enforce custom attribute validation
    /// </summary>
    public static AdministratorSetting<bool> EnforceAttributeValidation
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/EnforceAttributeValidation");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the discard feature delete warning dialog
    /// </summary>
    public static AdministratorSetting<bool> WarnOnDelete
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/WarnOnDelete");
      }
    }

    /// <summary>
    /// Administrator setting to indicate if new layers from existing data should have the editable flag set to true
    /// </summary>
    public static AdministratorSetting<bool> NewLayersEditable
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/NewLayersEditable");
      }
    }

    /// <summary>
    /// Administrator setting to indicate if the user should be prompted to save edits on editing completion
    /// </summary>
    public static AdministratorSetting<string> AutoSaveEdits
    {
      get
      {
        // Read as a string, not a bool, so callers get the raw setting text and must interpret it
        // themselves.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Editing/AutoSaveEdits");
      }
    }

    /// <summary>
    /// Administrator setting to indicate if an explicit save edits step is required
    /// </summary>
    public static AdministratorSetting<bool> SaveWithProject
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/SaveWithProject");
      }
    }

    /// <summary>
    /// Administrator setting to warn a user before changing a subtype
    /// </summary>
    public static AdministratorSetting<bool> WarnOnSubtypeChange
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/WarnOnSubtypeChange");
      }
    }

    /// <summary>
    ///  Administrator setting to initialize the new default value of the feature's subtype when changed. This is specific to the attribute inspector
    /// </summary>
    public static AdministratorSetting<bool> InitializeDefaultValueSubtype
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/InitializeDefaultValueSubtype");
      }
    }

    /// <summary>
    /// Administration setting to warn a user when discarding attribute edits from the attribute inspector
    /// </summary>
    public static AdministratorSetting<string> WarnOnDiscardAttribute
    {
      get
      {
        // Typed as a string like AutoSaveEdits. A caller that treats it as on or off must handle
        // whatever text the setting holds.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Editing/WarnOnDiscardAttribute");
      }
    }

    /// <summary>
    /// Administrator setting to indicate whether selected vertices of polylines and polygons will be stretched during Move operations
    /// </summary>
    public static AdministratorSetting<bool> StretchVertices
    {
      get
      {
        // StretchVertices and StretchTopology are separate keys, and each is read on its own.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/StretchVertices");
      }
    }

    /// <summary>
    /// Administrator setting to indicate whether connected poylines edges will be stretched during Move operations
    /// </summary>
    public static AdministratorSetting<bool> StretchTopology
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/StretchTopology");
      }
    }

    /// <summary>
    /// Administrator setting to warn a user before discarding geometry edits
    /// </summary>
    public static AdministratorSetting<string> WarnOnDiscardGeometry
    {
      get
      {
        // String-typed, matching WarnOnDiscardAttribute rather than the bool-typed warning
        // settings in this class.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Editing/WarnOnDiscardGeometry");
      }
    }

    /// <summary>
    /// Administrator setting to control if the post paste action
    /// </summary>
    public static AdministratorSetting<bool> MoveToolActivationAfterPaste
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/MoveToolActivationAfterPaste");
      }
    }

    /// <summary>
    /// Administrator setting to show/hide the Attributes Inspector tab 'Apply'/'Cancel' buttons
    /// </summary>
    public static AdministratorSetting<bool> AutoApplyAttributes
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/AutoApplyAttributes");
      }
    }

    /// <summary>
    /// Administrator setting to control the selection of layer when clicking on a contents pane node
    /// </summary>
    public static AdministratorSetting<bool> SelectLayerNodeAttributes
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Editing/SelectLayerNodeAttributes");
      }
    }
  }
}
