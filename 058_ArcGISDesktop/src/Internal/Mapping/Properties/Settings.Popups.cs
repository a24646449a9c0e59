using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>The pop-ups' look: the classic styling instead of the themed one, and whether the dark theme is followed.</summary>
  internal sealed partial class Settings
  {
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool PopupUseClassicStyling
    {
      get => (bool)this[nameof(PopupUseClassicStyling)];
      set => this[nameof(PopupUseClassicStyling)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool PopupHonorDarkTheme
    {
      get => (bool)this[nameof(PopupHonorDarkTheme)];
      set => this[nameof(PopupHonorDarkTheme)] = value;
    }
  }
}
