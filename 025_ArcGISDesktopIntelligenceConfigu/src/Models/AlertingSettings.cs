using System.Configuration;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// The configuration's user preferences, kept through Properties.AlertingSettings.Default: loaded
  /// by the module, saved on each valid change.
  /// </summary>
  internal class AlertingSettings : SettingsBase, IICAPUserSettings
  {
    internal override ApplicationSettingsBase ApplicationSettingsDefault => Properties.AlertingSettings.Default;

    private bool _showFieldAlias;
    /// <summary>
    /// Toast notifications are on unless turned off.
    /// </summary>
    private bool _toastNotificationsEnabled = true;
    private int _listViewViewOption;
    private int _projectCategorySort;

    public bool ToastNotificationsEnabled
    {
      get => _toastNotificationsEnabled;
      set => SetProperty(ref _toastNotificationsEnabled, value);
    }

    public bool ShowFieldAlias
    {
      get => _showFieldAlias;
      set => SetProperty(ref _showFieldAlias, value);
    }

    /// <summary>
    /// A <see cref="Enums.ListViewViewOption"/> held as an int.
    /// </summary>
    public int ListViewViewOption
    {
      get => _listViewViewOption;
      set => SetProperty(ref _listViewViewOption, value);
    }

    /// <summary>
    /// A <see cref="Enums.ProjectCategorySort"/> held as an int.
    /// </summary>
    public int ProjectCategorySort
    {
      get => _projectCategorySort;
      set => SetProperty(ref _projectCategorySort, value);
    }

    /// <summary>
    /// Public entry point to the base save so it can be reached through the interface.
    /// </summary>
    public new void Save() => base.Save();

    public new string GetAggregateErrorString() => base.GetAggregateErrorString();
  }
}
