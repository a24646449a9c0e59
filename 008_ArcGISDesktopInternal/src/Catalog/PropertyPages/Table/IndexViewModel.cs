/*
 * Backs a table property page that lists a dataset's attribute indexes and shows the properties of
 * the selected one. It also lets the user add indexes through a dialog or stage deletions that are
 * applied at commit. InitializeAsync checks the selection and calls InitalizeDataMembers, which
 * creates the bound collections and then calls SetView. SetView reads an item-info property set
 * for workspace, schema lock, versioning and ownership flags, and fills the index list from either
 * the base table or the archive table. Staged deletions stay in _deletedAttributeIndexes until
 * CommitAsyncInternal runs the RemoveIndex tool for each one, and each bound collection is changed
 * only under its own lock object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
    internal class IndexViewModel : ProjectItemPropertyPage
    {
        #region Private Memembers

        /// <summary>
        /// Each lock guards one of the four bound collections. The same object is registered with
        /// its collection in InitalizeDataMembers and is taken by the matching helper methods.
        /// </summary>
        private readonly object _archivedItemListLock = new object();
        private readonly object _attributeIndexesLock = new object();
        private readonly object _attributeIndexPropertiesLock = new object();
        private readonly object _deletedAttributeIndexesLock = new object();
        private ArcGIS.Desktop.Core.Item _projectItem;
        private INativePropertySet _archiveTable;
        private INativePropertySet _baseTable;
        private esriConnectionDBMS _esriDBMSType;
        /// <summary>
        /// Chooses which table SetView shows. It also decides whether staged deletions are filtered
        /// out and whether adding or deleting is allowed.
        /// </summary>
        private eTableType _currentlyDisplayedTableType;
        private string _baseTableName;
        private bool _isArchivingEnabled;
        private bool _canDropGlobalIDIndex;
        private bool _isOthersViewing;
        private bool _isVersioned;
        /// <summary>
        /// Stays true unless the item info reports IS_DATA_OWNER as false, so a missing key leaves
        /// editing allowed.
        /// </summary>
        private bool _isDataOwned = true;
        private int _selectedIndex;
        private int _archiveComboBoxIndex;
        private bool _showArchiveComboBox;
        private ObservableCollection<string> _archivedItemList;
        private ObservableCollection<NameValuePairViewModel> _attributeIndexProperties;
        private ObservableCollection<AttributeIndexHelper> _attributeIndexes;
        /// <summary>
        /// Holds indexes the user removed from the list that still exist in the data until
        /// CommitAsyncInternal removes them.
        /// </summary>
        private ObservableCollection<AttributeIndexHelper> _deletedAttributeIndexes;
        private string _isUnique;
        private string _isAscending;
        private bool _enableDeleteAttributeIndexButton;
        private string _deleteAttributeIndexToolTip;
        private bool _enableAddAttributeIndexButton;
        private string _addAttributeIndexToolTip;
        private MessageType _infoBannerType = MessageType.Information;
        private string _infoBannerMessage = string.Empty;

        private readonly RelayCommand _addAttributeIndexCmd;
        private readonly RelayCommand _deleteAttributeIndexCmd;
        private readonly RelayCommand _selectionChangedCmd;
        #endregion

        #region Constructor
        public IndexViewModel()
        {
            // _deleteAttributeIndexCmd
            _deleteAttributeIndexCmd = new RelayCommand(() => DeleteAttributeIndexCommand(), true);

            // _addAttributeIndexCmd
            _addAttributeIndexCmd = new RelayCommand(() => AddAttributeIndexCommand(), true);

            // _selectionChangedCmd
            _selectionChangedCmd = new RelayCommand(() => SelectionChanged(), true);
        }

        /// <summary>
        /// Disconnects the three commands when the view model is finalized.
        /// </summary>
        ~IndexViewModel()
        {
            _deleteAttributeIndexCmd.Disconnect();
            _addAttributeIndexCmd.Disconnect();
            _selectionChangedCmd.Disconnect();
        }
        #endregion

        #region Properties Bound To GUI

        public int SelectedIndex
        {
            get => _selectedIndex;
            // Setting the selection always rebuilds the detail rows, even when the value is
            // unchanged.
            set
            {
                SetProperty(ref _selectedIndex, value, () => SelectedIndex);
                UpdateAttributeIndexProperties();
            }
        }

        /// <summary>
        /// A value of 0 selects the base table and 1 selects the archive table, matching the order
        /// in which SetArchiveList adds its entries. SelectionChanged reads this value.
        /// </summary>
        public int ArchiveComboBoxIndex
        {
            get => _archiveComboBoxIndex;
            set => SetProperty(ref _archiveComboBoxIndex, value, () => ArchiveComboBoxIndex);
        }

        /// <summary>
        /// The three collections are created in InitalizeDataMembers, so these properties return
        /// null until that runs.
        /// </summary>
        public ObservableCollection<AttributeIndexHelper> AttributeIndexes => _attributeIndexes;

        public ObservableCollection<NameValuePairViewModel> AttributeIndexProperties => _attributeIndexProperties;

        public ObservableCollection<string> ArchivedItemList => _archivedItemList;

        public string IsUnique
        {
            get => _isUnique;
            set => SetProperty(ref _isUnique, value, () => IsUnique);
        }

        public string IsAscending
        {
            get => _isAscending;
            set => SetProperty(ref _isAscending, value, () => IsAscending);
        }

        public bool ShowArchiveComboBox
        {
            get => _showArchiveComboBox;
            set => SetProperty(ref _showArchiveComboBox, value, () => ShowArchiveComboBox);
        }

        public bool EnableDeleteAttributeIndexButton
        {
            get => _enableDeleteAttributeIndexButton;
            // The delete tooltip depends on the add button's current state. When delete is
            // disabled, the data-in-use tooltip appears only if adding is disabled too; otherwise
            // the previous tooltip stays. The order in which SetView sets the two buttons
            // therefore affects the text shown.
            set
            {
                SetProperty(ref _enableDeleteAttributeIndexButton, value, () => EnableDeleteAttributeIndexButton);
                if (value)
                {
                    DeleteAttributeIndexToolTip = Resources.DefaultDeleteAttributeIndexToolTip;
                    return;
                }

                if (!EnableAddAttributeIndexButton)
                {
                    DeleteAttributeIndexToolTip = Resources.DataInUseToolTip;
                }
            }
        }

        public bool EnableAddAttributeIndexButton
        {
            get => _enableAddAttributeIndexButton;
            set
            {
                SetProperty(ref _enableAddAttributeIndexButton, value, () => EnableAddAttributeIndexButton);
                AddAttributeIndexToolTip = value ? Resources.DefaultAddAttributeIndexToolTip : Resources.DataInUseToolTip;
            }
        }

        public string AddAttributeIndexToolTip
        {
            get => _addAttributeIndexToolTip;
            set => SetProperty(ref _addAttributeIndexToolTip, value, () => AddAttributeIndexToolTip);
        }

        public string DeleteAttributeIndexToolTip
        {
            get => _deleteAttributeIndexToolTip;
            set => SetProperty(ref _deleteAttributeIndexToolTip, value, () => DeleteAttributeIndexToolTip);
        }

        public string InfoBanner
        {
            get => _infoBannerMessage;
            set
            {
                // SetProperty reports whether the value changed, so IsBannerMessageShown is
                // re-notified only on a real change.
                if (SetProperty(ref _infoBannerMessage, value, () => InfoBanner))
                {
                    NotifyPropertyChanged(() => IsBannerMessageShown);
                }
            }
        }

        public MessageType InfoBannerType
        {
            get => _infoBannerType;
            set => SetProperty(ref _infoBannerType, value, () => InfoBannerType);
        }

        public bool IsBannerMessageShown
        {
            get => !string.IsNullOrEmpty(_infoBannerMessage);
            // Setting this to false clears the message, which hides the banner. Setting it to true
            // does nothing by itself, so the banner shows only while InfoBanner has text.
            set
            {
                if (!value)
                {
                    InfoBanner = string.Empty;
                }
            }
        }
        #endregion

        #region Commands

        /// AddAttributeIndexCmd manages the Adding of a new index
        public ICommand AddAttributeIndexCmd => _addAttributeIndexCmd;

        /// <summary>
        /// Fetches the table definition from the data connection, opens the add-index dialog for
        /// it, then reloads the view so a new index can appear. An exception shows its message and
        /// returns without reloading. A null table shows an error banner but still reloads.
        /// </summary>
        private async Task AddAttributeIndexCommand()
        {
            DETable cimTable;
            try
            {
                cimTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(DataConnectionXml);
            }
            catch (Exception ex)
            {
                InfoBanner = ex.Message;
                InfoBannerType = MessageType.Warning;
                return;
            }

            if (cimTable == null)
            {
                InfoBanner = Resources.Error_UnableToGetTable;
                InfoBannerType = MessageType.Warning;
            }
            else
            {
                InfoBanner = string.Empty;
                InfoBannerType = MessageType.Information;
                var windowView = new AddAttributeIndexDlgViewModel(cimTable, ProjectItem.Path, IsFileGBD);
                DialogManager.ShowDialog(windowView, this, null);
            }
            await SetView();
        }

        /// DeleteAttributeIndexCmd deletes an Index
        public ICommand DeleteAttributeIndexCmd => _deleteAttributeIndexCmd;

        /// <summary>
        /// Stages deletion of the selected index by adding it to the deleted list, removing it from
        /// the displayed list and flagging the page modified. The data itself changes only at
        /// commit. An out-of-range selection does nothing, and an index that may not be dropped
        /// only shows a banner. The method returns completed tasks because nothing is awaited.
        /// </summary>
        internal Task DeleteAttributeIndexCommand()
        {
            if (SelectedIndex < 0 || SelectedIndex >= _attributeIndexes.Count)
            {
                return Task.FromResult(0);
            }
            if (!CanDeleteAttributeIndex())
            {
                InfoBanner = Resources.Error_CannotDeleteIndex;
                InfoBannerType = MessageType.Information;
                return Task.FromResult(0);
            }
            InfoBanner = string.Empty;
            InfoBannerType = MessageType.Information;

            // Remember the currently selected index, at commit these will be deleted.
            AddDeletedAttributeIndex(AttributeIndexes[SelectedIndex]);

            // remove the element at the selected index
            RemoveAttributeIndexAt(SelectedIndex);

            IsModified = true;

            return Task.FromResult(0);
        }

        public ICommand SelectionChangedCmd => _selectionChangedCmd;

        /// <summary>
        /// Picks the displayed table from the combo box index (1 means archive, any other value
        /// means base) and reloads the view.
        /// </summary>
        internal async Task SelectionChanged()
        {
            _currentlyDisplayedTableType = _archiveComboBoxIndex == 1 ? eTableType.ArchiveTable : eTableType.BaseTable;
            await SetView();
        }
        #endregion

        #region Overrides of PropertyPage
        public override string ToString() => Resources.AttributeIndex;

        /// <summary>
        /// Returns silently when the base page cannot show properties. It returns with an error
        /// message when there is no data connection, and with only a trace line when the
        /// project-item checks fail. Data members are loaded only after all checks pass.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            if (!CanShowProperties)
            {
                return;
            }
            if (DataConnection == null)
            {
                PushErrorMessage(Resources.Error_CannotRetrieveIndexes, true, false);
                return;
            }

            // items and project check
            if (ProjectItemManager == null || !IsSingleProjectItem)
            {
                Trace.WriteLine("--------> IndexViewModel : Initialize failed, select one item only");
                return;
            }
            if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
            {
                Trace.WriteLine("--------> IndexViewModel : Initialize failed, nothing is selected");
                return;
            }
            // Only the first project item is used.
            _projectItem = ProjectItemManager.ProjectItems[0];
            if (_projectItem == null)
            {
                Trace.WriteLine("--------> IndexViewModel : Initialize failed, selected item is null");
                return;
            }

            await InitalizeDataMembers();
        }

        protected override Task CommitAsync() => CommitAsyncInternal();

        /// <summary>
        /// Runs management.RemoveIndex once per staged index with the item path and index name,
        /// showing a progress dialog around each call. The banner is overwritten on every pass, so
        /// after several deletions it reflects only the last tool result. The list is null only if
        /// InitalizeDataMembers never ran, and in that case the method returns right after marking
        /// the page valid.
        /// </summary>
        internal async Task CommitAsyncInternal()
        {
            IsValid = true;

            if (_deletedAttributeIndexes == null)
            {
                return;
            }

            foreach (var deletedAttributeIndex in _deletedAttributeIndexes)
            {
                var parameters = new List<string>(2)
                                 {
                                     ProjectItem.Path,
                                     deletedAttributeIndex.IndexName
                                 };

                IGPResult result;
                // now run the tool to remove the index
                using (var progDlg = new ProgressDialog(Resources.Progressor_RemoveAttributeIndexMessage, false))
                {
                    progDlg.Show();

                    result = await Geoprocessing.ExecuteToolAsync("management.RemoveIndex", parameters.ToArray(), null, CancellationToken.None, null, GPExecuteToolFlags.RefreshProjectItems);

                    progDlg.Hide();
                }

                // set the message: success or error
                if (result.IsFailed || result.ErrorCode > 0)
                {
                    // A run counts as failed on IsFailed or on a positive error code. Its messages
                    // are joined as "code: text" lines; for example, two messages give "1: a\n2:
                    // b\n". A generic text is used when there are no messages.
                    var msg = string.Empty;
                    foreach (var messageError in result.Messages)
                    {
                        msg += messageError.ErrorCode + @": " + messageError.Text + "\n";
                    }
                    if (string.IsNullOrEmpty(msg))
                    {
                        msg = Resources.Error_CannotDeleteIndex;
                    }

                    InfoBanner = msg;
                    InfoBannerType = MessageType.Warning;
                }
                else
                {
                    InfoBanner = string.Empty;
                    InfoBannerType = MessageType.Warning;
                }
            }
        }
        #endregion

        #region Thread-Safe Methods

        internal void AddArchivedItem(string archivedItem)
        {
            lock (_archivedItemListLock)
            {
                ArchivedItemList.Add(archivedItem);
            }
        }

        internal void AddAttributeIndex(string indexName, INativePropertySet indexPropertySet)
        {
            lock (_attributeIndexesLock)
            {
                AttributeIndexes.Add(new AttributeIndexHelper(indexName, indexPropertySet));
            }
        }

        internal void ClearAttributeIndexes()
        {
            lock (_attributeIndexesLock)
            {
                _attributeIndexes.Clear();
            }
        }

        internal void RemoveAttributeIndexAt(int selectedIndex)
        {
            lock (_attributeIndexesLock)
            {
                AttributeIndexes.RemoveAt(selectedIndex);
            }
        }

        internal void AddAttributeIndexProperty(string name, string value)
        {
            lock (_attributeIndexPropertiesLock)
            {
                _attributeIndexProperties.Add(new NameValuePairViewModel(name, value, true));
            }
        }

        internal void ClearAttributeIndexProperties()
        {
            lock (_attributeIndexPropertiesLock)
            {
                _attributeIndexProperties.Clear();
            }
        }

        internal void AddDeletedAttributeIndex(AttributeIndexHelper selectedIndex)
        {
            lock (_deletedAttributeIndexesLock)
            {
                _deletedAttributeIndexes.Add(selectedIndex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces all four collections and registers each with its lock before SetView runs,
        /// because the helper methods and the selection logic read these fields. The first view
        /// always shows the base table.
        /// </summary>
        private async Task InitalizeDataMembers()
        {
            ShowArchiveComboBox = false; //only true if this is versioned and archiving
            _archivedItemList = new ObservableCollection<string>();
            _attributeIndexes = new ObservableCollection<AttributeIndexHelper>();
            _attributeIndexProperties = new ObservableCollection<NameValuePairViewModel>();
            _deletedAttributeIndexes = new ObservableCollection<AttributeIndexHelper>();
            _esriDBMSType = esriConnectionDBMS.esriDBMS_Unknown;

            Utilities.EnableCollectionSynchronization(_archivedItemList, _archivedItemListLock);
            Utilities.EnableCollectionSynchronization(_attributeIndexes, _attributeIndexesLock);
            Utilities.EnableCollectionSynchronization(_attributeIndexProperties, _attributeIndexPropertiesLock);
            Utilities.EnableCollectionSynchronization(_deletedAttributeIndexes, _deletedAttributeIndexesLock);

            if (DataConnection == null)
            {
                PushErrorMessage(Resources.Error_CannotRetrieveIndexes, true, false);
                return;
            }

            _currentlyDisplayedTableType = eTableType.BaseTable;
            await SetView();
        }

        /// <summary>
        /// Reads the item-info property set and applies each flag only when its key is present, so
        /// a missing key keeps the value from the previous call or the field default. An
        /// unsupported table or workspace stops the method with an error before the list is
        /// touched. A service gets a read-only banner with both buttons disabled, and non-owned
        /// data also disables both buttons. The method then fills the list for the current table
        /// type, sets the add button from the combined state, and marks the page enabled only if it
        /// reaches the end.
        /// </summary>
        private async Task SetView()
        {
            INativePropertySet ipItemInfoPropertySet = await ItemInfoHelper.GetIndexPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);

            if (ipItemInfoPropertySet == null)
            {
                PushErrorMessage(Resources.Error_IndexesNotSupportedByTable, true, false);
                return;
            }

            if (IsService)
            {
                InfoBannerType = MessageType.Information;
                InfoBanner = Resources.PageReadOnly;
                IsBannerMessageShown = true;
                EnableAddAttributeIndexButton = false;
                EnableDeleteAttributeIndexButton = false;
            }

            int schemaLocks = 0;
            if (ipItemInfoPropertySet.ContainsKey("SCHEMA_LOCKS"))
            {
                schemaLocks = Convert.ToInt32(ipItemInfoPropertySet.GetValue("SCHEMA_LOCKS"));
            }
            //schemaLocks can be 0 or 1, you can add index to your own schemaLocks. So if schemaLocks is 1, you're the only one looking at the data
            //schemaLock can be greater than 1 ie other person(s) looking at the data, update any parameter that changes the data schema will fail
            //eg we can add an index but cannot update a field's alias
            _isOthersViewing = schemaLocks > 1;

            if (ipItemInfoPropertySet.ContainsKey("WORKSPACE_FACTORY_TYPE"))
            {
                // The info is not being used but putting the variable here so we don't forget how to do it
                ipItemInfoPropertySet.GetValue("WORKSPACE_FACTORY_TYPE");
            }

            // Index: Supports file geodatabase, Esri SQLite, .SDE file, mobile geodatabase, arcGIS server, OLEDB, shapefile and Parquet
            if (!IsFileGBD && !IsSQLite && !IsSDE && !IsMobileGDB && !IsOLEDB && !IsService && !IsShapefile && !IsParquet)
            {
                PushErrorMessage(Resources.Error_IndexesNotSupportedByWorkspace, true, false);
                return;
            }

            if (ipItemInfoPropertySet.ContainsKey("IS_ARCHIVING"))
            {
                _isArchivingEnabled = Convert.ToBoolean(ipItemInfoPropertySet.GetValue("IS_ARCHIVING"));
            }
            if (ipItemInfoPropertySet.ContainsKey("ARCHIVE_TABLE"))
            {
                _archiveTable = ipItemInfoPropertySet.GetValue("ARCHIVE_TABLE") as INativePropertySet;
            }
            if (ipItemInfoPropertySet.ContainsKey("BASE_TABLE_NAME"))
            {
                _baseTableName = Convert.ToString(ipItemInfoPropertySet.GetValue("BASE_TABLE_NAME"));
            }
            if (ipItemInfoPropertySet.ContainsKey("BASE_TABLE"))
            {
                _baseTable = ipItemInfoPropertySet.GetValue("BASE_TABLE") as INativePropertySet;
            }
            if (ipItemInfoPropertySet.ContainsKey("ESRIDBMS_TYPE"))
            {
                _esriDBMSType = (esriConnectionDBMS)ipItemInfoPropertySet.GetValue("ESRIDBMS_TYPE");
            }
            if (ipItemInfoPropertySet.ContainsKey("IS_VERSIONED"))
            {
                _isVersioned = Convert.ToBoolean(ipItemInfoPropertySet.GetValue("IS_VERSIONED"));
                // The GlobalID index may be dropped only on non-versioned data. Without this key
                // the field stays false, so that index cannot be dropped.
                _canDropGlobalIDIndex = !_isVersioned;
            }
            if (ipItemInfoPropertySet.ContainsKey("IS_DATA_OWNER"))
            {
                _isDataOwned = Convert.ToBoolean(ipItemInfoPropertySet.GetValue("IS_DATA_OWNER"));
                if (!_isDataOwned)
                {
                    EnableAddAttributeIndexButton = false;
                    EnableDeleteAttributeIndexButton = false;
                }
            }

            // must be called before DisplayTable()
            SetArchiveList();
            if (_currentlyDisplayedTableType == eTableType.BaseTable)
            {
                DisplayTable(_baseTable);
                ArchiveComboBoxIndex = 0;
                // Adding is allowed only on the base table, when no one else holds a schema lock,
                // the source is not OLEDB or a service, and the data is not known to be non-owned.
                EnableAddAttributeIndexButton = (!_isOthersViewing && !IsOLEDB && !IsService && _isDataOwned);
            }
            else
            {
                DisplayTable(_archiveTable);
                ArchiveComboBoxIndex = 1;
                EnableAddAttributeIndexButton = false;
            }

            IsEnabled = true; // worked!
        }

        /// <summary>
        /// Adds the base table name and the archive label to the combo box once; later calls return
        /// early because ShowArchiveComboBox is already true. It requires both tables and a
        /// versioned dataset.
        /// </summary>
        private void SetArchiveList()
        {
            if (_showArchiveComboBox)
            {
                return;
            }
            if (_archiveTable == null || _baseTable == null || !_isVersioned)
            {
                return;
            }

            var archiveClass = PropertyPagesRes.ArchiveClass;
            // The order matters: entry 0 is the base table and entry 1 is the archive, which
            // SelectionChanged maps back through ArchiveComboBoxIndex.
            AddArchivedItem(_baseTableName);
            AddArchivedItem(archiveClass);
            NotifyPropertyChanged(() => ArchivedItemList);
            ShowArchiveComboBox = true;
        }

        /// <summary>
        /// If the table has no ATTRIBUTE_INDEXES entry, the current list is left as it is. A value
        /// that is not a property set becomes null and clears the list.
        /// </summary>
        private void DisplayTable(INativePropertySet tablePropertySet)
        {
            if (!tablePropertySet.ContainsKey("ATTRIBUTE_INDEXES"))
            {
                return;
            }

            var ipAttributeIndexesPropertySet =
                tablePropertySet.GetValue("ATTRIBUTE_INDEXES") as INativePropertySet;

            SetAttributeIndexProperties(ipAttributeIndexesPropertySet);
        }

        /// <summary>
        /// Rebuilds the list from the key/value pairs, where each key is an index name. In the base
        /// view, staged deletions are skipped so a reload does not bring them back before commit,
        /// while the archive view lists every entry. The selection is reset to the first row
        /// through the field, with no change notification, and the details are then rebuilt.
        /// </summary>
        private void SetAttributeIndexProperties(INativePropertySet ipAttributeIndexesPropertySet)
        {
            // clear the list, set the count
            ClearAttributeIndexes();

            if (ipAttributeIndexesPropertySet == null)
            {
                return;
            }

            for (var i = 0; i < ipAttributeIndexesPropertySet.Count(); i++)
            {
                ipAttributeIndexesPropertySet.GetKeyValue(i, out var key, out var value);
                if (_currentlyDisplayedTableType == eTableType.BaseTable && IsDeletionStaged(key))
                {
                    continue;
                }
                AddAttributeIndex(key, (INativePropertySet)value);
            }
            NotifyPropertyChanged(() => AttributeIndexes);
            _selectedIndex = 0;
            UpdateAttributeIndexProperties();
        }

        /// <summary>
        /// Compares by index name against the staged list while holding its lock.
        /// </summary>
        private bool IsDeletionStaged(string indexName)
        {
            lock (_deletedAttributeIndexesLock)
            {
                foreach (var deleted in _deletedAttributeIndexes)
                {
                    if (deleted.IndexName == indexName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the detail rows for the selected index: unique, ascending and fields. A full-text
        /// row is added only when full-text is supported, and a sync-on-commit row only when that
        /// is also supported. An out-of-range selection, including an empty list, returns early and
        /// leaves the previous rows. The method ends by setting the delete button from
        /// CanDeleteAttributeIndex.
        /// </summary>
        private void UpdateAttributeIndexProperties()
        {
            if (SelectedIndex < 0 || SelectedIndex >= _attributeIndexes.Count)
            {
                return;
            }

            ClearAttributeIndexProperties();
            AddAttributeIndexProperty(Resources.Unique, _attributeIndexes[SelectedIndex].IsUnique);
            AddAttributeIndexProperty(Resources.Ascending, _attributeIndexes[SelectedIndex].IsAscending);

            // create the field name list
            var fields = "";
            // Field names are joined by newlines with none after the last; for example, ["A", "B"]
            // gives "A\nB".
            var length = _attributeIndexes[SelectedIndex].FieldList.Count;
            for (var i = 0; i < length; i++)
            {
                fields += _attributeIndexes[SelectedIndex].FieldList[i];
                if (i != length - 1)
                {
                    fields += "\n";
                }
            }
            AddAttributeIndexProperty(Resources.Fields, fields);

            if (_attributeIndexes[SelectedIndex].SupportsFullTextIndex)
            {
                AddAttributeIndexProperty(Resources.FullText, _attributeIndexes[SelectedIndex].IsFullTextIndex);
                if (_attributeIndexes[SelectedIndex].SupportsFullTextSyncOnCommit)
                {
                    AddAttributeIndexProperty(Resources.SyncOnCommit, _attributeIndexes[SelectedIndex].IsSyncOnCommit);
                }
            }
            NotifyPropertyChanged(() => AttributeIndexProperties);

            EnableDeleteAttributeIndexButton = CanDeleteAttributeIndex();
        }

        // The FID index can never be dropped
        // If the geodatabase is versioned we can't drop GLOBAL_ID indices
        // In the Archive view we can never drop an Index
        // If others are viewing the data, the data is OLEDB or a service, or the user does not own it, we can't drop an Index
        private bool CanDeleteAttributeIndex()
        {
            // Expects SelectedIndex to be in range; both callers check that before calling.
            if (_attributeIndexes[SelectedIndex].IsFIDIndex)
            {
                return false;
            }

            if (_attributeIndexes[SelectedIndex].IsGlobalIDIndex && !_canDropGlobalIDIndex)
            {
                return false;
            }

            if (_isOthersViewing || _currentlyDisplayedTableType == eTableType.ArchiveTable || IsOLEDB || IsService || !_isDataOwned)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
