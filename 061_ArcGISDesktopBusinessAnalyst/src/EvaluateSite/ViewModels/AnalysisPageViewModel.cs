/*
 * Acts as the view model for one wizard page that collects analysis options, chosen variables and
 * report templates. OnActivateAsync copies the wizard model's flags and variables into this page,
 * then refreshes data-source settings, report templates and variables through the page model.
 * OnDeactivateAsync writes the page's state back into the wizard model. Commands open the data
 * browser, save or clear the variable list, reorder the selected rows and filter the report
 * templates by search text. SelectedItems holds the rows highlighted in the UI, and the move
 * commands match them against SelectedVariables by Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Common.VariableList;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
// CommonRes is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.BusinessAnalyst.LocalResources.CommonRes;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.QuickReports.ReportSelection;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.EvaluateSite;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.ViewModels
{
    internal class AnalysisPageViewModel : BaseWizardPageViewModel<EvaluateSiteWizardModel, AnalysisPageModel>
    {
        private bool _isValid = true;
        private bool _isEnabled;
        private bool _isLoading;
        private bool _isInfographicsChecked;
        private bool _isInfographicsVisible;
        private bool _isReportsChecked;
        private bool _isEnrichChecked;
        private string _searchString;
        /// <summary>
        /// Starts empty and is replaced by SearchCommand. FilteredValues pushes it into every
        /// report template through SetFilter.
        /// </summary>
        private string _filter = String.Empty;
        private RelayCommand _onDataBrowser;
        /// <summary>
        /// Rows currently highlighted in the variable list. CanMoveUp, CanMoveDown and the move
        /// methods find their rows in SelectedVariables by Name.
        /// </summary>
        public BulkObservableCollection<IVariableViewModelBase> SelectedItems { get; } = new BulkObservableCollection<IVariableViewModelBase>();
        /// <summary>
        /// Passed by ref to the save dialog, so the name chosen last time comes back as the
        /// starting value for the next save.
        /// </summary>
        private string _variableListFileName;
        private ICommand _saveVariablesIntoVariableListCommand;
        private RelayCommand _removeAllSelectedVariablesCommand;
        private ICommand _moveUpCmd;
        private ICommand _moveDownCmd;
        private RelayCommand _searchCommand;
        private List<GPValueChoice> _reportTemplates = new List<GPValueChoice>();

        public AnalysisPageViewModel() : base(new AnalysisPageModel())
        {
            // The page starts invalid. OnActivateAsync sets it valid before loading and back to
            // invalid if loading throws.
            IsValid = false;           
        }

        public override bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                SetProperty(ref _isValid, value);
            }
        }

        public ReportTemplatesViewModel InfoReportTemplates => WizardModel.InfoReportTemplates;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                SetProperty(ref _isEnabled, value);
            }
        }

        public List<GPValueChoice> ReportTemplates
        {
            get => _reportTemplates;
            set
            {
                SetProperty(ref _reportTemplates, value);
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public bool IsInfographicsChecked
        {
            get
            {
                return _isInfographicsChecked;
            }
            set
            {
                SetProperty(ref _isInfographicsChecked, value);
            }
        }

        public bool IsInfographicsVisible
        {
            get
            {
                return _isInfographicsVisible;
            }
            set
            {
                SetProperty(ref _isInfographicsVisible, value);
            }
        }

        public bool IsReportsChecked
        {
            get
            {
                return _isReportsChecked;
            }
            set
            {
                SetProperty(ref _isReportsChecked, value);
            }
        }

        public bool IsEnrichChecked
        {
            get
            {
                return _isEnrichChecked;
            }
            set
            {
                SetProperty(ref _isEnrichChecked, value);
            }
        }

        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                SetProperty(ref _searchString, value);
            }
        }

        /// <summary>
        /// Built once on first read and reused afterwards, like the other command properties here.
        /// </summary>
        public ICommand OnDataBrowser =>
            _onDataBrowser ?? (_onDataBrowser = new RelayCommand(async () =>
            {
                await PageModel.OnRunDataBrowserAsync();
            }));

        public BulkObservableCollection<ValueRow> SelectedVariables => PageModel.Items;

        /// <summary>
        /// The can-execute check enables saving only while PageModel.Items has at least one entry.
        /// </summary>
        public ICommand SaveVariablesIntoVariableListCommand =>
            _saveVariablesIntoVariableListCommand ?? (_saveVariablesIntoVariableListCommand = new RelayCommand(async () =>
            {
                await SaveVariables();
            }, () => PageModel.Items.Any()));

        internal async Task SaveVariables()
        {
            // The page model saves only when the dialog returns true, using the file name the
            // dialog wrote back through the ref argument.
            if (SaveVariableListAPI.ShowSaveVariableListWindow(ref _variableListFileName))
            {
                await PageModel.SaveItems(_variableListFileName);
            }
        }

        public ICommand RemoveAllSelectedVariablesCommand =>
            _removeAllSelectedVariablesCommand ?? (_removeAllSelectedVariablesCommand = new RelayCommand(() =>
            {
                // Hands the page model's whole Items collection to DeleteItems in one call, which
                // clears every variable.
                PageModel.DeleteItems(PageModel.Items);
            }, () => PageModel.Items.Any()));

        public bool CanSaveVariables => true;

        public ICommand MoveUpCmd =>
            _moveUpCmd ?? (_moveUpCmd = new RelayCommand(MoveItemUp, CanMoveUp));

        public ICommand MoveDownCmd =>
            _moveDownCmd ?? (_moveDownCmd = new RelayCommand(MoveItemDown, CanMoveDown));

        /// <summary>
        /// Returns true only if SelectedItems is not empty and every entry is found by Name in
        /// SelectedVariables and can move up. One row that is missing or already at the top blocks
        /// the whole command.
        /// </summary>
        private bool CanMoveUp()
        {
            var canMoveUp = false;
            foreach (var item in SelectedItems)
            {
                var foundItem =
                    SelectedVariables.FirstOrDefault(x => x.Name == item.Name);

                if (foundItem == null)
                {
                    return false;
                }

                if (!SelectedVariables.CanMoveUp(foundItem))
                {
                    return false;
                }

                canMoveUp = true;
            }

            return canMoveUp;
        }

        /// <summary>
        /// Mirrors CanMoveUp: an empty selection, or any selected row that is missing or cannot
        /// move down, gives false.
        /// </summary>
        private bool CanMoveDown()
        {
            var canMoveDown = false;
            foreach (var item in SelectedItems)
            {
                var foundItem =
                    SelectedVariables.FirstOrDefault(x => x.Name == item.Name);

                if (foundItem == null)
                {
                    return false;
                }

                if (!SelectedVariables.CanMoveDown(foundItem))
                {
                    return false;
                }

                canMoveDown = true;
            }

            return canMoveDown;
        }

        internal void MoveItemUp()
        {
            // Visits the rows that are also selected, in list order from top to bottom, using a
            // snapshot so moving rows does not disturb the loop. With A,B,C and B,C selected, B
            // moves above A and then C moves above A, giving B,C,A.
            foreach (var item in SelectedVariables.Intersect(SelectedItems).ToList())
            {
                var foundItem =
                    SelectedVariables.FirstOrDefault(x => x.Name == item.Name);
                if (foundItem != null)
                {
                    SelectedVariables.MoveItemUp(foundItem);
                }
            }
        }

        internal void MoveItemDown()
        {
            // Reversed so the lowest selected row moves first. With A,B,C and A,B selected, B
            // moves below C to give A,C,B, and then A moves below C to give C,A,B.
            foreach (var item in SelectedVariables.Intersect(SelectedItems).Reverse().ToList())
            {
                var foundItem =
                    SelectedVariables.FirstOrDefault(x => x.Name == item.Name);
                if (foundItem != null)
                {
                    SelectedVariables.MoveItemDown(foundItem);
                }
            }
        }

        public override async Task OnActivateAsync()
        {
            await base.OnActivateAsync();

            IsInfographicsChecked = WizardModel.IsInfographicsChecked;
            IsReportsChecked = WizardModel.IsReportsChecked;
            IsEnrichChecked = WizardModel.IsEnrichChecked;
            // The page model works on the wizard's variable collection, so the loading steps below
            // start from the user's earlier choice.
            PageModel.Items = WizardModel.SelectedVariables;

            IsLoading = true;
            IsValid = true;

            try
            {
                // Must run first, because IsOnlineDataSource below comes from these settings.
                await PageModel.UpdateDataSourceSettings();

                IsInfographicsVisible = PageModel.IsOnlineDataSource;
                // Infographics stay checked only for an online source. For example, checked true
                // with an offline source becomes false.
                IsInfographicsChecked = IsInfographicsChecked && PageModel.IsOnlineDataSource;

                await WizardModel.UpdateReportTemplates();

                // Templates are refreshed before the page values and variables are rebuilt from
                // the wizard's earlier selections.
                await PageModel.UpdateValuesAsync(WizardModel.SelectedTemplates);
                await PageModel.UpdateVariables(WizardModel.SelectedVariables);
            }
            catch
            {
                DialogManager.ShowMessageBox(EvaluateSiteCommonRes.InvalidDataSource, LocalResources.CommonRes.Error,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                IsValid = false;
            }

            // Copies the values into a new list, so the reference changes and SetProperty raises a
            // change notification.
            ReportTemplates = new List<GPValueChoice>(PageModel.Values);

            // Only the odSourceServer type disables the page. A null DataSourceSettings compares
            // unequal, so the page stays enabled.
            IsEnabled = PageModel.DataSourceSettings?.SourceType != DataSourceType.odSourceServer;
            // FilteredValues is computed from ReportTemplates and raises no change of its own, so
            // its binding is refreshed here.
            NotifyPropertyChanged("FilteredValues");
            NotifyPropertyChanged(nameof(InfoReportTemplates));
            NotifyPropertyChanged(nameof(SelectedVariables));
            // Restores the template selected last time only if a report with the same Id exists in
            // some group of the current templates.
            if ((await InfoReportTemplates.ReportTemplates.ValueAsync).SelectMany(
                        reportGroup => reportGroup.Reports
                    ).Where(x => x.Id == WizardModel.SelectedReportTemplate?.Id)
                    .Any())
            {
                InfoReportTemplates.SelectedReportTemplate = WizardModel.SelectedReportTemplate;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Returns false unconditionally.
        /// </summary>
        protected override bool CanJumpTo()
        {
            return false;
        }

        /// <summary>
        /// Saves the page state into the wizard model so that OnActivateAsync can restore it when
        /// the user returns to this page.
        /// </summary>
        public override async Task OnDeactivateAsync()
        {
            await base.OnDeactivateAsync();

            WizardModel.IsInfographicsChecked = IsInfographicsChecked;
            WizardModel.IsReportsChecked = IsReportsChecked;
            WizardModel.IsEnrichChecked = IsEnrichChecked;
            WizardModel.SelectedReportTemplate = InfoReportTemplates.SelectedReportTemplate;
            WizardModel.SelectedVariables = SelectedVariables;
            WizardModel.SelectedTemplates = PageModel.GetSelectedTemplates();
        }

        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand((object text) =>
        {
            // The command parameter is cast directly, so it must be a string or null.
            _filter = (string)text;
            NotifyPropertyChanged(() => FilteredValues);
        }, () => true));

        /// <summary>
        /// Reading this property changes state: every template's filter is reset to _filter before
        /// matching. The Where query is lazy and runs only when enumerated.
        /// </summary>
        public IEnumerable<GPValueChoice> FilteredValues
        {
            get
            {
                foreach (var value in ReportTemplates)
                    value.SetFilter(_filter);

                return ReportTemplates.Where(value => value.IsMatch());
            }
        }
    }
}
