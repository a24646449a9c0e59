using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  /// <summary>The font the glyph picker last chose, which it opens with when given none.</summary>
  internal sealed partial class Settings
  {
    [UserScopedSetting, DefaultSettingValue("")]
    public string LastChosenFontName
    {
      get => (string)this[nameof(LastChosenFontName)];
      set => this[nameof(LastChosenFontName)] = value;
    }
  }
}
