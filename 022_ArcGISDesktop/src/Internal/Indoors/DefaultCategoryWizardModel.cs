/*
 * Holds the state of a wizard that builds a default Indoors search category for one feature layer
 * and hands it to the CategoryManager. InitializeData subscribes to group and map events.
 * GetFieldInfos then reads the selected layer's fields and geodatabase display field on the queued
 * task, and the caller sets the FieldNameInfo picks. AddDefaultCategoriesToIndoorsPropertiesAsync
 * turns those picks into an IndoorsCategory placed in a new or existing group. Reset clears
 * per-layer state between layers, UnhookGroupEvents drops the subscriptions, and two event types
 * at the end wrap the framework event aggregator for app launch actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Only some setters go through SetProperty and raise change notifications. The plain setters
    /// (CurrentPage, SuggestedGroup, GroupName, NewGroupId, HasDisplayField, DisplayFieldName,
    /// Expression, SelectedLayerURI and the FieldNameInfo picks) store the value silently, so
    /// bindings do not see those changes.
    /// </summary>
    public class DefaultCategoryWizardModel : PropertyChangedBase
    {
        private DefaultCategoryWizardViewModelBase _currentPage;
        public DefaultCategoryWizardViewModelBase CurrentPage
        {
            get
            {
                return _currentPage;
            }

            set
            {
                _currentPage = value;
            }
        }

        private string _suggestedGroup = String.Empty;
        public string SuggestedGroup
        {
            get
            {
                return _suggestedGroup;
            }

            set
            {
                _suggestedGroup = value;
            }
        }

        /// <summary>
        /// Its Id is compared with NewGroupId when the category is saved: equal means a new group
        /// is created, otherwise the existing group with this Id and Name receives the category. It
        /// must be set before saving, because its Id is read without a null check.
        /// </summary>
        private GroupId _groupName;
        public GroupId GroupName
        {
            get
            {
                return _groupName;
            }

            set
            {
                _groupName = value;
            }
        }

        /// <summary>
        /// GetFieldInfos and the save method both read this layer, so it must be set before either
        /// is called. Reset does not clear it.
        /// </summary>
        private FeatureLayer _selectedLayer;
        public FeatureLayer SelectedLayer
        {
            get
            {
                return _selectedLayer;
            }
            set
            {
                SetProperty(ref _selectedLayer, value, () => SelectedLayer);
            }
        }
        /// <summary>
        /// Set to true at the end of InitializeData only when every subscription succeeded; an
        /// exception there leaves it false. Nothing in this class sets it back to false.
        /// </summary>
        protected bool _isWizardInitialized = false;
        public bool IsWizardInitialized => _isWizardInitialized;

        /// <summary>
        /// This is the one list instance exposed through FieldInfos. GetFieldInfos and Reset clear
        /// and refill it in place, so consumers holding the reference see the new contents.
        /// </summary>
        private List<FieldNameInfo> _fieldInfos = new List<FieldNameInfo>();

        /// <summary>
        /// Filled by GetFieldInfos from the field of type OID. If a later layer has no such field,
        /// the name from an earlier layer stays until Reset empties it.
        /// </summary>
        private string _oidFieldName = String.Empty;

        /// <summary>
        /// Filled only for feature service layers, in GetFieldInfos. A non-empty value copies the
        /// URL onto the category and also makes the user's display field pick be stored even when
        /// the layer has its own display field.
        /// </summary>
        private string _featureServiceLayerURL = String.Empty;
        public string FeatureServiceLayerURL
        {
            get
            {
                return _featureServiceLayerURL;
            }
            set
            {
                SetProperty(ref _featureServiceLayerURL, value, () => FeatureServiceLayerURL);
            }
        }

        /// <summary>
        /// Used together with DynamicServiceSublayerId. The category takes the map service URL, id
        /// and sublayer URI only when this is non-empty and the id is not -1.
        /// </summary>
        private string _dynamicServiceLayerURL = String.Empty;
        public string DynamicServiceLayerURL
        {
            get
            {
                return _dynamicServiceLayerURL;
            }
            set
            {
                SetProperty(ref _dynamicServiceLayerURL, value, () => DynamicServiceLayerURL);
            }
        }

        /// <summary>
        /// -1 means no sublayer is chosen; Reset returns it to -1.
        /// </summary>
        private int _dynamicServiceSublayerId = -1;
        public int DynamicServiceSublayerId
        {
            get
            {
                return _dynamicServiceSublayerId;
            }
            set
            {
                SetProperty(ref _dynamicServiceSublayerId, value, () => DynamicServiceSublayerId);
            }
        }

        private string _dynamicServiceSublayerURI = String.Empty;
        public string DynamicServiceSublayerURI
        {
            get
            {
                return _dynamicServiceSublayerURI;
            }
            set
            {
                SetProperty(ref _dynamicServiceSublayerURI, value, () => DynamicServiceSublayerURI);
            }
        }

        /// <summary>
        /// Guid.Empty until a caller sets it, so a GroupName whose Id is Guid.Empty would also
        /// count as a new group.
        /// </summary>
        private Guid _newGroupId = Guid.Empty;
        public Guid NewGroupId
        {
            get
            {
                return _newGroupId;
            }
            set
            {
                _newGroupId = value;
            }
        }

        /// <summary>
        /// Set by GetFieldInfos when the layer's CIM feature table names a display field in a local
        /// or remote geodatabase. It decides whether the user's display field pick is stored on the
        /// category.
        /// </summary>
        private bool _hasDisplayField = false;
        public bool HasDisplayField
        {
            get
            {
                return _hasDisplayField;
            }
            set
            {
                _hasDisplayField = value;
            }
        }

        private string _displayFieldName = String.Empty;
        public string DisplayFieldName
        {
            get
            {
                return _displayFieldName;
            }
            set
            {
                _displayFieldName = value;
            }
        }

        private string _rendererExpression = String.Empty;
        public string RendererExpression
        {
            get
            {
                return _rendererExpression;
            }
            // Writes the same value into both RendererExpression and Expression and raises a
            // notification for each. Expression is what becomes the category filter.
            set
            {
                SetProperty(ref _rendererExpression, value, () => RendererExpression);
                SetProperty(ref _expression, value, () => Expression);
            }
        }
        /// <summary>
        /// Copied into IndoorsCategory.FilterExpression. Its own setter raises no notification,
        /// unlike RendererExpression, which also sets it.
        /// </summary>
        private string _expression = String.Empty;
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                _expression = value;
            }
        }

        /// <summary>
        /// Read-only view of the shared list; GetFieldInfos raises the change notification for it
        /// after the list is refilled.
        /// </summary>
        public List<FieldNameInfo> FieldInfos
        {
            get
            {
                return _fieldInfos;
            }
        }

        public string OIDFieldName
        {
            get
            {
                return _oidFieldName;
            }
        }

        /// <summary>
        /// Each FieldNameInfo pick is checked at save time. A null pick, an empty Name or the
        /// CreateCategoryWizardRes.None value leaves the matching category property unset; several
        /// picks are also skipped when their name matches a fixed default name.
        /// </summary>
        public FieldNameInfo UniqueIdField { get; set; }
        public FieldNameInfo SubtitleField { get; set; }
        public FieldNameInfo DisplayField { get; set; }

        // Facility
        public FieldNameInfo FacilityIdField { get; set; }
        public FieldNameInfo FacilityNameField { get; set; }

        // Level
        public FieldNameInfo LevelIdField { get; set; }
        public FieldNameInfo LevelNameField { get; set; }
        public FieldNameInfo LevelNumberField { get; set; }
        public FieldNameInfo LevelVerticalOrderField { get; set; }

        // Work Order
        public FieldNameInfo WorkOrderIdField { get; set; }
        public FieldNameInfo WorkOrderTitleField { get; set; }
        public FieldNameInfo WorkOrderPriorityField { get; set; }
        public FieldNameInfo WorkOrderStatusField { get; set; }
        public FieldNameInfo WorkOrderCreatedDateField { get; set; }
        public FieldNameInfo WorkOrderCreatedByField { get; set; }
        public FieldNameInfo WorkOrderAssignedToField { get; set; }

        /// <summary>
        /// Assigned by InitializeData from its argument; not cleared by Reset.
        /// </summary>
        private string _selectedLayerURI = String.Empty;
        public string SelectedLayerURI
        {
            get
            {
                return _selectedLayerURI;
            }
            set
            {
                _selectedLayerURI = value;
            }
        }

        /// <summary>
        /// Raises notifications, and is written from the map event handlers, which run inside
        /// QueuedTask.Run rather than on the caller's thread.
        /// </summary>
        private bool _mapHasFloorAwareProperties = false;
        public bool MapHasFloorAwareProperties
        {
            get
            {
                return _mapHasFloorAwareProperties;
            }
            set
            {
                SetProperty(ref _mapHasFloorAwareProperties, value, () => MapHasFloorAwareProperties);
            }
        }

        /// <summary>
        /// Call once before using the wizard, and pair with UnhookGroupEvents. Any exception from a
        /// subscription is logged, and the steps after it, including setting the initialized flag,
        /// are skipped.
        /// </summary>
        public void InitializeData(string layerURI)
        {
            try
            {
                // Six group and category events all route to the same handler, which only raises
                // the Groups notification.
                AddGroupEvent.Subscribe(OnGroupsChanged);
                RemoveGroupEvent.Subscribe(OnGroupsChanged);
                UpdateGroupEvent.Subscribe(OnGroupsChanged);
                RemoveGroupsEvent.Subscribe(OnGroupsChanged);
                RenameCategoryEvent.Subscribe(OnGroupsChanged);
                BulkCategoryChangesEvent.Subscribe(OnGroupsChanged);

                MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged);
                ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);

                // This is an async void call and is not awaited, so the floor-aware flag may still
                // be updating after the initialized flag is set.
                SetFloorAwareMapProperty();
                
                // Only an exact empty string is skipped; a null argument is not equal to "" and is
                // assigned as null.
                if(layerURI != "")
                {
                    SelectedLayerURI = layerURI;
                }
                
                _isWizardInitialized = true;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Removes exactly the eight handlers InitializeData added.
        /// </summary>
        public void UnhookGroupEvents()
        {
            AddGroupEvent.Unsubscribe(OnGroupsChanged);
            RemoveGroupEvent.Unsubscribe(OnGroupsChanged);
            UpdateGroupEvent.Unsubscribe(OnGroupsChanged);
            RemoveGroupsEvent.Unsubscribe(OnGroupsChanged);
            RenameCategoryEvent.Unsubscribe(OnGroupsChanged);
            BulkCategoryChangesEvent.Unsubscribe(OnGroupsChanged);

            MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
            ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
        }

        /// <summary>
        /// Clears everything derived from a particular layer: service URLs, sublayer id, field
        /// list, OID name, expressions, display field state and all field picks. It leaves the
        /// selected layer, its URI, the group choice, NewGroupId, the current page and the
        /// floor-aware flag as they are.
        /// </summary>
        public void Reset(bool activeMapChanged = false)
        {
            FeatureServiceLayerURL = String.Empty;
            DynamicServiceLayerURL = String.Empty;
            DynamicServiceSublayerId = -1;
            DynamicServiceSublayerURI = String.Empty;

            SuggestedGroup = String.Empty;
            // Clears the list in place rather than replacing it, so the FieldInfos reference stays
            // valid, but no notification is raised for it here.
            _fieldInfos.Clear();
            Expression = String.Empty;
            RendererExpression = String.Empty;

            // Written to the backing field because OIDFieldName has no setter.
            _oidFieldName = String.Empty;

            HasDisplayField = false;
            DisplayFieldName = string.Empty;

            UniqueIdField = null;
            SubtitleField = null;
            DisplayField = null;

            FacilityIdField = null;
            FacilityNameField = null;

            LevelIdField = null;
            LevelNameField = null;
            LevelNumberField = null;
            LevelVerticalOrderField = null;

            WorkOrderIdField = null;
            WorkOrderTitleField = null;
            WorkOrderPriorityField = null;
            WorkOrderStatusField = null;
            WorkOrderCreatedDateField = null;
            WorkOrderCreatedByField = null;
            WorkOrderAssignedToField = null;

            // Only when the caller says the active map changed does it raise an ActiveMap
            // notification, so listeners can rebuild map-dependent lists.
            if (activeMapChanged)
                NotifyPropertyChanged("ActiveMap");
        }

        /// <summary>
        /// The event argument is ignored; every group event results in the same Groups
        /// notification.
        /// </summary>
        internal void OnGroupsChanged(EventArgs args)
        {
            NotifyPropertyChanged("Groups");
        }

        /// <summary>
        /// Returns true when at least one field of a supported type was found and false otherwise.
        /// It also returns false when no layer is selected, or when reading the feature class
        /// threw, which is only logged.
        /// </summary>
        internal async Task<bool> GetFieldInfos()
        {
            // The list is emptied first, so a failed read leaves it empty rather than holding the
            // previous layer's fields.
            _fieldInfos.Clear();

            bool hasDisplayField = false;
            string displayFieldName = String.Empty;

            // The display field results go into locals inside the queued task and are copied to
            // the properties only after the await, so HasDisplayField and DisplayFieldName change
            // together.
            if (_selectedLayer != null)
            {
                //get the feature class fields so we can populate the list for the user to choose for the various category properties
                await QueuedTask.Run(async() =>
                {
                    try
                    {
                        // Reading the feature class and its fields must happen on the queued task;
                        // the using declaration disposes the feature class when the lambda ends.
                        using var featureClass = _selectedLayer.GetFeatureClass();
                        IReadOnlyList<Field> fields = featureClass.Fields();
                        foreach (Field field in fields)
                        {
                            // Only date, integer, small integer, single, double, string and OID
                            // fields are offered; geometry, blob, GUID and other types are left
                            // out of the choice list.
                            if (field.FieldType == FieldType.Date ||
                                field.FieldType == FieldType.Integer ||
                                field.FieldType == FieldType.SmallInteger ||
                                field.FieldType == FieldType.Single ||
                                field.FieldType == FieldType.Double ||
                                field.FieldType == FieldType.String ||
                                field.FieldType == FieldType.OID)
                            {
                                // Stores name, alias and type so the pages can show the alias
                                // while the category gets the real field name.
                                _fieldInfos.Add(new FieldNameInfo() { Name = field.Name, Alias = field.AliasName, DataType = field.FieldType });
                                if (field.FieldType == FieldType.OID)
                                {
                                    _oidFieldName = field.Name;
                                }
                            }
                        }

                        //find display field name from the geodatabase
                        using (Geodatabase gdb = (Geodatabase)featureClass.GetDatastore())
                        {
                            // The cast throws if the datastore is not a Geodatabase; that
                            // exception lands in the catch below and is logged. A local or remote
                            // database gets its display field from the layer's CIM feature table.
                            if (gdb != null && (gdb.GetGeodatabaseType() == GeodatabaseType.LocalDatabase || gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase))
                            {
                                // The layer's CIM definition is queried asynchronously from inside
                                // the queued task, and the lambda awaits it.
                                var cimdefinition = await ((IInternalLayer)_selectedLayer).QueryCIMDefinitionAsync();
                                ICIMBasicFeatureLayer cimbfl = cimdefinition as ICIMBasicFeatureLayer;
                                if (cimbfl != null)
                                {
                                    CIMDisplayTable dispTable = cimbfl.FeatureTable;
                                    if (dispTable != null)
                                    {
                                        if (!string.IsNullOrEmpty(dispTable.DisplayField))
                                        {
                                            hasDisplayField = true;
                                            displayFieldName = dispTable.DisplayField;
                                            // Returns from the lambda only, not from
                                            // GetFieldInfos. The code after the await still copies
                                            // the found display field into the properties.
                                            return;
                                        }
                                    }
                                }
                            }
                            else if (_selectedLayer.IsFeatureServiceLayer())
                            {
                                // For a feature service the datastore connector is expected to be
                                // ServiceConnectionProperties, and its URL becomes the base of
                                // FeatureServiceLayerURL; a null URL gives an empty string.
                                ServiceConnectionProperties gdbFs = gdb.GetConnector() as ServiceConnectionProperties;
                                // This setter raises its notification from the queued task.
                                FeatureServiceLayerURL = gdbFs.URL != null ? gdbFs.URL.AbsoluteUri : String.Empty;

                                //if this is a service requested via a REST url, the parent URL will not
                                //end in the index of the layer. If it is a connection to a FS the Dataset
                                //property will end in the index of the layer, but the URL will not.
                                if (!string.IsNullOrEmpty(FeatureServiceLayerURL))
                                {
                                    //strip off the layer index and check the end of the URL
                                    CIMStandardDataConnection conn = _selectedLayer.GetDataConnection() as CIMStandardDataConnection;
                                    if (conn != null)
                                    {
                                        // For example, if the connector URL ends in FeatureServer
                                        // and the data connection Dataset is "3", the stored URL
                                        // becomes that URL followed by "/3". An empty Dataset
                                        // leaves the URL as the connector gave it.
                                        if (!string.IsNullOrEmpty(conn.Dataset))
                                            FeatureServiceLayerURL = FeatureServiceLayerURL + "/" + conn.Dataset;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }

            // Runs even when no layer was selected, which sets HasDisplayField to false and
            // DisplayFieldName to empty.
            HasDisplayField = hasDisplayField;
            DisplayFieldName = displayFieldName;
            NotifyPropertyChanged(() => FieldInfos);

            // Field count is the only success test; a layer whose only supported field is the OID
            // still returns true.
            if (_fieldInfos.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Does nothing when no layer is selected. Otherwise it builds one IndoorsCategory from the
        /// current picks and service URLs and passes it, with a new or existing group, to the
        /// CategoryManager.
        /// </summary>
        public async Task AddDefaultCategoriesToIndoorsPropertiesAsync()
        {
            if (SelectedLayer != null)
            {
                // The layer's map member ID is passed to the CategoryManager along with the layer
                // name.
                int layerId = (SelectedLayer as IInternalMapMember).ID;

                // Holds the field used for the suggestion template; it starts empty and is filled
                // from the category's display field or from the layer's CIM display field.
                string displayFieldName = string.Empty;

                // A fresh Guid is made for each call, so saving twice produces two categories.
                // Icon handles start as zero and the filter comes from Expression.
                var category = new IndoorsCategory()
                {
                    Id = Guid.NewGuid(),
                    HandleLargeIcon = IntPtr.Zero,
                    HandleMediumIcon = IntPtr.Zero,
                    HandleSmallIcon = IntPtr.Zero,
                    LayerUri = _selectedLayer.URI,
                    FilterExpression = Expression
                };

                if (!string.IsNullOrEmpty(FeatureServiceLayerURL))
                {
                    category.FeatureServiceLayerUrl = FeatureServiceLayerURL;
                }

                // A map service sublayer replaces the layer URI set just above with
                // DynamicServiceSublayerURI, so the category points at the sublayer.
                if (!string.IsNullOrEmpty(DynamicServiceLayerURL) && DynamicServiceSublayerId != -1)
                {
                    category.MapServiceLayerUrl = DynamicServiceLayerURL;
                    category.MapServiceLayerId = DynamicServiceSublayerId;
                    category.LayerUri = DynamicServiceSublayerURI;
                }

                // OBJECTID, compared without regard to case, is not stored as the unique id field,
                // and neither is the None choice. The same pattern with a fixed default name
                // applies to the facility and level picks below.
                if(UniqueIdField != null && !string.IsNullOrEmpty(UniqueIdField.Name) &&
                    !UniqueIdField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !UniqueIdField.Name.Equals("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.UniqueIdFieldName = UniqueIdField.Name;
                }

                if (SubtitleField != null && !string.IsNullOrEmpty(SubtitleField.Name) &&
                    !SubtitleField.Name.Equals(CreateCategoryWizardRes.None))
                {
                    category.SubtitleFieldName = SubtitleField.Name;
                }

                if (DisplayField != null && !string.IsNullOrEmpty(DisplayField.Name) &&
                    !DisplayField.Name.Equals(CreateCategoryWizardRes.None))
                {
                    // With no geodatabase display field, or for any feature service layer, the
                    // user's pick is stored. For a local or remote geodatabase layer that has its
                    // own display field, the pick is dropped, and the search field comes from the
                    // CIM definition further down.
                    if (!HasDisplayField || !string.IsNullOrEmpty(FeatureServiceLayerURL))
                    {
                        //if the search fields stored in the display field don't exist, no search results will display
                        category.DisplayFieldName = DisplayField.Name;
                    }
                    else
                    {
                        //since this layer has a display field, don't store the field name as it may
                        //be defined in the geodatabase and will be used for searching
                        category.DisplayFieldName = string.Empty;
                    }
                }
                else
                {
                    category.DisplayFieldName = string.Empty;
                }

                // FACILITY_ID, FACILITY_NAME, LEVEL_ID, LEVEL_NAME, LEVEL_NUMBER and
                // VERTICAL_ORDER are each skipped case-insensitively for their matching pick.
                if (FacilityIdField != null && !string.IsNullOrEmpty(FacilityIdField.Name) &&
                    !FacilityIdField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !FacilityIdField.Name.Equals("FACILITY_ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.FacilityIdFieldName = FacilityIdField.Name;
                }

                if (FacilityNameField != null && !string.IsNullOrEmpty(FacilityNameField.Name) &&
                    !FacilityNameField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !FacilityNameField.Name.Equals("FACILITY_NAME", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.FacilityNameFieldName = FacilityNameField.Name;
                }

                if (LevelIdField != null && !string.IsNullOrEmpty(LevelIdField.Name) &&
                    !LevelIdField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !LevelIdField.Name.Equals("LEVEL_ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.LevelIdFieldName = LevelIdField.Name;
                }

                if (LevelNameField != null && !string.IsNullOrEmpty(LevelNameField.Name) &&
                    !LevelNameField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !LevelNameField.Name.Equals("LEVEL_NAME", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.LevelNameFieldName = LevelNameField.Name;
                }

                if (LevelNumberField != null && !string.IsNullOrEmpty(LevelNumberField.Name) &&
                    !LevelNumberField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !LevelNumberField.Name.Equals("LEVEL_NUMBER", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.LevelNumberFieldName = LevelNumberField.Name;
                }

                if (LevelVerticalOrderField != null && !string.IsNullOrEmpty(LevelVerticalOrderField.Name) &&
                    !LevelVerticalOrderField.Name.Equals(CreateCategoryWizardRes.None) &&
                    !LevelVerticalOrderField.Name.Equals("VERTICAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
                {
                    category.VerticalOrderFieldName = LevelVerticalOrderField.Name;
                }

                // Only the work order id pick is checked. When it is set, the other six work order
                // picks are read directly and so must all be non-null.
                if(WorkOrderIdField != null && !string.IsNullOrEmpty(WorkOrderIdField.Name) &&
                   !WorkOrderIdField.Name.Equals(CreateCategoryWizardRes.None))
                {
                    category.WorkOrderIdFieldName = WorkOrderIdField.Name;
                    category.WorkOrderTitleFieldName = WorkOrderTitleField.Name;
                    category.WorkOrderPriorityFieldName = WorkOrderPriorityField.Name;
                    category.WorkOrderStatusFieldName = WorkOrderStatusField.Name;
                    category.WorkOrderCreatedOnFieldName = WorkOrderCreatedDateField.Name;
                    category.WorkOrderCreatedByFieldName = WorkOrderCreatedByField.Name;
                    category.WorkOrderAssignedToFieldName = WorkOrderAssignedToField.Name;
                }

               category.Disconnected = false;

                // A stored display field becomes the single search field. Otherwise the layer's
                // CIM display field is looked up and added, even when that lookup finds nothing
                // and the name stays empty.
                if (category.DisplayFieldName != string.Empty)
                {
                    category.SearchFields.Add(category.DisplayFieldName);
                    if (displayFieldName == string.Empty)
                    {
                        displayFieldName = category.DisplayFieldName;
                    }
                }
                else
                {
                    // Runs outside QueuedTask; this method relies on QueryCIMDefinitionAsync being
                    // callable from here.
                    var cimdefinition = await ((IInternalLayer)_selectedLayer).QueryCIMDefinitionAsync();
                    ICIMBasicFeatureLayer cimbfl = cimdefinition as ICIMBasicFeatureLayer;
                    if (cimbfl != null)
                    {
                        CIMDisplayTable dispTable = cimbfl.FeatureTable;
                        if (dispTable != null)
                        {
                            if (!string.IsNullOrEmpty(dispTable.DisplayField))
                            {
                                displayFieldName = dispTable.DisplayField;
                            }
                        }
                    }

                    // If the CIM definition has no display field, an empty string is added as the
                    // search field.
                    category.SearchFields.Add(displayFieldName);
                }

                // For example, a display field NAME gives the template "{NAME}"; with no display
                // field found the template is "{}".
                category.SuggestionTemplate = "{" + displayFieldName + "}";

                // Matching NewGroupId means the user chose to create a group. That group is named
                // after the layer, gets the default icons, and the true flag passed on marks it as
                // new.
                if (GroupName.Id == NewGroupId)
                {
                    IndoorsGroup group = new IndoorsGroup()
                    {
                        Id = Guid.NewGuid(),
                        Name = SelectedLayer.Name,
                        Categories = new List<CategoryBase>()
                    };

                    // Fills the group's icon names and handles before it is handed on.
                    CreateDefaultGroupIcons(ref group);

                    await CategoryManager.GetCategoryManager().AddDefaultCategoriesAsync(group, layerId, SelectedLayer.Name, true, category);
                }
                else
                {
                    // An existing group is identified only by its Id and Name; no categories list
                    // is set here. The false flag tells the CategoryManager the group is not new.
                    IndoorsGroup group = new IndoorsGroup()
                    {
                        Id = GroupName.Id,
                        Name = GroupName.Name
                    };

                    await CategoryManager.GetCategoryManager().AddDefaultCategoriesAsync(group, layerId, SelectedLayer.Name, false, category);
                }
            }
        }

        /// <summary>
        /// Loads three packaged images and stores each one's name and a GDI bitmap handle on the
        /// group as its large, medium and small icon. An image that is missing or is not a
        /// BitmapSource leaves that icon unset.
        /// </summary>
        private void CreateDefaultGroupIcons(ref IndoorsGroup group)
        {
            System.Drawing.Bitmap largeBitmap = null;
            System.Drawing.Bitmap mediumBitmap = null;
            System.Drawing.Bitmap smallBitmap = null;

            try
            {
                // If loading or converting throws, the error is logged and the remaining icons are
                // skipped, while icons already set stay on the group.
                System.Windows.Media.ImageSource categoryIcon = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-69.png");
                if (categoryIcon != null)
                {
                    if (categoryIcon is System.Windows.Media.Imaging.BitmapSource)
                    {
                        var bitmapSource = categoryIcon as System.Windows.Media.Imaging.BitmapSource;
                        largeBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.LargeIconName = "group-v2-69.png";
                        // GetHbitmap creates a separate GDI bitmap, so the handle stays valid
                        // after the System.Drawing.Bitmap is disposed below. Releasing that handle
                        // is left to whoever owns the group.
                        group.HandleLargeIcon = largeBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }

                categoryIcon = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-43.png");
                if (categoryIcon != null)
                {
                    if (categoryIcon is System.Windows.Media.Imaging.BitmapSource)
                    {
                        var bitmapSource = categoryIcon as System.Windows.Media.Imaging.BitmapSource;
                        mediumBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.MediumIconName = "group-v2-43.png";
                        group.HandleMediumIcon = mediumBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }

                categoryIcon = BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Indoors;component/Images/group-v2-23.png");
                if (categoryIcon != null)
                {
                    if (categoryIcon is System.Windows.Media.Imaging.BitmapSource)
                    {
                        var bitmapSource = categoryIcon as System.Windows.Media.Imaging.BitmapSource;
                        smallBitmap = CreateCategoryWizardModel.BitmapFromSource(bitmapSource);
                        group.SmallIconName = "group-v2-23.png";
                        group.HandleSmallIcon = smallBitmap.GetHbitmap(System.Drawing.Color.Transparent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Only the temporary System.Drawing bitmaps are disposed, whether or not an
                // exception occurred; the handles on the group are not freed here.
                if (largeBitmap != null)
                {
                    largeBitmap.Dispose();
                }

                if (mediumBitmap != null)
                {
                    mediumBitmap.Dispose();
                }

                if (smallBitmap != null)
                {
                    smallBitmap.Dispose();
                }
            }
        }

        #region Floor-aware Properties
        /// <summary>
        /// Runs as async void, so exceptions are caught and logged here rather than reaching the
        /// event source.
        /// </summary>
        private async void OnMapPropertyChanged(MapPropertyChangedEventArgs args)
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    // Each map in the event writes the flag in turn, and the last map decides. The
                    // update itself checks layers in the active view, not in the map from the
                    // event.
                    foreach (Map map in args.Maps)
                    {
                        CIMMap mapDefinition = map.GetDefinition();
                        if (mapDefinition != null && mapDefinition.FloorAwareMapProperties != null)
                        {
                            UpdateFloorAwareMapProperty(mapDefinition.FloorAwareMapProperties);
                        }
                        else
                        {
                            // A map without floor-aware properties sets the flag to false
                            // directly.
                            MapHasFloorAwareProperties = false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Re-evaluates the flag for the map of the view being switched to.
        /// </summary>
        private async void OnActiveMapChanged(ActiveMapViewChangedEventArgs evt)
        {
            try
            {
                // When there is no incoming view or map, for example when the last view closes,
                // the flag keeps its previous value.
                if (evt != null && evt.IncomingView != null && evt.IncomingView.Map != null)
                {
                    await QueuedTask.Run(() =>
                    {
                        CIMMap mapDefinition = evt.IncomingView.Map.GetDefinition();
                        if (mapDefinition != null && mapDefinition.FloorAwareMapProperties != null)
                        {
                            UpdateFloorAwareMapProperty(mapDefinition.FloorAwareMapProperties);
                        }
                        else
                        {
                            MapHasFloorAwareProperties = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The map counts as floor-aware only when both facility and level layer URIs are set. The
        /// flag becomes true only when a non-broken feature layer in the active view has either of
        /// those URIs. It reads the active map view, not the map passed in the event.
        /// </summary>
        private void UpdateFloorAwareMapProperty(CIMFloorAwareMapProperties floorAwareMapProperties)
        {
            string facilityLayerURI = string.Empty;
            string levelLayerURI = string.Empty;
            // Starts true and is cleared when any matching unbroken layer is found, so a map with
            // no feature layers is not floor-aware.
            bool doesNotExist = true;
            MapViewInternal mapView = MapUtilities.ActiveMapViewInternal;

            // A missing facility or level properties block yields an empty URI, and the final
            // check then makes the map not floor-aware.
            facilityLayerURI = floorAwareMapProperties.FacilityLayerProperties == null ?
                string.Empty : floorAwareMapProperties.FacilityLayerProperties.LayerURI;
            levelLayerURI = floorAwareMapProperties.LevelLayerProperties == null ?
                string.Empty : floorAwareMapProperties.LevelLayerProperties.LayerURI;

            // The flattened list includes layers nested in group layers; only FeatureLayer
            // instances are checked.
            var layers = mapView.Map.GetLayersAsFlattenedList().Where((l) => l is FeatureLayer);
            if (layers != null && layers.Count() > 0)
            {
                foreach (FeatureLayer featureLayer in layers)
                {
                    // Broken layers are ignored, so a floor-aware map whose facility and level
                    // layers have both lost their data source reports false.
                    if (featureLayer.ConnectionStatus != ConnectionStatus.Broken)
                    {
                        if (featureLayer.URI == facilityLayerURI)
                        {
                            doesNotExist = false;
                        }
                        else if (featureLayer.URI == levelLayerURI)
                        {
                            doesNotExist = false;
                        }
                    }
                }
            }

            // For example, facility URI A, level URI B and one unbroken layer with URI B gives
            // true; the same map with an empty level URI gives false whatever layers exist.
            MapHasFloorAwareProperties = !String.IsNullOrEmpty(facilityLayerURI) &&
                !String.IsNullOrEmpty(levelLayerURI) && !doesNotExist;
        }

        /// <summary>
        /// Called from InitializeData without being awaited. Unlike the event handlers, it leaves
        /// the flag unchanged when the map has no floor-aware properties.
        /// </summary>
        private async void SetFloorAwareMapProperty()
        {
            try
            {
                // With no active map view there is nothing to read, and the flag keeps its current
                // value.
                if (MapUtilities.ActiveMapViewInternal == null)
                {
                    return;
                }

                // The map definition has to be read on the queued task; errors are logged with
                // only their message.
                await QueuedTask.Run(() =>
                {
                    CIMMap mapDefinition = MapUtilities.ActiveMapViewInternal.Map.GetDefinition();
                    if (mapDefinition != null && mapDefinition.FloorAwareMapProperties != null)
                    {
                        UpdateFloorAwareMapProperty(mapDefinition.FloorAwareMapProperties);
                    }
                });
            }
            catch (Exception exc)
            {
                Logger.Error("Exception getting floor aware properties: " + exc.Message);
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries a project id, a map path and an action item id from publisher to subscribers; all
    /// three are settable after construction.
    /// </summary>
    public class AppLaunchActionEventArgs : EventArgs
    {
        public AppLaunchActionEventArgs(int projectId, string mapPath, Guid actionItemId)
        {
            this.ProjectId = projectId;
            this.MapPath = mapPath;
            this.ActionItemId = actionItemId;
        }

        public int ProjectId { get; set; }
        public string MapPath { get; set; }

        public Guid ActionItemId { get; set; }
    }
    /// <summary>
    /// Static helpers that look up this event type in the framework's EventAggregator, so callers
    /// never hold the event instance.
    /// </summary>
    internal sealed class AddAppLaunchActionEvent : ArcGIS.Core.Events.CompositePresentationEvent<AppLaunchActionEventArgs>
    {
        /// <summary>
        /// Returns a token that can be passed to the token overload of Unsubscribe;
        /// keepSubscriberAlive is passed straight to Register.
        /// </summary>
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<AppLaunchActionEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Register(action, keepSubscriberAlive);
        }
        /// <summary>
        /// Removes a subscription by the same delegate that was registered.
        /// </summary>
        public static void Unsubscribe(Action<AppLaunchActionEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Unregister(action);
        }
        /// <summary>
        /// Removes a subscription by the token Subscribe returned.
        /// </summary>
        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Unregister(token);
        }
        /// <summary>
        /// Internal, so only code in this assembly can raise the event; it broadcasts to every
        /// current subscriber.
        /// </summary>
        internal static void Publish(AppLaunchActionEventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Broadcast(eventArgs);
        }
    }

    /// <summary>
    /// Same pattern as the add event, but it looks up its own event type, so add and remove
    /// subscribers are kept apart.
    /// </summary>
    internal sealed class RemoveAppLaunchActionEvent : ArcGIS.Core.Events.CompositePresentationEvent<AppLaunchActionEventArgs>
    {
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<AppLaunchActionEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<RemoveAppLaunchActionEvent>().Register(action, keepSubscriberAlive);
        }
        public static void Unsubscribe(Action<AppLaunchActionEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<RemoveAppLaunchActionEvent>().Unregister(action);
        }
        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<RemoveAppLaunchActionEvent>().Unregister(token);
        }
        internal static void Publish(AppLaunchActionEventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<RemoveAppLaunchActionEvent>().Broadcast(eventArgs);
        }
    }
}
