/*
 * Drives a property page that lists a LAS dataset's surface constraints, the feature classes it
 * references and any it references but cannot find, and lets the user remove them or add a new
 * one. InitializeAsync checks that exactly one project item is selected, starts the shared
 * property session, sets up the two-entry view filter and then calls CalculateProperties, which
 * fills the grid collections from the SURFACE_CONSTRAINTS and MISSING_CONSTRAINTS arrays the
 * helper returns. Removing and adding go through Analyst3DDatasetHelper; a reload and IsModified
 * only follow when the result reports DATASET_DIRTY. BrowseConstraint fills the height-source and
 * surface-type choices that AddConstraint later reads, and CommitAsync or CancelAsync hand
 * IsModified to the session. Each bound collection is paired with its own lock object, and code
 * that changes a collection takes that lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
    /// <summary>
    /// ConstraintFilter chooses whether the present or the missing constraints are shown. Grid
    /// selection and removal are routed to the matching pair of collections.
    /// </summary>
    internal class ConstraintsViewModel : ProjectItemPropertyPage
    {
        #region Variables

        /// <summary>
        /// Takes the first item from the project item manager during initialization, and
        /// initialization stops if it is null. Helper calls elsewhere use the base ProjectItem.
        /// </summary>
        private Item _projectItem = null;

        private ObservableCollection<string> _constraintFiltersCollection = new ObservableCollection<string>();
        /// <summary>
        /// Rows for constraints the dataset holds. CalculateProperties rebuilds it, and
        /// ShowFullFeatureClassPath pushes its flag onto every row.
        /// </summary>
        private ObservableCollection<StatsConstraintItem> _constraintsCollection = new ObservableCollection<StatsConstraintItem>();
        /// <summary>
        /// Mirrors the grid selection while the FeatureClass filter is active. RemoveConstraints
        /// reads the ID of each entry.
        /// </summary>
        private ObservableCollection<StatsConstraintItem> _selectedConstraintsCollection = new ObservableCollection<StatsConstraintItem>();
        private ObservableCollection<StatsConstraintItem> _selectedMissingConstraintsCollection = new ObservableCollection<StatsConstraintItem>();
        private ObservableCollection<string> _heightSourceFiltersCollection = new ObservableCollection<string>();
        private ObservableCollection<string> _surfaceTypeFiltersCollection = new ObservableCollection<string>();
        /// <summary>
        /// Rows for constraints the dataset references but could not find. Rebuilt alongside
        /// ConstraintsCollection and counted into MissingConstraintsStatus.
        /// </summary>
        private ObservableCollection<StatsConstraintItem> _missingConstraintsCollection = new ObservableCollection<StatsConstraintItem>();

        private bool _showFullFeatureClassPath = false;
        /// <summary>
        /// True only while ConstraintFilter equals the FeatureClass entry, so the full-path toggle
        /// is offered just for the list that has it.
        /// </summary>
        private bool _showShowFullFeatureClassPath = true;

        private string _constraintFilter = null;
        private bool _enableRemoveConstraints = false;
        private string _constraintNameToAdd = null;
        private string _heightSourceFilter = null;
        private string _surfaceTypeFilter = null;
        private bool _enableAddConstraint = false;

        /// <summary>
        /// Holds the formatted missing-count text, or null when nothing is missing.
        /// </summary>
        private string _missingConstraintsStatus = null;

        /// <summary>
        /// Each lock is registered with WPF for exactly one collection in the constructor. Any code
        /// that mutates that collection must hold the same lock so bound views can read it safely.
        /// </summary>
        private object _constraintFiltersCollectionLock = new object();
        private object _constraintsCollectionLock = new object();
        private object _selectedConstraintsCollectionLock = new object();
        private object _selectedMissingConstraintsCollectionLock = new object();
        private object _heightSourceFiltersCollectionLock = new object();
        private object _surfaceTypeFiltersCollectionLock = new object();
        private object _missingConstraintsCollectionLock = new object();

        /// <summary>
        /// All four commands are created in the constructor and disconnected in Uninitialize. Their
        /// can-execute delegates always return true, so enabling is driven by the Enable*
        /// properties instead.
        /// </summary>
        private RelayCommand _dataGridSelectedItemsCmd = null;

        private RelayCommand _removeConstraintsCmd = null;
        private RelayCommand _addConstraintCmd = null;
        private RelayCommand _browseConstraintCmd = null;

        #endregion Variables

        #region Constructor

        public ConstraintsViewModel()
        {

            // Synchronization is registered per collection instance. It covers the objects held at
            // construction time, not any collection later assigned through a setter.
            BindingOperations.EnableCollectionSynchronization(ConstraintFiltersCollection, _constraintFiltersCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ConstraintsCollection, _constraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SelectedConstraintsCollection, _selectedConstraintsCollectionLock);

            BindingOperations.EnableCollectionSynchronization(MissingConstraintsCollection, _missingConstraintsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SelectedMissingConstraintsCollection, _selectedMissingConstraintsCollectionLock);

            BindingOperations.EnableCollectionSynchronization(HeightSourceFiltersCollection, _heightSourceFiltersCollectionLock);
            BindingOperations.EnableCollectionSynchronization(SurfaceTypeFiltersCollection, _surfaceTypeFiltersCollectionLock);

            // The command parameter is passed through unchanged. DataGridSelectedItemsChanged
            // expects it to be the grid's selected-items IList.
            _dataGridSelectedItemsCmd = new RelayCommand((sender) => { DataGridSelectedItemsChanged(sender); }, () => { return true; });
            // These handlers await tasks whose methods catch their own helper failures and only
            // trace them.
            _removeConstraintsCmd = new RelayCommand(async() => { await RemoveConstraints(); }, () => { return true; });
            _addConstraintCmd = new RelayCommand(async() => { await AddConstraint(); }, () => { return true; });
            _browseConstraintCmd = new RelayCommand(async() => { await BrowseConstraint(); }, () => { return true; });
        }

        #endregion Constructor

        #region Destructor

        ~ConstraintsViewModel()
        {
        }

        #endregion Destructor

        #region Properties

        public ObservableCollection<string> ConstraintFiltersCollection
        {
            get { return _constraintFiltersCollection; }
            set { SetProperty(ref _constraintFiltersCollection, value, () => ConstraintFiltersCollection); }
        }

        public ObservableCollection<StatsConstraintItem> ConstraintsCollection
        {
            get { return _constraintsCollection; }
            set { SetProperty(ref _constraintsCollection, value, () => ConstraintsCollection); }
        }

        public ObservableCollection<StatsConstraintItem> SelectedConstraintsCollection
        {
            get { return _selectedConstraintsCollection; }
            set { SetProperty(ref _selectedConstraintsCollection, value, () => SelectedConstraintsCollection); }
        }

        public ObservableCollection<StatsConstraintItem> MissingConstraintsCollection
        {
            get { return _missingConstraintsCollection; }
            set { SetProperty(ref _missingConstraintsCollection, value, () => MissingConstraintsCollection); }
        }

        public ObservableCollection<StatsConstraintItem> SelectedMissingConstraintsCollection
        {
            get { return _selectedMissingConstraintsCollection; }
            set { SetProperty(ref _selectedMissingConstraintsCollection, value, () => SelectedMissingConstraintsCollection); }
        }

        /// <summary>
        /// Besides raising the change, the setter copies the new value onto every existing row
        /// under the collection lock. Rows created later get it at the end of CalculateProperties.
        /// </summary>
        public bool ShowFullFeatureClassPath
        {
            get
            {
                return _showFullFeatureClassPath;
            }
            set
            {
                SetProperty(ref _showFullFeatureClassPath, value, () => ShowFullFeatureClassPath);

                lock (_constraintsCollectionLock)
                {
                    foreach (StatsConstraintItem statsConstraintItem in ConstraintsCollection)
                    {
                        statsConstraintItem.ShowFullFCPath = ShowFullFeatureClassPath;
                    }
                }

            }
        }

        public bool ShowShowFullFeatureClassPath
        {
            get
            {
                return _showShowFullFeatureClassPath;
            }
            set
            {
                SetProperty(ref _showShowFullFeatureClassPath, value, () => ShowShowFullFeatureClassPath);
            }
        }

        /// <summary>
        /// Setting the filter also decides whether the full-path toggle is shown. It always
        /// disables Remove, which turns back on only when DataGridSelectedItemsChanged sees a
        /// non-empty selection under the new filter.
        /// </summary>
        public string ConstraintFilter
        {
            get
            {
                return _constraintFilter;
            }
            set
            {
                SetProperty(ref _constraintFilter, value, () => ConstraintFilter);

                ShowShowFullFeatureClassPath = (ConstraintFilter == LASPropertyPagesRes.FeatureClass) ? true : false;

                EnableRemoveConstraints = false;
            }
        }

        public bool EnableRemoveConstraints
        {
            get
            {
                return _enableRemoveConstraints;
            }
            set
            {
                SetProperty(ref _enableRemoveConstraints, value, () => EnableRemoveConstraints);
            }
        }

        /// <summary>
        /// Set by BrowseConstraint to the chosen feature class path and cleared by
        /// ResetAddConstraintProps. AddConstraint builds a path item from it.
        /// </summary>
        public string ConstraintNameToAdd
        {
            get
            {
                return _constraintNameToAdd;
            }
            set
            {
                SetProperty(ref _constraintNameToAdd, value, () => ConstraintNameToAdd);
            }
        }

        public ObservableCollection<string> HeightSourceFiltersCollection
        {
            get { return _heightSourceFiltersCollection; }
            set { SetProperty(ref _heightSourceFiltersCollection, value, () => HeightSourceFiltersCollection); }
        }

        /// <summary>
        /// Holds display text. The localized None entry is turned back into the literal "None" when
        /// AddConstraint calls the helper.
        /// </summary>
        public string HeightSourceFilter
        {
            get
            {
                return _heightSourceFilter;
            }
            set
            {
                SetProperty(ref _heightSourceFilter, value, () => HeightSourceFilter);
            }
        }

        public ObservableCollection<string> SurfaceTypeFiltersCollection
        {
            get { return _surfaceTypeFiltersCollection; }
            set { SetProperty(ref _surfaceTypeFiltersCollection, value, () => SurfaceTypeFiltersCollection); }
        }

        /// <summary>
        /// Holds display text looked up in StringToSurfaceTypeDict by AddConstraint. A value that
        /// is not found there falls back to mass points.
        /// </summary>
        public string SurfaceTypeFilter
        {
            get
            {
                return _surfaceTypeFilter;
            }
            set
            {
                SetProperty(ref _surfaceTypeFilter, value, () => SurfaceTypeFilter);
            }
        }

        /// <summary>
        /// Computed at the end of BrowseConstraint. Cleared at the start of a browse and after
        /// every add attempt that gets past item creation.
        /// </summary>
        public bool EnableAddConstraint
        {
            get
            {
                return _enableAddConstraint;
            }
            set
            {
                SetProperty(ref _enableAddConstraint, value, () => EnableAddConstraint);
            }
        }

        public string MissingConstraintsStatus
        {
            get
            {
                return _missingConstraintsStatus;
            }
            set
            {
                SetProperty(ref _missingConstraintsStatus, value, () => MissingConstraintsStatus);
            }
        }

        #endregion Properties

        #region Base-class overrides

        /// <summary>
        /// Each guard returns early in order: base init, CanShowProperties, a data connection, a
        /// single item, a selection, then a non-null first item. Only past all of them does the
        /// session start and data load.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();
                if (!CanShowProperties)
                {
                    return;
                }

                if (DataConnection == null)
                {
                    PushErrorMessage(Resources.Error_CannotConnectToDatabase);
                    return;
                }

                if (ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, select one item only");
                    return;
                }

                if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, nothing is selected");
                    return;
                }

                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, selected item is null");
                    return;
                }

                // The session is told to initialize before any data is read, so later commit or
                // cancel calls have a session to act on.
                var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
                if (session != null)
                {
                    session.OnInitialize();
                }

                // Filters are set first, so ConstraintFilter already equals FeatureClass, with its
                // toggle shown, when the grids fill.
                InitConstraintsFilters();

                // The view is shown before loading. CalculateProperties sets ShowView back to
                // false if the helper returns no property set.
                ShowView = true;

                await CalculateProperties();
            }
            catch (Exception ex)
            {
                // Any exception from the load hides the page and shows a generic retrieval error.
                // Only the exception message is traced.
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties);
                Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");

                Trace.WriteLine("--- ConstraintsViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ConstraintsViewModel : end ---");
            }

            // Reached after a full load or a caught exception. The early returns inside the try
            // leave the method before this line, so IsEnabled is not set on those paths.
            IsEnabled = true;
        }

        /// <summary>
        /// The method is async void, so the caller does not wait. The base runs first, then the
        /// session is uninitialized and awaited, then the commands are disconnected, and the
        /// dataset is reset last.
        /// </summary>
        protected override async void Uninitialize()
        {
            base.Uninitialize();

            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
            { 
                await session.OnUninitialize();
            }

            _dataGridSelectedItemsCmd.Disconnect();

            _removeConstraintsCmd.Disconnect();
            _addConstraintCmd.Disconnect();
            _browseConstraintCmd.Disconnect();

            await Analyst3DDatasetHelper.ResetDatasetAsync();
        }

        /// <summary>
        /// Passes whether any add or remove marked the page modified, along with the project item.
        /// With no session instance nothing is committed.
        /// </summary>
        protected override async Task CommitAsync()
        {
            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
            {
                await session.OnCommit(IsModified, ProjectItem);
            }
        }

        /// <summary>
        /// Hands the modified flag to the session so it can decide what to undo. With no session
        /// this does nothing.
        /// </summary>
        protected override async Task CancelAsync()
        {
            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
            {
                await session.OnCancel(IsModified);
            }            
        }

        #endregion Base-class overrides

        #region Data grid related

        public ICommand DataGridSelectedItemsCmd
        {
            get { return _dataGridSelectedItemsCmd; }
        }

        /// <summary>
        /// Rebuilds only the selection collection that matches the current filter. Null entries and
        /// objects that are not StatsConstraintItem are skipped. For example, three selected rows
        /// under FeatureClass give SelectedConstraintsCollection a count of three and enable
        /// Remove. Under any other filter value nothing changes.
        /// </summary>
        internal void DataGridSelectedItemsChanged(object sender)
        {
            if (sender == null)
            {
                return;
            }

            IList selectedItems = sender as IList;
            if (selectedItems == null)
            {
                return;
            }

            if (ConstraintFilter == LASPropertyPagesRes.FeatureClass)
            {
                lock (_selectedConstraintsCollectionLock)
                {
                    SelectedConstraintsCollection.Clear();

                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        if (selectedItems[i] != null)
                        {
                            StatsConstraintItem constraintItem = selectedItems[i] as StatsConstraintItem;
                            if (constraintItem != null)
                            {
                                SelectedConstraintsCollection.Add(constraintItem);
                            }
                        }
                    }
                }

                // Remove is enabled only when at least one valid row was copied. An empty or
                // all-invalid selection disables it.
                EnableRemoveConstraints = (SelectedConstraintsCollection.Count > 0) ? true : false;

                return;
            }

            if (ConstraintFilter == LASPropertyPagesRes.MissingFeatureClasses)
            {
                lock (_selectedMissingConstraintsCollectionLock)
                {
                    SelectedMissingConstraintsCollection.Clear();

                    for (int i = 0; i < selectedItems.Count; i++)
                    {
                        if (selectedItems[i] != null)
                        {
                            StatsConstraintItem missingConstraintItem = selectedItems[i] as StatsConstraintItem;
                            if (missingConstraintItem != null)
                            {
                                SelectedMissingConstraintsCollection.Add(missingConstraintItem);
                            }
                        }
                    }
                }

                EnableRemoveConstraints = (SelectedMissingConstraintsCollection.Count > 0) ? true : false;

                return;
            }
        }
        #endregion Data grid related

        #region Interactive buttons related

        public ICommand RemoveConstraintsCmd
        {
            get
            {
                return _removeConstraintsCmd;
            }
        }

        /// <summary>
        /// Gathers the ID of every selected row for the active filter. With an empty selection or
        /// an unknown filter it returns before any dialog or helper call.
        /// </summary>
        internal async Task RemoveConstraints()
        {
            List<string> FCsPathToRemove = new List<string>();

            if (ConstraintFilter == LASPropertyPagesRes.FeatureClass)
            {
                if (SelectedConstraintsCollection.Count == 0)
                {
                    return;
                }
                foreach (var constraint in SelectedConstraintsCollection)
                {
                    FCsPathToRemove.Add(constraint.ID);
                }
            }
            else if(ConstraintFilter == LASPropertyPagesRes.MissingFeatureClasses)
            {
                if (SelectedMissingConstraintsCollection.Count == 0)
                {
                    return;
                }
                foreach (var constraint in SelectedMissingConstraintsCollection)
                {
                    FCsPathToRemove.Add(constraint.ID);
                }
            }
            else
            {
                return;
            }

            try
            {
                // The progress dialog only feeds the helper's progressor. The helper call is the
                // step that can change the dataset.
                var progressDlg = new Framework.Threading.Tasks.ProgressDialog(LASPropertyPagesRes.RemoveSurfaceConstraints, LASPropertyPagesRes.CancelCalculation, false);
                var tokenSource = new CancelableProgressorSource(progressDlg);
                if (tokenSource == null)
                {
                    throw new Exception("unable to create progress dialog");
                }

                // The IDs are passed as one array, so all selected constraints are removed in a
                // single helper call.
                INativePropertySet properties = await Analyst3DDatasetHelper.RemoveSurfaceConstraintsFromLasDatasetAsync(ProjectItem.ItemInfoValue, FCsPathToRemove.ToArray(), tokenSource.Progressor);
                if (properties != null)
                {
                    bool datasetDirty = false;
                    // A missing DATASET_DIRTY key counts as false, which skips the reload and
                    // leaves IsModified as it was.
                    if (properties.ContainsKey("DATASET_DIRTY"))
                    {
                        datasetDirty = Convert.ToBoolean(properties.GetValue("DATASET_DIRTY"));
                    }

                    if (datasetDirty)
                    {
                        // The reload rebuilds both grids and clears the add fields before the page
                        // is flagged modified for a later commit.
                        await CalculateProperties();
                        IsModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced. The grids and IsModified keep their previous state.
                Trace.WriteLine("--------> ConstraintsViewModel : Failed when removing surface constraints: \n" + ex);
            }
        }

        #endregion Interactive buttons related

        #region Add constraint related

        public ICommand AddConstraintCmd
        {
            get
            {
                return _addConstraintCmd;
            }
        }

        /// <summary>
        /// If no item can be built from ConstraintNameToAdd, the method returns before the reset
        /// below, so the browse choices stay in place.
        /// </summary>
        internal async Task AddConstraint()
        {
            Item constraintItem = ItemFactory.Instance.Create(ConstraintNameToAdd, ItemFactory.ItemType.PathItem);
            if (constraintItem == null)
            {
                return;
            }

            esriTinSurfaceType surfaceType;
            // Maps the displayed surface type back to the enum. For instance, if SurfaceTypeFilter
            // holds text with no dictionary entry, mass point is used.
            if (!Analyst3DDatasetUtils.GeneralUtils.StringToSurfaceTypeDict.TryGetValue(SurfaceTypeFilter, out surfaceType))
            {
                surfaceType = esriTinSurfaceType.esriTinMassPoint;
            }

            try
            {
                var progressDlg = new Framework.Threading.Tasks.ProgressDialog(LASPropertyPagesRes.AddSurfaceConstraint, LASPropertyPagesRes.CancelCalculation, false);
                var tokenSource = new CancelableProgressorSource(progressDlg);
                if (tokenSource == null)
                {
                    throw new Exception("unable to create progress dialog");
                }

                // Reverses the mapping BrowseConstraint makes: the localized None goes back to
                // "None", and any other field name is passed as shown.
                INativePropertySet properties = await Analyst3DDatasetHelper.AddSurfaceConstraintToLasDatasetAsync(ProjectItem.ItemInfoValue, constraintItem.ItemInfoValue,
                                                                                                                    (HeightSourceFilter == LASPropertyPagesRes.None) ? "None" : HeightSourceFilter, surfaceType, tokenSource.Progressor);
                if (properties != null)
                {
                    bool datasetDirty = false;
                    if (properties.ContainsKey("DATASET_DIRTY"))
                    {
                        datasetDirty = Convert.ToBoolean(properties.GetValue("DATASET_DIRTY"));
                    }

                    if (datasetDirty)
                    {
                        await CalculateProperties();
                        IsModified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> ConstraintsViewModel : Failed when adding constraint: \n" + ex);
            }

            // Runs on success and failure alike, so a failed add still clears the browse choices.
            // On a dirty success CalculateProperties has already reset them once.
            ResetAddConstraintProps();
            EnableAddConstraint = false;
        }

        public ICommand BrowseConstraintCmd
        {
            get
            {
                return _browseConstraintCmd;
            }
        }

        /// <summary>
        /// Add is disabled before the dialog opens, so a cancelled or failed browse cannot leave it
        /// enabled with stale choices.
        /// </summary>
        internal async Task BrowseConstraint()
        {
            EnableAddConstraint = false;

            BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_all")
            {
                IsMultipleSelect = false,
                SaveLocation = true
            };
            bool? getSelectedFC = BrowseDialog.ShowDialog(browseEnvironment);

            if ((getSelectedFC == null) || (getSelectedFC == false))
            {
                return;
            }
            // Exactly one selection is required. Because IsMultipleSelect is false, this mostly
            // guards against an empty result.
            if (browseEnvironment.SelectedItems.Count() != 1)
            {
                return;
            }

            // The path is stored before the checks below, so it stays set even if the
            // feature-class query returns nothing.
            ConstraintNameToAdd = browseEnvironment.SelectedItems.FirstOrDefault().Path;

            Item fcItem = ItemFactory.Instance.Create(ConstraintNameToAdd, ItemFactory.ItemType.PathItem);
            if (fcItem == null)
            {
                return;
            }

            // Item1 holds the height-source names, Item2 is the index of the one to preselect, and
            // Item3 is the geometry type code that sets the surface-type choices.
            Tuple<string[], int, long> tupleVal = await Analyst3DDatasetHelper.QueryLasDatasetSurfaceConstraintFeatureClassInfoAsync(fcItem.ItemInfoValue);
            if (tupleVal == null)
            {
                return;
            }

            lock (_heightSourceFiltersCollectionLock)
            {
                HeightSourceFiltersCollection.Clear();

                foreach (string item in tupleVal.Item1)
                {
                    // A case-insensitive match on "none" is shown as the localized None.
                    // AddConstraint relies on this to map it back.
                    if (0 == string.Compare(item, "None", true))
                    {
                        HeightSourceFiltersCollection.Add(LASPropertyPagesRes.None);
                    }
                    else
                    {
                        HeightSourceFiltersCollection.Add(item);
                    }
                }
            }
            // The list has one entry per name in Item1, so Item2 must be a valid index into it.
            // For example, names ["None", "Z"] with Item2 = 1 preselect "Z".
            HeightSourceFilter = HeightSourceFiltersCollection[tupleVal.Item2];

            lock (_surfaceTypeFiltersCollectionLock)
            {
                SurfaceTypeFiltersCollection.Clear();
                // The backing field is written inside the lock without notifying, and a single
                // notification follows after the lock is released. Mass points stays the default
                // unless a line or polygon branch replaces it.
                _surfaceTypeFilter = LASPropertyPagesRes.MassPoints;

                mitaDorType geomType = (mitaDorType)tupleVal.Item3;
                // Point and multipoint sources can only act as mass points.
                if (geomType == mitaDorType.mitaDorPoint || geomType == mitaDorType.mitaDorMultipoint)
                {
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                }
                else if (geomType == mitaDorType.mitaDorPolyline)
                {
                  // Polylines allow mass points and hard or soft lines, and default to hard line.
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardLine);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftLine);
                  _surfaceTypeFilter = LASPropertyPagesRes.HardLine;
                }
                else if (geomType == mitaDorType.mitaDorPolygon)
                {
                  // Polygons allow all eleven surface types, and the default becomes soft clip.
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.MassPoints);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardLine);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftLine);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardClip);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftClip);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardErase);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftErase);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardReplace);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftReplace);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.HardValFill);
                  SurfaceTypeFiltersCollection.Add(LASPropertyPagesRes.SoftValFill);
                  _surfaceTypeFilter = LASPropertyPagesRes.SoftClip;
                }
            }
            NotifyPropertyChanged(() => SurfaceTypeFilter);

            // For a geometry type none of the branches handle, the surface-type list stays empty.
            // Add then stays disabled even though the field holds mass points.
            EnableAddConstraint = ((HeightSourceFiltersCollection.Count > 0) && (SurfaceTypeFiltersCollection.Count > 0) && 
                                    !string.IsNullOrEmpty(HeightSourceFilter) && !string.IsNullOrEmpty(SurfaceTypeFilter));
        }

        #endregion Add constraint related
        
        #region Internal utilities

        /// <summary>
        /// If the helper throws, the method returns and leaves the grids as they were. A null
        /// property set hides the view. Otherwise both lists and the add fields are cleared and
        /// rebuilt from the returned arrays.
        /// </summary>
        internal async Task CalculateProperties()
        {
            INativePropertySet properties;
            try
            {
                properties = await Analyst3DDatasetHelper.GetLasDatasetSurfaceConstraintsFromItemInfoAsync(ProjectItem.ItemInfoValue, Progressor.None);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> ConstraintsViewModel : Initialize failed, exception while retrieving LAS files properties: \n" + ex);
                return;
            }

            if (properties == null)
            {
                ShowView = false;
                PushErrorMessage(Resources.Error_UnsupportedDataType);
                return;
            }

            lock (_constraintsCollectionLock)
            {
                ConstraintsCollection.Clear();
            }

            ResetAddConstraintProps();

            lock (_missingConstraintsCollectionLock)
            {
                MissingConstraintsCollection.Clear();
            }

            if (properties.ContainsKey("SURFACE_CONSTRAINTS"))
            {
                // Each row of the two-dimensional array becomes one item. The column index tells
                // SetPropsFromIndex which property to set, and null cells are skipped so that
                // property keeps its default.
                var propertyValue = properties.GetValue("SURFACE_CONSTRAINTS") as object[,];
                if (propertyValue != null)
                {
                    lock (_constraintsCollectionLock)
                    {
                        string constraint = null;

                        string iconsLocation = string.Empty;
                        // The application theme decides which icon folder the row images come
                        // from.
                        if (Framework.FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
                        {
                            iconsLocation = "pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";
                        }
                        else
                        {
                            iconsLocation = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
                        }

                        for (int rowIdx = 0; rowIdx < propertyValue.GetLength(0); rowIdx++)
                        {
                            StatsConstraintItem constraintItem = new StatsConstraintItem();

                            for (int colIdx = 0; colIdx < propertyValue.GetLength(1); colIdx++)
                            {
                                if (propertyValue[rowIdx, colIdx] != null)
                                {
                                    constraint = Convert.ToString(propertyValue[rowIdx, colIdx]);
                                    // In the present-constraints list, empty cell text is shown as
                                    // the localized None. The missing list below keeps empty text
                                    // as is.
                                    if (string.IsNullOrEmpty(constraint))
                                    {
                                        constraint = LASPropertyPagesRes.None;
                                    }

                                    constraintItem.SetPropsFromIndex(colIdx, constraint);
                                }
                            }

                            string imgUrl = string.Empty;
                            // GeometryType is read as numeric text and cast to mitaDorType to
                            // choose the row icon.
                            mitaDorType geomType = (mitaDorType)(long.Parse(constraintItem.GeometryType));
                            bool imgSet = true;
                            switch (geomType)
                            {
                                case mitaDorType.mitaDorPoint:
                                {
                                    imgUrl = iconsLocation + "GeodatabaseFeatureClassPoint16.png";
                                    break;
                                }
                                case mitaDorType.mitaDorMultipoint:
                                {
                                    imgUrl = iconsLocation + "GeodatabaseFeatureClassMultipoint16.png";
                                    break;
                                }
                                case mitaDorType.mitaDorPolyline:
                                {
                                  imgUrl = iconsLocation + "GeodatabaseFeatureClassLine16.png";
                                  break;
                                }
                                case mitaDorType.mitaDorPolygon:
                                {
                                  imgUrl = iconsLocation + "GeodatabaseFeatureClassPolygon16.png";
                                  break;
                                }
                                // Geometry types other than the four handled here get no small
                                // image.
                                default:
                                    imgSet = false;
                                    break;
                            }
                            if (imgSet)
                            {
                                constraintItem.ImageSmall = new BitmapImage(new Uri(imgUrl));
                            }

                            ConstraintsCollection.Add(constraintItem);
                        }

                        // Applies the current full-path setting to the freshly built rows, as the
                        // ShowFullFeatureClassPath setter does for existing ones.
                        foreach (StatsConstraintItem statsConstraintItem in ConstraintsCollection)
                        {
                            statsConstraintItem.ShowFullFCPath = ShowFullFeatureClassPath;
                        }
                    }
                }
            }

            if (properties.ContainsKey("MISSING_CONSTRAINTS"))
            {
                // Missing constraints are parsed with the same column mapping, but without icons
                // and without the empty-to-None substitution.
                var propertyValue = properties.GetValue("MISSING_CONSTRAINTS") as object[,];
                if (propertyValue != null)
                {
                    lock (_missingConstraintsCollectionLock)
                    {
                        string constraint = null;

                        for (int rowIdx = 0; rowIdx < propertyValue.GetLength(0); rowIdx++)
                        {
                            StatsConstraintItem missingConstraintItem = new StatsConstraintItem();

                            for (int colIdx = 0; colIdx < propertyValue.GetLength(1); colIdx++)
                            {
                                if (propertyValue[rowIdx, colIdx] != null)
                                {
                                    constraint = Convert.ToString(propertyValue[rowIdx, colIdx]);
                                    missingConstraintItem.SetPropsFromIndex(colIdx, constraint);
                                }
                            }
                            MissingConstraintsCollection.Add(missingConstraintItem);
                        }
                    }
                }
            }
            // For example, two missing rows format the resource text with a count of 2. Zero rows
            // set the status to null.
            if (MissingConstraintsCollection.Count > 0)
            {
                MissingConstraintsStatus = string.Format(LASPropertyPagesRes.MissingConstraintsStatus, MissingConstraintsCollection.Count);
            }
            else
            {
                MissingConstraintsStatus = null;
            }

        }

        /// <summary>
        /// Add appends, so each call adds the two filter entries again. Setting ConstraintFilter
        /// afterward runs its setter, which shows the full-path toggle and disables Remove.
        /// </summary>
        internal void InitConstraintsFilters()
        {
            lock (_constraintFiltersCollectionLock)
            {
                ConstraintFiltersCollection.Add(LASPropertyPagesRes.FeatureClass);
                ConstraintFiltersCollection.Add(LASPropertyPagesRes.MissingFeatureClasses);
            }

            ConstraintFilter = LASPropertyPagesRes.FeatureClass;
        }

        /// <summary>
        /// Clears the chosen path and both choice lists and their selections. It leaves
        /// EnableAddConstraint to the callers, which set it themselves.
        /// </summary>
        internal void ResetAddConstraintProps()
        {
            ConstraintNameToAdd = null;

            lock (_heightSourceFiltersCollectionLock)
            {
                HeightSourceFiltersCollection.Clear();
            }
            HeightSourceFilter = null;

            lock (_surfaceTypeFiltersCollectionLock)
            {
                SurfaceTypeFiltersCollection.Clear();
            }
            SurfaceTypeFilter = null;
        }

        #endregion Internal utilities

    } //class ConstraintsViewModel
} //namespace
