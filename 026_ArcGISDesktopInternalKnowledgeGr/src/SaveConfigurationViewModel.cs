using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class SaveConfigurationViewModel : ViewModelBase, IDataErrorInfo
  {
    #region Private properties

    #region Fields

    /// <summary>
    /// NewConfigurationName holds the combo box text; ConfigurationName holds the selected list
    /// item.
    /// </summary>
    private string _title, _newConfigurationName, _configurationName;   

    readonly ObservableCollection<string> _configurationNames = new ObservableCollection<string>();

  
    private bool? _dialogResult;

    private ICommand _okCommand;


    private string _error = string.Empty;

    #endregion Fields

    #endregion Private properties

    #region Contructor

    public SaveConfigurationViewModel(string preselectedConfiguration, List<string> existingConfigurationNames)
    {
      Title = Resources.Ltp_SaveConfigurationDialogCaption;
      _configurationNames.AddRange(existingConfigurationNames);

      if (!string.IsNullOrEmpty(preselectedConfiguration))
      {
        NewConfigurationName = preselectedConfiguration;
        ConfigurationName = preselectedConfiguration;
      }
    }

    #endregion

    #region Public properties

    public string Title
    {
      get { return _title; }
      set { SetProperty(ref _title, value, () => Title); }
    }

    /// <summary>
    /// Gets or sets the name of the new configuration
    /// </summary>
    public string NewConfigurationName
    {
      get
      {
        return _newConfigurationName;
      }
      // When the typed name matches an existing entry ignoring case, the field is first reset to
      // the stored spelling; SetProperty then compares the incoming value against that spelling.
      set
      {
        // If the user switches from edit to new mode, a configuration name from the list
        // may have already been entered and should not be overwritten
        if (!IsNewConfiguration)
        {
          _newConfigurationName = GetOriginalConfigurationName();
        }

        SetProperty(ref _newConfigurationName, value, () => NewConfigurationName);
      }
    }

    /// <summary>
    /// Gets a values indicating whether the action is applied to a new configuration
    /// </summary>
    public bool IsNewConfiguration
    {
      get
      {
        // If a new configuration with a unique name is entered, this is a new configuration and not just a rename
        return !_configurationNames.Contains(_newConfigurationName, StringComparer.CurrentCultureIgnoreCase);
      }
    }

    /// <summary>
    /// Gets or sets the name of the configuration
    /// </summary>
    public string ConfigurationName
    {
      get
      {
        return _configurationName;
      }
      set
      {
        SetProperty(ref _configurationName, value, () => ConfigurationName);
      }
    }

    /// <summary>
    /// Gets all known selectable configurations
    /// </summary>
    public ObservableCollection<string> ConfigurationNames
    {
      get { return _configurationNames; }
    }

    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        {
          // Executing only sets DialogResult to true; the window is expected to react to that
          // property change.
          _okCommand = new RelayCommand(() => { DialogResult = true; }, () => !string.IsNullOrEmpty(_newConfigurationName) && string.IsNullOrEmpty(_error), true, true);
        }

        return _okCommand;
      }
    }

    private string GetOriginalConfigurationName()
    {
      // Returns null when no existing name matches, which also clears the field in the setter
      // above.
      return _configurationNames.FirstOrDefault(cfg => string.Equals(cfg, _newConfigurationName, StringComparison.CurrentCultureIgnoreCase));
    }

    #endregion

    #region Dialog result handling

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    #endregion

    #region Validation

    public string Error => _error;

    /// <summary>
    /// The binding queries this with ValidatesOnDataErrors; each call first clears the shared
    /// error, so Error reflects only the most recently checked property.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        _error = string.Empty;

        if (propertyName == "NewConfigurationName")
        {
          if (string.IsNullOrEmpty(_newConfigurationName))
          {
            _error = Resources.Ltp_ConfigurationNameEmptyMessage;
          }
          else if (Utilities.GetContainsFilePathCharacters(_newConfigurationName))
          {
            _error = Resources.Ltp_ConfigurationNameInvalidMessage;
          }
        }
        else if (propertyName == "ConfigurationName")
        {
          // If no configuration has been selected and the new configuration name
          // is also empty, this configuration is not saveable
          if (string.IsNullOrEmpty(_configurationName) && string.IsNullOrEmpty(_newConfigurationName))
          {
            _error = Resources.Ltp_ConfigurationNameEmptyMessage;
          }
        }

        // Raised on every query so the view recomputes the OK button state.
        NotifyPropertyChanged("Error");
        return _error;
      }
    }

    #endregion
  }
}
