/*
 * Holds the settings of one locate provider, either a locator or a searchable feature layer, as a
 * bindable view model for a dock pane list. The constructor records the starting values and packs
 * them into a flags snapshot together with the provider index. UpdatePropertyXml_Handler rebuilds
 * that flags value from the current fields and writes to the locator configuration or the project
 * item XML only when something differs or a save is forced, then takes a new snapshot. For layer
 * providers, InitAsync reads field descriptions on the QueuedTask, may turn indexed fields
 * searchable when a provider is being added, and then refills the locked field collection on the
 * UI thread. The type id string picks the icon, the tooltips and which actions are offered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq.Expressions;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
    /// <summary>
    /// Raises change notifications through PropertyChangedBase so that the bound list row
    /// refreshes. Edits to the bound properties are not persisted until UpdatePropertyXml or
    /// UpdatePropertyXml_Handler runs.
    /// </summary>
    public class LocateProviderSettings
        : PropertyChangedBase
    {
        /// <summary>
        /// Static list, so it is shared by every instance. UpdatePropertyXml_Handler appends the
        /// path of a locator that is disabled or invalid each time it saves one, and a List keeps
        /// repeated entries.
        /// </summary>
        public static List<String> providersToRemove = new List<String>();
        [Flags]
        // relative to the controls and property fields
        public enum LocateSettings
        {
            /// <summary>
            /// Each boolean setting has two bits, one for true and one for false, so a combined
            /// value tells the five settings apart. For example, valid, enabled, no suggestion
            /// support, suggestions off and batch allowed gives 1|4|8|32|256 = 301. IsValidFalse is
            /// 0, so an invalid provider adds no bit for that setting.
            /// </summary>
            IsValidFalse = 0,
            IsValidTrue = 1,
            IsEnableFalse = 2,
            IsEnableTrue = 4,
            SupportSuggestionsFalse = 8,
            SupportSuggestionsTrue = 16,
            EnableSuggestionsFalse = 32,
            EnableSuggestionsTrue = 64,
            AllowBatchFalse = 128,
            AllowBatchTrue = 256
        };

        /// <summary>
        /// Can be null; CanMoveUp, CanMoveDown and the save handler check for null before using it.
        /// </summary>
        private LocateDockPaneViewModel _parent;
        private String _providerName = String.Empty;
        private String _providerPath = String.Empty;
        private String _typeId = String.Empty;
        private String _errorDescription = String.Empty;
        private int _providerIndex = -1;

        private bool _useProvider;
        private bool _useSuggestions;
        private bool _supportSuggestions;
        /// <summary>
        /// Holds the UseSuggestions value from the moment the provider was disabled, so that
        /// re-enabling the provider can restore it.
        /// </summary>
        private bool _prevSuggestions;


        private bool _isValid;
        private bool _allowBatch;
        /// <summary>
        /// The index captured at the last save, or at construction. A differing _providerIndex
        /// alone is enough to make the save handler write.
        /// </summary>
        private int _origIndex = -1;
        /// <summary>
        /// The flags snapshot from the last save, or from construction. The save handler compares
        /// against it to decide whether anything changed.
        /// </summary>
        private LocateSettings _origSettings;

        private bool _isAvailable;
        private bool _placefinding = true;
        private string _removeTooltip = string.Empty;
        private string _editTooltip = string.Empty;

        private BitmapImage _bitmapImage;

        // provides for locks
        private object _mainFieldsLock = new object();
        /// <summary>
        /// Holds every field view model, hidden ones included. All access goes through
        /// _mainFieldsLock because the collection is filled on the UI thread and is also registered
        /// for cross-thread binding.
        /// </summary>
        private List<LocateLayerFieldViewModel> _mainFields = new List<LocateLayerFieldViewModel>();

        public LocateProviderSettings(LocateDockPaneViewModel parent,
            string providerPath, string Name, int providerIndex, string typeId,
            bool isValid, bool useProvider, bool supportSuggestions,
            bool useSuggestions, bool allowBatch, string errorDescription, bool isAvailable = true, bool placefinding = true)
        {
            _parent = parent;

            _providerPath = providerPath;
            _providerName = Name;            // Name w/ underscores, not precedeed by _
            _typeId = typeId;
            _isValid = isValid;
            _useProvider = useProvider;
            _supportSuggestions = supportSuggestions;
            _useSuggestions = useSuggestions;
            _placefinding = placefinding;

            // XY providers are forced to no suggestions and to placefinding, whatever arguments
            // were passed. This runs before the snapshot is built, so the snapshot records the
            // forced values.
            if (String.Compare(_typeId, "locator_xy", true) == 0)
            {
                _supportSuggestions = false;
                _useSuggestions = false;
                _placefinding = true;
            }

            _allowBatch = allowBatch;
            _providerIndex = providerIndex;
            _origIndex = _providerIndex;
            _isAvailable = isAvailable;

            // Precedence for the error text: an explicit non-empty description wins, then the
            // placefinding tooltip, then the not-available tooltip. A provider that can placefind
            // and is available keeps an empty description.
            if (errorDescription != null && errorDescription.Length > 0)
                _errorDescription = errorDescription;
            else if (!_placefinding)
                _errorDescription = LocalResources.LocateDockPaneRes.PlacefindingToolTip;
            else if (!_isAvailable)
                _errorDescription = LocalResources.LocateDockPaneRes.NotAvailableToolTip;

            // Built by the same expression as in UpdatePropertyXml_Handler. The two must stay
            // identical, or an unchanged provider would look modified and be saved.
            _origSettings = (_isValid ? LocateSettings.IsValidTrue : LocateSettings.IsValidFalse) |
                           (_useProvider ? LocateSettings.IsEnableTrue : LocateSettings.IsEnableFalse) |
                           (_supportSuggestions ? LocateSettings.SupportSuggestionsTrue : LocateSettings.SupportSuggestionsFalse) |
                           (_useSuggestions ? LocateSettings.EnableSuggestionsTrue : LocateSettings.EnableSuggestionsFalse) |
                           (_allowBatch ? LocateSettings.AllowBatchTrue : LocateSettings.AllowBatchFalse);


            // allow the fields collection to be used across threads
            BindingOperations.EnableCollectionSynchronization(_mainFields, _mainFieldsLock);

            // Locator tooltips are the defaults. The UI-thread callback below replaces them for
            // the two layer type ids.
            _removeTooltip = MapFindRes.RemoveLocatorTooltip;
            _editTooltip = MapFindRes.EditLocatorTooltip;
            // In test mode no icon is created and the locator tooltips stay in place.
            if (!FrameworkApplication.TestMode)
            {
                // BitmapImage is a WPF DispatcherObject, so it is built on the UI thread. Because
                // this callback may run after the constructor returns, the tooltip changes are
                // announced explicitly at the end.
                Utilities.RunOnUIThread(() =>
                {
                    Uri uriSource = null;
                    if (string.Compare(typeId, "layer_general", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("LayerGeneric16.png");
                        _removeTooltip = MapFindRes.RemoveLayerTooltip;
                        _editTooltip = MapFindRes.EditLayerTooltip;
                    }
                    else if (String.Compare(_typeId, "layer_service", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("Online_Layer16.png");
                        _removeTooltip = MapFindRes.RemoveLayerTooltip;
                        _editTooltip = MapFindRes.EditLayerTooltip;
                    }
                    else if (String.Compare(_typeId, "locator_portal", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("Online_Locator16.png");
                    }
                    else if (String.Compare(_typeId, "locator_portal_item", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("Online_Locator16.png");
                    }
                    else if (String.Compare(_typeId, "locator_eagle", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("GeocodeAddressLocator16.png");
                    }
                    else if (String.Compare(_typeId, "locator_server", true) == 0)
                    {
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("ServiceGeocoding16.png");
                    }
                    else
                    {
                        // Used for locator_general, locator_general_composite, locator_xy and any
                        // unrecognised type id.
                        uriSource = ThemeUtilities.MakeThemeAwareIconUri("GeocodeAddressLocator16.png");
                    }

                    Icon = new BitmapImage(uriSource);

                    NotifyPropertyChanged(() => RemoveTooltip);
                    NotifyPropertyChanged(() => EditTooltip);
                });
            }
        }

        #region Public Properties - UI bound

        /// <summary>
        /// Turning the provider off saves the current UseSuggestions value and then clears it.
        /// Turning it back on restores the saved value. For example, with suggestions on: disable
        /// gives _prevSuggestions = true and suggestions off; enable turns suggestions back on.
        /// </summary>
        public bool UseProvider
        {
            get
            {
                return _useProvider;
            }
            set
            {
                // update if changed
                if (_useProvider != value)
                {
                    _useProvider = value;

                    if (!value)
                    {
                        _prevSuggestions = UseSuggestions;
                        UseSuggestions = false;
                    }
                    else
                    {
                        if (UseSuggestions != _prevSuggestions)
                            UseSuggestions = _prevSuggestions;
                    }

                    NotifyPropertyChanged(() => UseProvider);
                }
            }
        }

        public bool SupportSuggestions
        {
            get { return _supportSuggestions; }
            set
            {
                // update if changed
                if (_supportSuggestions != value)
                {
                    _supportSuggestions = value;
                    // update the bound UI properties 
                    NotifyPropertyChanged(() => SupportSuggestions);
                }
            }
        }

        public bool UseSuggestions
        {
            get { return _useSuggestions; }
            set
            {
                // update if changed
                if (_useSuggestions != value)
                {
                    _useSuggestions = value;
                    // update the bound UI properties 
                    NotifyPropertyChanged(() => UseSuggestions);
                }
            }
        }

        /// <summary>
        /// Unlike UseProvider, this setter raises a notification even when the value is unchanged.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                // update the bound UI properties
                NotifyPropertyChanged(() => IsValid);
            }
        }

        /// <summary>
        /// Only sets the field and notifies. The error description is derived from availability in
        /// the constructor alone.
        /// </summary>
        public bool IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                _isAvailable = value;
                // update the bound UI properties
                NotifyPropertyChanged(() => IsAvailable);
            }
        }

        /// <summary>
        /// Replaces the text chosen in the constructor outright.
        /// </summary>
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set
            {
                _errorDescription = value;
                NotifyPropertyChanged(() => ErrorDescription);
            }
        }

        /// <summary>
        /// Read-only after construction; locator_xy providers always report true.
        /// </summary>
        public bool Placefinding
        {
            get { return _placefinding; }
        }

        /// <summary>
        /// Part of the flags snapshot, so changing it makes the next save write.
        /// </summary>
        public bool AllowBatch
        {
            get { return _allowBatch; }
            set
            {
                _allowBatch = value;
                // update the bound UI properties
                NotifyPropertyChanged(() => AllowBatch);
            }
        }

        #endregion

        #region Public Properties

        // mapped to parent
        public string ProviderName
        {
            // Doubling each underscore is the WPF escape for a literal underscore in access-key
            // text. For example, "My_Locator" becomes "My__Locator". Matching and XML output use
            // the raw name instead.
            get { return _providerName.Replace("_", "__"); }
        }
        /// <summary>
        /// The unescaped name. The save handler matches project locators against this value, not
        /// against ProviderName.
        /// </summary>
        public string ProviderRealName
        {
            get { return _providerName; }
        }

        public string ProviderPath
        {
            get { return _providerPath; }
        }

        public LocateDockPaneViewModel Parent
        {
            get { return _parent; }
        }

        public int ProviderIndex
        {
            get { return _providerIndex; }
        }
        /// <summary>
        /// SetProperty raises the notification only when the new value differs from the stored one.
        /// </summary>
        public BitmapImage Icon
        {
            get { return _bitmapImage; }
            set
            {
                SetProperty(ref _bitmapImage, value, () => Icon);
            }
        }

        /// <summary>
        /// Returns a new list of only the visible fields, copied under the lock. Callers get a
        /// snapshot, so changing the returned list does not touch the internal collection, and each
        /// call allocates a new list.
        /// </summary>
        public List<LocateLayerFieldViewModel> MainFields
        {
            get
            {
                List<LocateLayerFieldViewModel> copy = null;

                lock (_mainFieldsLock)
                    copy = _mainFields.Where(fld => fld.Visible).ToList();

                return copy;
            }
        }

        public string RemoveTooltip { get { return _removeTooltip; } }
        public string EditTooltip { get { return _editTooltip; } }

        #endregion

        #region Internal / Friend Properties

        /// <summary>
        /// Compared case-insensitively throughout this class except in InitAsync, which uses exact
        /// string equality.
        /// </summary>
        internal string TypeId
        {
            get { return _typeId; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True for layer_general and layer_service in any letter case.
        /// </summary>
        public bool IsLayerType
        {
            get
            {
                if (string.Compare(_typeId, "layer_general", true) == 0 ||
                    string.Compare(_typeId, "layer_service", true) == 0)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Set by InitAsync whenever any field is searchable after initialisation, whether it
        /// already was or was just switched on.
        /// </summary>
        public bool IsForceSaving
        {
            get { return _isForceSaving; }
        }
        public bool _isForceSaving;  // some layer changes will need force save
        /// <summary>
        /// Does nothing for locator types. For a layer, it finds the feature layer whose URI equals
        /// the provider path in the active map. When addingNew is set, it marks the layer
        /// searchable and enables indexed fields, saves the field descriptions if any field is
        /// searchable, and then rebuilds MainFields. If the layer is not found, the field list is
        /// cleared.
        /// </summary>
        public async Task InitAsync(bool addingNew = false)
        {
            // Exact, case-sensitive comparison, so a type id in different letter case skips
            // initialisation here even though IsLayerType would return true.
            if (_typeId != "layer_general" && _typeId != "layer_service")
                return;

            bool bNewFldDesc = false;

            // background thread to read the layer's field descriptions
            List<ArcGIS.Desktop.Mapping.FieldDescription> fields = await QueuedTask.Run(async () =>
            {
                // here project has been pre-loaded, so the layer config will be there
                var layers = MappingModule.ActiveMapViewInternal.Map.GetLayersAsFlattenedList();
                if (layers == null)
                    return null;

                // Only feature layers qualify; a matching layer of another kind becomes null
                // through the as-cast.
                var tempLayer = layers.Where(lyr => lyr.URI == _providerPath).FirstOrDefault() as FeatureLayer;
                if (tempLayer == null)
                    return null;

                // make sure the layer is searchable when a new provider is added
                if (tempLayer != null && addingNew)
                {
                    var layerDefn = tempLayer.GetDefinition();
                    layerDefn.Searchable = true;
                    tempLayer.SetDefinition(layerDefn);
                }

                IDisplayTable table = tempLayer;
                if (table == null)
                    return null;

                // Runs through QueuedTask even though the surrounding code is already queued,
                // keeping each data access on the CIM thread.
                var fieldsInternal = await QueuedTask.Run(() => table.GetFieldDescriptions());

                // query indexes to get to which fields are actually indexed
                // Locator service computes indexes on whatever fields are defined as searchable.
                // If we enable fields that are not indexed, locator service will complain about those missing indexes.
                // We are conducting the following test via quick approximation, e.g. if an index holds a field.

                List<IReadOnlyList<ArcGIS.Core.Data.Field>> fldsList = await QueuedTask.Run(() =>
                {
                    using (var tbl = table.GetTable())
                    {
                        if (tbl == null)
                            return null;

                        // Fetch the index descriptions associated with the layer table.
                        using (ArcGIS.Core.Data.TableDefinition tblDefn = tbl.GetDefinition())
                        {
                            IReadOnlyList<ArcGIS.Core.Data.Index> indexes = tblDefn.GetIndexes();
                            IReadOnlyList<ArcGIS.Core.Data.Field> flds = null;
                            List<IReadOnlyList<ArcGIS.Core.Data.Field>> indexedFields = new List<IReadOnlyList<ArcGIS.Core.Data.Field>>();
                            // Use the fields in each index to maintain a list of fields indexed on server.
                            foreach (var index in indexes)
                            {
                                // An index on several fields contributes all of them, so a field
                                // counts as indexed if it appears in any index.
                                flds = index.GetFields();
                                indexedFields.Add(flds);
                            }
                            return indexedFields;
                        }
                    }
                });

                // bNewFldDesc also becomes true for fields that were already searchable, so the
                // descriptions are written back and force saving is reported even when nothing was
                // newly enabled.
                foreach (var fldDesc in fieldsInternal)
                {
                    // if it's already on, no changes allowed
                    if (fldDesc.CIMFieldDescription.Searchable)
                    {
                        bNewFldDesc = true;
                    }
                    else
                    {                        
                        // only when you add a new service/Layer locator do many of these get set.
                        if (fldsList != null && fldsList.SelectMany(idxfld1 => idxfld1, (idxfld1, idxfld2) => new { idxfld1, idxfld2 })
                            .Where(a => a.idxfld2.Name == fldDesc.Name)
                            .Select(a => a.idxfld2).FirstOrDefault() is ArcGIS.Core.Data.Field dbFld &&
                            isSearchableField(fldDesc) && addingNew)
                        {
                            fldDesc.CIMFieldDescription.Searchable = true;
                            fldDesc.CIMFieldDescription.SearchMode = DataSearchMode.Exact;
                            bNewFldDesc = true;
                        }
                    }
                }
                // Writes the field descriptions back only when at least one field is searchable,
                // avoiding a needless update of layers with no searchable fields.
                if (bNewFldDesc)
                    await QueuedTask.Run(() => table.SetFieldDescriptions(fieldsInternal));

                return fieldsInternal;
            });

            // Set after the queued work finishes, before MainFields is rebuilt.
            _isForceSaving = bNewFldDesc;

            // update on UI thread, updates UI bound MainFields property
            await Utilities.RunOnUIThread(() =>
            {
                // Cleared first so that a repeated InitAsync replaces the list rather than
                // appending duplicates.
                lock (_mainFieldsLock)
                    _mainFields.Clear();

                if (fields != null)
                {
                    foreach (var fldDesc in fields)
                    {
                        // Unsupported types and fields with IsVisible false are still added but
                        // hidden, so GetFieldsDescription returns them while MainFields does not.
                        bool visible = true;
                        if (!isSearchableField(fldDesc))
                            visible = false;
                        LocateLayerFieldViewModel lfvm = new LocateLayerFieldViewModel(fldDesc, visible, addingNew);

                        lock (_mainFieldsLock)
                            _mainFields.Add(lfvm);
                    }
                }

                // The field list has been replaced wholesale, so the bound MainFields and
                // IsForceSaving values are announced again.
                NotifyPropertyChanged(() => MainFields);
                NotifyPropertyChanged(() => IsForceSaving);
                return Task.FromResult(0);
            });
        }

        /// <summary>
        /// A field is searchable only if it is visible and its type is one of the eight listed. For
        /// example, Geometry, Blob, OID and Raster fields return false.
        /// </summary>
        bool isSearchableField(FieldDescription fldDesc)
        {
            bool result = true;
            var fldType = fldDesc.Type;
            if (!fldDesc.IsVisible || (fldType != FieldType.SmallInteger && fldType != FieldType.Integer &&
                fldType != FieldType.Single && fldType != FieldType.Double && fldType != FieldType.String &&
                fldType != FieldType.Date && fldType != FieldType.GUID && fldType != FieldType.GlobalID))
                result = false;
            return result;
        }

        /// <summary>
        /// Lets callers refresh the MainFields binding after changing a field view model's state.
        /// </summary>
        public void NotifyMainFields()
        {
            NotifyPropertyChanged(() => MainFields);
        }

        /// <summary>
        /// Changes only the in-memory index. The next save sees that it differs from _origIndex and
        /// moves the locator in the configuration.
        /// </summary>
        public void SetIndex(int index)
        {
            _providerIndex = index;
            NotifyPropertyChanged(() => MainFields);
        }

        /// <summary>
        /// Fetches a LocatorConfiguration from the manager. When one is returned, copies the enable
        /// and suggestion flags into the entry whose Path matches this provider, then moves that
        /// path to the current index, even if no matching entry was found.
        /// </summary>
        async Task ChangeConfigurationSettings()
        {
            LocatorConfiguration currConfiguration = await LocatorConfigurationsManager.SetCurrentConfiguration("");
            if (currConfiguration != null)
            {
                var C = currConfiguration.Configuration.Find(it => it.Path == _providerPath);
                if (C != null)
                {
                    C.Enable = _useProvider;
                    C.Enable_suggestions = _useSuggestions;

                }
                currConfiguration.MoveLocator(_providerPath, _providerIndex);
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper that does not force a save; callers cannot await it or observe
        /// its exceptions.
        /// </summary>
        public async void UpdatePropertyXml()
        {
            await UpdatePropertyXml_Handler(false);
        }

        public async Task UpdatePropertyXml_Handler(bool force = false)
        {
            LocateSettings newSettings = (_isValid ? LocateSettings.IsValidTrue : LocateSettings.IsValidFalse) |
                           (_useProvider ? LocateSettings.IsEnableTrue : LocateSettings.IsEnableFalse) |
                           (_supportSuggestions ? LocateSettings.SupportSuggestionsTrue : LocateSettings.SupportSuggestionsFalse) |
                           (_useSuggestions ? LocateSettings.EnableSuggestionsTrue : LocateSettings.EnableSuggestionsFalse) |
                           (_allowBatch ? LocateSettings.AllowBatchTrue : LocateSettings.AllowBatchFalse);

            // Returns early when nothing changed and no save is forced. For example, a provider
            // whose only change is moving from index 2 to 1 still passes this check and is saved.
            if (!force && (newSettings == _origSettings) && _providerIndex == _origIndex)
                return;

            // enableSuggestions has changed
            if (_origSettings.HasFlag(LocateSettings.EnableSuggestionsFalse) !=
                newSettings.HasFlag(LocateSettings.EnableSuggestionsFalse))
            {
                _parent?.ResetSuggestions();
            }

            // A forced save marks the parent dirty. An unforced save leaves the flag as it is, and
            // this code never clears it.
            if (this.Parent != null && !this.Parent.DirtySettings)
                this.Parent.DirtySettings = force;

            // update project configXML
            String sXml = String.Empty;

            // Layer providers are persisted only through the locator configuration, not through
            // project item XML.
            if (String.Compare(_typeId, "layer_general", true) == 0 || String.Compare(_typeId, "layer_service", true) == 0)
            {
                await ChangeConfigurationSettings();
            }
            else
            {
                var project = Project.Current;
                if (project != null && ItemCacheFactory.Current.ExistsProjectItemContainer("LocatorsConnection"))
                {
                    bool bIsValid = true;
                    // extract the find provider
                    foreach (var pi in (from it in project.GetLocators() orderby it.Name select it))
                    {
                        if (pi.Path == _providerPath && pi.Name == _providerName)
                        {
                            // Starts from the item's stored XML, so only the two flags below
                            // change and every other property is carried over.
                            string propertyXml = (pi as IItemInternal).PropertiesXml;

                            FindProvider fp = LocatorConfigurationsManager.PropertySet2FindProvider(
                                pi.Path, pi.Name, propertyXml);
                            // modifies the prop set with the current UI bound values
                            fp.ProvidesCandidates = _useProvider;
                            fp.ProvidesSuggestions = _useSuggestions;

                            sXml = FindProvider.ToPropertyXml(fp);
                            bIsValid = fp.IsValid;

                            var pItem = (IInternalGISProjectItem)project;
                            // update the current configuration
                            if (pItem != null)
                                await ChangeConfigurationSettings();

                            // Writes the rebuilt XML into the project's locator connections and
                            // marks the project dirty so the change is saved with it.
                            await pItem.UpdateProjectItemDataAsync("LocatorsConnection", _providerPath, sXml);
                            project.SetDirty(true);

                            (pi as IItemInternal).PropertiesXml = sXml;

                            // mark disabled or invalid providers for removal
                            if (!_useProvider || !bIsValid)
                                providersToRemove.Add(_providerPath);
                        }
                    }
                }

            }

            // Refreshed even when no matching locator was found, so the next unchanged call
            // returns early.
            _origSettings = newSettings;
            _origIndex = _providerIndex;
        }

        /// <summary>
        /// False without a parent or locator list, when there are fewer than two locators, or at
        /// the top position (index 0).
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
                if (_parent == null)
                    return false;

                if (_parent.AvailableLocators == null)
                    return false;

                if (_parent.AvailableLocators.Safe().Count() <= 1)
                    return false;

                if (_providerIndex == 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// For example, with 3 locators, index 2 gives 2 &gt;= 2 and returns false, while index 1
        /// returns true.
        /// </summary>
        public bool CanMoveDown
        {
            get
            {
                if (_parent == null)
                    return false;

                if (_parent.AvailableLocators == null)
                    return false;

                int count = _parent.AvailableLocators.Safe().Count();
                if (count <= 1)
                    return false;

                if (_providerIndex >= (count - 1))
                    return false;

                return true;
            }
        }

        // properties require config settings
        public bool CanShowConfigWnd
        {
            get
            {
                bool bResult = false;
                if (String.Compare(_typeId, "locator_general", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_server", true) == 0)
                    bResult = false;

                else if (String.Compare(_typeId, "locator_portal", true) == 0)
                    bResult = false;

                else if (String.Compare(_typeId, "locator_portal_item", true) == 0)
                    bResult = false;

                else if (String.Compare(_typeId, "locator_eagle", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_general_composite", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "layer_general", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "layer_service", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_xy", true) == 0)
                    bResult = false;

                return bResult;
            }
        }

        /// <summary>
        /// False for locator_portal, locator_xy and any unrecognised id; true for the other seven
        /// listed types.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                bool bResult = false;
                if (String.Compare(_typeId, "locator_general", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_server", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_portal", true) == 0)
                    bResult = false;

                else if (String.Compare(_typeId, "locator_portal_item", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_eagle", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "locator_general_composite", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "layer_general", true) == 0)
                    bResult = true;

                else if (String.Compare(_typeId, "layer_service", true) == 0)
                    bResult = true;
                else if (String.Compare(_typeId, "locator_xy", true) == 0)
                    bResult = false;

                return bResult;
            }
        }

        /// <summary>
        /// Drops a trailing ".loc", matched case-sensitively, from the name: "Streets.loc" becomes
        /// "Streets". The name and path pairs then go to LocProps.specialCharsReplace under the
        /// "locator" tag; sXml stays empty, so the result is that call's output alone.
        /// </summary>
        public string ToXml()
        {
            string sXml = String.Empty;
            string rawStr = _providerName;
            if (_providerName.EndsWith(".loc"))
                rawStr = _providerName.Substring(0, _providerName.Length - 4);

            Dictionary<string, string> idNvps = new Dictionary<string, string>()
            {
                {"name",rawStr},
                {"path",_providerPath},
            };
            return sXml + LocProps.specialCharsReplace("locator", idNvps);
        }

        // returns the source field descriptions of all the fields held in MainFields
        public List<ArcGIS.Desktop.Mapping.FieldDescription> GetFieldsDescription()
        {
            // Unlike MainFields, this includes hidden fields. The result is an empty list when the
            // collection is empty.
            var result = new List<ArcGIS.Desktop.Mapping.FieldDescription>();

            lock (_mainFieldsLock)
            {
                if (_mainFields.Count > 0)
                {
                    foreach (var fld in _mainFields)
                    {
                        result.Add(fld.SrcFieldDesc);
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
