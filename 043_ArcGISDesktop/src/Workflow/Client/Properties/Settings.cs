using System.Collections.Specialized;
using System.Configuration;

namespace ArcGIS.Desktop.Workflow.Client.Properties
{
  /// <summary>The workflow client's roaming user settings: the links that steps may open without asking.</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, SettingsManageability(SettingsManageability.Roaming)]
    public StringCollection AllowedLinks
    {
      get => (StringCollection)this[nameof(AllowedLinks)];
      set => this[nameof(AllowedLinks)] = value;
    }
  }
}
