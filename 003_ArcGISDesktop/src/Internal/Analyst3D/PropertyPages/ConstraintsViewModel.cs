/*
 * Backs a property page that lists a LAS dataset's surface constraints, lists separately the
 * constraints whose feature classes are missing, and lets the user remove selected entries or
 * browse for a feature class and add it as a new constraint. InitializeAsync checks the base
 * page's connection and selection, fills the two filter choices, and calls CalculateProperties,
 * which reads the constraint tables through Analyst3DDatasetHelper and rebuilds both lists. The
 * remove and add commands each call the helper and reload through CalculateProperties only when
 * the returned property set reports DATASET_DIRTY, marking the page modified. AddConstraint
 * consumes the name, height source and surface type that BrowseConstraint fills in, and only
 * BrowseConstraint ever sets EnableAddConstraint to true. Each observable collection has its own
 * lock object registered for cross-thread binding, and the code takes that lock around each Clear
 * and Add.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.Analyst3DDatasetUtils;
using esriTinSurfaceType = ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.esriTinSurfaceType;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

#nullable enable

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    /// <summary>
    /// View model for the constraints page of a LAS dataset; it inherits the dataset connection,
    /// selection checks, ShowView, IsModified and error reporting from LasDatasetItemPropertyPage.
    /// </summary>
    internal class ConstraintsViewModel : LasDatasetItemPropertyPage
    {
        /// <summary>
        /// The two view choices (feature classes or missing feature classes) that drive which list
        /// the grid shows and which selection collection the commands use.
        /// </summary>
        private ObservableCollection<string> _constraintFiltersCollection = [];
        private ObservableCollection<StatsConstraintItem> _constraintsCollection = [];
        /// <summary>
        /// Selections are kept per view: this one holds grid picks made while the feature class
        /// view is active, the next one holds picks made in the missing view.
        /// </summary>
        private ObservableCollection<StatsConstraintItem> _selectedConstraintsCollection = [];
        private ObservableCollection<StatsConstraintItem> _selectedMissingConstraintsCollection = [];
        /// <summary>
        /// The height source and surface type lists are rebuilt for each browsed feature class and
        /// emptied again by ResetAddConstraintProps.
        /// </summary>
        private ObservableCollection<string> _heightSourceFiltersCollection = [];
        private ObservableCollection<string> _surfaceTypeFiltersCollection = [];
        private ObservableCollection<StatsConstraintItem> _missingConstraintsCollection = [];
        /// <summary>
        /// Set in InitializeAsync to the first, and only, selected project item.
        /// </summary>
        private ArcGIS.Desktop.Core.Item? _projectItem = null;
        private bool _showFullFeatureClassPath = false;
        /// <summary>
        /// True only while the feature class view is active, so the full-path toggle is offered
        /// just for that list.
        /// </summary>
        private bool _showShowFullFeatureClassPath = true;
        private string? _constraintFilter = null;
        private bool _enableRemoveConstraints = false;
        private string? _constraintNameToAdd = null;
        private string? _heightSourceFilter = null;
        private string? _surfaceTypeFilter = null;
        private bool _enableAddConstraint = false;
        private string? _missingConstraintsStatus = null;
        private RelayCommand _dataGridSelectedItemsCmd;
        private RelayCommand _removeConstraintsCmd;
        private RelayCommand _addConstraintCmd;
        private RelayCommand _browseConstraintCmd;

        /// <summary>
        /// One lock per observable collection; each is registered with WPF in the constructor and
        /// must be held when that collection is changed off the UI thread.
        /// </summary>
        private object _constraintFiltersCollectionLock = new();
        private object _constraintsCollectionLock = new();
        private object _selectedConstraintsCollectionLock = new();
        private object _selectedMissingConstraintsCollectionLock = new();
        private object _heightSourceFiltersCollectionLock = new();
        private object _surfaceTypeFiltersCollectionLock = new();
        private object _missingConstraintsCollectionLock = new();

        /// <summary>
        /// Registration for binding synchronization applies to the collection instances that exist
        /// at construction; the rest of the class only clears and refills these instances and never
        /// assigns new ones.
        /// </summary>
        public ConstraintsViewModel()
        {
            // This will allow us to update the observable collection from any thread. (Enable cross thread synchronization)
            BindingOperations.EnableCollectionSynchronization(ConstraintFiltersCollection, _constraintFiltersCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ConstraintsCollection, _constraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SelectedConstraintsCollection, _selectedConstraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(MissingConstraintsCollection, _missingConstraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SelectedMissingConstraintsCollection, _selectedMissingConstraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(HeightSourceFiltersCollection, _heightSourceFiltersCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SurfaceTypeFiltersCollection, _surfaceTypeFiltersCollectionLock);

            // Every command reports that it can always execute; availability is exposed instead
            // through EnableRemoveConstraints and EnableAddConstraint. The async commands await
            // their method so exceptions inside the methods are handled there.
            _dataGridSelectedItemsCmd = new RelayCommand((sender) => DataGridSelectedItemsChanged(sender), () => true);
            _removeConstraintsCmd = new RelayCommand(async () => await RemoveConstraints(), () => true);
            _addConstraintCmd = new RelayCommand(async () => await AddConstraint(), () => true);
            _browseConstraintCmd = new RelayCommand(async () => await BrowseConstraint(), () => true);
        }
        ~ConstraintsViewModel()
        { }

        #region Property Binding
        public ObservableCollection<string> ConstraintFiltersCollection
        {
            get { return _constraintFiltersCollection; }
            set
            {
                SetProperty(ref _constraintFiltersCollection, value, () => ConstraintFiltersCollection);
            }
        }

        /// <summary>
        /// Filled by CalculateProperties from the SURFACE_CONSTRAINTS table, one item per row.
        /// </summary>
        public ObservableCollection<StatsConstraintItem> ConstraintsCollection
        {
            get { return _constraintsCollection; }
            set
            {
                SetProperty(ref _constraintsCollection, value, () => ConstraintsCollection);
            }
        }

        public ObservableCollection<StatsConstraintItem> SelectedConstraintsCollection
        {
            get { return _selectedConstraintsCollection; }
            set
            {
                SetProperty(ref _selectedConstraintsCollection, value, () => SelectedConstraintsCollection);
            }
        }

        /// <summary>
        /// Filled by CalculateProperties from the MISSING_CONSTRAINTS table; its count also drives
        /// MissingConstraintsStatus.
        /// </summary>
        public ObservableCollection<StatsConstraintItem> MissingConstraintsCollection
        {
            get { return _missingConstraintsCollection; }
            set
            {
                SetProperty(ref _missingConstraintsCollection, value, () => MissingConstraintsCollection);
            }
        }

        public ObservableCollection<StatsConstraintItem> SelectedMissingConstraintsCollection
        {
            get { return _selectedMissingConstraintsCollection; }
            set
            {
                SetProperty(ref _selectedMissingConstraintsCollection, value, () => SelectedMissingConstraintsCollection);
            }
        }

        /// <summary>
        /// Changing the option pushes it onto every item already in the list; items created later
        /// get the current value when CalculateProperties rebuilds the list.
        /// </summary>
        public bool ShowFullFeatureClassPath
        {
            get { return _showFullFeatureClassPath; }
            set
            {
                SetProperty(ref _showFullFeatureClassPath, value, () => ShowFullFeatureClassPath);
                // The items are walked under the list's lock so a concurrent rebuild cannot change
                // the collection during the loop.
                lock (_constraintsCollectionLock)
                {
                    foreach (var item in this.ConstraintsCollection)
                    {
                        item.ShowFullFCPath = this.ShowFullFeatureClassPath;
                    }
                }
            }
        }

        public bool ShowShowFullFeatureClassPath
        {
            get { return _showShowFullFeatureClassPath; }
            set
            {
                SetProperty(ref _showShowFullFeatureClassPath, value, () => ShowShowFullFeatureClassPath);
            }
        }

        public string? ConstraintFilter
        {
            get { return _constraintFilter; }
            set
            {
                SetProperty(ref _constraintFilter, value, () => ConstraintFilter);
                // The full-path toggle only applies to the feature class list, so it is shown for
                // that view and hidden for the missing view.
                this.ShowShowFullFeatureClassPath =
                    this.ConstraintFilter == LASPropertyPagesRes.FeatureClass ? true : false;
                // Switching views disables removal until the grid reports a new selection for the
                // view now shown.
                this.EnableRemoveConstraints = false;
            }
        }

        public bool EnableRemoveConstraints
        {
            get { return _enableRemoveConstraints; }
            set
            {
                SetProperty(ref _enableRemoveConstraints, value, () => EnableRemoveConstraints);
            }
        }

        public string? ConstraintNameToAdd
        {
            get { return _constraintNameToAdd; }
            set
            {
                SetProperty(ref _constraintNameToAdd, value, () => ConstraintNameToAdd);
            }
        }

        public ObservableCollection<string> HeightSourceFiltersCollection
        {
            get { return _heightSourceFiltersCollection; }
            set
            {
                SetProperty(ref _heightSourceFiltersCollection, value, () => HeightSourceFiltersCollection);
            }
        }

        public string? HeightSourceFilter
        {
            get { return _heightSourceFilter; }
            set
            {
                SetProperty(ref _heightSourceFilter, value, () => HeightSourceFilter);
            }
        }

        public ObservableCollection<string> SurfaceTypeFiltersCollection
        {
            get { return _surfaceTypeFiltersCollection; }
            set
            {
                SetProperty(ref _surfaceTypeFiltersCollection, value, () => SurfaceTypeFiltersCollection);
            }
        }

        public string? SurfaceTypeFilter
        {
            get { return _surfaceTypeFilter; }
            set
            {
                SetProperty(ref _surfaceTypeFilter, value, () => SurfaceTypeFilter);
            }
        }

        public bool EnableAddConstraint
        {
            get { return _enableAddConstraint; }
            set
            {
                SetProperty(ref _enableAddConstraint, value, () => EnableAddConstraint);
            }
        }

        public string? MissingConstraintsStatus
        {
            get { return _missingConstraintsStatus; }
            set
            {
                SetProperty(ref _missingConstraintsStatus, value, () => MissingConstraintsStatus);
            }
        }
        #endregion

        #region Initialize/Uninitialize
        /// <summary>
        /// Runs when the page opens: any failed precondition returns early with a trace or error
        /// message, otherwise the filters are set up, the view is shown and the constraint lists
        /// are loaded before returning to the caller.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();
                // The base class decides whether properties may be shown at all; nothing else is
                // set up when it refuses.
                if (!CanShowProperties)
                {
                    return;
                }
                if (null == DataConnection)
                {
                    PushErrorMessage(LocalResources.Analyst3DRes.Error_CannotConnectToDatabase);
                    return;
                }
                // The page works on exactly one project item; several items or no manager stop
                // initialization.
                if ((null == ProjectItemManager)
                    || (!IsSingleProjectItem))
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, select one item only");
                    return;
                }
                if ((null == ProjectItemManager.ProjectItems)
                    || (!IsProjectItemSelected))
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, nothing is selected");
                    return;
                }
                // Safe to index because the checks above require a single selected item.
                _projectItem = ProjectItemManager.ProjectItems[0];
                if (null == _projectItem)
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, selected item is null");
                    return;
                }
                #region Initialize UI
                // Sets the view to the feature class list before loading, so the first selection
                // events already know which collection to fill.
                InitConstraintsFilters();
                #endregion
                // Shown before the load, so a load that hides the view and reports an error keeps
                // it hidden.
                ShowView = true;
                #region Calculate Properties
                // wait and do not return to the caller until new Task is complete
                await CalculateProperties();
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception during setup or loading hides the page and reports a generic
                // retrieval error; the message is traced for diagnosis.
                ShowView = false;
                PushErrorMessage(LocalResources.Analyst3DRes.Exception_RetrievingProperties);
                Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
                Trace.WriteLine("--- ConstraintsViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ConstraintsViewModel : end ---");
            }
            // Reached after a completed load or after a caught exception; the early returns above
            // leave IsEnabled unchanged.
            IsEnabled = true;
        }

        /// <summary>
        /// Called when this page is closed/disposed
        /// </summary>
        protected override void Uninitialize()
        {
            // The four commands are disconnected when the page closes, before the base class tears
            // down its own state.
            this._dataGridSelectedItemsCmd.Disconnect();
            this._removeConstraintsCmd.Disconnect();
            this._addConstraintCmd.Disconnect();
            this._browseConstraintCmd.Disconnect();
            base.Uninitialize();
        }

        #endregion

        #region Interactions

        #region Command for DataGridSelectedItemsChanged

        public ICommand DataGridSelectedItemsCmd
        {
            get { return _dataGridSelectedItemsCmd; }
        }

        /// <summary>
        /// Invoked whenever the selection changed in the datagrid
        /// </summary>
        /// <param name="sender"> the datagrid</param>
        internal void DataGridSelectedItemsChanged(object sender)
        {
            // The command parameter is expected to be the grid's selected items list; anything
            // else is ignored.
            if (null == sender)
            {
                return;
            }
            System.Collections.IList? selectedItemsList = sender as System.Collections.IList;
            if (null == selectedItemsList)
            {
                return;
            }
            // The same grid command serves both views, so the active filter decides which
            // selection collection is replaced; the other view's selection keeps its earlier
            // contents.
            if (this.ConstraintFilter == LASPropertyPagesRes.FeatureClass)
            {
                lock (_selectedConstraintsCollectionLock)
                {
                    this.SelectedConstraintsCollection.Clear();
                    // Null entries and objects that are not StatsConstraintItem are skipped. For
                    // example, a list of three entries with one null yields two selected items,
                    // and removal is enabled.
                    for (int i = 0; i < selectedItemsList.Count; ++i)
                    {
                        if (null == selectedItemsList[i])
                        {
                            continue;
                        }
                        StatsConstraintItem? item = selectedItemsList[i] as StatsConstraintItem;
                        if (null == item)
                        {
                            continue;
                        }
                        this.SelectedConstraintsCollection.Add(item);
                    }
                }
                // Removal is enabled only while at least one constraint is selected in the current
                // view.
                this.EnableRemoveConstraints = (this.SelectedConstraintsCollection.Count > 0);
            }
            else if (this.ConstraintFilter == LASPropertyPagesRes.MissingFeatureClasses)
            {
                lock (_selectedMissingConstraintsCollectionLock)
                {
                    this.SelectedMissingConstraintsCollection.Clear();
                    for (int i = 0; i < selectedItemsList.Count; ++i)
                    {
                        if (null == selectedItemsList[i])
                        {
                            continue;
                        }
                        StatsConstraintItem? item = selectedItemsList[i] as StatsConstraintItem;
                        if (null == item)
                        {
                            continue;
                        }
                        this.SelectedMissingConstraintsCollection.Add(item);
                    }
                }
                this.EnableRemoveConstraints = (this.SelectedMissingConstraintsCollection.Count > 0);
            }
        }
        #endregion

        #region Command for RemoveConstraints

        public ICommand RemoveConstraintsCmd
        {
            get { return _removeConstraintsCmd; }
        }

        /// <summary>
        /// Invoked whenever the user decides to remove constraints
        /// </summary>
        /// <returns></returns>
        internal async Task RemoveConstraints()
        {
            // Collects the IDs of the selected items from whichever selection matches the active
            // view; an empty selection or an unknown view returns before any work.
            List<string> constraintIDs = [];

            if (this.ConstraintFilter == LASPropertyPagesRes.FeatureClass)
            {
                if (this.SelectedConstraintsCollection.Count == 0)
                {
                    return;
                }
                foreach (var c in this.SelectedConstraintsCollection)
                {
                    constraintIDs.Add(c.ID);
                }
            }
            else if (this.ConstraintFilter == LASPropertyPagesRes.MissingFeatureClasses)
            {
                if (this.SelectedMissingConstraintsCollection.Count == 0)
                {
                    return;
                }
                foreach (var c in this.SelectedMissingConstraintsCollection)
                {
                    constraintIDs.Add(c.ID);
                }
            }
            else
            {
                return;
            }
            try
            {
                // A progress dialog wraps the removal and its progressor is passed to the helper.
                CancelableProgressorSource cps = new(new ProgressDialog(LASPropertyPagesRes.RemoveSurfaceConstraints,
                    LASPropertyPagesRes.CancelCalculation, false));
                if (null == cps)
                {
                    throw new Exception("unable to create progress dialog");
                }
                // All selected IDs are removed in one call; the helper returns a property set
                // describing the result, or null.
                INativePropertySet? resultSet =
                    await Analyst3DDatasetHelper.RemoveSurfaceConstraintsFromLasDatasetAsync(DatasetInterop, constraintIDs.ToArray(), cps.Progressor);
                if (null != resultSet)
                {
                    bool datasetDirty = false;
                    // A missing DATASET_DIRTY key counts as false, so nothing is reloaded unless
                    // the helper states that the dataset changed.
                    if (resultSet.ContainsKey("DATASET_DIRTY"))
                    {
                        datasetDirty = Convert.ToBoolean(resultSet.GetValue("DATASET_DIRTY"));
                    }
                    if (datasetDirty)
                    {
                        // After a change the lists are reloaded from the dataset before the page
                        // is marked modified, so the grid reflects the removal.
                        await CalculateProperties();
                        this.IsModified = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only traced; the lists and the modified flag stay as they were.
                Trace.WriteLine("--------> ConstraintsViewModel : Failed when removing surface constraints: \n" + e?.ToString());
            }
        }
        #endregion

        #region Command for AddConstraint

        public ICommand AddConstraintCmd
        {
            get { return _addConstraintCmd; }
        }

        /// <summary>
        /// Adds the feature class chosen by BrowseConstraint as a constraint, using the chosen
        /// height source and surface type, then clears all add inputs whether or not the add
        /// succeeded.
        /// </summary>
        internal async Task AddConstraint()
        {
            // The item is created from the path stored by BrowseConstraint; when no item can be
            // made the method returns without clearing the add inputs.
            Item? item = ItemFactory.Instance.Create(this.ConstraintNameToAdd);
            if (null == item)
            {
                return;
            }
            // When the selected surface type text has no entry in the lookup, mass points is used.
            if (!GeneralUtils.StringToSurfaceTypeDict.TryGetValue(this.SurfaceTypeFilter, out esriTinSurfaceType surfaceType))
                surfaceType = esriTinSurfaceType.esriTinMassPoint;
            try
            {
                // As in removal, a progress dialog wraps the helper call and supplies its
                // progressor.
                CancelableProgressorSource cps = new(new ProgressDialog(LASPropertyPagesRes.AddSurfaceConstraint,
                    LASPropertyPagesRes.CancelCalculation, false));
                if (null == cps)
                {
                    throw new Exception("unable to create progress dialog");
                }
                // The height source is passed as it appears in the list, except that the
                // localized None entry substituted in BrowseConstraint goes back to "None".
                INativePropertySet? resultSet =
                    await Analyst3DDatasetHelper.AddSurfaceConstraintToLasDatasetAsync(DatasetInterop,
                        ((IItemInternal)item).ItemInfoValue,
                        (this.HeightSourceFilter == LASPropertyPagesRes.None) ? "None" : this.HeightSourceFilter,
                        (Analyst3DDataset.esriTinSurfaceType)surfaceType,
                        cps.Progressor);
                // Same rule as removal: reload and mark modified only when DATASET_DIRTY is
                // present and true.
                if (null != resultSet)
                {
                    bool datasetDirty = false;
                    if (resultSet.ContainsKey("DATASET_DIRTY"))
                    {
                        datasetDirty = Convert.ToBoolean(resultSet.GetValue("DATASET_DIRTY"));
                    }
                    if (datasetDirty)
                    {
                        await CalculateProperties();
                        this.IsModified = true;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("--------> ConstraintsViewModel : Failed when adding constraint: \n" + e?.ToString());
            }
            // Runs after success and after a caught failure, so a further add needs a new browse;
            // the add button is disabled until BrowseConstraint enables it again.
            ResetAddConstraintProps();
            this.EnableAddConstraint = false;
        }
        #endregion

        #region Command for BrowseConstraint

        public ICommand BrowseConstraintCmd
        {
            get { return _browseConstraintCmd; }
        }

        /// <summary>
        /// Lets the user pick one feature class, then rebuilds the height source and surface type
        /// lists for it and selects defaults; the add command is enabled only if both lists and
        /// both choices end up non-empty.
        /// </summary>
        internal async Task BrowseConstraint()
        {
            // Disabled first so a cancelled or failed browse leaves adding off.
            this.EnableAddConstraint = false;
            // Browses feature classes only, one at a time, remembering the browse location.
            BrowseEnvironment env = new("esri_browseDialogFilters_featureClasses_all")
            {
                IsMultipleSelect = false,
                SaveLocation = true
            };
            bool? result = BrowseDialog.ShowDialog(env);
            if (!result.HasValue || !result.Value)
            {
                return;
            }
            // Exactly one selected item is required; any other count ends the browse without
            // changes.
            if (1 != env.SelectedItems.Count())
            {
                return;
            }
            // Stored for AddConstraint, which recreates the item from this path.
            this.ConstraintNameToAdd = env.SelectedItems.FirstOrDefault().Path;
            Item? item = ItemFactory.Instance.Create(this.ConstraintNameToAdd);
            if (null == item)
            {
                return;
            }
            // The returned tuple carries the height source names, the index of the default height
            // source, and a geometry type code that is read as mitaDorType; null means the feature
            // class cannot be described and the browse stops.
            Tuple<string[], int, long>? constraintSourceDesc =
                await Analyst3DDatasetHelper.QueryLasDatasetSurfaceConstraintFeatureClassInfoAsync(((IItemInternal)item).ItemInfoValue);
            if (null == constraintSourceDesc)
            {
                return;
            }
            lock (_heightSourceFiltersCollectionLock)
            {
                this.HeightSourceFiltersCollection.Clear();
                foreach (string s in constraintSourceDesc.Item1)
                {
                    // A "None" entry, compared without regard to case, is shown as the localized
                    // None text; AddConstraint maps that text back to "None". For example, names
                    // "NONE" and "ELEV" become the localized None and "ELEV".
                    if (string.Compare(s, "None", true) == 0)
                    {
                        this.HeightSourceFiltersCollection.Add(ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes.None);
                    }
                    else
                    {
                        this.HeightSourceFiltersCollection.Add(s);
                    }
                }
            }
            // The tuple's index picks the default height source from the rebuilt list; with index
            // 1 in the example above, "ELEV" is selected.
            this.HeightSourceFilter = this.HeightSourceFiltersCollection[constraintSourceDesc.Item2];
            lock (_surfaceTypeFiltersCollectionLock)
            {
                this.SurfaceTypeFiltersCollection.Clear();
                // The backing field is written directly while the list is rebuilt under the lock,
                // and the change notification is raised once after the lock is released.
                this._surfaceTypeFilter = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes.MassPoints;
                // Points and multipoints offer only mass points; polylines offer three types with
                // hard line preselected; polygons offer eleven with soft clip preselected. Any
                // other geometry leaves the list empty, which keeps adding disabled.
                switch ((mitaDorType)constraintSourceDesc.Item3)
                {
                    case mitaDorType.mitaDorPoint:
                    case mitaDorType.mitaDorMultipoint:
                        {
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                            break;
                        }
                    case mitaDorType.mitaDorPolyline:
                        {
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardLine);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftLine);
                            this._surfaceTypeFilter = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes.HardLine;
                            break;
                        }
                    case mitaDorType.mitaDorPolygon:
                        {
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardLine);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftLine);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardClip);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftClip);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardErase);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftErase);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardReplace);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftReplace);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardValFill);
                            this.SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftValFill);
                            this._surfaceTypeFilter = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes.SoftClip;
                            break;
                        }
                }
            }
            // Raised by name because the surface type field was changed without its setter above.
            this.NotifyPropertyChanged("SurfaceTypeFilter");
            // For example, a polyline with height sources "NONE" and "ELEV" yields two height
            // sources, three surface types and a hard line default, so adding is enabled.
            this.EnableAddConstraint =
                (this.HeightSourceFiltersCollection.Count > 0) && (this.SurfaceTypeFiltersCollection.Count > 0)
                && !(string.IsNullOrEmpty(HeightSourceFilter)) && !(string.IsNullOrEmpty(SurfaceTypeFilter));
        }
        #endregion

        #region Base/Helper Methods
        /// <summary>
        /// Reloads both constraint lists from the dataset. Pending add inputs are cleared, each
        /// list is cleared and refilled under its lock, and the missing status text is updated from
        /// the new count.
        /// </summary>
        internal async Task CalculateProperties()
        {
            INativePropertySet? constraintSetResults;
            try
            {
                // Progressor.None runs the query without a progress display.
                constraintSetResults = await Analyst3DDatasetHelper.GetLasDatasetSurfaceConstraintsAsync(DatasetInterop, Progressor.None);
            }
            catch (Exception e)
            {
                // A query exception only traces and returns, leaving the previously loaded lists
                // in place.
                Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, exception while retrieving LAS files properties: \n" + e?.ToString());
                return;
            }
            // A null result means the dataset cannot supply constraints, so the view is hidden and
            // an unsupported-type error is shown.
            if (null == constraintSetResults)
            {
                ShowView = false;
                PushErrorMessage(LocalResources.Analyst3DRes.Error_UnsupportedDataType);
                return;
            }
            lock (_constraintsCollectionLock)
            {
                ConstraintsCollection.Clear();
            }
            // Clears any pending add inputs, since a reload also follows a successful add.
            ResetAddConstraintProps();
            lock (_missingConstraintsCollectionLock)
            {
                MissingConstraintsCollection.Clear();
            }
            if (constraintSetResults.ContainsKey("SURFACE_CONSTRAINTS"))
            {
                // Each row of the two-dimensional table is one constraint and each column one of
                // its properties; a value of another type is treated like a missing table.
                object?[,]? records = constraintSetResults.GetValue("SURFACE_CONSTRAINTS") as object[,];
                if (null != records)
                {
                    lock (_constraintsCollectionLock)
                    {
                        string? propVal = null;
                        for (int i = 0; i < records.GetLength(0); ++i)
                        {
                            StatsConstraintItem pi = new();
                            for (int j = 0; j < records.GetLength(1); ++j)
                            {
                                if (null == records[i, j])
                                {
                                    continue;
                                }
                                propVal = Convert.ToString(records[i, j]);
                                // Empty values in this table are shown as the localized None text.
                                if (string.IsNullOrEmpty(propVal))
                                {
                                    propVal = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes.None;
                                }
                                // The column position selects which property of the item receives
                                // the value; null cells are skipped and leave that property
                                // untouched.
                                pi.SetPropsFromIndex(j, propVal);
                            }
                            string? refkey = string.Empty;
                            // The geometry type text is parsed as a number and mapped to an
                            // application image resource for the row's icon; unlisted types get no
                            // icon.
                            switch ((mitaDorType)long.Parse(pi.GeometryType))
                            {
                                case mitaDorType.mitaDorPoint:
                                    refkey = "GeodatabaseFeatureClassPoint16";
                                    break;
                                case mitaDorType.mitaDorMultipoint:
                                    refkey = "GeodatabaseFeatureClassMultipoint16";
                                    break;
                                case mitaDorType.mitaDorPolyline:
                                    refkey = "GeodatabaseFeatureClassLine16";
                                    break;
                                case mitaDorType.mitaDorPolygon:
                                    refkey = "GeodatabaseFeatureClassPolygon16";
                                    break;
                                default:
                                    refkey = null;
                                    break;
                            }
                            if (refkey != null)
                            {
                                pi.ImageSmall = Application.Current.Resources[refkey] as System.Windows.Media.ImageSource;
                            }
                            ConstraintsCollection.Add(pi);
                        }
                        // The current full-path option is applied to the new items, as the
                        // option's setter does for existing ones.
                        foreach (var c in this.ConstraintsCollection)
                        {
                            c.ShowFullFCPath = this.ShowFullFeatureClassPath;
                        }
                    }
                }
            }
            if (constraintSetResults.ContainsKey("MISSING_CONSTRAINTS"))
            {
                object?[,]? records = constraintSetResults.GetValue("MISSING_CONSTRAINTS") as object[,];
                if (null != records)
                {
                    lock (_missingConstraintsCollectionLock)
                    {
                        string? propVal = null;
                        for (int i = 0; i < records.GetLength(0); ++i)
                        {
                            StatsConstraintItem pi = new();
                            for (int j = 0; j < records.GetLength(1); ++j)
                            {
                                if (null == records[i, j])
                                {
                                    continue;
                                }
                                propVal = Convert.ToString(records[i, j]);
                                // Missing constraint rows are filled the same way, but empty
                                // values are passed through without the None substitution.
                                pi.SetPropsFromIndex(j, propVal);
                            }
                            MissingConstraintsCollection.Add(pi);
                        }
                    }
                }
            }
            // The status text formats the count into a resource string, for example a count of 2
            // for two missing feature classes; it is null when nothing is missing.
            if (MissingConstraintsCollection.Count > 0)
            {
                MissingConstraintsStatus = string.Format(LocalResources.LASPropertyPagesRes.MissingConstraintsStatus, MissingConstraintsCollection.Count);
            }
            else
            {
                MissingConstraintsStatus = null;
            }
        }

        /// <summary>
        /// Adds the two view choices and selects the feature class view, which through its setter
        /// shows the full-path toggle and disables removal.
        /// </summary>
        internal void InitConstraintsFilters()
        {
            lock (_constraintFiltersCollectionLock)
            {
                this.ConstraintFiltersCollection.Add(LASPropertyPagesRes.FeatureClass);
                this.ConstraintFiltersCollection.Add(LASPropertyPagesRes.MissingFeatureClasses);
            }
            this.ConstraintFilter = LASPropertyPagesRes.FeatureClass;
        }

        /// <summary>
        /// Clears the browsed feature class, both choice lists and both selections; the selections
        /// are set through their properties so the view is notified.
        /// </summary>
        internal void ResetAddConstraintProps()
        {
            this.ConstraintNameToAdd = null;
            lock (_heightSourceFiltersCollectionLock)
            {
                this.HeightSourceFiltersCollection.Clear();
            }
            this.HeightSourceFilter = null;
            lock (_surfaceTypeFiltersCollectionLock)
            {
                this.SurfaceTypeFiltersCollection.Clear();
            }
            this.SurfaceTypeFilter = null;
        }
        #endregion
        #endregion
    }
}
