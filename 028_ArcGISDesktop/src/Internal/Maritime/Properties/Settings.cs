using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Maritime.Properties
{
  /// <summary>
  /// User settings of the maritime charting extension read by its newer classes.
  /// </summary>
  [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.3.0.0")]
  internal sealed partial class Settings : ApplicationSettingsBase
  {
    private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));
    public static Settings Default
    {
      get
      {
        return defaultInstance;
      }
    }

    /// <summary>
    /// Compilation scale given to new S-100 rows.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("2000")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public int CompilationScale
    {
      get
      {
        return (int)this["CompilationScale"];
      }
      set
      {
        this["CompilationScale"] = value;
      }
    }

    /// <summary>
    /// Minimum compilation scale given to new S-100 rows.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("1000")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public int MinimumCompilationScale
    {
      get
      {
        return (int)this["MinimumCompilationScale"];
      }
      set
      {
        this["MinimumCompilationScale"] = value;
      }
    }

    /// <summary>
    /// Compilation scale of S-57 features.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("1")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public int S57CompilationScale
    {
      get
      {
        return (int)this["S57CompilationScale"];
      }
      set
      {
        this["S57CompilationScale"] = value;
      }
    }

    /// <summary>
    /// Options of the S-58 error manager, one string separated by semicolons.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public string S58ErrorManagerOptions
    {
      get
      {
        return (string)this["S58ErrorManagerOptions"];
      }
      set
      {
        this["S58ErrorManagerOptions"] = value;
      }
    }

    /// <summary>
    /// Which attribute groups the S-57 attribute editor shows expanded: name@True or name@False,
    /// the groups separated by '!'.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    public string AttributeGroupsExpandedState
    {
      get
      {
        return (string)this["AttributeGroupsExpandedState"];
      }
      set
      {
        this["AttributeGroupsExpandedState"] = value;
      }
    }

    /// <summary>
    /// Path of the geodatabase (a file geodatabase folder or a database connection file) that holds
    /// the object relationship (FREL) and collection tables; empty until the user names one.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public string ObjectRelationshipWorkspace
    {
      get
      {
        return (string)this["ObjectRelationshipWorkspace"];
      }
      set
      {
        this["ObjectRelationshipWorkspace"] = value;
      }
    }
  }
}
