/*
 * Holds the user's alerting preferences, toast notifications and field-alias display, as
 * properties whose setters go through the base SetProperty, while ApplicationSettingsDefault hands
 * the base class the generated settings store; Save and GetAggregateErrorString only forward to
 * the base implementations.
 */
using System.Configuration;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Models
{
  internal class AlertingSettings : SettingsBase, IICAPUserSettings
  {
    internal override ApplicationSettingsBase ApplicationSettingsDefault => Properties.AlertingSettings.Default;
    private bool _showFieldAlias;
    /// <summary>
    /// Toast notifications start enabled for a new instance, whereas ShowFieldAlias starts false.
    /// </summary>
    private bool _toastNotificationsEnabled = true;

    #region Constructor
    public AlertingSettings() { }

    #endregion Constructor

    #region Public Properties

    public bool ToastNotificationsEnabled
    {
      get => _toastNotificationsEnabled;
      set => SetProperty(ref _toastNotificationsEnabled, value);
    }
    #endregion Public Properties

    #region Public Methods
    public void Save()
    {
      base.Save();
    }
    public string GetAggregateErrorString()
    {
      return base.GetAggregateErrorString();
    }
    public bool ShowFieldAlias
    {
      get => _showFieldAlias;
      set => SetProperty(ref _showFieldAlias, value);
    }
    #endregion Public Methods

    /// <summary>The configuration's (025's) list view choices: this part shows no such list, and its settings file keeps none.</summary>
    public int ListViewViewOption { get; set; }

    /// <summary>
    /// Like ListViewViewOption, a plain auto-property that bypasses SetProperty.
    /// </summary>
    public int ProjectCategorySort { get; set; }
  }
}
