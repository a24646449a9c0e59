/*
 * Gathers the inputs for adding a node set to a link chart: a layer or standalone table, a name,
 * the selected fields, and the squash-duplicates and non-spatial flags. Setting MapMemberURI
 * rebuilds the field picker and derives IsStandaloneTable, which can force IsNonSpatial on.
 * Toggling SquashDuplicates runs duplicate-value validation, which adds or clears errors under the
 * node-field key. The OK command is enabled only while CanAddNodeSet holds. Running it starts
 * entity creation without awaiting it, and when that finishes it marks the project dirty, closes
 * the window and disposes this instance, unhooking the events subscribed in the constructor.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Mapping;
using System;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;
using ProHelper = ArcGIS.Desktop.Intelligence.Helpers.AwaitableProHelper;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal sealed class CreateNodeSetViewModel : LinkChartPropertiesChildPaneViewModelBase, IDisposable
    {
        #region Private Members

        private string _mapMemberURI = string.Empty;
        private string _mapUri = null;
        private RelayCommand _onOkClicked;
        /// <summary>
        /// True while an OK click is being handled; CanAddNodeSet returns false meanwhile, so the
        /// command cannot start a second creation, and every early return resets it.
        /// </summary>
        private bool _isBusy = false;
        private bool _isNonSpatial = false;
        /// <summary>
        /// Defaults to true here, in ResetViewModel and in Dispose, so duplicate checking is off
        /// until the user clears it.
        /// </summary>
        private bool _squashDuplicates = true;
        private bool _showFieldAliases = false;
        private bool _isStandaloneTable = false;
        /// <summary>
        /// Kept so HookEvents can unsubscribe the previous handler before subscribing again.
        /// </summary>
        private SubscriptionToken _showFieldAliasChangedEventToken;
        private bool _disposed = false;
        private MultiFieldsPickerViewModel _multiFieldsPickerViewModel = null;

        #endregion Private Members

        #region Constructor

        public CreateNodeSetViewModel(LinkChart linkChart)
        {
            _mapUri = linkChart.Map.URI;

            // Only the URI is stored; the chart itself is looked up again through _linkChart
            // whenever it is needed.
            LinkChartUri = linkChart.URI;

            Header = LinkChartPropertiesViewRes.CreateNewNodeSet;

            // notifyUI is false because no view is bound yet, so raising change notifications
            // would serve no purpose.
            ResetViewModel(notifyUI: false);

            HookEvents();
        }

        ~CreateNodeSetViewModel()
        {
            Dispose(false);
        }

        #endregion Constructor

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) { return; }

            // Finalizer path: only marks the instance disposed and skips unhooking and field
            // cleanup.
            if (!disposing) { _disposed = true; return; }

            // Removes both the ErrorsChanged handler and the alias-event subscription.
            HookEvents(false);

            _mapUri = string.Empty;
            LinkChartUri = string.Empty;
            _mapMemberURI = string.Empty;
            _name = string.Empty;
            _isNonSpatial = false;
            _squashDuplicates = true;
            _onOkClicked?.Disconnect();
            _onOkClicked = null;
            _disposed = true;
        }

        #endregion Dispose

        #region Properties

        private bool CanAddNodeSet
        {
            get
            {
                // Checks run in order; for example, with name "Persons" set but no field selected,
                // the count is 0 and the command stays disabled.
                if (_isBusy) { return false; }
                if (string.IsNullOrWhiteSpace(LinkChartUri)) { return false; }
                if (string.IsNullOrWhiteSpace(MapMemberURI)) { return false; }
                if (string.IsNullOrWhiteSpace(Name)) { return false; }
                if (MultiFieldsPickerViewModel == null || MultiFieldsPickerViewModel.FieldPickerCollection.GetAllSelectedFieldNames().Count < 1) { return false; }
                return true;
            }
        }

        /// <summary>
        /// Created on first access; the lambda re-evaluates CanAddNodeSet each time the command
        /// queries whether it can run.
        /// </summary>
        public RelayCommand OnOkClicked => _onOkClicked ?? (_onOkClicked = new RelayCommand(OnOkButtonClicked, () => CanAddNodeSet));

        private void OnOkButtonClicked(object window)
        {
            _isBusy = true;

            var window0 = window as ProWindow;

            // In test mode a missing window is tolerated and window0?.Close later does nothing.
            if (window0 == null && !FrameworkApplication.TestMode) { _isBusy = false; return; }

            var linkChart = _linkChart;
            var iLinkChart = linkChart as IInternalLinkChart;

            if (linkChart == null || iLinkChart == null) { _isBusy = false; return; }

            // The map member comes from the first field picker's layer or table, not from
            // MapMemberURI.
            var mapMember = MultiFieldsPickerViewModel?.FieldPickerCollection?.FirstOrDefault()?.LayerOrTable;
            if (mapMember == null) { _isBusy = false; return; }

            string[] fieldNames = MultiFieldsPickerViewModel.FieldPickerCollection.GetAllSelectedFieldNames().ToArray();

            if (fieldNames.Length == 0) { _isBusy = false; return; }

            // Not awaited; the callback runs after creation completes, and the last argument is
            // true when either the source is a standalone table or the user chose non-spatial.
            _ = ProHelper.NonAwaitCall(LinkChartModule.InstanceInternal.CreateLinkChartEntityAsync(
                linkChart.URI,
                mapMember.URI,
                Name,
                fieldNames,
                string.Empty,
                SquashDuplicates,
                IsStandaloneTable || IsNonSpatial),
                () =>
                {
                    Project.Current?.SetDirty(true);
                    _isBusy = false;
                    window0?.Close();
                    // After a successful create the instance is disposed, so its events are
                    // unhooked and its fields cleared; it is not meant to be reused.
                    Dispose();
                });
        }

        internal override void HookEvents(bool hook = true)
        {
            // Unsubscribing before subscribing keeps repeated HookEvents calls from attaching the
            // handler twice.
            ErrorsChanged -= OnErrorsChanged;

            if (_showFieldAliasChangedEventToken != null)
            {
                ShowFieldAliasChangedEvent.Unsubscribe(_showFieldAliasChangedEventToken);
            }
            _showFieldAliasChangedEventToken = null;

            if (!hook) { return; }

            ErrorsChanged += OnErrorsChanged;

            _showFieldAliasChangedEventToken = ShowFieldAliasChangedEvent.Subscribe(OnShowFieldAliasChangedEvent);
        }

        /// <summary>
        /// Refreshes the error state and tells the view to re-read the error items whenever
        /// validation errors change.
        /// </summary>
        private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs args)
        {
            SetError();
            NotifyPropertyChanged(nameof(ErrorMessageNotifyItems));
        }

        private void OnShowFieldAliasChangedEvent(ShowFieldAliasChangedEventArgs obj)
        {
            _showFieldAliases = ShowFieldAlias;

            // The field pickers are rebuilt so they reflect the new alias setting.
            _ = ProHelper.NonAwaitCall(new Func<Task>(UpdateFieldPickers));
        }

        /// <summary>
        /// Resolved on every access and null when no chart matches LinkChartUri.
        /// </summary>
        private LinkChart _linkChart => LinkChartModule.FindLinkChartInternal(LinkChartUri);

        public string MapURI => _mapUri;

        public string MapMemberURI
        {
            get => _mapMemberURI;
            set
            {
                SetProperty(ref _mapMemberURI, value);

                // Runs on every assignment, even when the value is unchanged, because the
                // SetProperty result is ignored.
                _ = ProHelper.NonAwaitCall(new Func<Task>(UpdateFieldPickers));
            }
        }

        public MultiFieldsPickerViewModel MultiFieldsPickerViewModel
        {
            get => _multiFieldsPickerViewModel;
            set => SetProperty(ref _multiFieldsPickerViewModel, value);
        }

        public bool SquashDuplicates
        {
            get => _squashDuplicates;
            set
            {
                SetProperty(ref _squashDuplicates, value);

                // Revalidates on every assignment: clearing the flag checks the selected fields,
                // and setting it clears the errors.
                _ = ProHelper.NonAwaitCall(ValidateNodeSetCreationDuplicateNodeFieldValues());
            }
        }

        public bool IsNonSpatial
        {
            get => _isNonSpatial;
            set => SetProperty(ref _isNonSpatial, value);
        }

        public bool IsStandaloneTable
        {
            get => _isStandaloneTable;
            // Assigned only by UpdateFieldPickers, derived from the selected map member.
            private set => SetProperty(ref _isStandaloneTable, value);
        }

        public Func<MapMember, bool> MapMemberFilter => ProHelper.MapMemberFilterFuncForLayerAndStandaloneTable;
        #endregion Properties

        #region Methods

        /// <summary>
        /// Completes synchronously. A new picker is built only for a FeatureLayer or
        /// StandaloneTable, so any other layer type or an unresolved URI leaves no picker, and
        /// earlier field selections are dropped.
        /// </summary>
        private Task UpdateFieldPickers()
        {
            var layerOrTable = _linkChart?.Map?.GetLayerOrStandaloneTable(MapMemberURI);

            if (layerOrTable != null && (layerOrTable is FeatureLayer || layerOrTable is StandaloneTable))
            {
                MultiFieldsPickerViewModel = new MultiFieldsPickerViewModel(layerOrTable);
            }
            else
            {
                MultiFieldsPickerViewModel = null;
            }

            IsStandaloneTable = layerOrTable is StandaloneTable;

            // A standalone table forces non-spatial, but switching back to a feature layer does
            // not clear IsNonSpatial.
            if (IsStandaloneTable && !IsNonSpatial) { IsNonSpatial = true; }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Backing fields are written directly so the MapMemberURI and SquashDuplicates setters do
        /// not rebuild pickers or revalidate; IsStandaloneTable is left as it was.
        /// </summary>
        internal override void ResetViewModel(bool notifyUI = true)
        {
            _mapMemberURI = string.Empty;
            _name = string.Empty;
            _isNonSpatial = false;
            _squashDuplicates = true;
            MultiFieldsPickerViewModel = null;

            if (notifyUI)
            {
                NotifyPropertyChanged(nameof(MapMemberURI));
                NotifyPropertyChanged(nameof(Name));
                NotifyPropertyChanged(nameof(SquashDuplicates));
                NotifyPropertyChanged(nameof(IsNonSpatial));
            }
        }

        private Task ValidateNodeSetCreationDuplicateNodeFieldValues()
        {
            // With squashing on, duplicate values are acceptable, so any earlier duplicate errors
            // are removed.
            if (SquashDuplicates)
            {
                RemoveErrorMessages(CreateNodeSetViewRes.NodeField);
                return Task.CompletedTask;
            }

            var mapMember = MultiFieldsPickerViewModel?.FieldPickerCollection
                ?.FirstOrDefault()?.LayerOrTable;

            if (mapMember == null) { return Task.CompletedTask; }

            var fieldNames = MultiFieldsPickerViewModel?.FieldPickerCollection
                ?.GetAllSelectedFieldNames();

            if (fieldNames == null) { return Task.CompletedTask; }

            return CheckForDistinctValues(MultiFieldsPickerViewModel?.FieldPickerCollection?.FirstOrDefault()?.LayerOrTable, fieldNames);
        }

        /// <summary>
        /// Clears old node-field errors, then awaits a check for each selected field in turn.
        /// SquashDuplicates is read again after each await, so a flag set meanwhile suppresses
        /// further errors. For example, with fields A and B where only A fails the check, a single
        /// error reading "A" plus the duplicate-values message is added.
        /// </summary>
        private async Task CheckForDistinctValues(MapMember mapMember, List<string> fieldNames)
        {
            RemoveErrorMessages(CreateNodeSetViewRes.NodeField);

            foreach (var fieldName in fieldNames)
            {
                if (!await LinkChartService.CheckForDistinctValuesAsync(mapMember, fieldName) && !SquashDuplicates)
                {
                    AddErrorMessage(CreateNodeSetViewRes.NodeField, (fieldName ?? "UNKNOWN") + " " + LinkChartPropertiesViewRes.ValidateMsgFieldHasDuplicateValues);
                }
            }
        }
        #endregion Methods
    }
}
