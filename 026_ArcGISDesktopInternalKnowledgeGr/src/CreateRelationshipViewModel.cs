/*
 * Backs a dialog that creates a knowledge graph relationship from an origin entity to a
 * destination entity: either one supplied by the caller, one picked through entity search, or a
 * new one of a chosen type. The constructor stores the origin and destination details and starts
 * InitializeAsync without waiting for it. That method reads the type names and reserved property
 * names on the queued task, then fills the geometry choices and seeds the creation items. Typed
 * and selected type names both pass through the CurrentRelationshipType and CurrentEntityType
 * setters. Those setters mark names missing from the loaded lists as new with a trailing asterisk,
 * toggle the save-edits message and keep the matching creation item in step. The selected creation
 * item's properties are exposed as a collection view that PerformSortAsync and
 * SetPropertySearchTextCommand sort and filter, and CreateRelationshipCommand ends the dialog by
 * setting DialogResult to true.
 */
using ArcGIS.Desktop.Internal.Mapping;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Mapping;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using StringComparer = System.StringComparer;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Implements ISupportCustomSort through PerformSortAsync. All state lives in bound properties
	/// whose setters cascade into one another, so the order in which setters run matters
	/// throughout.
	/// </summary>
	internal class CreateRelationshipViewModel : ViewModelBase, ISupportCustomSort
	{
		/// <summary>
		/// CreateRelationshipCommand's CanExecute reads this manager's Visible flag. Its
		/// VisibleIfNecessary is switched on whenever the relationship type or the entity type is
		/// new.
		/// </summary>
		public SaveEditsMessageControlManager SaveEditsControlMgr { get; } = new SaveEditsMessageControlManager();

        /// <summary>
        /// When hasDestinationEntity is true, the destination is fixed to the given type and
        /// display name, and entity search is not offered. InitializeAsync is async void, so the
        /// constructor returns before the type lists and creation items exist.
        /// </summary>
        public CreateRelationshipViewModel(string originEntityType, string originDisplayName, mitaDorType originGeometryType, 
            bool hasDestinationEntity, string destinationEntityType, string destinationDisplayName, mitaDorType destinationGeometryType)
        {
            Title = Resources.Lch_CreateRelationshipDialogTitle;
            SaveEditsControlMgr.ExplanatoryMessage = Resources.SaveEditsExplanatoryMessage;
            SaveEditsControlMgr.VisibleIfNecessary = false;

            _originEntityType = originEntityType;
            _originDisplayName = originDisplayName;
            _originGeometryType = originGeometryType;
            _hasDestinationEntity = hasDestinationEntity;
            _destinationEntityType = destinationEntityType;
            _destinationDisplayName = destinationDisplayName;
            _destinationGeometryType = destinationGeometryType;

            // Entity-type handling is enabled only when no destination is supplied.
            // EntityHandlingEnabled starts true and is narrowed later by the CurrentEntityType
            // setter.
            EntityTypeHandlingEnabled = !_hasDestinationEntity;
            EntityHandlingEnabled = true;

            InitializeAsync();
        }

        #region Members

        private string _title;
		public string Title
        {
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		private bool _isForwardRelationship = true;
		/// <summary>
		/// Direction decides which side's info panel shows while no existing entity is chosen. For
		/// example, forward with no search result gives ShowDestinationInfo true and ShowOriginInfo
		/// false. With a search result, both panels stay hidden whatever the direction.
		/// </summary>
		public bool IsForwardRelationship
        {
			get { return _isForwardRelationship; }
			set
            {
				_isForwardRelationship = value;
				NotifyPropertyChanged(() => IsForwardRelationship);
				if (_currentEntitySearchResult is null)
                {
					ShowOriginInfo = !_isForwardRelationship;
					ShowDestinationInfo = _isForwardRelationship;
				}
                else
                {
					ShowOriginInfo = false;
					ShowDestinationInfo = false;
				}
			}
		}

		/// <summary>
		/// Backing field for DialogResult; it is null until CreateRelationshipCommand sets it to
		/// true.
		/// </summary>
		private bool? _dialogResult;

		private EntitySearchManager _entitySearchManager;
		public EntitySearchManager EntitySearchManager
        {
			get { return _entitySearchManager; }
			set
            {
				_entitySearchManager = value;
				NotifyPropertyChanged(() => EntitySearchManager);
			}
		}

		/// <summary>
		/// Filled once by InitializeAsync from the data model. It is the list against which typed
		/// relationship names are judged new or existing.
		/// </summary>
		private ObservableCollection<string> _relationshipTypes = new ObservableCollection<string>();
		public ObservableCollection<string> RelationshipTypes
        {
			get { return _relationshipTypes; }
		}

		private string _currentRelationshipType = string.Empty;
		/// <summary>
		/// Single path for typed and selected relationship names. A name not found
		/// case-insensitively is new and gets one trailing asterisk. For example, with existing
		/// types {"Knows"}, "knows" stays unchanged and not new, while "Owns" becomes "Owns*". The
		/// relationship item's Name keeps the asterisk, its Type has every asterisk stripped, and
		/// an empty name shows the Resources.Lch_NACaption text in both.
		/// </summary>
		public string CurrentRelationshipType
        {
			get { return _currentRelationshipType; }
			set
            {
				_currentRelationshipType = value;
				IsNewRelationshipType = !string.IsNullOrEmpty(_currentRelationshipType) && !_relationshipTypes.Contains(_currentRelationshipType, StringComparer.CurrentCultureIgnoreCase);
				// The Contains check stops a second asterisk when a name that already ends in one
				// comes back through the setter.
				if (_isNewRelationshipType && !_currentRelationshipType.Contains("*"))
					_currentRelationshipType += '*';
					
				NotifyPropertyChanged(() => CurrentRelationshipType);

				// The save-edits message depends on both the relationship and the entity type, so
				// this setter and the entity setter both recompute it.
				SaveEditsControlMgr.VisibleIfNecessary = _isNewRelationshipType || _isNewEntityType;
				// update object in item collection if it exists
				var item = _creationItems.FirstOrDefault(ci => ci.ItemType == ItemType.Relationship);
				if (item != null)
				{
					item.Name = string.IsNullOrEmpty(_currentRelationshipType) ? Resources.Lch_NACaption : _currentRelationshipType;
					item.Type = string.IsNullOrEmpty(_currentRelationshipType) ? Resources.Lch_NACaption : _currentRelationshipType.Replace("*", "");
					item.IsNew = _isNewRelationshipType;
				}
			}
		}
		private string _newRelationshipType;
		/// <summary>
		/// Forwards typed text into CurrentRelationshipType, so whichever of this and
		/// SelectedRelationshipType was set last decides the current name.
		/// </summary>
		public string NewRelationshipType
        {
			get { return _newRelationshipType; }
			set
            {
				_newRelationshipType = value;
				NotifyPropertyChanged(() => NewRelationshipType);
				CurrentRelationshipType = _newRelationshipType;
			}
		}
		private string _selectedRelationshipType;
		/// <summary>
		/// Same forwarding as NewRelationshipType, for a name picked from RelationshipTypes.
		/// </summary>
		public string SelectedRelationshipType
        {
			get { return _selectedRelationshipType; }
			set
            {
				_selectedRelationshipType = value;
				NotifyPropertyChanged(() => SelectedRelationshipType);
				CurrentRelationshipType = _selectedRelationshipType;
			}
		}
		private bool _isNewRelationshipType;
		/// <summary>
		/// Written by the CurrentRelationshipType setter before the asterisk is appended. Create
		/// and the save-edits logic read it.
		/// </summary>
		public bool IsNewRelationshipType
        {
			get { return _isNewRelationshipType; }
			set
            {
				_isNewRelationshipType = value;
				NotifyPropertyChanged(() => IsNewRelationshipType);
			}
		}

		/// <summary>
		/// Loaded entity type names. Typed entity names are judged new against this list,
		/// case-insensitively.
		/// </summary>
		private ObservableCollection<string> _entityTypes = new ObservableCollection<string>();
		public ObservableCollection<string> EntityTypes
        {
			get { return _entityTypes; }
		}

		private string _currentEntityType = string.Empty;
		/// <summary>
		/// Follows the same new-name and asterisk rules as CurrentRelationshipType and also drives
		/// entity handling. Entity search stays enabled only when no destination is supplied and
		/// the type exists. A search result whose entity type differs from the new name is dropped,
		/// and an entity creation item is added back if none exists.
		/// </summary>
		public string CurrentEntityType
        {
			get { return _currentEntityType; }
			set
            {
				_currentEntityType = value;
				// Assigning IsNewEntityType here starts the destination geometry lookup when the
				// name exists. That includes an empty name, because an empty name is not new.
				IsNewEntityType = !string.IsNullOrEmpty(_currentEntityType) && !_entityTypes.Contains(_currentEntityType, StringComparer.CurrentCultureIgnoreCase);
				if (_isNewEntityType && !_currentEntityType.Contains("*"))
					_currentEntityType += '*';
					
				NotifyPropertyChanged(() => CurrentEntityType);

				SaveEditsControlMgr.VisibleIfNecessary = _isNewRelationshipType || _isNewEntityType;
				EntityHandlingEnabled = !_hasDestinationEntity && !_isNewEntityType;
				HandleEntityTypes = false;

				// check current search result
				if (_currentEntitySearchResult?.Entity != null && _currentEntitySearchResult.Entity.Type != _currentEntityType)
				{
					// clear current search result
					CurrentEntitySearchResult = null;
					// add new creation item for entity
					if (_creationItems.FirstOrDefault(ci => ci.ItemType == ItemType.Entity) is null)
					{
						var entityCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
						{
							ItemType = ItemType.Entity,
							Name = string.IsNullOrEmpty(_currentEntityType) ? Resources.Lch_NACaption : _currentEntityType,
							Type = string.IsNullOrEmpty(_currentEntityType) ? Resources.Lch_NACaption : _currentEntityType.Replace("*", ""),
							IsNew = _isNewEntityType
						};
						_creationItems.Add(entityCreationItem);
					}
				}

				// update object in item collection if it exists
				var item = _creationItems.FirstOrDefault(ci => ci.ItemType == ItemType.Entity);
				if (item != null)
				{
					item.Name = string.IsNullOrEmpty(_currentEntityType) ? Resources.Lch_NACaption : _currentEntityType;
					item.Type = string.IsNullOrEmpty(_currentEntityType) ? Resources.Lch_NACaption : _currentEntityType.Replace("*", "");
					item.IsNew = _isNewEntityType;
				}
			}
		}
		private string _newEntityType;
		public string NewEntityType
        {
			get { return _newEntityType; }
			set
            {
				_newEntityType = value;
				NotifyPropertyChanged(() => NewEntityType);
				CurrentEntityType = _newEntityType;
			}
		}
		private string _selectedEntityType;
		public string SelectedEntityType
        {
			get { return _selectedEntityType; }
			set
            {
				_selectedEntityType = value;
				NotifyPropertyChanged(() => SelectedEntityType);
				CurrentEntityType = _selectedEntityType;
			}
		}
		private bool _isNewEntityType;
		/// <summary>
		/// When the type exists, looks up its spatial geometry in the background and preselects the
		/// matching destination geometry. For a new type, the previous selection is left alone.
		/// </summary>
		public bool IsNewEntityType
        {
			get { return _isNewEntityType; }
			set
            {
				_isNewEntityType = value;
				NotifyPropertyChanged(() => IsNewEntityType);
				if (!_isNewEntityType)
				{
					SetDestinationGeometryType(_currentEntityType);
				}
			}
		}
		private bool _entityTypeHandlingEnabled;
		public bool EntityTypeHandlingEnabled
        {
			get { return _entityTypeHandlingEnabled; }
			set
            {
				_entityTypeHandlingEnabled = value;
				NotifyPropertyChanged(() => EntityTypeHandlingEnabled);
			}
		}

		private bool _entityHandlingEnabled;
		/// <summary>
		/// Set by the CurrentEntityType setter: true only when no destination is supplied and the
		/// entity type is an existing one.
		/// </summary>
		public bool EntityHandlingEnabled
        {
			get { return _entityHandlingEnabled; }
			set 
			{ 
				_entityHandlingEnabled = value;
				NotifyPropertyChanged(() => EntityHandlingEnabled);
			}
		}

		/// <summary>
		/// Starts true and is turned off by every CurrentEntityType change.
		/// </summary>
		private bool _handleEntityTypes = true;
		public bool HandleEntityTypes
        {
			get { return _handleEntityTypes; }
			set
            {
				_handleEntityTypes = value;
				NotifyPropertyChanged(() => HandleEntityTypes);
			}
		}

		private bool _showEntitySearch;
		/// <summary>
		/// The undo button depends on this flag and on CurrentEntitySearchResult, so both setters
		/// recompute it. It shows only when a result exists, no destination was supplied and the
		/// search panel is closed.
		/// </summary>
		public bool ShowEntitySearch
        {
			get { return _showEntitySearch; }
			set
            {
				_showEntitySearch = value;
				NotifyPropertyChanged(() => ShowEntitySearch);
				ShowEntitySearchUndo = _currentEntitySearchResult != null && !_hasDestinationEntity && !_showEntitySearch;
			}
		}

		private bool _showEntitySearchUndo;
		public bool ShowEntitySearchUndo
        {
			get { return _showEntitySearchUndo; }
			set
            {
				_showEntitySearchUndo = value;
				NotifyPropertyChanged(() => ShowEntitySearchUndo);
			}
		}

		private bool _showProperties;
		/// <summary>
		/// Moves the splitter between the entity pane and the property pane. The first show uses
		/// 0.6, giving 0.6* and 0.4*. Hiding saves the current split, say 0.7, and collapses to 1*
		/// with an Auto property pane; showing again restores 0.7* and 0.3*.
		/// </summary>
		public bool ShowProperties
        {
			get { return _showProperties; }
			set 
			{ 
				_showProperties = value;
				NotifyPropertyChanged(() => ShowProperties);
				if (_showProperties)
                {
					SplitterPercentage = _lastSplitterPercentage >= 0 ? _lastSplitterPercentage : 0.6;
					EntitySize = new GridLength(_splitterPercentage, GridUnitType.Star);
					PropertySize = new GridLength(1 - _splitterPercentage, GridUnitType.Star);
				}
				else
                {
					LastSplitterPercentage = _splitterPercentage;
					SplitterPercentage = 1;
					EntitySize = new GridLength(1, GridUnitType.Star);
					PropertySize = GridLength.Auto;
				}
			}
		}

		private bool _showOriginInfo;
		public bool ShowOriginInfo
        {
			get { return _showOriginInfo; }
			set
            {
				_showOriginInfo = value;
				NotifyPropertyChanged(() => ShowOriginInfo);
			}
		}

		private bool _showDestinationInfo;
		public bool ShowDestinationInfo
        {
			get { return _showDestinationInfo; }
			set
            {
				_showDestinationInfo = value;
				NotifyPropertyChanged(() => ShowDestinationInfo);
			}
		}

		/// <summary>
		/// Starts with the Resources.Lch_ShowPropertyPanelMessage text; no other code in this class
		/// changes it.
		/// </summary>
		private string _userMessage = Resources.Lch_ShowPropertyPanelMessage;
		public string UserMessage
        {
			get { return _userMessage; }
			set
            {
				_userMessage = value;
				NotifyPropertyChanged(() => UserMessage);
			}
		}

		private EntitySearchResultItem _currentEntitySearchResult;
		/// <summary>
		/// A null result means the destination will be created. Null clears the destination Uid and
		/// Oid and shows the panel for the side being created, using the same direction rule as
		/// IsForwardRelationship. A non-null result hides both panels.
		/// </summary>
		public EntitySearchResultItem CurrentEntitySearchResult
        {
			get { return _currentEntitySearchResult; }
			set
            {
				_currentEntitySearchResult = value;
				NotifyPropertyChanged(() => CurrentEntitySearchResult);
				ShowEntitySearchUndo = _currentEntitySearchResult != null && !_hasDestinationEntity && !_showEntitySearch;
				if (_currentEntitySearchResult is null)
                {
					DestinationEntityUid = null;
					DestinationEntityOid = 0;
					ShowOriginInfo = !_isForwardRelationship;
					ShowDestinationInfo = _isForwardRelationship;
				}
                else
                {
					ShowOriginInfo = false;
					ShowDestinationInfo = false;
				}
			}
		}

		/// <summary>
		/// Set once in the constructor. InitializeAsync and ResetDialogCommand use this and the
		/// next fields to rebuild the fixed destination.
		/// </summary>
		private bool _hasDestinationEntity;

		private string _destinationEntityType;
		
		private string _destinationDisplayName;

		private mitaDorType _destinationGeometryType;

		/// <summary>
		/// Holds the chosen search result's Entity.ID; it is null whenever no result is set.
		/// </summary>
		private object _destinationEntityUid = null;
		public object DestinationEntityUid
		{
			get { return _destinationEntityUid; }
			set 
			{ 
				_destinationEntityUid = value;
				NotifyPropertyChanged(() => DestinationEntityUid);
			}
		}

		/// <summary>
		/// Holds the chosen search result's Entity.ObjectID; it is 0 whenever no result is set.
		/// </summary>
		private long _destinationEntityOid = 0;
		public long DestinationEntityOid
		{
			get { return _destinationEntityOid; }
			set
            {
				_destinationEntityOid = value;
				NotifyPropertyChanged(() => DestinationEntityOid);
			}
		}

		private string _originEntityType;
		public string OriginEntityType
        {
			get { return _originEntityType; }
			set { _originEntityType = value;
				NotifyPropertyChanged(() => OriginEntityType);
			}
		}

		private string _originDisplayName;
		public string OriginDisplayName
        {
			get { return _originDisplayName; }
			set
            {
				_originDisplayName = value;
				NotifyPropertyChanged(() => OriginDisplayName);
			}
		}

		/// <summary>
		/// Used only by InitializeAsync to preselect SelectedOriginGeometryType.
		/// </summary>
		private mitaDorType _originGeometryType;

		/// <summary>
		/// InitializeAsync adds five entries. Every lookup here uses FirstOrDefault by
		/// GeometryType, so a type outside those five leaves the selection null.
		/// </summary>
		private ObservableCollection<GeometryWithTextName> _geometryTypes = new ObservableCollection<GeometryWithTextName>();
		public ObservableCollection<GeometryWithTextName> GeometryTypes
        {
			get { return _geometryTypes; }
		}

		private GeometryWithTextName _selectedOriginGeometryType;
		public GeometryWithTextName SelectedOriginGeometryType
        {
			get { return _selectedOriginGeometryType; }
			set
            {
				_selectedOriginGeometryType = value;
				NotifyPropertyChanged(() => SelectedOriginGeometryType);
			}
		}

		private GeometryWithTextName _selectedDestinationGeometryType;
		public GeometryWithTextName SelectedDestinationGeometryType
        {
			get { return _selectedDestinationGeometryType; }
			set
            {
				_selectedDestinationGeometryType = value;
				NotifyPropertyChanged(() => SelectedDestinationGeometryType);
			}
		}

		/// <summary>
		/// The relationship item is added first. An entity item follows while the destination is
		/// still to be created and is removed when search picks an existing entity.
		/// </summary>
		private ObservableCollection<CreationItemInfoModel> _creationItems = new ObservableCollection<CreationItemInfoModel>();
		public ObservableCollection<CreationItemInfoModel> CreationItems
        {
			get { return _creationItems; }
		}

		private CreationItemInfoModel _currentCreationItem = null;
		/// <summary>
		/// Selecting an item rebinds the property list to the default view of its Properties
		/// collection. The CurrentPropertyView setter then reapplies the current sort.
		/// </summary>
		public CreationItemInfoModel CurrentCreationItem
        {
			get { return _currentCreationItem; }
			set
            {
				_currentCreationItem = value;
				NotifyPropertyChanged(() => CurrentCreationItem);
				if (_currentCreationItem != null)
					CurrentPropertyView = CollectionViewSource.GetDefaultView(_currentCreationItem.Properties);
				else
					CurrentPropertyView = null;
			}
		}

		private ICollectionView _currentPropertyView = null;
		/// <summary>
		/// Each new view gets the stored sort state published through ListSortInfo and reapplied as
		/// a sort description.
		/// </summary>
		public ICollectionView CurrentPropertyView
        {
			get { return _currentPropertyView; }
			set 
			{ 
				_currentPropertyView = value;
				NotifyPropertyChanged(() => CurrentPropertyView);
				ListSortInfo = new ListSortInfo()
                {
					SortMember = _sortPropertyName,
					SortDirection = _sortDirection
				};
				SortProperties();
			}
		}

		private CreationItemPropertyInfoModel _currentProperty = null;
		public CreationItemPropertyInfoModel CurrentProperty
        {
			get { return _currentProperty; }
			set
            {
				_currentProperty = value;
				NotifyPropertyChanged(() => CurrentProperty);
			}
		}

		/// <summary>
		/// Filled by InitializeAsync. It stays null when there is no active knowledge graph layer
		/// or reading it fails; in that case EntitySearchManager is not created and creation items
		/// receive null.
		/// </summary>
		private ArcGIS.Core.CIM.CIMWorkspaceConnection _workspaceConnection;

		/// <summary>
		/// Passed to every creation item and every new property model built here. It is filled
		/// inside the queued task of InitializeAsync.
		/// </summary>
		private List<string> _reservedPropertyNames = new List<string>();

		private ListSortInfo _listSortInfo;
		public ListSortInfo ListSortInfo
        {
			get { return _listSortInfo; }
			set
            {
				_listSortInfo = value;
				NotifyPropertyChanged(() => ListSortInfo);
			}
		}

		private string _propertySearchText;
		public string PropertySearchText
        {
			get { return _propertySearchText; }
			set
            {
				_propertySearchText = value;
				NotifyPropertyChanged(() => PropertySearchText);
			}
		}

		/// <summary>
		/// Sort state is held between views. The default is Name ascending, and a null direction
		/// means unsorted.
		/// </summary>
		private string _sortPropertyName = "Name";
		private ListSortDirection? _sortDirection = ListSortDirection.Ascending;

		private double _splitterPercentage = 0.6;
		public double SplitterPercentage
        {
			get { return _splitterPercentage; }
			set
            {
				_splitterPercentage = value;
				NotifyPropertyChanged(() => SplitterPercentage);
			}
		}

		/// <summary>
		/// A value of -1 means the split has never been saved, so ShowProperties falls back to 0.6.
		/// </summary>
		private double _lastSplitterPercentage = -1;
		public double LastSplitterPercentage
        {
			get { return _lastSplitterPercentage; }
			set
            {
				_lastSplitterPercentage = value;
				NotifyPropertyChanged(() => LastSplitterPercentage);
			}
		}

		/// <summary>
		/// Starts at 0.6* for the entity pane with an Auto property pane, matching the
		/// hidden-properties layout until ShowProperties changes it.
		/// </summary>
		private GridLength _entitySize = new GridLength(0.6, GridUnitType.Star);
		public GridLength EntitySize
        {
			get { return _entitySize; }
			set
            {
				_entitySize = value;
				NotifyPropertyChanged(() => EntitySize);
			}
		}

		private GridLength _propertySize = GridLength.Auto;
		public GridLength PropertySize
        {
			get { return _propertySize; }
			set
            {
				_propertySize = value;
				NotifyPropertyChanged(() => PropertySize);
			}
		}

		private double _width = 600;
		public double Width
        {
			get { return _width; }
			set
            {
				_width = value;
				NotifyPropertyChanged(() => Width);
			}
		}

		private double _height = 400;
		public double Height
        {
			get { return _height; }
			set
            {
				_height = value;
				NotifyPropertyChanged(() => Height);
			}
		}

		private bool _splitViewHorizontally;
		public bool SplitViewHorizontally
        {
			get { return _splitViewHorizontally; }
			set
            {
				_splitViewHorizontally = value;
				NotifyPropertyChanged(() => SplitViewHorizontally);
			}
		}

		/// <summary>
		/// Set only while SetPropertySearchTextCommand installs the filter, so a nested invocation
		/// during that call does nothing.
		/// </summary>
		private bool _isFiltering = false;

		/// <summary>
		/// Cycles one column through three states. On the same column, forward goes null to
		/// Ascending, Ascending to Descending and Descending to null; backward runs the reverse; a
		/// null forward makes it unsorted. A new column starts at Ascending for forward, Descending
		/// for backward, or unsorted for null. The result is returned as an already completed task.
		/// </summary>
		public Task<ListSortDirection?> PerformSortAsync(string sortPath, bool? forward)
		{
			ListSortDirection? newSortDirection = null;
			if (_sortPropertyName == sortPath)
            {
				if (forward.HasValue)
                {
					if (forward.Value)
					{
						if (_sortDirection == ListSortDirection.Ascending)
							newSortDirection = ListSortDirection.Descending;
						else if (_sortDirection is null)
							newSortDirection = ListSortDirection.Ascending;
					}
					else 
					{
						if (_sortDirection == ListSortDirection.Descending)
							newSortDirection = ListSortDirection.Ascending;
						else if (_sortDirection is null)
							newSortDirection = ListSortDirection.Descending;
					}
				}
			}
			else
            {
				_sortPropertyName = sortPath;
				if (forward.HasValue)
                {
					newSortDirection = forward.Value ? ListSortDirection.Ascending : ListSortDirection.Descending;
				}
			}
			_sortDirection = newSortDirection;

			SortProperties();

			return Task.FromResult(_sortDirection);
		}

		/// <summary>
		/// Replaces all sort descriptions with at most one, so only a single column sorts at a
		/// time. It does nothing when no property view is bound.
		/// </summary>
		private void SortProperties()
        {
			if (_currentPropertyView != null)
            {
				_currentPropertyView.SortDescriptions.Clear();
				if (_sortDirection.HasValue)
					_currentPropertyView.SortDescriptions.Add(new SortDescription(_sortPropertyName, _sortDirection.Value));
			}
		}

		/// <summary>
		/// Assigning Filter makes the view re-run FilterProperty on every item against the current
		/// PropertySearchText.
		/// </summary>
		private void FilterProperties()
        {
			if (_currentPropertyView != null)
				_currentPropertyView.Filter = new Predicate<object>(FilterProperty);
		}

		/// <summary>
		/// Matches a case-insensitive substring of the property name, so "Na" matches "name". Empty
		/// or null search text lets every property through. The cast expects every item in the view
		/// to be a CreationItemPropertyInfoModel.
		/// </summary>
		private bool FilterProperty(object obj)
        {
			bool objectIsOk = true;
			var prop = (CreationItemPropertyInfoModel)obj;

			if (!string.IsNullOrEmpty(_propertySearchText))
            {
				objectIsOk = prop.Name.ToLower().Contains(_propertySearchText.ToLower());
			}
			return objectIsOk;
		}
		#endregion

		#region Commands

		private ICommand _createRelationshipCommand;
		/// <summary>
		/// Create is allowed only when both type names are non-empty and no property shows an
		/// error. If either type is new, SaveEditsControlMgr.Visible must also be false. Executing
		/// it only sets DialogResult.
		/// </summary>
		public ICommand CreateRelationshipCommand
        {
			get
			{
				if (_createRelationshipCommand == null)
					_createRelationshipCommand = new RelayCommand(() =>
                    {
						DialogResult = true;
					}, () =>
                    {
						var saveEditsCheckboxEnabled = !SaveEditsControlMgr.Visible || (!_isNewRelationshipType && !_isNewEntityType);
                        var propertyIsInvalid = _creationItems.Any(x => x.Properties.Any(p => p.ShowError));
                        return saveEditsCheckboxEnabled && !string.IsNullOrEmpty(_currentEntityType)
                            && !string.IsNullOrEmpty(_currentRelationshipType) && !propertyIsInvalid;
					});
				return _createRelationshipCommand;
			}
		}

		private ICommand _undoEntitySearchCommand;
		/// <summary>
		/// Drops the chosen entity, which resets the Uid, Oid and panels, and adds a fresh entity
		/// item for the current type. SelectedEntityChanged removed the earlier item when the
		/// result was chosen.
		/// </summary>
		public ICommand UndoEntitySearchCommand
        {
			get
			{
				if (_undoEntitySearchCommand == null)
					_undoEntitySearchCommand = new RelayCommand(() =>
                    {
						CurrentEntitySearchResult = null;
						var entityCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
						{
							ItemType = ItemType.Entity,
							Name = _currentEntityType,
							Type = _currentEntityType.Replace("*", ""),
							IsNew = _isNewEntityType
						};
						_creationItems.Add(entityCreationItem);
					}, () =>
                    {
						return true;
					});
				return _undoEntitySearchCommand;
			}
		}

		private ICommand _swapOriginAndDestinationEntityCommand;
		/// <summary>
		/// Flipping IsForwardRelationship lets its setter swap which info panel is shown.
		/// </summary>
		public ICommand SwapOriginAndDestinationEntityCommand
        {
			get
			{
				if (_swapOriginAndDestinationEntityCommand == null)
					_swapOriginAndDestinationEntityCommand = new RelayCommand(() =>
                    {
						IsForwardRelationship = !_isForwardRelationship;
					}, () =>
                    {
						return true;
					});
				return _swapOriginAndDestinationEntityCommand;
			}
		}

		private ICommand _createNewRelationshipTypeCommand;
		/// <summary>
		/// Enabled only for a non-empty name not already present case-insensitively. It then runs
		/// through CurrentRelationshipType, which marks the name new and appends the asterisk.
		/// </summary>
		public ICommand CreateNewRelationshipTypeCommand
        {
			get
			{
				if (_createNewRelationshipTypeCommand == null)
					_createNewRelationshipTypeCommand = new RelayCommand(() =>
                    {
						CurrentRelationshipType = _newRelationshipType;
					}, () =>
                    {
						return !string.IsNullOrEmpty(_newRelationshipType)
							&& !_relationshipTypes.Contains(_newRelationshipType, StringComparer.CurrentCultureIgnoreCase);
					});
				return _createNewRelationshipTypeCommand;
			}
		}

		private ICommand _createNewEntityTypeCommand;
		/// <summary>
		/// Same rule as the relationship command, applied to entity type names.
		/// </summary>
		public ICommand CreateNewEntityTypeCommand
        {
			get
			{
				if (_createNewEntityTypeCommand == null)
					_createNewEntityTypeCommand = new RelayCommand(() =>
                    {
						CurrentEntityType = _newEntityType;
					}, () =>
                    {
						return !string.IsNullOrEmpty(_newEntityType)
							&& !_entityTypes.Contains(_newEntityType, StringComparer.CurrentCultureIgnoreCase);
					});
				return _createNewEntityTypeCommand;
			}
		}

		private ICommand _addPropertyCommand;
		/// <summary>
		/// Properties can be added only to creation items whose type is new. The added property has
		/// its name, data type and value editable.
		/// </summary>
		public ICommand AddPropertyCommand
        {
			get
			{
				if (_addPropertyCommand == null)
					_addPropertyCommand = new RelayCommand(() =>
                    {
						CreationItemPropertyInfoModel _newProperty = new CreationItemPropertyInfoModel(_reservedPropertyNames)
						{
							IsNew = true,
							IsNameEditable = true,
							IsDataTypeEditable = true,
							IsValueEditable = true
						};
						_currentCreationItem.Properties.Add(_newProperty);
					}, () =>
                    {
						var currentCreationItem = _currentCreationItem;
                        return currentCreationItem != null && currentCreationItem.IsNew;
					});
				return _addPropertyCommand;
			}
		}

		private ICommand _deletePropertyCommand;
		/// <summary>
		/// Removing the property also clears the selection, so Delete and Clear stay disabled until
		/// another property is picked.
		/// </summary>
		public ICommand DeletePropertyCommand
        {
			get
			{
				if (_deletePropertyCommand == null)
					_deletePropertyCommand = new RelayCommand(() =>
                    {
						_currentCreationItem.Properties.Remove(_currentProperty);
						CurrentProperty = null;
					}, () =>
                    {
						var currentCreationItem = _currentCreationItem;
                        return currentCreationItem != null && currentCreationItem.IsNew && _currentProperty != null;
					});
				return _deletePropertyCommand;
			}
		}

		private ICommand _clearPropertyCommand;
		/// <summary>
		/// Resets the selected property in place to an empty name, the String data type and a null
		/// value; it stays in the list.
		/// </summary>
		public ICommand ClearPropertyCommand
        {
			get
			{
				if (_clearPropertyCommand == null)
					_clearPropertyCommand = new RelayCommand(() =>
                    {
						_currentProperty.Name = string.Empty;
						_currentProperty.DataType = SupportedEsriFieldType.String;
						_currentProperty.Value = null;
					}, () =>
                    {
						var currentCreationItem = _currentCreationItem;
                        return currentCreationItem != null && currentCreationItem.IsNew && _currentProperty != null;
					});
				return _clearPropertyCommand;
			}
		}

		private ICommand _resetDialogCommand;
		/// <summary>
		/// Rebuilds the same state InitializeAsync leaves. The creation items are cleared first, so
		/// the setters that follow update the new relationship and entity items rather than the old
		/// ones.
		/// </summary>
		public ICommand ResetDialogCommand
        {
			get
			{
				if (_resetDialogCommand == null)
					_resetDialogCommand = new RelayCommand(() =>
                    {
						IsForwardRelationship = true;

						_creationItems.Clear();
						var relationshipCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
						{
							ItemType = ItemType.Relationship,
							Name = Resources.Lch_NACaption
						};
						_creationItems.Add(relationshipCreationItem);
						CurrentCreationItem = relationshipCreationItem;
						// Both the selected and the typed name go through CurrentRelationshipType,
						// so the current name ends up empty, not new, and labelled with the NA
						// caption.
						SelectedRelationshipType = string.Empty;
						NewRelationshipType = string.Empty;

						// For a fixed destination, the type is set before the search result, so
						// the type setter's mismatch check cannot clear the result assigned next.
						if (_hasDestinationEntity)
                        {
							SelectedEntityType = _destinationEntityType;
							CurrentEntitySearchResult = new EntitySearchResultItem(_destinationDisplayName);
							SelectedDestinationGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == _destinationGeometryType);
							ShowOriginInfo = false;
							ShowDestinationInfo = false;
						}
                        else
                        {
							// Clearing the result before emptying the type keeps the type setter
							// from adding its own entity item, so only the one added below exists.
							CurrentEntitySearchResult = null;
							SelectedEntityType = string.Empty;
							NewEntityType = string.Empty;
							CurrentEntitySearchResult = null;
							SelectedDestinationGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == mitaDorType.mitaDorNull);
							var entityCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
							{
								ItemType = ItemType.Entity,
								Name = Resources.Lch_NACaption
							};
							_creationItems.Add(entityCreationItem);
							ShowOriginInfo = false;
							ShowDestinationInfo = true;
						}
					}, () =>
                    {
						return true;
					});
				return _resetDialogCommand;
			}
		}

		private ICommand _setPropertySearchTextCommand;
		/// <summary>
		/// Applies the filter on demand; changing PropertySearchText alone does not re-filter the
		/// view.
		/// </summary>
		public ICommand SetPropertySearchTextCommand
        {
			get
			{
				if (_setPropertySearchTextCommand == null)
					_setPropertySearchTextCommand = new RelayCommand(() =>
                    {
						if (!_isFiltering)
						{
							_isFiltering = true;
							FilterProperties();
							_isFiltering = false;
						}
					}, () =>
                    {
						return true;
					});
				return _setPropertySearchTextCommand;
			}
		}

		#endregion Commands

		/// <summary>
		/// SetProperty raises change notification through the expression overload when the value
		/// changes.
		/// </summary>
		public bool? DialogResult
        {
			get => _dialogResult; 
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		#region Methods
		/// <summary>
		/// Async void, so it is started from the constructor without being awaited. Data-model
		/// reads run on the queued task into local lists, and the collections are filled after the
		/// await, on the context that ran the constructor. Any exception in the read is swallowed,
		/// leaving whatever names were gathered before it.
		/// </summary>
		private async void InitializeAsync()
        {
			var entityTypeNames = new List<string>();
            var relationshipTypeNames = new List<string>();
			
			await QueuedTask.Run(() =>
            {
				KnowledgeGraphLayer layer = KnowledgeGraphModule.GetActiveKnowledgeGraphLayer();
				if (layer != null)
				{
                    try
                    {
                        // define workspace as it is necessary to create/delete data from a KG
                        _workspaceConnection = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(layer.GetDataConnection());
                        // remaining schema informations
                        var dataModel = KnowledgeGraphModule.KnowledgeGraphService.GetDataModel(layer.GetDataConnection().ToXml());
                        foreach (string typeName in dataModel.GraphEntityTypes.Names) { entityTypeNames.Add(typeName); }
                        foreach (string typeName in dataModel.GraphRelationshipTypes.Names) { relationshipTypeNames.Add(typeName); }
                        // init reserved property names
                        _reservedPropertyNames.AddRange(DataModelHelper.GetReservedPropertyNames(_workspaceConnection));

                    }
                    catch { }

                }
			});
			_entityTypes.AddRange(entityTypeNames);
			_relationshipTypes.AddRange(relationshipTypeNames);

			// Entity search needs the workspace connection, so search is unavailable without one.
			// The handler is attached once, when the manager is created.
			if (_workspaceConnection != null)
            {
				EntitySearchManager = new EntitySearchManager(_workspaceConnection);
				_entitySearchManager.SelectedEntityChanged += EntitySearchManager_SelectedEntityChanged;
			}

			// The order of these five additions is the order of the geometry list. The first entry
			// is the nonspatial choice used when no destination geometry is known.
			_geometryTypes.Add(new GeometryWithTextName
			{
				GeometryName = Resources.Nonspatial,
				GeometryType = mitaDorType.mitaDorNull
			});
			_geometryTypes.Add(new GeometryWithTextName
			{
				GeometryName = Resources.Point,
				GeometryType = mitaDorType.mitaDorPoint
			});
			_geometryTypes.Add(new GeometryWithTextName
			{
				GeometryName = Resources.Polyline,
				GeometryType = mitaDorType.mitaDorPolyline
			});
			_geometryTypes.Add(new GeometryWithTextName
			{
				GeometryName = Resources.Polygon,
				GeometryType = mitaDorType.mitaDorPolygon
			});
			_geometryTypes.Add(new GeometryWithTextName
			{
				GeometryName = Resources.Multipoint,
				GeometryType = mitaDorType.mitaDorMultipoint
			});
			// Preselects the origin geometry; the result is null if the constructor's type is not
			// one of the five.
			SelectedOriginGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == _originGeometryType);

			// The relationship item is added first and selected, so the property panel starts on
			// it.
			var relationshipCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
			{
				ItemType = ItemType.Relationship,
				Name = Resources.Lch_NACaption
			};
			_creationItems.Add(relationshipCreationItem);
			CurrentCreationItem = relationshipCreationItem;
			// A supplied destination becomes a search result built from its display name, with its
			// own geometry. Otherwise an entity item is added so a new destination can be
			// described.
			if (_hasDestinationEntity)
            {
				SelectedEntityType = _destinationEntityType;
				CurrentEntitySearchResult = new EntitySearchResultItem(_destinationDisplayName);
				SelectedDestinationGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == _destinationGeometryType);
				ShowOriginInfo = false;
				ShowDestinationInfo = false;
			}
            else
            {
				SelectedDestinationGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == mitaDorType.mitaDorNull);
				var entityCreationItem = new CreationItemInfoModel(_workspaceConnection, _reservedPropertyNames)
				{
					ItemType = ItemType.Entity,
					Name = Resources.Lch_NACaption
				};
				_creationItems.Add(entityCreationItem);
				ShowOriginInfo = false;
				ShowDestinationInfo = true;
			}
			
		}
		/// <summary>
		/// The result is set before SelectedEntityType, so the type setter compares the result's
		/// type with the new current type. When that type is not marked new, they match and the
		/// result is kept.
		/// </summary>
		private void EntitySearchManager_SelectedEntityChanged(object sender, EntitySearchResultItem searchResult)
        {
			CurrentEntitySearchResult = searchResult;
			
			SelectedEntityType = searchResult.Entity.Type;
			DestinationEntityUid = searchResult.Entity.ID;
			DestinationEntityOid = searchResult.Entity.ObjectID;
			ShowEntitySearch = false;

			// remove potential creation item for entity
			var item = _creationItems.FirstOrDefault(ci => ci.ItemType == ItemType.Entity);
			if (item != null)
				_creationItems.Remove(item);
		}

		/// <summary>
		/// Async void, started from the IsNewEntityType setter. It reads the type's properties on
		/// the queued task and takes the geometry type of the one named
		/// KnowledgeGraphConstants.DefaultSpatialPropertyName. When the type has no such property
		/// or no geometry definition, it uses mitaDorNull, which selects the nonspatial entry.
		/// </summary>
		private async void SetDestinationGeometryType(string typeName)
        {
            mitaDorType geometryType = mitaDorType.mitaDorNull;

			await QueuedTask.Run(() =>
			{
				var props = DataModelHelper.GetEntityPropertiesNameAndType(typeName, _workspaceConnection, false);
				var spatialProperty = props?.FirstOrDefault(prop => prop.Name == KnowledgeGraphConstants.DefaultSpatialPropertyName);
				if (spatialProperty != null && spatialProperty.GeometryDef != null)
                {
					geometryType = (mitaDorType)spatialProperty.GeometryDef.GeometryType;
				}
			});

			// Selection errors are logged, not thrown, because no caller awaits this method.
			try
            {
				SetSelectedDestinationGeometryType(geometryType);
			}
			catch (Exception ex)
            {
				Log.Error(ex.Message, "SetDestinationGeometryType", "SetSelectedDestinationGeometryType");
			}
		}

		/// <summary>
		/// The selection is bound to the UI, so off the UI thread it re-invokes itself
		/// synchronously through the dispatcher. The re-entered call passes CheckAccess and sets
		/// the value.
		/// </summary>
		private void SetSelectedDestinationGeometryType(mitaDorType geometryType)
        {
			if (!Application.Current.Dispatcher.CheckAccess())
            {
				Application.Current.Dispatcher.Invoke(() =>
                {
					SetSelectedDestinationGeometryType(geometryType);
				});
				return;
			}

			SelectedDestinationGeometryType = _geometryTypes.FirstOrDefault(gt => gt.GeometryType == geometryType);
		}
        #endregion Methods
    }
}
