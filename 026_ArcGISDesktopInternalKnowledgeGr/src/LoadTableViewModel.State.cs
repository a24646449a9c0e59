/*
 * Gathers the view model's shared fields in one partial declaration, so every other member of the
 * class reads and writes the same instance state. Collections start out empty rather than null,
 * scalars start at their type defaults, and references and command fields start null. The only
 * behavior is the SelectedPage setter. It captures the old page before storing the new one, so the
 * transition check receives both pages, and it raises the change notification last, after that
 * work is done.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The load table's state that its pieces share: the entities, relationships, properties,
  /// spatial settings and provenances with their selections and type models, the source table's
  /// columns, the import's run and result, the pages' flags and splitters, and the commands' fields.
  /// </summary>
  public partial class LoadTableViewModel
  {
    #region Pages

    // The pages in the order the navigation steps through them (forward adds one, back takes one;
    // the settings page comes last and returns to the page it was opened from).
    private readonly int _welcomePageId = 0;
    /// <summary>
    /// The ids run from 0 to 7 with no gaps. Navigation steps by one, so a page inserted in the
    /// middle means renumbering every later id. These are readonly instance fields rather than
    /// const, so they cannot serve as switch case labels.
    /// </summary>
    private readonly int _entitiesPageId = 1;
    private readonly int _relationshipsPageId = 2;
    private readonly int _propertiesPageId = 3;
    private readonly int _spatialsPageId = 4;
    private readonly int _provenancesPageId = 5;
    private readonly int _reviewRunPageId = 6;
    private readonly int _settingsPageId = 7;

    /// <summary>
    /// ObservableCollection raises collection-changed notifications, so a bound view sees headers
    /// being added and removed. Replacing the field itself is not seen unless a property
    /// notification is raised for it.
    /// </summary>
    private ObservableCollection<PageHeader> _pages = new ObservableCollection<PageHeader>();
    /// <summary>
    /// An int defaults to 0, the welcome page's id. The setter below does not run for this initial
    /// value, so no transition is validated at construction.
    /// </summary>
    private int _selectedPage;
    private int _settingsNavigationSourceIndex;

    /// <summary>
    /// The page shown: a change finishes the page left and prepares the page entered
    /// (ValidatePageTransition), then shows only the selected page's details.
    /// </summary>
    public int SelectedPage
    {
      get { return _selectedPage; }
      set
      {
        // This must be captured before the assignment. Read afterwards, it would already hold the
        // new value, and the transition check would get the same page as both source and target.
        int sourcePage = _selectedPage;
        // There is no equality or range check. Assigning the current page again still runs the
        // whole chain; on page 3, setting 3 calls ValidatePageTransition(3, 3). A value outside 0
        // to 7 is stored as given.
        _selectedPage = value;
        ValidatePageTransition(sourcePage, _selectedPage);
        // This runs after the new value is stored, so it sees the page being entered.
        ValidatePageDetailsVisibility();
        // The notification is raised last, so a bound view reads the page only after the
        // transition and visibility work is done. If either call throws, the new value stays
        // stored but is never announced.
        NotifyPropertyChanged(nameof(SelectedPage));
      }
    }

    #endregion

    #region Locks

    /// <summary>
    /// These are readonly, so each lock on a field targets the same object for the life of the
    /// instance. A lock object protects only the code that actually locks on it.
    /// </summary>
    private readonly object _provenancesSync = new object();
    private readonly object _entityTypesSync = new object();
    private readonly object _resetProcessSync = new object();
    private readonly object _relationshipTypesSync = new object();
    private readonly object _closeViewSync = new object();

    #endregion

    #region Collections

    /// <summary>
    /// This uses the default string comparer, so keys match ordinally and case-sensitively: "Abc"
    /// and "abc" are separate entries. Add with an existing key throws, while indexer assignment
    /// replaces the list.
    /// </summary>
    private Dictionary<string, List<GraphPropertyInfoModel>> _entityTypeModels = new Dictionary<string, List<GraphPropertyInfoModel>>();
    private ObservableCollection<PropertyInfoModel> _itemProperties = new ObservableCollection<PropertyInfoModel>();
    /// <summary>
    /// The same key rules apply as in _entityTypeModels. Neither dictionary raises change
    /// notifications, so a view bound to one is not refreshed when it changes.
    /// </summary>
    private Dictionary<string, List<GraphPropertyInfoModel>> _relationshipTypeModels = new Dictionary<string, List<GraphPropertyInfoModel>>();
    private ObservableCollection<ImportColumnInfoModel> _targetSpatialColumns = new ObservableCollection<ImportColumnInfoModel>();
    private ObservableCollection<SpatialInfoModel> _spatials = new ObservableCollection<SpatialInfoModel>();
    private ObservableCollection<RelationshipInfoModel> _relationships = new ObservableCollection<RelationshipInfoModel>();
    /// <summary>
    /// The element type is the ISupportProvenanceInfo interface, so different model types can sit
    /// side by side; _selectedProvenanceProperties uses the same element type.
    /// </summary>
    private ObservableCollection<ISupportProvenanceInfo> _provenanceProperties = new ObservableCollection<ISupportProvenanceInfo>();
    private ObservableCollection<RelationshipInfoModel> _validRelationships = new ObservableCollection<RelationshipInfoModel>();
    private ObservableCollection<PropertyInfoModel> _selectedProperties = new ObservableCollection<PropertyInfoModel>();
    private ObservableCollection<EntityInfoModel> _validEntities = new ObservableCollection<EntityInfoModel>();
    private ObservableCollection<ProvenanceInfoModel> _provenances = new ObservableCollection<ProvenanceInfoModel>();
    private ObservableCollection<string> _entityTypes = new ObservableCollection<string>();
    private ObservableCollection<string> _sourceLoadConfigurationNames = new ObservableCollection<string>();
    private ObservableCollection<MessageInfoModel> _errorMessages = new ObservableCollection<MessageInfoModel>();
    private ObservableCollection<ImportColumnInfoModel> _sourceSpatialColumns = new ObservableCollection<ImportColumnInfoModel>();
    private ObservableCollection<ImportColumnInfoModel> _selectedSourceSpatialColumns = new ObservableCollection<ImportColumnInfoModel>();
    private ObservableCollection<RelationshipInfoModel> _selectedRelationships = new ObservableCollection<RelationshipInfoModel>();
    private ObservableCollection<ISupportProvenanceInfo> _selectedProvenanceProperties = new ObservableCollection<ISupportProvenanceInfo>();
    private ObservableCollection<EntityInfoModel> _selectedEntities = new ObservableCollection<EntityInfoModel>();
    private ObservableCollection<ImportColumnInfoModel> _selectedColumns = new ObservableCollection<ImportColumnInfoModel>();
    /// <summary>
    /// This is a plain List, unlike most collections here, so changes raise no notifications.
    /// Contains compares strings ordinally and case-sensitively.
    /// </summary>
    private List<string> _reservedSystemIdPropertyNames = new List<string>();
    private ObservableCollection<string> _relationshipTypes = new ObservableCollection<string>();
    private ObservableCollection<ColumnMappingInfoModel> _columnMappings = new ObservableCollection<ColumnMappingInfoModel>();
    private ObservableCollection<string> _allowedPropertyNames = new ObservableCollection<string>();
    private ObservableCollection<ProvenanceInfoModel> _selectedProvenances = new ObservableCollection<ProvenanceInfoModel>();
    private ObservableCollection<string> _unusedColumnNames = new ObservableCollection<string>();
    private List<ProvenancePropertyConfiguration> _provenancePropertyConfigurations = new List<ProvenancePropertyConfiguration>();
    /// <summary>
    /// The element type is object, so entries of any type can sit together, and readers must test
    /// each entry's type before using it; _createdEntitiesRelationships works the same way.
    /// </summary>
    private ObservableCollection<object> _createdItemProperties = new ObservableCollection<object>();
    private ObservableCollection<object> _createdEntitiesRelationships = new ObservableCollection<object>();
    private ObservableCollection<ImportColumnInfoModel> _columns = new ObservableCollection<ImportColumnInfoModel>();
    private ObservableCollection<SupportedEsriFieldType> _availableDataTypes = new ObservableCollection<SupportedEsriFieldType>();
    private ObservableCollection<SpatialFormat> _allowedSpatialFormats = new ObservableCollection<SpatialFormat>();
    private ObservableCollection<ImportColumnInfoModel> _allowedSpatialColumns = new ObservableCollection<ImportColumnInfoModel>();
    private ObservableCollection<UnitInfoModel> _units = new ObservableCollection<UnitInfoModel>();

    #endregion

    #region Values and flags

    /// <summary>
    /// Reference fields in this region start null and bools start false, so readers must handle
    /// null for selections such as this one until something is chosen.
    /// </summary>
    private EntityInfoModel _selectedEntity;
    private ImportProgressInfoModel _importProgress;
    // The running import's progressor: its cancellation stops the import (LoadTableViewModel.Commands).
    private ArcGIS.Core.Threading.Tasks.BackgroundProgressorSource _importProgressor;
    private string _newPropertyName;
    private RelationshipInfoModel _selectedRelationship;
    private SpatialInfoModel _selectedSpatial;
    private bool _isProvenanceSupported;
    private string _selectedSourceLoadConfigurationName;
    private ImportColumnInfoModel _selectedTargetSpatialColumn;
    private string _sourceTableName;
    /// <summary>
    /// This is System.Threading.Timer, whose callback runs on a thread-pool thread rather than the
    /// UI thread. Anything it changes that a view is bound to must be marshaled to the UI thread.
    /// The timer keeps firing until it is changed or disposed.
    /// </summary>
    private Timer _durationTimer;
    private bool _isValidatingSpatialProperty;
    private bool _isImportRunning;
    private bool _hasProcessChanges;
    private bool _isCloseHandledByUser;
    /// <summary>
    /// This nullable bool has three states. Checks written as == true or == false each leave null
    /// unmatched.
    /// </summary>
    private bool? _useAllPopertiesForMerge;
    /// <summary>
    /// Like every double here, this starts at 0.0. Each splitter has a current field and a separate
    /// last field, such as _entitiesSplitterPercentage and _entitiesLastSplitterPercentage.
    /// </summary>
    private double _splitterPercentage;
    private bool _showSystemProperties;
    private bool _showHelpPanel;
    private ImportColumnInfoModel _selectedGeometryColumn;
    private bool _canSaveDataLoadingConfigurationAsNew;
    private bool _canSaveDataLoadingConfigurationAsCurrent;
    private bool _canRunImport;
    private string _userMessageWelcomePage;
    private bool _showProvenanceProperties;
    private bool _showMergeProperties;
    private SaveEditsMessageControlManager _saveEditsControlManager;
    private bool _refreshProvenanceDetails;
    private bool _refreshProperties;
    private string _provenanceTypeName;
    private bool _missingValuesCreateItemWithMergeProperties;
    private double _lastSplitterPercentage;
    private bool _isProcessingSourceTable;
    private bool _isProcessingProperties;
    private MessageType _importResultType;
    private bool _hasImportWarnings;
    private bool _hasImportErrors;
    private bool _displayResultInNewLinkChart;
    /// <summary>
    /// ICollectionView is a WPF view over a source collection that adds a current item, sorting and
    /// filtering without changing the source. It starts null and must be assigned before use.
    /// </summary>
    private ICollectionView _columnsView;
    private string _toolRunWarningMessage;
    private bool _splitSpatialsPageHorizontally;
    private bool _splitReviewRunPageHorizontally;
    private bool _splitProvenancesPageHorizontally;
    private bool _splitPropertiesLeftRightHorizontally;
    private bool _splitPropertiesDetailsTopBottomHorizontally;
    private bool _splitPropertiesDetailsSelectionLeftRightHorizontally;
    private bool _splitHelpPanelHorizontally;
    private bool _splitEntitiesPageHorizontally;
    private double _spatialsSplitterPercentage;
    private double _spatialsLastSplitterPercentage;
    private string _spatialWarningMessage;
    private bool _showWelcomePage;
    private bool _showToolRunWarningMessage;
    private bool _showSpatialsPage;
    private bool _showSpatialPropertyHeader;
    private bool _showSpatialCoordinatesSummary;
    private bool _showSingleSpatialProperty;
    private bool _showSettingsPage;
    private bool _showReviewRunPage;
    private bool _showRelationshipsPage;
    private bool _showProvenancesPage;
    private bool _showPropertyDisabledWarning;
    private bool _showPropertiesPage;
    private bool _showNoSpatialProperty;
    private bool _showMultipleSpatialProperties;
    private bool _showImportResult;
    private bool _showEntitiesPage;
    private bool _showColumnMismatchWarning;
    private bool _showColumnMappings;
    private ISupportProvenanceInfo _selectedProvenanceProperty;
    private object _selectedEntityRelationship;
    private double _reviewRunSplitterPercentage;
    private double _reviewRunLastSplitterPercentage;
    private bool _resetPageNavigationOnReset;
    private bool _refreshSpatials;
    private bool _refreshRelationships;
    private bool _refreshProvenances;
    private bool _refreshEntities;
    private double _provenancesSplitterPercentage;
    private double _provenancesLastSplitterPercentage;
    private ItemSearchManager _provenanceSearchManager;
    private double _propertiesLeftRightSplitterPercentage;
    private double _propertiesLeftRightLastSplitterPercentage;
    private double _propertiesDetailsTopBottomSplitterPercentage;
    private double _propertiesDetailsTopBottomLastSplitterPercentage;
    private double _propertiesDetailsSelectionLeftRightSplitterPercentage;
    private double _propertiesDetailsSelectionLeftRightLastSplitterPercentage;
    private string _newRelationshipType;
    private string _newEntityType;
    private bool _missingValuesOverwriteWithMissingValues;
    private bool _missingValuesMergeItemWithMergeProperties;
    private bool _missingValuesCreateItemOnAllMissing;
    private bool _isSourceLoadConfigurationSelectionOpen;
    private bool _isMergeOnPropertiesEnabled;
    private bool _isGlobalMergeOnPropertiesEnabled;
    private string _importResultDescription;
    private bool _expandColumnMappings;
    private double _entitiesSplitterPercentage;
    private double _entitiesLastSplitterPercentage;
    private bool _currentGeometryTypeTrigger;
    private ProvenanceInfoModel _currentEditingProvenance;
    private string _busyMessage;
    private RelationshipInfoModel _addedRelationship;
    private ProvenanceInfoModel _addedProvenance;
    private PropertyInfoModel _addedProperty;
    private string _sourceTableLocation;
    private bool _propertyFromTarget;
    private bool _propertyFromSource;
    private bool _isBusy;
    private ExternalLoadTableDropHandler _externalDropHandler;
    private LoadTableDragDropHandler _dragDropHandler;

    #endregion

    #region Commands

    /// <summary>
    /// Nothing in this declaration creates the command fields, so they stay null until assigned.
    /// </summary>
    private RelayCommand _showLoadTableHelpCommand;
    private RelayCommand _showImportResultCommand;
    private RelayCommand _setMissingDataValueToNullCommand;
    private RelayCommand _saveDataLoadingConfigurationAsNewCommand;
    private RelayCommand _saveDataLoadingConfigurationAsCurrentCommand;
    private RelayCommand _runImportCommand;
    private RelayCommand _resetConfigurationCommand;
    private RelayCommand _removeSpatialColumnCommand;
    private RelayCommand _removeAllSpatialColumnsCommand;
    private RelayCommand _openTypeLookupCommand;
    private RelayCommand _openExpressionBuilderCommand;
    private RelayCommand _navigateForwardCommand;
    private RelayCommand _moveSpatialColumnUpCommand;
    private RelayCommand _moveSpatialColumnDownCommand;
    private RelayCommand _movePropertyUpCommand;
    private RelayCommand _movePropertyDownCommand;
    private RelayCommand _modifySchemaCommand;
    private RelayCommand _importConfigurationsCommand;
    private RelayCommand _deleteRelationshipsCommand;
    private RelayCommand _deleteProvenancesCommand;
    private RelayCommand _deletePropertiesCommand;
    private RelayCommand _deleteEntitiesCommand;
    private RelayCommand _cancelImportCommand;
    private RelayCommand _applyColumnMappingsCommand;
    private RelayCommand _addSpatialColumnCommand;
    private RelayCommand _addRelationshipCommand;
    private RelayCommand _addProvenanceCommand;
    private RelayCommand _addPropertyFromColumnCommand;
    private RelayCommand _addPropertyCommand;
    private RelayCommand _addEntityFromColumnCommand;
    private RelayCommand _addEntityCommand;
    /// <summary>
    /// These three are typed as ICommand rather than RelayCommand, so any ICommand implementation
    /// can be stored, and RelayCommand members are reachable only through a cast.
    /// </summary>
    private ICommand _navigateBackToSourceCommand;
    private ICommand _navigateBackCommand;
    private ICommand _browseSourceTableCommand;

    #endregion
  }
}
