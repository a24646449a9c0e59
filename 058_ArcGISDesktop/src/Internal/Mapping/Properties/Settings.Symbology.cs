using System.Configuration;

namespace ArcGIS.Desktop.Internal.Mapping.Properties
{
  internal sealed partial class Settings
  {
    /// <summary>Where the glyph picker was last closed (its window placement text).</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string GlyphPickerPlacement
    {
      get => (string)this[nameof(GlyphPickerPlacement)];
      set => this[nameof(GlyphPickerPlacement)] = value;
    }

    /// <summary>Where the import layers from symbol picker was last closed (its window placement text).</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string ImportLayersFromSymbolPickerPlacement
    {
      get => (string)this[nameof(ImportLayersFromSymbolPickerPlacement)];
      set => this[nameof(ImportLayersFromSymbolPickerPlacement)] = value;
    }

    /// <summary>Where the style references window was last closed (its window placement text).</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string StyleReferencesPlacement
    {
      get => (string)this[nameof(StyleReferencesPlacement)];
      set => this[nameof(StyleReferencesPlacement)] = value;
    }
  }
}
