using System.Configuration;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The charts' options that the field lists follow: field aliases shown, and the fields' order.</summary>
  internal class ChartOptions : PropertyChangedBase
  {
    private bool _fieldsShowAlias;
    private int _fieldsSorting;

    public bool FieldsShowAlias { get => _fieldsShowAlias; set => SetProperty(ref _fieldsShowAlias, value); }

    public int FieldsSorting { get => _fieldsSorting; set => SetProperty(ref _fieldsSorting, value); }

    /// <summary>Takes the values the user saved.</summary>
    public void LoadFromProfile()
    {
      FieldsShowAlias = Settings.Default.FieldsShowAlias;
      FieldsSorting = Settings.Default.FieldsSorting;
    }

    /// <summary>The options as the user saved them; no file gives other defaults than the types' own.</summary>
    private sealed class Settings : ApplicationSettingsBase
    {
      public static Settings Default { get; } = (Settings)Synchronized(new Settings());

      [UserScopedSetting, DefaultSettingValue("False")]
      public bool FieldsShowAlias => (bool)this[nameof(FieldsShowAlias)];

      [UserScopedSetting, DefaultSettingValue("0")]
      public int FieldsSorting => (int)this[nameof(FieldsSorting)];
    }
  }
}
