/*
 * Backs a save dialog for a data model design. The caller passes in investigation entries and
 * saved configuration entries. The view model narrows the configuration names to the chosen
 * investigation, validates the typed name through IDataErrorInfo, and reports the choice through
 * DialogResult and IsDiscarded. Choosing a TargetInvestigation refills Configurations, which
 * IsNewConfiguration, GetOriginalConfigurationName and the constructor's preselection all read.
 * Validation writes its message into the shared _error field, and the save command's enablement
 * reads that field, so the most recently validated property decides whether saving is allowed.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using QuaneniaSoftware.Windows.Extensions;
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class SaveDMVConfigurationViewModel : ViewModelBase, IDataErrorInfo
	{
        #region Private Fields

        private ObservableCollection<DataModelVisualizationConfigurationInfo> _investigations = new ObservableCollection<DataModelVisualizationConfigurationInfo>();

        /// <summary>
        /// Holds the names of configurations that belong to the current TargetInvestigation only,
        /// and is rebuilt from _configurationInfos each time that property is set.
        /// </summary>
        private ObservableCollection<string> _configurations = new ObservableCollection<string>();

        /// <summary>
        /// Holds the configuration entries for every investigation; it is filled once in the
        /// constructor and filtered into _configurations.
        /// </summary>
        private List<DataModelVisualizationConfigurationInfo> _configurationInfos = new List<DataModelVisualizationConfigurationInfo>();

        /// <summary>
        /// Holds the message from the most recent indexer call; an empty string means that check
        /// passed.
        /// </summary>
        private string _error = string.Empty;

        private string _title;

        private string _newConfigurationName;

        private bool _isDiscarded;

        private bool _showDiscardOption;

        private bool _showCancelOption;

        private bool _showUserHint;

        private DataModelVisualizationConfigurationInfo _targetInvestigation;

        private string _configuration;

        private bool _hasInvestigation;

        /// <summary>
        /// Holds the entry whose name may not be reused under the same investigation; validation
        /// compares it against the typed name.
        /// </summary>
        private DataModelVisualizationConfigurationInfo _excludedConfigurationInfo;

        private bool _designHasErrors;

        private bool? _dialogResult;

        #endregion

        public SaveDMVConfigurationViewModel(List<DataModelVisualizationConfigurationInfo> investigationInfos, List<DataModelVisualizationConfigurationInfo> configurationInfos, string preselectedInvestigationCim, string preselectedConfiguration, bool showUserHint, bool showDiscardOption, bool showCancelOption, DataModelVisualizationConfigurationInfo excludedConfigurationInfo, bool designHasErrors)
        {
            Title = Properties.Resources.DataModel_SaveDesignCaption;
            ShowDiscardOption = showDiscardOption;
            ShowCancelOption = showCancelOption;
            ShowUserHint = showUserHint;

            _investigations.AddRange(investigationInfos);
            _configurationInfos.AddRange(configurationInfos);

            // The preselection applies only when the CIM path matches an investigation. Setting
            // TargetInvestigation here also fills _configurations, which the next check depends
            // on.
            if (!string.IsNullOrEmpty(preselectedInvestigationCim) && _investigations.Any(inv => inv.CimPath == preselectedInvestigationCim))
            {
                TargetInvestigation = _investigations.FirstOrDefault(inv => inv.CimPath == preselectedInvestigationCim);

                // The name is preselected only if it already exists under that investigation,
                // using the collection's default case-sensitive match: with names {"Roads"},
                // "roads" is not preselected.
                if (TargetInvestigation != null && !string.IsNullOrEmpty(preselectedConfiguration) && _configurations.Contains(preselectedConfiguration))
                    NewConfigurationName = preselectedConfiguration;
            }

            _excludedConfigurationInfo = excludedConfigurationInfo;

            DesignHasErrors = designHasErrors;
        }

        #region Public Properties

        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public string NewConfigurationName
        {
            get { return _newConfigurationName; }
            set
            {
                SetProperty(ref _newConfigurationName, value, () => NewConfigurationName);
            }
        }

        public bool IsNewConfiguration
        {
            // Names are matched ignoring case in the current culture. With Configurations
            // {"Roads"}, typing "ROADS" counts as existing and yields false. A null name matches
            // nothing and yields true.
            get { return !_configurations.Contains(_newConfigurationName, StringComparer.CurrentCultureIgnoreCase); }
        }

        /// <summary>
        /// Returns the stored spelling of the matching name, for example "Roads" for typed "roads",
        /// or null when no name matches.
        /// </summary>
        public string GetOriginalConfigurationName()
        {
            return _configurations.FirstOrDefault(cfg => string.Equals(cfg, _newConfigurationName, StringComparison.CurrentCultureIgnoreCase));
        }

        public string Configuration
        {
            get { return _configuration; }
            set
            {
                SetProperty(ref _configuration, value, () => Configuration);
            }
        }

        public DataModelVisualizationConfigurationInfo TargetInvestigation
        {
            get { return _targetInvestigation; }
            set
            {
                SetProperty(ref _targetInvestigation, value, () => TargetInvestigation);

                // The list is rebuilt even when the same investigation is set again. Setting null
                // only clears HasInvestigation and leaves the previous names in Configurations.
                if (_targetInvestigation != null)
                {
                    // -- Configuration names need to be investigation-specific
                    HasInvestigation = true;
                    _configurations.Clear();
                    _configurations.AddRange(_configurationInfos.Where(ci => ci.CimPath == _targetInvestigation.CimPath).Select(ci => ci.ConfigurationName));
                }
                else
                    HasInvestigation = false;
            }
        }

        public ObservableCollection<DataModelVisualizationConfigurationInfo> Investigations
        {
            get { return _investigations; }
        }

        public ObservableCollection<string> Configurations
        {
            get { return _configurations; }
        }

        public bool HasInvestigation
        {
            get { return _hasInvestigation; }
            set
            {
                SetProperty(ref _hasInvestigation, value, () => HasInvestigation);
            }
        }

        public bool IsDiscarded
        {
            get { return _isDiscarded; }
            set
            {
                SetProperty(ref _isDiscarded, value, () => IsDiscarded);
            }
        }

        public bool ShowDiscardOption
        {
            get { return _showDiscardOption; }
            set
            {
                SetProperty(ref _showDiscardOption, value, () => ShowDiscardOption);
            }
        }

        public bool ShowCancelOption
        {
            get { return _showCancelOption; }
            set
            {
                SetProperty(ref _showCancelOption, value, () => ShowCancelOption);
            }
        }

        public bool ShowUserHint
        {
            get { return _showUserHint; }
            set
            {
                SetProperty(ref _showUserHint, value, () => ShowUserHint);
            }
        }

        public bool DesignHasErrors
        {
            get { return _designHasErrors; }
            set
            {
                SetProperty(ref _designHasErrors, value, () => DesignHasErrors);
            }
        }

        #endregion

        #region Commands

        private ICommand _saveCommand;

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Saving only sets DialogResult to true and leaves IsDiscarded false, which is
                    // what separates it from discarding.
                    _saveCommand = new RelayCommand(() =>
                    {
                        DialogResult = true;
                    },
                    () =>
                    {
                        // Enabled only when the last validation left no message and an
                        // investigation has been chosen.
                        return string.IsNullOrEmpty(_error) && _targetInvestigation != null;
                    }, true, true);
                }

                return _saveCommand;
            }
        }

        private ICommand _discardCommand;

        public ICommand DiscardCommand 
        { 
            get
            {
                if (_discardCommand == null)
                {
                    _discardCommand = new RelayCommand(() =>
                    {
                        // IsDiscarded is set before DialogResult, so it already holds true when
                        // the DialogResult change is raised.
                        IsDiscarded = true;
                        DialogResult = true;
                    },
                    () =>
                    {
                        return true;
                    }, true, true);
                }

                return _discardCommand;
            }
        }


        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }
        #endregion

        #region IDataErrorInfo

        public string Error
        {
            get { return _error; }
        }

        public string this[string propertyName]
        {
            get
            {
                // Each call starts from an empty message, so a property name with no rule below
                // clears _error and returns empty.
                _error = string.Empty;

                if (propertyName == "NewConfigurationName")
                {
                    // Checks run in order and stop at the first failure: an empty name, then
                    // file-path characters, then a clash with the excluded entry. The clash check
                    // needs the excluded entry, an investigation and a non-empty Configuration.
                    // The _hasInvestigation test comes before _targetInvestigation is
                    // dereferenced. Example: with excluded (path "P", "Draft"), target path "p"
                    // and typed name "DRAFT", the name is rejected because both comparisons ignore
                    // case.
                    if (string.IsNullOrEmpty(_newConfigurationName))
                        _error = Properties.Resources.DataModel_DesignNameEmptyMessage;
                    else if (Utilities.GetContainsFilePathCharacters(_newConfigurationName))
                        _error = Properties.Resources.DataModel_DesignNameInvalidMessage;
                    else if (_excludedConfigurationInfo != null && _hasInvestigation && !string.IsNullOrEmpty(_configuration) && !string.IsNullOrEmpty(_newConfigurationName) &&
                        string.Equals(_excludedConfigurationInfo.CimPath, _targetInvestigation.CimPath, StringComparison.CurrentCultureIgnoreCase) &&
                        string.Equals(_excludedConfigurationInfo.ConfigurationName, _newConfigurationName, StringComparison.CurrentCultureIgnoreCase))
                        _error = Properties.Resources.DataModel_DesignNameCannotBeUsedMessage;
                }
                else if (propertyName == "Configuration")
                {
                    // Configuration counts as empty only when both it and NewConfigurationName are
                    // empty. For example, Configuration "" with name "Draft" passes. The clash
                    // test is the same one used for NewConfigurationName.
                    if (string.IsNullOrEmpty(_configuration) && string.IsNullOrEmpty(_newConfigurationName))
                        _error = Properties.Resources.DataModel_DesignNameEmptyMessage;
                    else if (_excludedConfigurationInfo != null && _hasInvestigation && !string.IsNullOrEmpty(_configuration) && !string.IsNullOrEmpty(_newConfigurationName) &&
                        string.Equals(_excludedConfigurationInfo.CimPath, _targetInvestigation.CimPath, StringComparison.CurrentCultureIgnoreCase) &&
                        string.Equals(_excludedConfigurationInfo.ConfigurationName, _newConfigurationName, StringComparison.CurrentCultureIgnoreCase))
                        _error = Properties.Resources.DataModel_DesignNameCannotBeUsedMessage;
                }

                // The message also stays in _error, where SaveCommand's enablement reads it.
                return _error;
            }
        }

        #endregion
    }
}
