using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
  /// <summary>
  /// Per-user preferences of the intelligence tools, with validation errors.
  /// </summary>
  internal interface IICAPUserSettings
  {
    /// <summary>
    /// Whether fields are shown by their alias instead of their name.
    /// </summary>
    bool ShowFieldAlias { get; set; }

    /// <summary>
    /// Whether a toast notification is shown when long running work completes.
    /// </summary>
    bool ToastNotificationsEnabled { get; set; }

    /// <summary>
    /// Saves the settings to the user settings file.
    /// </summary>
    void Save();

    bool HasErrors { get; }

    /// <summary>
    /// All errors of the settings as one string.
    /// </summary>
    string GetAggregateErrorString();

    event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
  }
}
