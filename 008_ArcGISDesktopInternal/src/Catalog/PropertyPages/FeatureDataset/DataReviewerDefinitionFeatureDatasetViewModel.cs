/*
 * A property page view model for a feature dataset that lists its point, polyline and polygon
 * feature classes as checkable DatasetItemViewModel entries and turns check changes into creation
 * or deletion of visual review rules. InitializeAsync calls CollectFeatureClasses, which asks the
 * esri_mapping module for the workspace's datasets, opens each matching feature class on the
 * QueuedTask thread and keeps only eligible ones. The resulting tuples become DatasetItemViewModel
 * entries, each given a reference to this view model. Select-all and per-item changes update
 * IsModified and IsSelectAllItemsChecked. CommitAsync compares each entry's existing rule state
 * with its check state and calls the mapping module to create or delete rules.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureDataset
{
    public class DataReviewerDefinitionFeatureDatasetViewModel : ProjectItemPropertyPage
    {
        private bool _isVisualReviewEnabled = false;
        /// <summary>
        /// Holds the result of the most recent HasDataReviewerVisualReviewRuleAsync call made while
        /// collecting feature classes; HasVisualReviewRules returns this value.
        /// </summary>
        private bool _hasVisualReviewRules = false;
        private readonly string[] _checkParameterKeys = new string[] { "ReviewerRuleType" };

        /// <summary>
        /// Backs the collection view exposed as FeatureClassList; the entries are built in
        /// InitializeAsync.
        /// </summary>
        private ObservableCollection<DatasetItemViewModel> _featureClassList;
        private ICollectionView _featureClassListView;
        private bool _isSelectAllItemsChecked;

        public bool IsVisualReviewEnabled
        {
            get { return _isVisualReviewEnabled; }
            set
            {
                // IsModified is raised only when SetProperty reports an actual change, so setting
                // the same value again leaves the page unmodified.
                if (SetProperty(ref _isVisualReviewEnabled, value, () => IsVisualReviewEnabled))
                {
                    IsModified = true;
                    NotifyPropertyChanged("IsModified");
                }
            }
        }

        public bool HasVisualReviewRules
        {
            get { return _hasVisualReviewRules; }
        }

        /// <summary>
        /// Connection of the page's own project item, assigned in CollectFeatureClasses; its type
        /// decides whether any feature classes are listed.
        /// </summary>
        private CIMDataConnection _cimDataConnection;

        /// <summary>
        /// Guards InitializeAsync so a second call does not rebuild the list.
        /// </summary>
        private bool _isInitialized = false;
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                SetProperty(ref _isInitialized, value, () => IsInitialized);
            }
        }

        public ICollectionView FeatureClassList
        {
            get
            {
                // The default view is cached on first read, so it wraps whichever list instance
                // _featureClassList held then; InitializeAsync clears and reuses an existing list
                // rather than replacing it, keeping a cached view in step.
                if (_featureClassListView == null)
                {
                    _featureClassListView = CollectionViewSource.GetDefaultView(_featureClassList);
                    return _featureClassListView;
                }
                return _featureClassListView;
            }
            set
            {
                // Assigning a different view counts as an edit and marks the page modified.
                if (SetProperty(ref _featureClassListView, value, () => FeatureClassList))
                {
                    IsModified = true;
                    NotifyPropertyChanged("IsModified");
                }
            }
        }

        public bool IsSelectAllItemsChecked
        {
            get { return _isSelectAllItemsChecked; }
            set
            {
                SetProperty(ref _isSelectAllItemsChecked, value, () => IsSelectAllItemsChecked);
            }
        }

        public ICommand LearnMoreCmd
        {
            get
            {
                // A new command is built on each read; it can always execute and opens a fixed
                // help topic.
                return new RelayCommand(
                    () => { ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120004650"); },
                    () => true,
                    false,
                    false);
            }
        }

        public DataReviewerDefinitionFeatureDatasetViewModel()
        {
            // The command parameter, the select-all check state, is passed straight to
            // OnSelectAllChanged.
            SelectAllCommand = new RelayCommand((isChecked) => OnSelectAllChanged(isChecked), () => true, true, true);
        }

        ~DataReviewerDefinitionFeatureDatasetViewModel()
        {
        }

        public ICommand SelectAllCommand { get; set; }

        /// <summary>
        /// Derived classes implement internal logic here to initialize themselves
        /// </summary>
        /// <returns></returns>
        protected override async Task InitializeAsync()
        {
            if (!IsInitialized)
            {
                await base.InitializeAsync();

                // Reusing the existing instance keeps any cached collection view pointing at the
                // list that gets filled.
                if (_featureClassList == null)
                {
                    _featureClassList = new ObservableCollection<DatasetItemViewModel>();
                }
                else
                {
                    _featureClassList.Clear();
                }

                // Each tuple carries name, existing-rule flag, enabled flag, item info, data
                // connection and catalog path, in that order.
                var coll = await CollectFeatureClasses(this.ProjectItem);
                foreach (var collItem in coll)
                {
                    string fClassName = collItem.Item1;
                    bool fclassHasVRR = collItem.Item2;
                    bool fEnabled = collItem.Item3;
                    ItemInfoValue iiv = collItem.Item4;
                    CIMDataConnection fccimDataConnection = collItem.Item5;
                    string fPath = collItem.Item6;
                    DatasetItemViewModel itemViewModel = new(this, fClassName, fclassHasVRR, fEnabled, iiv, fccimDataConnection, fPath);
                    _featureClassList.Add(itemViewModel);
                }
                NotifyPropertyChanged("FeatureClassList");

                // All returns true on an empty sequence, so a dataset with no eligible feature
                // classes shows select-all as checked.
                if (_featureClassList.All(it => it.IsChecked == true))
                {
                    IsSelectAllItemsChecked = true;
                }
                else
                {
                    IsSelectAllItemsChecked = false;
                }
                // Setting this last means a failure earlier in the method leaves the page
                // uninitialized, and a later call tries again.
                IsInitialized = true;
                IsEnabled = true;
            }
        }

        protected override async Task<bool> CommitAsync()
        {
            // With no edits, only the base commit runs and the page reports success without
            // touching any rules.
            if (!IsModified)
            {
                await base.CommitAsync();
                return true;
            }
            var createVRRules = new List<Tuple<string, ItemInfoValue, CIMDataConnection, string>>();
            var deleteVRRulesColl = new List<Tuple<string, ItemInfoValue, CIMDataConnection>>();
            // Enumeration goes through the collection view rather than the raw list, so it sees
            // the items the view exposes.
            var itEnu = FeatureClassList.GetEnumerator();
            itEnu.Reset();
            // Without the mapping module the commit fails before any rule is created or deleted.
            if (!(FrameworkApplication.FindModule("esri_mapping") is IDesignViewItem mapping))
            {
                return false;
            }
            while (itEnu.MoveNext())
            {
                DatasetItemViewModel dsLrItem = itEnu.Current as DatasetItemViewModel;
                if (dsLrItem != null)
                {
                    // Only transitions produce work. For example, an entry with HasVRRules false
                    // that the user checked is queued for creation, one with HasVRRules true that
                    // was unchecked is queued for deletion, and unchanged entries are ignored.
                    if (dsLrItem.HasVRRules == false && dsLrItem.IsChecked == true)
                    {
                        createVRRules.Add(Tuple.Create(dsLrItem.Name, dsLrItem.IIV, dsLrItem.CimConnection, dsLrItem.Path));
                    }
                    if (dsLrItem.HasVRRules == true && dsLrItem.IsChecked == false)
                    {
                        deleteVRRulesColl.Add(Tuple.Create(dsLrItem.Name, dsLrItem.IIV, dsLrItem.CimConnection));
                    }
                }
            }

            // Every creation is awaited one at a time, and all creations finish before any
            // deletion begins.
            foreach (var createColl in createVRRules)
            {
                await mapping.CreateVisualReviewRulesAsync(
                    createColl.Item2, createColl.Item1, createColl.Item3, createColl.Item4);
            }

            foreach (var deleteColl in deleteVRRulesColl)
            {
                await mapping.DeleteVisualReviewRulesAsync(deleteColl.Item2, deleteColl.Item1, deleteColl.Item3);
            }

            return true;
        }

        /// <summary>
        /// Reacts only when the argument is a DatasetItemViewModel: the page is marked modified and
        /// select-all is recomputed, so unchecking any one entry clears it.
        /// </summary>
        public void UpdateViewModelProperties(Object obj)
        {
            if (obj is DatasetItemViewModel)
            {
                IsModified = true;
                NotifyPropertyChanged("IsModified");
                IsSelectAllItemsChecked = _featureClassList.All(it => it.IsChecked == true);
            }
        }

        /// <summary>
        /// The parameter must be a boxed bool. Only entries whose ItemEnabled is true change;
        /// others keep their state, while the select-all flag still takes the requested value.
        /// </summary>
        private void OnSelectAllChanged(object isChecked)
        {
            foreach (DatasetItemViewModel item in _featureClassList)
            {
                if (item.ItemEnabled == true)
                {
                    item.IsChecked = (bool)isChecked;
                }
            }
            IsSelectAllItemsChecked = (bool)isChecked;
            NotifyPropertyChanged("FeatureClassList");
        }

        /// <summary>
        /// Returns an empty array when the item is null, its data connection cannot be resolved, or
        /// the mapping module is missing. Names are gathered only when the item's connection is a
        /// CIMFeatureDatasetDataConnection, so other item types also yield an empty array.
        /// </summary>
        private async Task<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>[]> CollectFeatureClasses(ArcGIS.Desktop.Core.Item projectItem)
        {
            if (projectItem == null)
            {
                return Array.Empty<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
            }

            // Compares the workspace factory ID with "SDE" ignoring case; SDE feature classes face
            // stricter eligibility below.
            bool isSDE = projectItem.GetItemInfoValue().workspaceFactoryID.Equals("SDE", StringComparison.CurrentCultureIgnoreCase);
            ItemInfoValue iiv = (projectItem as GDBItem).ItemInfoValue;
            _cimDataConnection = await GetCIMDataConnectionFromItemInfoValue(iiv);
            if (_cimDataConnection == null)
            {
                return Array.Empty<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
            }

            if (!(FrameworkApplication.FindModule("esri_mapping") is IDesignViewItem mapping))
            {
                return Array.Empty<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
            }

            List<string> featureClassList = new List<string>();

            if (_cimDataConnection is CIMFeatureDatasetDataConnection fdsDataConnection)
            {
                // get the list of all dataset except raster
                var workspaceConnection = new CIMWorkspaceConnection
                {
                    WorkspaceConnectionString = fdsDataConnection.WorkspaceConnectionString,
                    CustomWorkspaceFactoryCLSID = fdsDataConnection.CustomWorkspaceFactoryCLSID,
                    WorkspaceFactory = fdsDataConnection.WorkspaceFactory,
                };

                var datasets = await mapping.QueryWorkspaceDEDatasetsAsync(workspaceConnection, false);
                if (datasets != null && datasets.Length > 0)
                {
                    // Keeps only datasets whose mitaDorType geometry is point, polyline or
                    // polygon.
                    foreach (var dataset in datasets.Where(x => x.GeometryType == mitaDorType.mitaDorPoint || x.GeometryType == mitaDorType.mitaDorPolyline || x.GeometryType == mitaDorType.mitaDorPolygon))
                    {
                        if (IsValidationErrorTable(dataset))
                        {
                            // skip, is validation error table
                            continue;
                        }

                        featureClassList.Add(dataset.Name);
                    }
                }
            }

            var coll = new List<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
            // ArcGIS.Core.Data calls such as GetDataset and OpenDataset must run on the QueuedTask
            // worker thread.
            await QueuedTask.Run(async () =>
            {
                try
                {
                    if (projectItem != null && ArcGIS.Desktop.Core.ItemFactory.Instance.CanGetDataset(projectItem))
                    {
                        using ArcGIS.Core.Data.Dataset dataset = ArcGIS.Desktop.Core.ItemFactory.Instance.GetDataset(projectItem);
                        if (dataset is ArcGIS.Core.Data.FeatureDataset featDs)
                        {
                            // Names come from the workspace query; any name that fails to open as
                            // a feature class in this dataset throws, and the inner catch moves on
                            // to the next name.
                            foreach (string featureclassName in featureClassList)
                            {
                                try
                                {
                                    using ArcGIS.Core.Data.FeatureClass fC = featDs.OpenDataset<ArcGIS.Core.Data.FeatureClass>(featureclassName);
                                    if (fC != null)
                                    {
                                        ItemInfoValue iiv = new ItemInfoValue();
                                        var itemInfoSvc = ServiceManager.Find<Desktop.Internal.DesktopService.IItemInfoService>();
                                        // Fills iiv by reference from the feature class's local
                                        // path within the current project.
                                        itemInfoSvc.GetItemInfo2(ArcGIS.Desktop.Core.Project.Current.ID, fC.GetPath().LocalPath, null, true, ref iiv);
                                        // Without a type ID the entry could not be resolved to a
                                        // data connection.
                                        if (string.IsNullOrEmpty(iiv.typeID))
                                        {
                                            continue; // skip when we don't have a valid itemInfoValue type
                                        }

                                        var fcDataConnection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(iiv);
                                        _hasVisualReviewRules = await mapping.HasDataReviewerVisualReviewRuleAsync(fcDataConnection);

                                        var tableProperties = await ItemInfoHelper.GetTableFromDataConnectionAsync(fcDataConnection);
                                        // For SDE a class needs GlobalIDs, editor tracking, branch
                                        // versioning and versioning; elsewhere GlobalIDs and
                                        // editor tracking suffice. For example, an SDE class with
                                        // GlobalIDs and editor tracking that is not branch
                                        // versioned is left out.
                                        var enabled = isSDE
                                            ? tableProperties.HasGlobalID && tableProperties.EditorTrackingEnabled && tableProperties.IsBranch && tableProperties.Versioned
                                            : tableProperties.HasGlobalID && tableProperties.EditorTrackingEnabled;
                                        var featureClassCIMDataConnection = await GetCIMDataConnectionFromItemInfoValue(iiv);
                                        // Only eligible classes are added, so every returned tuple
                                        // has its enabled flag set to true.
                                        if (enabled == true) // HasGlobalID, HasEditorTracking)
                                        {
                                            coll.Add(Tuple.Create(featureclassName, _hasVisualReviewRules, enabled, iiv, featureClassCIMDataConnection, iiv.catalogPath));
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _ = ex.Message;
                }
            });

            return coll.ToArray();
        }

        /// <summary>
        /// Validation Error Feature Class are skipped
        /// </summary>
        /// <param name="dataset"></param>
        /// <returns></returns>
        private static bool IsValidationErrorTable(DatasetProperties dataset)
        {
            // Only the segment after the last dot is compared, ignoring case, so
            // "owner.gdb_validationlineerrors" matches and is skipped.
            string[] datasetArray = dataset.Name.Split(".".ToCharArray());
            string datasetName = datasetArray.Last();
            if (string.Compare(datasetName, "GDB_ValidationPointErrors", true) == 0 ||
                string.Compare(datasetName, "GDB_ValidationLineErrors", true) == 0 ||
                string.Compare(datasetName, "GDB_ValidationPolygonErrors", true) == 0 ||
                string.Compare(datasetName, "GDB_ValidationObjectErrors", true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Thin wrapper over ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync, used for
        /// both the item's own connection and each feature class connection.
        /// </summary>
        private async Task<CIMDataConnection> GetCIMDataConnectionFromItemInfoValue(ItemInfoValue iiv)
        {
            var cIMDataConnection = await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(iiv);
            return cIMDataConnection;
        }
    }
}
