/*
 * Options page that lists the trace configurations and lets the user choose which of them are
 * active. InitializeAsync loads every configuration and the currently active ones from the module,
 * marks each one, sorts them by name and exposes a default collection view. Checkbox changes go
 * through SetChecked, which applies to every selected row when several are selected. SetChecked is
 * gated by IsChanged, which SetSelectedTraceConfigurations resets on each selection change.
 * CommitAsync sends the active configurations back only if the page was modified.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class SharingOptionsViewModel : Page
    {
        public SharingOptionsViewModel()
        {
            // Reads the non-public PropertySheet and its ID by reflection to pick one of two help
            // topics, depending on whether the page sits in the sheet with ID
            // "esri_traceNetwork_optionsPropertySheet". If either lookup finds nothing, id is null
            // and the second topic is used.
            object propertySheet = GetType().GetProperty("PropertySheet", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this);
            var id = propertySheet?.GetType().GetProperty("ID", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(propertySheet, null);
            _helpId = Equals(id, "esri_traceNetwork_optionsPropertySheet") ? "120002619" : "120002609";

            // Lets bindings see changes to this collection made off the UI thread.
            BindingOperations.EnableCollectionSynchronization(_traceConfigurations, new object());

            // Assigning a new collection instance through the property makes its setter create the
            // default view the page binds to.
            TraceConfigurations = new ObservableCollection<TraceConfigurationViewModel>(_traceConfigurations);
        }

        #region Properties

        public ObservableCollection<TraceConfigurationViewModel> TraceConfigurations
        {
            get
            {
                return _traceConfigurations;
            }
            set
            {
                // The view is rebuilt only when a different collection instance is assigned.
                if (SetProperty(ref _traceConfigurations, value, () => TraceConfigurations))
                    TraceConfigurationsView = CollectionViewSource.GetDefaultView(TraceConfigurations);
            }
        }

        public ICollectionView TraceConfigurationsView
        {
            get
            {
                return _traceConfigurationsView;
            }
            set
            {
                SetProperty(ref _traceConfigurationsView, value, () => TraceConfigurationsView);
            }
        }

        public bool IsChanged
        {
            get { return _isChanged; }
            set
            {
                // Setting true also marks the page modified; setting false never clears
                // IsModified.
                if (value)
                {
                    IsModified = true;
                }

                _isChanged = value;
            }
        }

        internal bool SetChecked(TraceConfigurationViewModel traceConfig, bool isChecked)
        {
            // Once a change has been applied, further calls return false until
            // SetSelectedTraceConfigurations resets IsChanged. As a result, only the first call
            // after each selection change takes effect.
            if (IsChanged) return false;

            // If we have multiple rows selected
            if (SelectedTraceConfigurations != null && SelectedTraceConfigurations.Count > 1)
            {
                // With several rows selected, traceConfig is ignored and each selected row's
                // entry, found by GlobalId in _traceConfigurations, takes the new state. For
                // example, checking one of three selected rows activates all three. First throws
                // if a GlobalId is not in the list.
                foreach (var selectedConfig in SelectedTraceConfigurations)
                {
                    _traceConfigurations.First(o => o.GlobalId.Equals(selectedConfig.GlobalId)).IsActive = isChecked;
                }

                IsModified = true;
                IsChanged = true;

                return true;
            }

            if (traceConfig == null) return false;

            traceConfig.IsActive = isChecked;
            IsModified = true;
            IsChanged = true;

            return true;
        }

        public List<TraceConfigurationViewModel> SelectedTraceConfigurations { get; set; }
        #endregion

        #region Async Methods
        private async Task LoadTraceConfigurations()
        {
            using (var progSource = new CancelableProgressorSource(prog => { }))
            {
                var traceConfigurationInfos = await NetworkAnalysisFacilityModule.Singleton.GetTraceConfigurations(progSource.Progressor);
                var activeTraceConfigs = await NetworkAnalysisFacilityModule.Singleton.GetActiveTraceConfigurationsAsync();

                _traceConfigurations.Clear();

                // An empty or missing result leaves the list cleared.
                if (!NAFacilityUtil.IsEmpty<TraceConfigurationInfo>(traceConfigurationInfos))
                {
                    foreach (var traceConfigurationInfo in traceConfigurationInfos)
                    {
                        // A configuration the module lists as active is marked active regardless
                        // of its own flag; otherwise its own isActive is kept. Created dates are
                        // OLE Automation dates, formatted in the current culture.
                        _traceConfigurations.Add(activeTraceConfigs.Any(x => x.globalID == traceConfigurationInfo.globalID) ?
                            new TraceConfigurationViewModel(traceConfigurationInfo.globalID, true, traceConfigurationInfo.name, traceConfigurationInfo.description, traceConfigurationInfo.creator, DateTime.FromOADate(traceConfigurationInfo.createdDateTime).ToString(System.Globalization.CultureInfo.CurrentCulture)) :
                            new TraceConfigurationViewModel(traceConfigurationInfo.globalID, traceConfigurationInfo.isActive, traceConfigurationInfo.name, traceConfigurationInfo.description, traceConfigurationInfo.creator, DateTime.FromOADate(traceConfigurationInfo.createdDateTime).ToString(System.Globalization.CultureInfo.CurrentCulture)));
                    }

                    // Sorting builds a new collection and assigns it to the field directly, so no
                    // TraceConfigurations change is raised. The view set below is what picks up
                    // the sorted list.
                    _traceConfigurations = new ObservableCollection<TraceConfigurationViewModel>(_traceConfigurations.OrderBy(tc => tc.Name));
                }

                TraceConfigurationsView = CollectionViewSource.GetDefaultView(TraceConfigurations);
            }
        }

        internal void SetSelectedTraceConfigurations(IList selectedRows)
        {
            List<TraceConfigurationViewModel> selectedConfigs = new List<TraceConfigurationViewModel>();
            foreach (var row in selectedRows)
            {
                var trConfig = row as TraceConfigurationViewModel;
                // Rows that are not TraceConfigurationViewModel instances are added as null.
                selectedConfigs.Add(trConfig);
            }
            SelectedTraceConfigurations = selectedConfigs;

            // A new selection lets the next SetChecked call take effect.
            IsChanged = false;
        }
        #endregion

        #region Commands
        public ICommand LearnMoreCmd
        {
            get
            {
                // Created on first access and can always execute.
                return _learnMoreCmd ?? (_learnMoreCmd = new RelayCommand(() =>
                      {
                          FrameworkApplication.ShowHelpTopic(_helpId);
                      }, () => { return true; }));
            }
        }
        #endregion

        #region Base Class Overrides

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Loading waits for the base initialization to finish.
            await LoadTraceConfigurations();
        }

        protected override Task CommitAsync()
        {
            if (IsModified)
            {
                try
                {
                    // Only active configurations are sent; inactive ones are left out of the list
                    // passed to the module.
                    var activeConfigs = _traceConfigurations.Where(x => x.IsActive).ToList();

                    var config = new List<TraceConfigurationInfo>();
                    foreach (var traceConfigVM in activeConfigs)
                    {
                        var traceConfigInfo = new TraceConfigurationInfo
                        {
                            globalID = traceConfigVM.GlobalId,
                            isActive = traceConfigVM.IsActive,
                            name = traceConfigVM.Name,
                            description = traceConfigVM.Description,
                            creator = traceConfigVM.Creator,
                            createdDateTime = 0 // createdDateTime not used so set to 0.
                        };
                        config.Add(traceConfigInfo);
                    }

                    NetworkAnalysisFacilityModule.Singleton.SetActiveTraceConfigurationsAsync(config);
                }
                catch (Exception ex)
                {
                    // Failures while building the list are only written to the trace output, and
                    // the method still returns a completed task.
                    Trace.WriteLine("====>SharingOptionsViewModel.CommitAsync() - Exception" + ex.Message);
                }
            }

            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Chosen once in the constructor and used by LearnMoreCmd.
        /// </summary>
        private readonly string _helpId;

        #region Private

        private RelayCommand _learnMoreCmd;
        private bool _isChanged;

        private ICollectionView _traceConfigurationsView;

        private ObservableCollection<TraceConfigurationViewModel> _traceConfigurations = new ObservableCollection<TraceConfigurationViewModel>();

        #endregion
    }
}
