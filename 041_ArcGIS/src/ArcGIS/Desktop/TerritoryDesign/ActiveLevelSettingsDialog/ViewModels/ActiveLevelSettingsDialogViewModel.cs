/*
 * Backs the settings dialog for the active territory level. The constructor copies the model's
 * active solution, level and level ID, then builds the page list: four pages when the level is 1
 * or higher, and only the feature classes page for level 0. It subscribes to each page's
 * PropertyChanged and selects the first page, which starts that page's initialization. Dirty and
 * valid state are combined across all pages. ApplyChangesAsync applies only dirty pages on the
 * QueuedTask, and RunSolveModelAsync runs the SolveTerritories_td tool with parameters from
 * SolveButton and reports validation or execution errors.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;


namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class ActiveLevelSettingsDialogViewModel : TerritoryLevelSettingViewModel
    {
        #region Fields
        private List<ActiveLevelSettingsPageBase> _pages;
        private RelayCommand _openHelpPageCommand;
        private ActiveLevelSettingsPageBase _selectedPage = null;
        /// <summary>
        /// Guards UpdateSolutionLayer so the layer refreshes at most once until ApplyChangesAsync
        /// resets the flag to false.
        /// </summary>
        private bool _solutionLayerUpdated = false;
        #endregion Fields

        internal ActiveLevelSettingsDialogViewModel(string title, TerritoryDesignModel model)
        {
            //we don't need to defer anything load as the page load will be deferred when SelectedPage is set
            NotifyPropertyChanged("IsInitialized");

            Model = model;
            ActiveSolution = Model.ActiveSolution;
            ActiveLevel = ActiveSolution.ActiveLevel;
            // Levels maps the level number to its ID, and pages pass this ID to the solution's
            // per-level getters and setters.
            ActiveLevelID = ActiveSolution.Levels[ActiveLevel];
            Title = title;

            // Level 0 only offers the feature classes page, so Pages[0] differs between the two
            // branches.
            if (ActiveLevel >= 1)
            {
                Pages = new List<ActiveLevelSettingsPageBase>() { new ActiveLevelSettingsVariablesPageViewModel(this),
                                                                  new ActiveLevelSettingsDistanceParametersPageViewModel(this),
                                                                  new ActiveLevelSettingsFeatureClassesPageViewModel(this),
                                                                  new ActiveLevelSettingsOptionsPageViewModel(this)
                };
            }
            else
            {
                Pages = new List<ActiveLevelSettingsPageBase>() { new ActiveLevelSettingsFeatureClassesPageViewModel(this) };
            }

            // Subscribing here lets a page's IsValid change reach the dialog through
            // Page_PropertyChanged.
            foreach (ActiveLevelSettingsPageBase page in Pages)
            {
                page.PropertyChanged += Page_PropertyChanged;
            }
            // Setting SelectedPage, not _selectedPage, is what starts initialization of the first
            // page.
            SelectedPage = Pages[0];

        }

        /// <summary>
        /// Receives any exception thrown while the selected page initializes in
        /// InitSelectedPageAsync.
        /// </summary>
        public Action<Exception> InitializationErrorAction { get; set; }

        internal async Task ApplyChangesAsync()
        {
            await QueuedTask.Run(() =>
            {
                // Reset first so that any UpdateSolutionLayer call made during this apply
                // refreshes the layer once.
                _solutionLayerUpdated = false;
                // Pages that are not dirty are skipped and keep their stored settings untouched.
                foreach (ActiveLevelSettingsPageBase page in Pages.Where(p => p.IsDirty))
                {
                    page.ApplyChanges();
                }
                // This refresh does not check or set _solutionLayerUpdated.
                if (UpdateSolutionLayerOnApply)
                {
                    ActiveSolution.UpdateLayer();
                }
            });
        }
        private void ShowHistoryPaneGeoprocessingPage()
        {
            // When the core module is not found or does not implement IInternalCoreModule, no
            // history pane is shown and the solve still runs.
            IInternalCoreModule coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            if (coreModule != null)
                coreModule.ShowHistory("esri_geoprocessing_history_ctrl");
        }

        internal async Task RunSolveModelAsync()
        {
            // Captured before the tool runs so the same window can be brought back to the front
            // afterwards.
            IFrameworkWindow activeWindow = FrameworkApplication.ActiveWindow;

            // Open the history pane before running the solve model tool
            this.ShowHistoryPaneGeoprocessingPage();


            // The active level picks the solve method, with level 0 mapped to method 1: level 0
            // gives 1, level 2 gives 2.
            int solveMethod = ActiveSolution.ActiveLevel;
            if (solveMethod == 0)
            {
                solveMethod = 1;
            }
            // Collects validation messages through the callback passed to ExecuteToolAsync.
            ToolValidationData toolValidationData = new ToolValidationData();

            List<string> arguments = await SolveButton.GetSolveParametersAsync(ActiveSolution, solveMethod);
            IGPResult result = await Geoprocessing.ExecuteToolAsync("SolveTerritories_td",
                arguments,
                null,
                null,
                toolValidationData.GPToolValidateCallback,
                GPExecuteToolFlags.Default | GPExecuteToolFlags.GPThread | GPExecuteToolFlags.RefreshProjectItems);

            // Validation errors are reported first, and a failed result is shown only when there
            // were none.
            if (toolValidationData.ErrorMessages?.Any() == true)
            {
                Geoprocessing.ShowMessageBox(toolValidationData.ErrorMessages,
                                             string.Format(ActiveLevelSettingsDialogViewRes.ToolValidationError, "SolveTerritories_td"),
                                             GPMessageBoxStyle.Error,
                                             ActiveLevelSettingsDialogViewRes.ValidateErrorTitle);
            }
            else
            {
                if (result.IsFailed)
                    Geoprocessing.ShowMessageBox(result.Messages, CommandButtonsRes.ActiveLevelSettingsButtonMessageCaption,
                                                 GPMessageBoxStyle.Error);

            }
            // Bring the application to the front after running the tool
            if (activeWindow != null)
                activeWindow.Activate();
        }
        #region Properties

        public override bool IsDirty
        {
            get
            {
                return Pages.Any(x => x.IsDirty);
            }
        }

        public override bool IsValid
        {
            get
            {
                // True only when every page reports valid.
                return Pages.All(x => x.IsValid);
            }
        }

        /// <summary>
        /// Window title
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// True if the Selected pages has been initialized
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                // Reflects only the selected page, so other pages may still be loading.
                return SelectedPage.IsInitialized;
            }
        }

        /// <summary>
        /// List of collapsable page view models
        /// </summary>
        public List<ActiveLevelSettingsPageBase> Pages
        {
            get
            {
                return _pages;
            }
            set
            {
                SetProperty(ref _pages, value, () => Pages);
            }
        }

        public ICommand OpenHelpPageCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _openHelpPageCommand ?? (_openHelpPageCommand = new RelayCommand(() =>
                    {
                        FrameworkApplication.ShowHelpTopic("67010003");
                    }, () => true));
            }
        }

        public ActiveLevelSettingsPageBase SelectedPage
        {
            get
            {
                return _selectedPage;
            }
            set
            {
                // Runs only when the selection actually changes, and a page that is already
                // initialized is not loaded again.
                if (SetProperty(ref _selectedPage, value, () => SelectedPage))
                {
                    if (value != null && !value.IsInitialized)
                    {
                        // Raised before loading starts so the view can show the
                        // not-yet-initialized state.
                        NotifyPropertyChanged("IsInitialized");
                        InitSelectedPageAsync();
                    }
                }
            }
        }
        #endregion

        #region Internal members
        internal int ActiveLevel { get; private set; }

        internal int ActiveLevelID { get; private set; }

        internal TerritoryDesignModel Model { get; private set; }

        internal TerritoryDesignSolution ActiveSolution { get; private set; }
        internal void UpdateSolutionLayer()
        {
            // A second call does nothing until ApplyChangesAsync clears the flag.
            if (!_solutionLayerUpdated)
            {
                ActiveSolution?.UpdateLayer();
                _solutionLayerUpdated = true;
            }
        }
        internal bool UpdateSolutionLayerOnApply { get; set; }
        #endregion
        #region privae methods

        private void Page_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsValid is forwarded; other page property changes do not notify the dialog.
            if (e.PropertyName == "IsValid")
            {
                NotifyPropertyChanged("IsValid");
            }
        }

        private Task InitSelectedPageAsync()
        {
            // Runs on the QueuedTask, and any exception thrown inside goes to
            // InitializationErrorAction instead of the caller.
            return QueuedTask.Run(() =>
            {
                try
                {
                    _selectedPage?.InitializeAsync();
                    // Raised after InitializeAsync is called so bindings re-read IsInitialized
                    // from the selected page.
                    NotifyPropertyChanged("IsInitialized");
                }
                catch (Exception ex)
                {
                    this.InitializationErrorAction(ex);
                }
            });
        }

        #endregion
    }
}
