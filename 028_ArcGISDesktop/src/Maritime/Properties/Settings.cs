using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace ArcGIS.Desktop.Maritime.Properties
{
  /// <summary>
  /// User settings of the maritime charting extension.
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
    /// Minimum display scale in the compilation scale band.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("2000")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public int MinimumDisplayScale
    {
      get
      {
        return (int)this["MinimumDisplayScale"];
      }
      set
      {
        this["MinimumDisplayScale"] = value;
      }
    }

    /// <summary>
    /// Maximum display scale in the compilation scale band.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("1000")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public int MaximumDisplayScale
    {
      get
      {
        return (int)this["MaximumDisplayScale"];
      }
      set
      {
        this["MaximumDisplayScale"] = value;
      }
    }

    /// <summary>
    /// Indicates whether the minimum display scale
    /// is null in the compilation scale band.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("False")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public bool MinimumDisplayScaleIsNull
    {
      get
      {
        return (bool)this["MinimumDisplayScaleIsNull"];
      }
      set
      {
        this["MinimumDisplayScaleIsNull"] = value;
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
    /// Expanded state of the Attribute Groups in the Attribute Editor.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    [SettingsManageability(SettingsManageability.Roaming)]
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
    /// Expanded state of the groups in the display properties of the compilation scales.
    /// </summary>
    [UserScopedSetting]
    [DebuggerNonUserCode]
    [DefaultSettingValue("")]
    [SettingsManageability(SettingsManageability.Roaming)]
    public string MCSDisplayGroupsExpandedState
    {
      get
      {
        return (string)this["MCSDisplayGroupsExpandedState"];
      }
      set
      {
        this["MCSDisplayGroupsExpandedState"] = value;
      }
    }
  }
}
