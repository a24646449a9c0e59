/*
 * Drives the mapping step of the target marketing wizard, where the user orders and ticks mapping
 * items, picks a geography level and picks an output geodatabase. On activation it loads the
 * levels on the queued task and takes the mapping items from the shared mapping-and-reporting view
 * model if it has none of its own. It then subscribes to each item's changes and sets the output
 * path to the project's default geodatabase, which runs path validation. Page validity combines
 * the path error, whether the shared view model is initialized and the wizard model's own mapping
 * check. Path errors reach XAML bindings through IDataErrorInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels
{
  internal class MappingPageViewModel : BaseWizardPageViewModel<TargetMarketingWizardModel, MappingPageModel>, IDataErrorInfo
  {
    private ICommand _moveUpCommand;
    private ICommand _moveDownCommand;
    private BulkObservableCollection<ExecutionItem> _mappingItems = new BulkObservableCollection<ExecutionItem>();
    List<GeographyLevelItem> _levels;
    private bool _isGapAnalysisEnabled;
    private string _outputFolderPathError;
    private ICommand _browseFolderCommand;

    internal MappingPageViewModel() : base(new MappingPageModel())
    {
    }

    /// <summary>
    /// Yields null when the wizard's view model is not a TargetMarketingViewModel;
    /// IsCommonViewModelInitialized reports false in that case.
    /// </summary>
    private MappingAndReportingPageViewModel CommonViewModel => (WizardModel.ViewModel as TargetMarketingViewModel)?.MappingAndReportingPageViewModel;

    private bool IsCommonViewModelInitialized => (WizardModel.ViewModel as TargetMarketingViewModel)?.IsCommonViewModelInitialized == true;

    private string DataSourceEnvironmentValue { get; set; }

    #region Properties

    #region Public Properties

    public ICommand MoveUpCommand
    {
      get
      {
        // Built once and cached; moves the item one slot toward the start, so an item at index 2
        // goes to 1, and does nothing for an item not in the list (index -1) or already first.
        return _moveUpCommand ?? (_moveUpCommand = new RelayCommand(item =>
                 {
                   var executionItem = item as ExecutionItem;

                   if (executionItem != null)
                   {
                     int index = MappingItems.IndexOf(executionItem);

                     if (index != -1 && index != 0)
                       MappingItems.Move(index, index - 1);
                   }
                 }, () => true));
      }
    }

    public ICommand MoveDownCommand
    {
      get
      {
        // Mirror of MoveUpCommand: moves the item one slot toward the end and does nothing for an
        // item not in the list or already last.
        return _moveDownCommand ?? (_moveDownCommand = new RelayCommand(item =>
                {
                  var executionItem = item as ExecutionItem;

                  if (executionItem != null)
                  {
                    int index = MappingItems.IndexOf(executionItem);

                    if (index != -1 && index != MappingItems.Count - 1)
                      MappingItems.Move(index, index + 1);
                  }
                }, () => true));
      }
    }

    public BulkObservableCollection<ExecutionItem> MappingItems
    {
      get { return _mappingItems; }
      set { SetProperty(ref _mappingItems, value, "MappingItems"); }
    }

    public GeographyLevelItem SelectedLevel
    {
      // The selection lives on PageModel rather than in a backing field, so the setter raises the
      // change notification itself.
      get { return PageModel.SelectedLevel; }
      set
      {
        PageModel.SelectedLevel = value;
        NotifyPropertyChanged("SelectedLevel");
      }
    }

    public List<GeographyLevelItem> Levels
    {
      get { return _levels; }
      set { SetProperty(ref _levels, value, "Levels"); }
    }

    public List<TargetViewModel> Targets => (WizardModel.ViewModel as TargetMarketingViewModel)?.Targets;

    public bool IsGapAnalysisEnabled
    {
      get { return _isGapAnalysisEnabled; }
      set { SetProperty(ref _isGapAnalysisEnabled, value, "IsGapAnalysisEnabled"); }
    }

    public string OutputFolderPath
    {
      get { return PageModel.OutputFolderPath; }
      // Every assignment, including the one in OnActivateAsync, goes through SetOutputFilePath, so
      // the error text is always recomputed.
      set { SetOutputFilePath(value); }
    }

    public string OutputFolderPathError
    {
      get { return _outputFolderPathError; }
      set { SetProperty(ref _outputFolderPathError, value, "OutputFolderPathError"); }
    }

    public ICommand BrowseFolderCommand
    {
      get
      {
        // Opens a geodatabase save dialog starting at the project's default geodatabase; on OK the
        // first selected item's path is used, or null when nothing was selected, which then
        // validates to the empty-workspace error; on cancel the path is left as it was.
        return _browseFolderCommand ?? (_browseFolderCommand = new RelayCommand(() =>
               {
                 var browseEnvironment = new Internal.Core.BrowseEnvironment("esri_browseDialogFilters_geodatabases_default")
                 {
                   Title = TargetMarketingRes.MappingPage_ChooseOutputWorkspace,
                   SaveLocation = true,
                   InitialLocation = Project.Current.DefaultGeodatabasePath,
                   OverwritePrompt = true
                 };

                 var success = BrowseDialog.ShowDialog(browseEnvironment);

                 if (success == true)
                 {
                   Item firstItem = null;
                   var selectedItems = browseEnvironment.SelectedItems;

                   if (selectedItems != null)
                     firstItem = selectedItems.FirstOrDefault();

                   OutputFolderPath = firstItem != null ? firstItem.Path : null;
                 }
               }, true));
      }
    }

    #endregion Public Properties

    #endregion Properties

    #region Methods

    #region Overrides
    /// <summary>
    /// The steps run in order: levels are awaited before mapping items are wired, and the output
    /// path is reset to the default geodatabase on every activation, replacing any path chosen
    /// earlier; gap analysis is refreshed only once the shared view model is initialized.
    /// </summary>
    public override async Task OnActivateAsync()
    {
      await base.OnActivateAsync();

      await InitializeLevels();

      InitializeMappingTypesOptions();

      OutputFolderPath = Project.Current.DefaultGeodatabasePath;

      if (IsCommonViewModelInitialized)
      {
        CommonViewModel.UpdateIsGapAnalysisEnabled();
      }
    }

    public override async Task OnDeactivateAsync()
    {
      // Activation subscribes every item again, so removing the handlers here keeps a second visit
      // from attaching the handler twice.
      foreach (var item in MappingItems)
      {
        // unsubscribe from event
        item.PropertyChanged -= SelectedMappingsChanged;
      }

      await base.OnDeactivateAsync();
    }

    #endregion Overrides

    private void InitializeMappingTypesOptions()
    {
      // Items are taken from the shared view model only while this page has none; the handler is
      // then attached to each item.
      if (MappingItems == null || !MappingItems.Any())
      {
        MappingItems = CommonViewModel.MappingItems;
      }

      foreach (var item in MappingItems)
      {
        // subscribe to event
        item.PropertyChanged += SelectedMappingsChanged;
      }
    }

    /// <summary>
    /// Runs on the queued task; when this page's DataSourceEnvironmentValue is empty it fetches the
    /// wizard's data source and builds name-only level items, otherwise it keeps the current Levels
    /// list.
    /// </summary>
    private async Task InitializeLevels()
    {
      // populate the geography levels
      Levels = 
        await QueuedTask.Run(() =>
        {
          if (string.IsNullOrEmpty(DataSourceEnvironmentValue))
          {
            // and get the levels
            var dataSourceInfo = BAServicesManager.Instance.DataSourceService.GetDataSource(WizardModel.DataSourceEnvironmentValue);
            var levels = BAServicesManager.Instance.StandardGeographiesService.GetGeographyLevelsList(dataSourceInfo);

            var levelItems = levels.Select(levelName => new GeographyLevelItem(levelName, null, null));
            return levelItems.ToList();
          }
          else
          {
            return Levels;
          }
        });

      // With no level chosen yet, the last level in the list is selected; an empty list leaves the
      // selection null.
      if (SelectedLevel == null)
      {
        SelectedLevel = Levels.LastOrDefault();
      }
    }

    /// <summary>
    /// Only a RunMapping toggle re-raises IsValid so the wizard re-reads page validity; other item
    /// property changes are ignored.
    /// </summary>
    private void SelectedMappingsChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "RunMapping")
      {
        NotifyPropertyChanged("IsValid");
      }
    }

    /// <summary>
    /// The path is stored before validating because ValidateOutputFilePath reads it back through
    /// OutputFolderPath.
    /// </summary>
    private void SetOutputFilePath(string path)
    {
      PageModel.OutputFolderPath = path;
      OutputFolderPathError = ValidateOutputFilePath();

      NotifyPropertyChanged("OutputFolderPath");
    }

    /// <summary>
    /// Returns an error message or null: an empty path gives the empty-workspace message, and a
    /// path whose item info is missing or whose typeID is neither database_fgdb nor database_egdb
    /// gives the invalid-geodatabase message.
    /// </summary>
    private string ValidateOutputFilePath()
    {
      if (string.IsNullOrEmpty(OutputFolderPath))
      {
        IsValid = false;
        return TargetMarketingRes.MappingPage_EmptyWorkspaceName;
      }

      var itemInfoValue = ItemInfoHelper.GetValidatedItemInfoValue(OutputFolderPath, string.Empty);

      if (itemInfoValue == null || ((itemInfoValue.Value.typeID != "database_fgdb") && (itemInfoValue.Value.typeID != "database_egdb")))
      {
        IsValid = false;
        return TargetMarketingRes.MappingPage_InvalidGeodatabase;
      }

      IsValid = true;
      return null;        
    }

    /// <summary>
    /// Computed on each read, so a path error, an uninitialized shared view model or a failing
    /// wizard check each make the page invalid.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        return string.IsNullOrEmpty(OutputFolderPathError)
          && IsCommonViewModelInitialized
          && WizardModel.IsMappingPageValid();
      }
    }

    public bool IsAnyMappingTypeChecked
    {
      get
      {
        // False for an empty item list; true as soon as one item has RunMapping set.
        return MappingItems.Any(item => item.RunMapping);
      }
    }

    #region #IDataErrorInfo Implementation

    public string Error
    {
      // Always null; errors are reported per property through the indexer instead.
      get { return null; }
    }

    // This string indexer exposes the ViewModel property for validation. The text is entered into the properties error setter 
    // How this works is the xaml side bindings call string indexer for the property being validated and aggregates the error strings. 
    // It then calls the Error string for the entire aggregated error string.
    public string this[string propertyName]
    {
      get
      {
        // Only OutputFolderPath can carry an error; every other property name yields null.
        if (propertyName == "OutputFolderPath")
          return OutputFolderPathError;

        return null;
      }
    }

    #endregion #IDataErrorInfo Implementation

    #endregion Methods
  }
}
