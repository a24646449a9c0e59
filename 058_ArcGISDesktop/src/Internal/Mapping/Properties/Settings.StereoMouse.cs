using System.Collections.Specialized;
using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>The 3D mouse settings: the model, its button mapping, the commands the user added and the wheel direction.</summary>
  internal sealed partial class Settings
  {
    /// <summary>The 3D mouse model (a MouseType number).</summary>
    [UserScopedSetting, DefaultSettingValue("4")]
    public int Default3DMouseType
    {
      get => (int)this[nameof(Default3DMouseType)];
      set => this[nameof(Default3DMouseType)] = value;
    }

    /// <summary>The 3D mouse's button mapping (the device manager's JSON; empty: the devices' own mapping).</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string StereoMouseButtonMapping
    {
      get => (string)this[nameof(StereoMouseButtonMapping)];
      set => this[nameof(StereoMouseButtonMapping)] = value;
    }

    /// <summary>The ids of the commands the user added to the 3D mouse's command list.</summary>
    [UserScopedSetting]
    public StringCollection StereoMouseCommandsList
    {
      get => (StringCollection)this[nameof(StereoMouseCommandsList)];
      set => this[nameof(StereoMouseCommandsList)] = value;
    }

    /// <summary>Whether the 3D mouse's wheel scrolls the other way.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool StereoMouseInvertWheelScrolling
    {
      get => (bool)this[nameof(StereoMouseInvertWheelScrolling)];
      set => this[nameof(StereoMouseInvertWheelScrolling)] = value;
    }
  }
}
