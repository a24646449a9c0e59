using System.Configuration;

namespace ArcGIS.Desktop.GAWizard.Properties
{
  /// <summary>The wizard's user settings: the method last picked on the create-method page.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("0")]
    public int selected_method
    {
      get => (int)this[nameof(selected_method)];
      set => this[nameof(selected_method)] = value;
    }
  }
}
