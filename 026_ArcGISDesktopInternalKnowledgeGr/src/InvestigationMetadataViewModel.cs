/*
 * Backs a wizard page where the user names an investigation and picks its knowledge graph source:
 * a new service, a new file knowledge graph, or an existing item chosen in a browse dialog. Each
 * choice and each text edit writes through to the shared WizardDataModel and then recomputes
 * IsValid from three things: the name is unique, the name is not empty, and a source is chosen.
 * OnInitialize loads the project's investigation names for the uniqueness check. Until it runs,
 * every name counts as unique. The IDataErrorInfo indexer reports name errors to bindings and
 * schedules the delayed error flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#endregion

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class InvestigationMetadataViewModel : CreateWizardPageViewModelBase, IDataErrorInfo
  {
    /// <summary>
    /// Holds the message from the most recent indexer call, so Error reflects whichever column was
    /// validated last.
    /// </summary>
    private string _error = string.Empty;
    #region Fields

    private List<string> _availableInvestigationNames;
    private bool _showInvestigationNameError;
    private bool _isCreatingNewService;
    private bool _isCreatingNewFileKnowledgeGraph;
    private bool _isUsingExistingService;
    private ICommand _browseFileNameCmd;
    private string _selectedService;
    /// <summary>
    /// Counts calls to HandleInvestigationNameError. A delayed continuation sets the flag only if
    /// no later call has raised this number.
    /// </summary>
    private int _nameErrorVersion;

    #endregion Fields

    #region Overrides

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // A new service wins when both kinds can be created. If neither can be created, no source
      // flag is set here.
      if (WizardDataModel.CanCreateKnowledgeGraph) IsCreatingNewService = true;
      else if (WizardDataModel.CanCreateFileKnowledgeGraph) IsCreatingNewFileKnowledgeGraph = true;

      Tooltip = Resources.InvestigationPageWizard_ToolTip;

      // Names are gathered once, so investigations added to the project later are not checked.
      // With no current project the list is empty.
      _availableInvestigationNames = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>().Select(pi => pi.Name).ToList() ?? new List<string>();
    }

    #endregion Overrides

    #region Properties

    /// <summary>
    /// Matching ignores case under the current culture, so "Case A" clashes with an existing "case
    /// a".
    /// </summary>
    public bool IsNameUnique => _availableInvestigationNames == null || _availableInvestigationNames.Any(nm => string.Equals(nm, InvestigationName, StringComparison.CurrentCultureIgnoreCase)) == false;

    public bool IsCreatingNewService
    {
      get => _isCreatingNewService;
      set
      {
        WizardDataModel.IsNewService = value;
        // Choosing a new source clears any previously browsed item, so the model never holds both
        // a new-source flag and an existing item.
        if (value)
        {
          SelectedService = string.Empty;
          WizardDataModel.ExistingServiceItem = null;
        }

        SetProperty(ref _isCreatingNewService, value, () => IsCreatingNewService);
        NotifyPropertyChanged(() => IsUsingExistingService);

        // Runs after the field is stored, because IsServiceSourceValid reads this property.
        UpdateIsValid();
      }
    }
    public bool IsCreatingNewFileKnowledgeGraph
    {
      get => _isCreatingNewFileKnowledgeGraph;
      set
      {
        WizardDataModel.IsNewFileKnowledgeGraph = value;
        if (value)
        {
          SelectedService = string.Empty;
          WizardDataModel.ExistingServiceItem = null;
        }

        SetProperty(ref _isCreatingNewFileKnowledgeGraph, value, () => IsCreatingNewFileKnowledgeGraph);
        NotifyPropertyChanged(() => IsCreatingNewFileKnowledgeGraph);

        UpdateIsValid();
      }
    }
    public bool IsUsingExistingService
    {
      get => _isUsingExistingService;
      set
      {
        // The model's IsNew flag is always the inverse of this choice.
        WizardDataModel.IsNew = !value;
        SetProperty(ref _isUsingExistingService, value, () => IsUsingExistingService);
        NotifyPropertyChanged(() => IsCreatingNewService);
      }
    }
    public ICommand BrowseFileNameCmd
    {
      get
      {
        // Created lazily on first access. It can execute while at least one kind of knowledge
        // graph can be created.
        if (_browseFileNameCmd is null)
          _browseFileNameCmd = new RelayCommand(DoBrowseFileNameCmd, () => WizardDataModel.CanCreateKnowledgeGraph || WizardDataModel.CanCreateFileKnowledgeGraph);
        return _browseFileNameCmd;
      }
    }

    private void DoBrowseFileNameCmd()
    {
      try
      {
        var filter = KnowledgeGraphConstants.KnowledgeGraphItemBrowseFilter;
        var browsePlaces = "esri_browsePlaces_Online_UserContent";
        // When both kinds are allowed, the general item filter starts in online user content. When
        // only services are allowed, the service filter is used. When only files are allowed, the
        // file filter starts on the computer.
        if (WizardDataModel.CanCreateKnowledgeGraph && !WizardDataModel.CanCreateFileKnowledgeGraph)
          filter = KnowledgeGraphConstants.KnowledgeGraphServiceBrowseFilter;
        else if (!WizardDataModel.CanCreateKnowledgeGraph && WizardDataModel.CanCreateFileKnowledgeGraph)
        {
          filter = KnowledgeGraphConstants.FileKnowledgeGraphBrowseFilter;
          browsePlaces = "esri_browsePlaces_Computer";
        }

        var env = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(filter)
        {
          InitialLocation = browsePlaces,
          Title = Resources.KnowledgeGraphPageWizard_SelectExistingKnowledgeGraphCaption,
          SaveLocation = true,
        };

        // On cancel the model and page are left unchanged.
        if (ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(env) != true) return;

        var item = env.SelectedItems?.FirstOrDefault();
        if (item is null) return;

        // The picked item and its summary go into the model. Revalidating lets an existing-source
        // choice pass IsServiceSourceValid.
        WizardDataModel.ExistingServiceItem = item;
        WizardDataModel.KnowledgeGraphServiceSummary = item.Summary;
        SelectedService = item.Name;
        UpdateIsValid();
      }
      catch (Exception)
      {
      }
    }

    public string SelectedService
    {
      get => _selectedService;
      set => SetProperty(ref _selectedService, value, () => SelectedService);
    }


    /// <summary>
    /// Re-notifies the source bindings, then moves the selection to a source type that can still be
    /// created. For example, if a new service is selected, services can no longer be created and
    /// files can, the page switches to a new file knowledge graph. If neither kind can be created,
    /// the selection is kept.
    /// </summary>
    internal override void WizardDataModel_RefreshRequested(object sender, EventArgs e)
    {
      NotifyPropertyChanged(() => IsCreatingNewService);
      NotifyPropertyChanged(() => IsUsingExistingService);

      if (IsCreatingNewService ||
          (IsUsingExistingService
          && WizardDataModel.ExistingServiceItem is not null
          && WizardDataModel.IsFileKnowledgeGraph is false))
      {
        if (!WizardDataModel.CanCreateKnowledgeGraph)
        {
          if (!WizardDataModel.CanCreateFileKnowledgeGraph)
            return;

          IsCreatingNewFileKnowledgeGraph = true;
          return;
        }
      }
      if (IsCreatingNewFileKnowledgeGraph ||
          (IsUsingExistingService
          && WizardDataModel.ExistingServiceItem is not null
          && WizardDataModel.IsFileKnowledgeGraph is true))
      {
        // Mirror case: a file-based selection switches to a new service when only services can now
        // be created.
        if (!WizardDataModel.CanCreateFileKnowledgeGraph && WizardDataModel.CanCreateKnowledgeGraph) IsCreatingNewService = true;
      }
    }

    public string InvestigationNameMask => KnowledgeGraphConstants.NewPortalInvestigationItemNameMask;

    public string InvestigationName
    {
      get => WizardDataModel.InvestigationName;
      set
      {
        // Stores the name in the model before revalidating. IsEmptyName is also notified because
        // it is derived from the name.
        WizardDataModel.InvestigationName = value;
        UpdateIsValid();
        NotifyPropertyChanged(() => InvestigationName);
        NotifyPropertyChanged(() => IsEmptyName);
      }
    }

    public bool ShowInvestigationNameError
    {
      get => _showInvestigationNameError;
      set => SetProperty(ref _showInvestigationNameError, value, () => ShowInvestigationNameError);
    }

    public string TagsTooltip => string.Format(Resources.TagsTooltip, Resources.InvestigationLowerCase);

    public string SummaryTooltip => string.Format(Resources.SummaryTooltip, Resources.InvestigationLowerCase);

    public string KnowledgeGraphServiceSummary
    {
      get => WizardDataModel.InvestigationSummary;
      set
      {
        // Only the model's InvestigationSummary is written. The name and source checks decide
        // validity.
        WizardDataModel.InvestigationSummary = value;
        UpdateIsValid();
      }
    }

    public bool IsEmptyName => string.IsNullOrEmpty(InvestigationName);

    #endregion Properties

    #region Private methods

    private void UpdateIsValid()
    {
      // For example, a name "Case A" in a project that already has "case a" makes IsValid false
      // whatever source is chosen.
      var isValid = IsNameUnique && !IsEmptyName && IsServiceSourceValid();
      IsValid = isValid;
    }

    private bool IsServiceSourceValid()
    {
      // Using an existing service counts only once an item has been picked.
      return IsCreatingNewService ||
           (IsUsingExistingService && WizardDataModel?.ExistingServiceItem is not null)||
             IsCreatingNewFileKnowledgeGraph;
    }

    #endregion Private methods

    #region IDataErrorInfo

    public string this[string columnName]
    {
      get
      {
        // Cleared on each call, so any column other than InvestigationName yields an empty string.
        _error = string.Empty;

        if (columnName == nameof(InvestigationName))
        {
          if (string.IsNullOrEmpty(InvestigationName))
            _error = Resources.InvestigationPage_InvestigationNameEmptyErrorMessage;
          else if (_availableInvestigationNames != null && _availableInvestigationNames.Any(nm => string.Equals(nm, InvestigationName, StringComparison.CurrentCultureIgnoreCase)))
            _error = Resources.InvestigationPage_InvestigationNameNotUniqueErrorMessage;
        }

        // Runs for every column queried, so a query for another column with no error also hides
        // the name error and cancels any pending display.
        HandleInvestigationNameError(!string.IsNullOrEmpty(_error));
        return _error;
      }
    }

    public string Error => _error;

    #endregion IDataErrorInfo

    private void HandleInvestigationNameError(bool hasError)
    {
      // For example, an error at 0 ms followed by a fix at 100 ms raises the version, so the 200
      // ms continuation sees a mismatch and does nothing.
      var version = ++_nameErrorVersion;
      if (hasError)
      {
        // The flag is set after a 200 ms delay, on a thread-pool thread, so the error does not
        // flash while the user is typing. A pending delay is ignored if a later call has been
        // made since it started.
        Task.Delay(200).ContinueWith((t) => { if (version == _nameErrorVersion) ShowInvestigationNameError = true; }, TaskContinuationOptions.OnlyOnRanToCompletion);
      }
      else
      {
        ShowInvestigationNameError = false;
      }
    }
  }
}
