/*
 * Holds the view-model state behind a locate pane's field search settings and its list of locator
 * providers. LocateLayerFieldViewModel wraps one layer field's FieldDescription and turns the
 * user's choice among an empty entry, Exact and Contains into changes on the underlying
 * CIMFieldDescription. It also remembers the mode read at construction, so callers can later ask
 * whether an index or a settings save is needed. PaneSettings keeps the selected tab, feature
 * layer and current provider, plus a provider collection that WPF bindings may read while other
 * threads change it under a shared lock.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Locate {    
    public class LocateLayerFieldViewModel : ViewModelBase
    {
        /// <summary>
        /// Reads the field's current search setup into the view model. The mode found here becomes
        /// both the original and the current mode, so a new instance reports no mode change until
        /// SearchModeValue is set again. fieldDesc must not be null, since SrcCIMFieldDesc
        /// dereferences it.
        /// </summary>
        internal LocateLayerFieldViewModel(FieldDescription fieldDesc, bool bVisible, bool addingNew = false)
        {
            _addingNew = addingNew;
            SrcFieldDesc = fieldDesc;

            // With no CIM description, the name, alias and modes keep their defaults and only the
            // notifications below are raised.
            if (SrcCIMFieldDesc != null)
            {
                // Contains matching is offered only for date and string fields; the removal
                // touches only this instance's list.
                if (fieldDesc.Type != FieldType.Date && fieldDesc.Type != FieldType.String)
                    _searchModeDomain.Remove(MapFindRes.FieldValueContains);

                _fieldname = SrcCIMFieldDesc.FieldName;
                _fieldalias = SrcCIMFieldDesc.Alias;
                // An invisible field returns before its mode is read and before the closing
                // notifications, so both modes stay disabled and SearchModeValue stays null.
                _visible = bVisible;
                // no need to read more if we are invisible
                if (!_visible)
                    return;
                // A searchable field whose mode is neither Contains nor Exact leaves
                // SearchModeValue null and both modes disabled.
                if (SrcCIMFieldDesc.Searchable)
                {
                    if (SrcCIMFieldDesc.SearchMode == DataSearchMode.Contains)
                    {
                        // Assigning through the setter also writes Searchable and SearchMode back
                        // to the CIM description and picks the tooltip; the mode fields are then
                        // set directly so that original equals current.
                        SearchModeValue = MapFindRes.FieldValueContains;
                        _originalSearchMode = SearchFlags.SearchContains;
                        _currentSearchMode = SearchFlags.SearchContains;
                    }
                    else if (SrcCIMFieldDesc.SearchMode == DataSearchMode.Exact)
                    {
                        SearchModeValue = MapFindRes.FieldValueExact;
                        _originalSearchMode = SearchFlags.SearchExact;
                        _currentSearchMode = SearchFlags.SearchExact;
                    }
                }
                else
                {
                    // The empty value goes through the setter's last branch, which marks the CIM
                    // field unsearchable and sets the current mode to disabled.
                    SearchModeValue = String.Empty;
                }
            }

            NotifyPropertyChanged(() => FieldAlias);
            NotifyPropertyChanged(() => SearchModeDomain);
            NotifyPropertyChanged(() => SrcCIMFieldDesc);
            NotifyPropertyChanged(() => SrcFieldDesc);       
        }

        /// <summary>
        /// Values are only compared for equality here; SearchDisable is zero, which makes it the
        /// default of both mode fields.
        /// </summary>
        [Flags]
        internal enum SearchFlags : int
        {
            SearchDisable = 0,
            SearchContains = 1,
            SearchExact = 2,
        }
              
        #region Public and Internal Members       
        private SearchFlags _originalSearchMode = SearchFlags.SearchDisable;
        private SearchFlags _currentSearchMode = SearchFlags.SearchDisable;
        private string _searchModeValue;
        private bool _addingNew;
        internal SearchFlags OriginalSearchMode
        {
            get { return _originalSearchMode; }
            set { SetProperty(ref _originalSearchMode, value, () => OriginalSearchMode); }
        }
        internal SearchFlags CurrentSearchMode
        {           
            get {  return _currentSearchMode; }
            set { SetProperty(ref _currentSearchMode, value, () => CurrentSearchMode); }
        }
        /// <summary>
        /// True only when the mode moved to Exact from another mode. For example, Contains to Exact
        /// gives true, Exact to Contains gives false, and an unchanged Exact gives false.
        /// </summary>
        internal bool IsIndexNeeded()
        {
            bool bNeeded = false;
            if (_originalSearchMode != _currentSearchMode && _currentSearchMode == SearchFlags.SearchExact)
                bNeeded = true;
            return bNeeded;
        }
        /// <summary>
        /// True when the mode differs from the one read at construction or the field was added new.
        /// The adding flag is cleared on every call, so a second call on a new, unchanged field
        /// returns false. The original mode is never updated here, so a changed mode keeps
        /// reporting true.
        /// </summary>
        internal bool IsSaveSettingsNeeded()
        {
            bool bNeeded = false;
            if (_originalSearchMode != _currentSearchMode || _addingNew)
                bNeeded = true;
            _addingNew = false;
            return bNeeded; 
        }   

        internal FieldDescription SrcFieldDesc { get; private set; }
        
        /// <summary>
        /// Yields null when the field has no CIM description; every write in the SearchModeValue
        /// setter checks for that.
        /// </summary>
        private CIMFieldDescription SrcCIMFieldDesc
        {
            get
            {
                if (SrcFieldDesc.CIMFieldDescription != null)
                    return SrcFieldDesc.CIMFieldDescription;
                return null;
            }
        }

        private string _fieldname = String.Empty;
        private string _fieldalias = String.Empty;
        private string _searchModeTooltip = MapFindRes.FieldNoSelectionTooltip;
        /// <summary>
        /// Order is none, Exact, Contains; the empty entry falls into the setter's disabling
        /// branch.
        /// </summary>
        private List<string> _searchModeDomain = new List<string> { string.Empty, MapFindRes.FieldValueExact, MapFindRes.FieldValueContains };
        private bool _visible = true;

        #region Public members bound to UI
        /// <summary>
        /// Search comparison mode: {"", "Exact", "Contains" }
        /// </summary>
        public string SearchModeValue
        {
            get { return _searchModeValue; }
            set
            {
                // Side effects run only when SetProperty reports a change, so assigning the same
                // text again leaves the CIM description untouched. Text matching neither Contains
                // nor Exact, compared case-insensitively, disables searching.
                if (SetProperty(ref _searchModeValue, value, () => SearchModeValue))
                {
                    //Force the setter regardles of the change.
                    if (SrcCIMFieldDesc != null)
                        SrcCIMFieldDesc.Searchable = true;

                    _searchModeTooltip = MapFindRes.FieldNoSelectionTooltip;
                    if (string.Compare(_searchModeValue, MapFindRes.FieldValueContains, true) == 0)
                    {
                        if (SrcCIMFieldDesc != null)
                            SrcCIMFieldDesc.SearchMode = DataSearchMode.Contains;

                        _searchModeTooltip = MapFindRes.FieldContainsSelectionTooltip;

                        _currentSearchMode = SearchFlags.SearchContains;
                    }
                    else if (string.Compare(_searchModeValue, MapFindRes.FieldValueExact, true) == 0)
                    {
                        if (SrcCIMFieldDesc != null)
                            SrcCIMFieldDesc.SearchMode = DataSearchMode.Exact;

                        _searchModeTooltip = MapFindRes.FieldEqualsSelectionTooltip;

                        _currentSearchMode = SearchFlags.SearchExact;
                    }
                    else
                    {
                        if (SrcCIMFieldDesc != null)
                            SrcCIMFieldDesc.Searchable = false;
                        _currentSearchMode = SearchFlags.SearchDisable;
                    }

                    // The mode and tooltip were written to their fields directly, so bindings are
                    // notified here; SearchModeTooltip has no setter that could raise this itself.
                    NotifyPropertyChanged(() => CurrentSearchMode);
                    NotifyPropertyChanged(() => SearchModeTooltip);
                }
            }
        }
        public string SearchModeTooltip { get { return _searchModeTooltip; } }
        /// <summary>
        /// Possible values for search mode.
        /// </summary>
        public List<string> SearchModeDomain
        {
            get { return _searchModeDomain; }
            set { SetProperty(ref _searchModeDomain, value, () => SearchModeDomain); }
        }
        /// <summary>
        /// Field name.
        /// </summary>
        public string FieldName
        {
            get => _fieldname;
            set => SetProperty(ref _fieldname, value, () => FieldName);
        }
        /// <summary>
        /// Field alias.
        /// </summary>
        public string FieldAlias
        {
            get => _fieldalias;
            set => SetProperty(ref _fieldalias, value, () => FieldAlias);
        }
        /// <summary>
        /// Is field visible in UI.
        /// </summary>
        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value, () => Visible);
        }
        #endregion
        #endregion
    }
    
    internal partial class PaneSettings : PropertyChangedBase
    {
        public PaneSettings()
        {
            // Enable collection synchronization across multiple threads
            BindingOperations.EnableCollectionSynchronization(_availableLocators, _availableLocatorsLock);
        }

        private int _tabIndex;

        public int TabIndex
        {
            get { return _tabIndex; }
            set { SetProperty(ref _tabIndex, value, () => TabIndex); }
        }
        private FeatureLayer _featureLayer;

        public FeatureLayer FeatureLayer
        {
            get { return _featureLayer; }
            set { SetProperty(ref _featureLayer, value, () => FeatureLayer); }
        }
        private LocateProviderSettings _curItem;

        public LocateProviderSettings CurItem
        {
            get { return _curItem; }
            set { SetProperty(ref _curItem, value, () => CurItem); }
        }
        private ObservableCollection<LocateProviderSettings> _availableLocators = new ObservableCollection<LocateProviderSettings>();
        /// <summary>
        /// This lock object is registered with WPF in the constructor, and WPF takes it when
        /// reading the collection for binding. ClearSettings takes the same lock around its
        /// changes.
        /// </summary>
        private readonly object _availableLocatorsLock = new object();
        public ObservableCollection<LocateProviderSettings> AvailableLocators
        {
            get { return _availableLocators; }
            set { SetProperty(ref _availableLocators, value, () => AvailableLocators); }
        }

        /// <summary>
        /// Unsubscribes the given handler from each provider before clearing, so removed providers
        /// stop calling it; removing a handler that was never attached does nothing. The
        /// collection's change notification is raised while the lock is held.
        /// </summary>
        public void ClearSettings(PropertyChangedEventHandler handler)
        {
            lock (_availableLocatorsLock)
            {
                foreach(var provider in _availableLocators)
                {
                    provider.PropertyChanged -= handler;
                }
                _availableLocators.Clear();
            }          
        }
    }
}
