/*
 * Backs an aviation preferences pane: it loads preference records from the pane's workspace into a
 * filterable collection of row view models, tracks edits, deletions, duplicate names and
 * conflicts, and saves or discards them. Adding a row to the collection subscribes the pane to
 * that row's property changes. Those handlers recompute duplicate flags and conflicts, then switch
 * an application state on or off depending on whether the changes can be saved. The view reports
 * its selection through a command that fills a private list of rows, and delete, undo, copy and
 * the command flags act on that list. Setting SelectedPreference loads that row's details and
 * copies its tags into a separate collection, which writes back to the details on every change
 * except a reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Controls.Pane;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class PreferencesPaneVM : AviationPaneViewModel
    {
        /// <summary>
        /// Passed to BindingOperations.EnableCollectionSynchronization so that WPF's binding system
        /// takes this lock when it touches Preferences from a thread other than the UI thread.
        /// </summary>
        private readonly object _collectionLock = new object();
        /// <summary>
        /// Model-side store created in InitializeAsync. It creates, adds and saves preferences and
        /// supplies the workspace used to load row details. It stays null if no workspace
        /// connection is found.
        /// </summary>
        private AviationPreferences _preferences;
        private bool _HasError;
        private string _MessageError = string.Empty;
        private bool _IsBusy;
        private PreferenceViewCollection _Preferences;
        private PreferenceRowViewModel _SelectedPreference;
        private PreferenceViewModel _SelectedDetails;
        private int _SelectedPreferenceIndex;
        private int _prevSelectedPrefIndex;
        private ObservableCollection<string> _SelectedPreferenceTags;
        private RelayCommand _UndoChangesCommand;
        private RelayCommand _selectionChangedCmd;
        private bool _hasDeletes;
        private bool _hasChanges;
        private bool _hasItemsToDelete;
        /// <summary>
        /// Rows currently selected in the view, refilled by OnSelectionChanged. Delete, undo, copy
        /// and the command flags use this list, not SelectedPreference.
        /// </summary>
        private List<PreferenceRowViewModel> _selectedItems = new List<PreferenceRowViewModel>();

        public PreferencesPaneVM(Map srcMap = null, string workspace = null, GDBProjectItem item = null, string datasetName = null)
            : base(srcMap, workspace, item, datasetName)
        {
            SelectedPreferenceTags = new ObservableCollection<string>();
            Preferences = new PreferenceViewCollection();
            // Registers this exact collection instance, so it must come after the assignment
            // above; a collection assigned to Preferences later would not be registered, and the
            // handler attached below would not follow it.
            BindingOperations.EnableCollectionSynchronization(Preferences, _collectionLock);

            SetupCommands();

            SelectedPreferenceTags.CollectionChanged += OnTagsCollectionChanged;
            Preferences.CollectionChanged += OnPrefCollectionChanged;
            // The pane listens to its own property changes so that setting SelectedPreference
            // starts loading that row's details.
            PropertyChanged += OnPanePropertyChanged;
        }

        #region Destructor
        ~PreferencesPaneVM()
        {
            SelectedPreferenceTags.CollectionChanged -= OnTagsCollectionChanged;
            Preferences.CollectionChanged -= OnPrefCollectionChanged;
            PropertyChanged -= OnPanePropertyChanged;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Initialize view model
        /// </summary>
        /// <returns></returns>
        protected override async  Task InitializeAsync()
        {
            try
            {
                // An empty or whitespace _DatasetFound means no preferences table was located, so
                // the warning is shown and the pane is asked to close.
                if (string.IsNullOrWhiteSpace(_DatasetFound))
                {
                    MessageBox.Show("Unable to load tool, ensure database contains AIS_Preferences table or Preferences table", "Warning", MessageBoxButton.OK);
                    Close();
                }
                await base.InitializeAsync();

                // Rows are loaded only when a workspace connection exists; otherwise the pane
                // stays empty and _preferences stays null.
                if (CIMWorkspaceConnection != null)
                {
                    Caption = $"{PreferencesPaneResource.Preferences} {_WorkspacePath}";

                    var database = Utils.RetreiveUniqueDatabaseDescription(_cimDataConnection);

                    // The data connection is serialized to XML and passed, together with the
                    // database description, to build the preferences store.
                    _preferences = await AviationPreferences.CreateAsync(XmlUtil.ToXml<CIMDataConnection>(_cimDataConnection), database);

                    // Each Add raises CollectionChanged, so OnPrefCollectionChanged subscribes to
                    // the new row and re-evaluates the save state once per loaded row.
                    foreach (var preference in _preferences.GetPreferences())
                        Preferences.Add(new PreferenceRowViewModel(preference));
                }
            }
            catch (Exception exc)
            {
                // Any failure while loading is shown with its message, and the pane is asked to
                // close.
                MessageBox.Show(exc.Message ?? "", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }

        /// <summary>
        /// Uninitialize view model
        /// </summary>
        /// <returns></returns>
        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();
        }

        /// <summary>
        ///  Wire up commands
        /// </summary>
        private void SetupCommands()
        {
            // Delete is enabled by HasItemsToDelete and Undo Delete by HasDeletes.
            // SetCommandStatus recomputes both flags from the selected rows.
            DeleteCommand = new RelayCommand(() => DeletePreference(), () => HasItemsToDelete, true);
            UndoDeleteCommand = new RelayCommand(() => UndoDelete(), () => HasDeletes, true);
            _selectionChangedCmd = new RelayCommand(OnSelectionChanged, () => true);
        }

        protected override void OnClosing(CancelRoutedEventArgs e)
        {
            // When there are no edits, base.OnClosing is never called. The No answer falls
            // through to it; the Yes answer closes the pane again once the save has finished.
            if (HasEdits)
            {
                var result = MessageBox.Show(PreferencesPaneResource.SaveChanges ?? "", PreferencesPaneResource.Unsaved ?? "", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.No)
                {
                    base.OnClosing(e);
                    return;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    SaveThenClose();
                    return;
                }

                // Reached only when the dialog returns something other than Yes or No.
                base.OnClosing(e);
            }
        }

        /// <summary>
        /// Started from OnClosing without being awaited. A save failure is shown and leaves the
        /// pane open. Close is called only when no edits remain, and the OnClosing it triggers then
        /// finds HasEdits false and shows no prompt.
        /// </summary>
        private async void SaveThenClose()
        {
            try
            {
                await OnSave();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message ?? "", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!HasEdits)
                Close();
        }

        private async void OnPanePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedPreference is acted on; changes to other pane properties are ignored.
            if (e.PropertyName == "SelectedPreference")
              await  OnSelectedPreferenceChangedAsync();
        }

        private async Task OnSelectedPreferenceChangedAsync()
        {
            // A null selection does nothing, so the details and tags of the previous row stay
            // shown.
            if (SelectedPreference != null)
            {
                // The busy state is cleared on every path, including the early return when details
                // fail to load.
                UpdateBusy(true);

                // Clear raises a Reset event, which OnTagsCollectionChanged ignores. Because of
                // that, emptying this list does not wipe the tags of the row being left.
                SelectedPreferenceTags.Clear();

              // Details load from the store's workspace, so _preferences must already be
              // initialized.
              await  SelectedPreference.LoadDetailsAsync(_preferences.Workspace);
                SelectedDetails = SelectedPreference.DetailsViewModel;

                if (SelectedDetails == null)
                {
                    UpdateBusy(false);
                    return;
                }

                // Each Add raises an Add event, and OnTagsCollectionChanged rebuilds the details
                // tag list each time. For three tags the list is replaced three times and ends
                // with the same three values.
                foreach (var t in SelectedDetails.Tags)
                    SelectedPreferenceTags.Add(t);

                SetCommandStatus();

                UpdateBusy(false);
            }
        }

        /// <summary>
        /// Runs for every property change of any row in Preferences; OnPrefCollectionChanged
        /// subscribes each added row.
        /// </summary>
        private void OnPreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var preference = sender as PreferenceRowViewModel;

            switch (e.PropertyName)
            {
                // Deleting or undeleting a row can create or clear conflicts and duplicates,
                // because deleted rows are left out of the duplicate count.
                case "Deleted":
                    preference.CheckForGlobalPreferenceConflicts(Preferences);
                    UpdateDuplicates();
                    break;
                // A content change can affect conflicts but not names, so duplicates are not
                // recomputed here.
                case "Modified":
                    preference.CheckForGlobalPreferenceConflicts(Preferences);
                    break;
                case "Name":
                    // Names are compared with case-sensitive ordinal equality and deleted rows are
                    // not included in the count. Every row is re-flagged, so the row the renamed
                    // row used to match is cleared as well.
                    UpdateDuplicates();
                    break;
            }

            // Every row property change, including ones not handled above, re-evaluates the
            // application save state.
            CheckState();
        }

        /// <summary>
        /// Only Add and Remove actions change subscriptions. Rows that arrive through Replace or
        /// Reset are not subscribed.
        /// </summary>
        private void OnPrefCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Rows that are loaded, created or pasted all pass through here, so each one feeds
                // OnPreferencePropertyChanged.
                foreach (var newItem in e.NewItems)
                    (newItem as PreferenceRowViewModel).PropertyChanged += OnPreferencePropertyChanged;
            }

            // Rows removed after a save are unsubscribed, so they no longer affect duplicates,
            // conflicts or state.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var oldItem in e.OldItems)
                {
                    var item = oldItem as PreferenceRowViewModel;

                    if (item != null)
                        item.PropertyChanged -= OnPreferencePropertyChanged;
                }
            }

            CheckState();
        }

        private void OnTagsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset comes from Clear when a new row is selected. Returning here keeps the tags of
            // the row being left as they were.
            if (e.Action.Equals(NotifyCollectionChangedAction.Reset))
                return;

            // The details get a new collection copied from the pane's tags, so they never share
            // the pane's collection instance.
            SelectedPreference.DetailsViewModel.Tags = new ObservableCollection<string>(SelectedPreferenceTags);
        }

        #endregion Overrides

        #region Properties

        public bool HasEdits
        {
            // True when any row is modified, new (OID -1) or deleted.
            get { return _Preferences.HasEdits; }
        }

        public bool HasErrors
        {
            get { return _Preferences.HasErrors; }
        }

        public bool CanSave
        {
            get { return _Preferences.CanSave; }
        }

        public bool HasError
        {
            get
            {
                return _HasError;
            }
            set
            {
                SetProperty(ref _HasError, value, () => HasError);
            }
        }

        /// <summary>
        /// Error Message
        /// </summary>
        public string MessageError
        {
            get
            {
                return _MessageError;
            }
            set
            {
                SetProperty(ref _MessageError, value, () => MessageError);
            }
        }

        /// <summary>
        /// Busy state
        /// </summary>
        public override bool IsBusy
        {
            // Read-only to callers. It changes only through UpdateBusy, which raises the
            // notification.
            get { return _IsBusy; }
        }

        public PreferenceViewCollection Preferences
        {
            get { return _Preferences; }
            set
            {
                SetProperty(ref _Preferences, value, () => Preferences);
            }
        }

        public PreferenceRowViewModel SelectedPreference
        {
            get { return _SelectedPreference; }
            set
            {
                // Raising this property's change makes OnPanePropertyChanged load the row's
                // details and tags.
                SetProperty(ref _SelectedPreference, value, () => SelectedPreference);
            }
        }

        public PreferenceViewModel SelectedDetails
        {
            get { return _SelectedDetails; }
            set
            {
                SetProperty(ref _SelectedDetails, value, () => SelectedDetails);
            }
        }

        public int SelectedPreferenceIndex
        {
            get { return _SelectedPreferenceIndex; }
            set
            {
                SetProperty(ref _SelectedPreferenceIndex, value, () => SelectedPreferenceIndex);
            }
        }

        public ObservableCollection<string> SelectedPreferenceTags
        {
            get { return _SelectedPreferenceTags; }
            set
            {
                SetProperty(ref _SelectedPreferenceTags, value, () => SelectedPreferenceTags);
            }
        }

        #endregion Properties

        #region Commands methods

        /// <summary>
        /// Create airspace line preference
        /// </summary>
        internal void NewAirspaceLinePreference()
        {
            NewPreference(PreferenceType.AirspaceLines);
        }

        internal void NewAirspaceAreaPerference()
        {
            NewPreference(PreferenceType.AirspaceArea);
        }

        internal void NewChangeReporterPreference()
        {
            NewPreference(PreferenceType.ChangeReporter);
        }

        internal void NewProcessRoutePreference()
        {
            NewPreference(PreferenceType.ProcessRoute);
        }

        internal void NewChartLeadPreference()
        {
            NewPreference(PreferenceType.ChartLead);
        }

        internal void NewSummaryTablePreference()
        {
            NewPreference(PreferenceType.SummaryTable);
        }

        internal void NewAbbreviateAnnotationPreference()
        {
            NewPreference(PreferenceType.AbbreviateAnnotation);
        }

        /// <summary>
        /// Undo delete
        /// </summary>
        internal void UndoDelete()
        {
            // Acts on every selected row, not only SelectedPreference, then refreshes the command
            // flags.
            foreach (var i in _selectedItems)
                i.UndoDelete();

            SetCommandStatus();
        }

        /// <summary>
        /// Reset to last value
        /// </summary>
        internal void UndoChanges()
        {
            foreach (var i in _selectedItems)
                i.UndoChanges();

            SetCommandStatus();
            // Raising SelectedPreference again makes OnPanePropertyChanged reload the details and
            // tags of the current row after the undo.
            NotifyPropertyChanged(() => SelectedPreference);
        }

        /// <summary>
        /// Save edits
        /// </summary>
        internal async Task OnSave()
        {
            // Both lists are captured before saving, so the removals below do not change
            // Preferences while it is being enumerated.
            var editPrefs = Preferences.Where(p => p.Modified).ToList();
            var deletedPrefs = Preferences.Where(p => p.Deleted).ToList();

            // When the save returns false, no rows are refreshed or removed.
            if (await _preferences.SaveChangesAsync())
            {
                foreach (var p in editPrefs)
                    p.RefreshPreference();

                // Each removal raises a Remove event, which unsubscribes the row and re-runs
                // CheckState.
                foreach (var p in deletedPrefs)
                    Preferences.Remove(p);
            }

            SetCommandStatus();
        }

        #endregion Commands methods

        /// <summary>
        /// Notifies subscribers of busy state
        /// </summary>
        /// <param name="isBusy"></param>
        private void UpdateBusy(bool isBusy)
        {
            _IsBusy = isBusy;
            NotifyPropertyChanged(() => IsBusy);
        }

        /// <summary>
        /// Activates the application state only when there are edits, no duplicates and no
        /// incomplete rows among undeleted rows, and no row with a conflict. Every failed check
        /// falls through to deactivation. HasConflict is checked on every row, deleted or not.
        /// Example: one modified row together with two live rows that share a name deactivates the
        /// state.
        /// </summary>
        private void CheckState()
        {
            if (HasEdits)
            {
                if (!Preferences.HasDuplicates)
                {
                    if (!HasErrors)
                    {
                        if (!Preferences.Any(p => p.HasConflict))
                        {
                            FrameworkApplication.State.Activate("esri_aviation_preferences_hasChangesState");
                            return;
                        }
                    }                 
                }
            }

            FrameworkApplication.State.Deactivate("esri_aviation_preferences_hasChangesState");
        }

        /// <summary>
        /// Recomputes each row's Duplicate flag from a snapshot of the collection; the work grows
        /// with the square of the row count. Example: with names A, A and B where one A is deleted,
        /// every count is 1 and no row is flagged; undeleting that row flags both A rows. A deleted
        /// row is still flagged if its name matches two live rows, and a null name is never
        /// flagged.
        /// </summary>
        private void UpdateDuplicates()
        {
            foreach (var row in Preferences.ToList())
                row.Duplicate = row.Name != null && Preferences.Count(p => !p.Deleted && row.Name.Equals(p.Name)) > 1;
        }

        private void NewPreference(PreferenceType type)
        {
            // The store creates the model. The row is added before it is selected, so it is
            // already listed and subscribed when its details load.
            var pref = new PreferenceRowViewModel(_preferences.CreateNewPreference(type));
            Preferences.Add(pref);
            SelectedPreference = pref;
        }

        #region Commands Properties

        public ICommand DeleteCommand { get; set; }
        public ICommand UndoDeleteCommand { get; set; }
        public RelayCommand UndoChangesCommand
        {
            get
            {
                // Created on first access and always enabled, so undo runs on whatever is
                // selected, including nothing.
                if (_UndoChangesCommand == null)
                    _UndoChangesCommand = new RelayCommand(() => UndoChanges(), () => true);

                return _UndoChangesCommand;
            }
        }
        public ICommand SubmitCommand { get; set; }
        public ICommand SelectionChangedCmd => _selectionChangedCmd;

        #endregion Commands Properties

        #region Commands Methods

        /// <summary>
        /// The parameter is the view's list of selected items. Anything that is not an IList leaves
        /// the selection empty, and entries that are not rows are skipped.
        /// </summary>
        internal void OnSelectionChanged(object parameter)
        {
            _selectedItems.Clear();
            // The flags are cleared before the early return, so an unusable parameter disables
            // Delete and Undo Delete.
            SetCommandStatus();

            if (!(parameter is System.Collections.IList selectedItems))
                return;

            foreach (var p in selectedItems)
                if (p is PreferenceRowViewModel)
                    _selectedItems.Add(p as PreferenceRowViewModel);

            SetCommandStatus();
        }

        /// <summary>
        /// Example: selecting one deleted row and one modified row sets HasDeletes, HasChanges and
        /// HasItemsToDelete all true. A null list makes each comparison false.
        /// </summary>
        private void SetCommandStatus()
        {
            HasDeletes = _selectedItems?.Count(o => o != null && o.Deleted) > 0 ? true : false;
            HasChanges = _selectedItems?.Count(o => o != null && o.Modified) > 0 ? true : false;
            HasItemsToDelete = _selectedItems?.Count(o => o != null && !o.Deleted) > 0 ? true : false;
        }

        public bool HasDeletes
        {
            get { return _hasDeletes; }
            set { SetProperty(ref _hasDeletes, value, () => HasDeletes); }
        }

        public bool HasChanges { get { return _hasChanges; } set { SetProperty(ref _hasChanges, value, () => HasChanges); } }

        public bool HasItemsToDelete { get { return _hasItemsToDelete; } set { SetProperty(ref _hasItemsToDelete, value, () => HasItemsToDelete); } }

        /// <summary>
        /// Copy is offered when SelectedPreference is set, while OnCopy serializes the rows in
        /// _selectedItems.
        /// </summary>
        private bool CanCopy => SelectedPreference != null;

        public void OnCopy()
        {
            if (!CanCopy)
                return;

            List<PreferenceLite> items = new List<PreferenceLite>();

            foreach (var sItem in _selectedItems)
            {
                // Each row's model is serialized to JSON and paired with the row's description.
                var json = PreferenceFactory.SerializePreference(sItem.Model as PreferenceModel);
                items.Add(new PreferenceLite(json, sItem.Description));
            }

            object data = items;

            //add data object to the virtual clipboard
            VirtualClipboard.Clear();
            // The clipboard is cleared first, so copying with no rows selected leaves an empty
            // list on it.
            if (data != null) VirtualClipboard.SetDataObject(data, false);
        }

        protected override Task<bool> CanCopyAsync()
        {
            return Task.FromResult(CanCopy);
        }

        protected override Task CopyAsync()
        {
            OnCopy();
            return Task.FromResult(0);
        }

        /// <summary>
        /// Paste is available only when the virtual clipboard holds a List&lt;PreferenceLite&gt;.
        /// </summary>
        private bool CanPaste => VirtualClipboard.GetDataObject()?.GetData(typeof(List<PreferenceLite>)) != null;

        public void OnPaste()
        {
            if (CanPaste)
            {
                var preferenceLiteItems = VirtualClipboard.GetDataObject().GetData(typeof(List<PreferenceLite>)) as List<PreferenceLite>;

                if (preferenceLiteItems == null)
                    return;

                foreach (var pLite in preferenceLiteItems)
                {
                    // Each pasted item becomes a new record. Its name gets _Copy appended, OID -1
                    // marks it as unsaved so HasEdits turns true, and the copied description is
                    // applied again. Pasting a row named Route twice gives two rows named
                    // Route_Copy, which UpdateDuplicates flags.
                    var copyPref = PreferenceFactory.LoadPreference(pLite.JSON);
                    copyPref.Name += "_Copy";
                    copyPref.OID = -1;
                    copyPref.Description = pLite.Description;
                    // The copy is added to the store as well as to the view collection.
                    _preferences.AddPreference(copyPref);

                    var newPref = new PreferenceRowViewModel(copyPref);
                    Preferences.Add(newPref);
                    // Duplicates are recomputed after each pasted item. Conflicts are checked only
                    // for types that allow the check.
                    UpdateDuplicates();

                    if (copyPref.AllowCheckForConflicts)
                        newPref.CheckForGlobalPreferenceConflicts(Preferences);
                }
            }
        }

        protected override Task<bool> CanPasteAsync()
        {
            return Task.FromResult(CanPaste);
        }

        protected override Task PasteAsync()
        {
            OnPaste();
            return Task.FromResult(0);
        }

        private bool CanDelete => HasItemsToDelete;

        protected override Task<bool> CanDeleteAsync()
        {
            return Task.FromResult(CanDelete);
        }

        protected override Task DeleteAsync()
        {
            DeletePreference();
            return Task.FromResult(0);
        }

        private void DeletePreference()
        {
            // Rows are only marked as deleted; they stay listed until OnSave removes them after a
            // successful save.
            foreach (var p in _selectedItems)
                p.Deleted = true;

            SetCommandStatus();
        }

        #endregion Commands Methods
    }

    /// <summary>
    /// Subclass ObservableCollections and expose the ability to filter collections
    /// </summary>
    internal class PreferenceViewCollection : ObservableCollection<PreferenceRowViewModel>
    {
        /// <summary>
        /// Filter names offered to the view: the All entry first, then each type's display name in
        /// the order the constructor adds them.
        /// </summary>
        private List<string> _filterTypes = new List<string>();
        /// <summary>
        /// Maps display names from resources to types. The keys must be distinct, or Add in the
        /// constructor throws.
        /// </summary>
        private Dictionary<string, PreferenceType> _preferenceNameToTypeDictionary = new Dictionary<string, PreferenceType>();
        private ICollectionView _view;
        private string _selectedFilter;

        public List<string> FilterTypes
        {
            get { return _filterTypes; }
            set { if (value != _filterTypes) { _filterTypes = value; OnPropertyChanged(new PropertyChangedEventArgs("FilterTypes")); } }
        }

        public ICollectionView View
        {
            // The default view is created on first use, and the filter is installed on this view
            // only.
            get { return _view ?? (_view = CollectionViewSource.GetDefaultView(this)); }
        }

        public PreferenceViewCollection()
        {
            _filterTypes.Add(PreferencesPaneResource.All);

            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.AirspaceLinesType, PreferenceType.AirspaceLines);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.AirspaceAreaType, PreferenceType.AirspaceArea);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.ChangeReporterType, PreferenceType.ChangeReporter);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.ProcessRouteType, PreferenceType.ProcessRoute);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.ChartLeadType, PreferenceType.ChartLead);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.SummaryTableType, PreferenceType.SummaryTable);
            _preferenceNameToTypeDictionary.Add(PreferencesPaneResource.AbbreviateAnnotationType, PreferenceType.AbbreviateAnnotation);

            foreach (var type in _preferenceNameToTypeDictionary)
                _filterTypes.Add(type.Key);
        }

        /// <summary>
        /// The selected type of preferences to display
        /// </summary>
        public string SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                if (value != _selectedFilter)
                {
                    _selectedFilter = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedFilter"));
                    UpdateFilters();
                }
            }
        }

        /// <summary>
        /// All shows every row; a known display name matches its mapped type; otherwise the filter
        /// is compared with the enum name. It runs only after SelectedFilter has changed, because
        /// that change installs it.
        /// </summary>
        private bool PreferenceTypeFilterHandler(object obj)
        {
            var preference = obj as PreferenceRowViewModel;

            if (SelectedFilter.ToString() == PreferencesPaneResource.All)
                return true;

            if (_preferenceNameToTypeDictionary.ContainsKey(SelectedFilter))
                return (preference.Type == _preferenceNameToTypeDictionary[SelectedFilter]);

            // This fallback lets an enum name such as ChartLead work as a filter value without a
            // display name.
            if (preference.Type.ToString() == SelectedFilter)
                return true;

            return false;
        }

        private void UpdateFilters()
        {
            // Assigning Filter refreshes the view, so assigning the same handler again still
            // re-filters for the new SelectedFilter.
            View.Filter = PreferenceTypeFilterHandler;
        }

        /// <summary>
        /// Checks if there are valid edits to save
        /// </summary>
        public bool CanSave
        {
            get
            {
                return HasEdits && !HasErrors;
            }
        }

        /// <summary>
        /// Identifies whether there are changes to save
        /// </summary>
        public bool HasEdits
        {
            get
            {
                // OID -1 marks rows that have not been saved yet, as set on pasted copies.
                return this.Any(x => x.Modified) || this.Any(x => x.OID == -1) || this.Any(x => x.Deleted);
            }
        }

        /// <summary>
        /// Identifies whether there are any incomplete preferences
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Incomplete rows that are deleted do not count as errors, so they do not block
                // saving.
                return this.Any(x => !x.Complete && !x.Deleted);
            }
        }

        /// <summary>
        /// Identifies whether there are any duplicate preferences
        /// </summary>
        public bool HasDuplicates
        {
            get
            {
                // Duplicates among deleted rows are ignored, which matches the duplicate count
                // that leaves deleted rows out.
                return this.Any(x => x.Duplicate && !x.Deleted);
            }
        }
    }
}
