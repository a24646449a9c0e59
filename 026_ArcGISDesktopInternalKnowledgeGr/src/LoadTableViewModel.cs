/*
 * Holds the bindable state of a multi-page wizard that loads a source table into a knowledge
 * graph. That state covers the table and graph names, the entity, relationship, property, spatial
 * and provenance collections, their selections, the page and panel visibility flags, the splitter
 * positions and the import progress and results. Nearly every setter stores its backing field and
 * raises NotifyPropertyChanged so bound views refresh; the fields and the methods called here are
 * declared in other parts of the partial class. A few setters carry logic: SourceTableName starts
 * SelectSourceTableAsync. Selecting an entity or relationship moves PropertyChanged subscriptions
 * onto the new ItemProperties and clears the other selection, and IsImportRunning starts or stops
 * a one-second duration timer. Help-panel visibility and SplitterPercentage keep each other in
 * step, and the merge and provenance property panels exclude each other.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using System.Xml.XPath;
using System.IO.Compression;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// A window manager (ViewModel) used to set up the LoadTableViewModel
	/// </summary>
	public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
	{
		/// <summary>
		/// Setting a table stores it, notifies, then asks SelectSourceTableAsync to load it. The
		/// load gets both the new and the previous name, so the loading step can tell what the
		/// selection changed from.
		/// </summary>
		public string SourceTableName
		{
			get { return _sourceTableName; }
			set
			{
				// The previous name has to be read before the field is overwritten, because after
				// the assignment only the new value is left.
				var oldValue = _sourceTableName;
				_sourceTableName = value;

				NotifyPropertyChanged(() => SourceTableName);

				// A null or empty name still clears the field and raises the change, but no table
				// is selected or loaded.
				if (!string.IsNullOrEmpty(_sourceTableName))
					SelectSourceTableAsync(_sourceTableName, oldValue);
			}
		}

		/// <summary>
		/// Read-only and computed on each get from _associatedKnowledgeGraph with no null check, so
		/// that field must be assigned before any view reads this property. No change notification
		/// is raised for it here.
		/// </summary>
		public string TargetKnowledgeGraph
		{
			get
			{
				return _associatedKnowledgeGraph.GraphName;
			}
		}

		public ObservableCollection<string> EntityTypes
		{
			get { return _entityTypes; }
			set
			{
				_entityTypes = value;

				NotifyPropertyChanged(() => EntityTypes);
			}
		}

		public ObservableCollection<string> RelationshipTypes
		{
			get { return _relationshipTypes; }
			set
			{
				_relationshipTypes = value;

				NotifyPropertyChanged(() => RelationshipTypes);
			}
		}

		/// <summary>
		/// Overrides the base busy flag with a getter only, so code that writes _isBusy must raise
		/// its own change notification for bound views to see it.
		/// </summary>
		public override bool IsBusy
		{
			get { return _isBusy; }
		}

		public string BusyMessage
		{
			get { return _busyMessage; }
			set
			{
				_busyMessage = value;

				NotifyPropertyChanged(() => BusyMessage);
			}
		}
		/// <summary>
		/// Every imported column from the source table, kept separate from NonSpatialColumns, which
		/// holds a subset the pages bind to instead.
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> AllImportColumns
		{
			get { return _allImportColumns; }
			set
			{
				_allImportColumns = value;

				NotifyPropertyChanged(() => AllImportColumns);
			}
		}

		public ObservableCollection<ImportColumnInfoModel> NonSpatialColumns
		{
			get { return _nonSpatialColumns; }
			set
			{
				_nonSpatialColumns = value;

				NotifyPropertyChanged(() => NonSpatialColumns);
			}
		}

		/// <summary>
		/// Getter-only collections: bindings see only changes made to these instances, never a
		/// replacement of them.
		/// </summary>
		public ObservableCollection<ColumnMappingInfoModel> ColumnMappings
		{
			get { return _columnMappings; }
		}

		public ICollectionView ColumnsView
		{
			get { return _columnsView; }
		}

		public ObservableCollection<EntityInfoModel> Entities
		{
			get { return _entities; }
			set
			{
				_entities = value;

				NotifyPropertyChanged(() => Entities);
			}
		}

		public ObservableCollection<EntityInfoModel> ValidEntities
		{
			get { return _validEntities; }
			set
			{
				_validEntities = value;

				NotifyPropertyChanged(() => ValidEntities);
			}
		}

		public ObservableCollection<RelationshipInfoModel> Relationships
		{
			get { return _relationships; }
			set
			{
				_relationships = value;

				NotifyPropertyChanged(() => Relationships);
			}
		}

		public ObservableCollection<RelationshipInfoModel> ValidRelationships
		{
			get { return _validRelationships; }
			set
			{
				_validRelationships = value;

				NotifyPropertyChanged(() => ValidRelationships);
			}
		}

		public ObservableCollection<RelationshipInfoModel> SelectedRelationships
		{
			get { return _selectedRelationships; }
			set
			{
				_selectedRelationships = value;

				NotifyPropertyChanged(() => SelectedRelationships);
			}
		}

		public RelationshipInfoModel AddedRelationship
		{
			get { return _addedRelationship; }
			set
			{
				_addedRelationship = value;

				NotifyPropertyChanged(() => AddedRelationship);
			}
		}

		public ObservableCollection<EntityInfoModel> SelectedEntities
		{
			get { return _selectedEntities; }
			set
			{
				_selectedEntities = value;

				NotifyPropertyChanged(() => SelectedEntities);
			}
		}

		/// <summary>
		/// Used for getting property model instances from the name tree UI binding
		/// </summary>
		public ObservableCollection<PropertyInfoModel> SelectedProperties
		{
			get { return _selectedProperties; }
			set
			{
				_selectedProperties = value;

				NotifyPropertyChanged(() => SelectedProperties);
			}
		}

		/// <summary>
		/// Used for returning values from new property window
		/// </summary>
		public PropertyInfoModel AddedProperty
		{
			get { return _addedProperty; }
			set
			{
				_addedProperty = value;

				NotifyPropertyChanged(() => AddedProperty);
			}
		}

		public ObservableCollection<SpatialInfoModel> Spatials
		{
			get { return _spatials; }
			set
			{
				_spatials = value;

				NotifyPropertyChanged(() => Spatials);
			}
		}

		public ObservableCollection<ISupportProvenanceInfo> ProvenanceProperties
		{
			get { return _provenanceProperties; }
			set
			{
				_provenanceProperties = value;

				NotifyPropertyChanged(() => ProvenanceProperties);
			}
		}

		/// <summary>
		/// Used for getting provenance property  model instances from the name tree UI binding
		/// </summary>
		public ObservableCollection<ISupportProvenanceInfo> SelectedProvenanceProperties
		{
			// Getter-only, so the selection is managed by adding and removing items in this one
			// instance.
			get { return _selectedProvenanceProperties; }
		}

		/// <summary>
		/// Used for returning values from the provenance property panel
		/// </summary>
		public ISupportProvenanceInfo SelectedProvenanceProperty
		{
			get { return _selectedProvenanceProperty; }
			set
			{
				_selectedProvenanceProperty = value;

				NotifyPropertyChanged(() => SelectedProvenanceProperty);
			}
		}

		/// <summary>
		/// Provenance inputs added to the overall import
		/// </summary>
		public ObservableCollection<ProvenanceInfoModel> Provenances
		{
			get { return _provenances; }
			set
			{
				_provenances = value;

				NotifyPropertyChanged(() => Provenances);
			}
		}

		/// <summary>
		/// Provenances selected
		/// </summary>
		public ObservableCollection<ProvenanceInfoModel> SelectedProvenances
		{
			get { return _selectedProvenances; }
		}

		/// <summary>
		/// Used for returning values from new provenance window
		/// </summary>
		public ProvenanceInfoModel AddedProvenance
		{
			get { return _addedProvenance; }
			set
			{
				_addedProvenance = value;

				NotifyPropertyChanged(() => AddedProvenance);
			}
		}

		public List<ProvenancePropertyConfiguration> ProvenancePropertyConfigurations
		{
			get { return _provenancePropertyConfigurations; }
			set
			{
				_provenancePropertyConfigurations = value;

				NotifyPropertyChanged(() => ProvenancePropertyConfigurations);
			}
		}

		public ItemSearchManager ProvenanceSearchManager
		{
			get { return _provenanceSearchManager; }
			set
			{
				_provenanceSearchManager = value;

				NotifyPropertyChanged(() => ProvenanceSearchManager);
			}
		}

		public string ProvenanceTypeName
		{
			get { return _provenanceTypeName; }
			set
			{
				_provenanceTypeName = value;

				NotifyPropertyChanged(() => ProvenanceTypeName);
			}
		}

		/// <summary>
		/// Used for returning values from property window
		/// </summary>
		public ObservableCollection<PropertyInfoModel> ItemProperties
		{
			// After notifying, EnsurePropertiesPlaceHolder runs on the newly assigned collection.
			// The entity and relationship selection setters assign through this property rather
			// than the field, so every collection they show passes through this step.
			get { return _itemProperties; }
			set
			{
				_itemProperties = value;

				NotifyPropertyChanged(() => ItemProperties);

				// Runs after the notification, so handlers of the change event see the collection
				// before the placeholder step has touched it.
				EnsurePropertiesPlaceHolder();
			}
		}

		/// <summary>
		/// The complete collection of column names available on the input table.
		/// This includes only columns that are not spatial since spatial is handled on the spatial page.
		/// </summary>
		public ObservableCollection<string> UnusedColumnNames
		{
			get { return _unusedColumnNames; }
			set
			{
				_unusedColumnNames = value;

				NotifyPropertyChanged(() => UnusedColumnNames);                
			}
		}

		/// <summary>
		/// The complete collection of output property names for the target record type on the properties page.
		/// </summary>
		public ObservableCollection<string> AllowedPropertyNames
		{
			get { return _allowedPropertyNames; }
			set
			{
				_allowedPropertyNames = value;

				NotifyPropertyChanged(() => AllowedPropertyNames);
			}
		}

		/// <summary>
		/// The collection of input columns that can be mapped to create a spatial coordinate
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> AllowedSpatialColumns
		{
			get { return _allowedSpatialColumns; }
			set
			{
				_allowedSpatialColumns = value;

				NotifyPropertyChanged(() => AllowedSpatialColumns);
			}
		}

		/// <summary>
		/// The collection of spatial formats that have been detected for the input spatial columns
		/// </summary>
		public ObservableCollection<SpatialFormat> AllowedSpatialFormats
		{
			get { return _allowedSpatialFormats; }
			set
			{
				_allowedSpatialFormats = value;

				NotifyPropertyChanged(() => AllowedSpatialFormats);
			}
		}

		/// <summary>
		/// The collection of property types supported by the extract, load app
		/// </summary>
		public ObservableCollection<SupportedEsriFieldType> AvailableDataTypes
		{
			get { return _availableDataTypes; }
			set
			{
				_availableDataTypes = value;
			
				NotifyPropertyChanged(() => AvailableDataTypes);
			}
		}

		/// <summary>
		/// Collection of input columns that can contribute to the spatial coordinate
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> SourceSpatialColumns
		{
			get { return _sourceSpatialColumns; }
			set
			{
				_sourceSpatialColumns = value;

				NotifyPropertyChanged(() => SourceSpatialColumns);
			}
		}

		/// <summary>
		/// Collection of target spatial coordinates (x, y [, z[, m]]) that will contribute to the spatial coordinate
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> TargetSpatialColumns
		{
			get { return _targetSpatialColumns; }
			set
			{
				_targetSpatialColumns = value;

				NotifyPropertyChanged(() => TargetSpatialColumns);
			}
		}

		/// <summary>
		/// Collection of synthesized spatial columns
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> SelectedSourceSpatialColumns
		{
			get { return _selectedSourceSpatialColumns; }
			set
			{
				_selectedSourceSpatialColumns = value;

				NotifyPropertyChanged(() => SelectedSourceSpatialColumns);
			}
		}

		public ImportColumnInfoModel SelectedTargetSpatialColumn
		{
			get { return _selectedTargetSpatialColumn; }
			set
			{
				_selectedTargetSpatialColumn = value;

				NotifyPropertyChanged(() => SelectedTargetSpatialColumn);
			}
		}

		/// <summary>
		/// Collection that tracks all elements that will be created/merged as a result of the import. 
		/// </summary>
		public ObservableCollection<object> CreatedEntitiesRelationships
		{
			get { return _createdEntitiesRelationships; }
			set
			{
				_createdEntitiesRelationships = value;

				NotifyPropertyChanged(() => CreatedEntitiesRelationships);
			}
		}

		/// <summary>
		/// Property names reserved for the system
		/// </summary>
		public ObservableCollection<string> ReservedSystemPropertyNames
		{
			// Getter-only: the reserved names can be changed only by editing this one collection
			// instance.
			get
			{
				return _reservedSystemPropertyNames;
			}
		}

		/// <summary>
		/// Property names/types allowed for the system
		/// </summary>
		public List<(string name, esriFieldType type)> AllowedSystemProperties
		{
			get
			{
				return _allowedSystemProperties;
			}
		}

		/// <summary>
		/// Collection that tracks all item properties that will be created as a result of the import. 
		/// </summary>
		public ObservableCollection<object> CreatedItemProperties
		{
			get { return _createdItemProperties; }
			set
			{
				_createdItemProperties = value;

				NotifyPropertyChanged(() => CreatedItemProperties);
			}
		}

		/// <summary>
		/// Typed as object because the bound item may be either an entity or a relationship model.
		/// </summary>
		public object SelectedEntityRelationship
		{
			get { return _selectedEntityRelationship; }
			set
			{
				_selectedEntityRelationship = value;

				NotifyPropertyChanged(() => SelectedEntityRelationship);
			}
		}

		#region UI status messages
		
		/// <summary>
		/// Hiding saves the current splitter position in LastSplitterPercentage and then moves the
		/// splitter to 1, the collapsed value. Showing restores the saved position. For example,
		/// hiding at 0.7 saves 0.7 and sets 1, and showing again sets 0.7. If the saved value is 1
		/// or more, showing sets SplitterPercentage to that value and its setter turns
		/// _showHelpPanel back to false, so the panel stays hidden.
		/// </summary>
		public bool ShowHelpPanel
		{
			get
			{
				return _showHelpPanel;
			}
			set
			{
				_showHelpPanel = value;

				NotifyPropertyChanged(() => ShowHelpPanel);

				if (_showHelpPanel)
				{
					SplitterPercentage = _lastSplitterPercentage;
				}
				else
				{
					// remember the last splitter position before hiding 
					LastSplitterPercentage = _splitterPercentage;
					// The SplitterPercentage setter derives visibility from this value, so 1 also
					// leaves _showHelpPanel false.
					SplitterPercentage = 1;
				}
			}
		}

		public double SplitterPercentage
		{
			get
			{
				return _splitterPercentage;
			}
			set
			{
				_splitterPercentage = value;

				NotifyPropertyChanged(() => SplitterPercentage);

				// Visibility follows the position: any value below 1.0 shows the help panel, and
				// 1.0 or above hides it. The field is written directly rather than through
				// ShowHelpPanel, which keeps the two setters from calling each other endlessly.
				_showHelpPanel = _splitterPercentage < 1.0;

				NotifyPropertyChanged(() => ShowHelpPanel);
			}
		}

		public double LastSplitterPercentage
		{
			get
			{
				return _lastSplitterPercentage;
			}
			set
			{
				_lastSplitterPercentage = value;

				NotifyPropertyChanged(() => LastSplitterPercentage);
			}
		}

		public bool SplitHelpPanelHorizontally
		{
			get { return _splitHelpPanelHorizontally; }
			set
			{
				_splitHelpPanelHorizontally = value;

				NotifyPropertyChanged(() => SplitHelpPanelHorizontally);
			}
		}

		/// <summary>
		/// The page splitter values from here on are stored and notified only. Unlike
		/// SplitterPercentage, none of them is tied to a visibility flag, and nothing in these
		/// setters copies a Last value back into the current one.
		/// </summary>
		public double EntitiesSplitterPercentage
		{
			get
			{
				return _entitiesSplitterPercentage;
			}
			set
			{
				_entitiesSplitterPercentage = value;

				NotifyPropertyChanged(() => EntitiesSplitterPercentage);
			}
		}

		public double EntitiesLastSplitterPercentage
		{
			get
			{
				return _entitiesLastSplitterPercentage;
			}
			set
			{
				_entitiesLastSplitterPercentage = value;

				NotifyPropertyChanged(() => EntitiesLastSplitterPercentage);
			}
		}

		public bool SplitEntitiesPageHorizontally
		{
			get { return _splitEntitiesPageHorizontally; }
			set
			{
				_splitEntitiesPageHorizontally = value;

				NotifyPropertyChanged(() => SplitEntitiesPageHorizontally);
			}
		}

		public double PropertiesLeftRightSplitterPercentage
		{
			get
			{
				return _propertiesLeftRightSplitterPercentage;
			}
			set
			{
				_propertiesLeftRightSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesLeftRightSplitterPercentage);
			}
		}

		public double PropertiesLeftRightLastSplitterPercentage
		{
			get
			{
				return _propertiesLeftRightLastSplitterPercentage;
			}
			set
			{
				_propertiesLeftRightLastSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesLeftRightLastSplitterPercentage);
			}
		}

		public bool SplitPropertiesLeftRightHorizontally
		{
			get { return _splitPropertiesLeftRightHorizontally; }
			set
			{
				_splitPropertiesLeftRightHorizontally = value;

				NotifyPropertyChanged(() => SplitPropertiesLeftRightHorizontally);
			}
		}

		public double PropertiesDetailsTopBottomSplitterPercentage
		{
			get
			{
				return _propertiesDetailsTopBottomSplitterPercentage;
			}
			set
			{
				_propertiesDetailsTopBottomSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesDetailsTopBottomSplitterPercentage);
			}
		}

		public double PropertiesDetailsTopBottomLastSplitterPercentage
		{
			get
			{
				return _propertiesDetailsTopBottomLastSplitterPercentage;
			}
			set
			{
				_propertiesDetailsTopBottomLastSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesDetailsTopBottomLastSplitterPercentage);
			}
		}

		public bool SplitPropertiesDetailsTopBottomHorizontally
		{
			get { return _splitPropertiesDetailsTopBottomHorizontally; }
			set
			{
				_splitPropertiesDetailsTopBottomHorizontally = value;

				NotifyPropertyChanged(() => SplitPropertiesDetailsTopBottomHorizontally);
			}
		}

		public double PropertiesDetailsSelectionLeftRightSplitterPercentage
		{
			get
			{
				return _propertiesDetailsSelectionLeftRightSplitterPercentage;
			}
			set
			{
				_propertiesDetailsSelectionLeftRightSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesDetailsSelectionLeftRightSplitterPercentage);
			}
		}

		public double PropertiesDetailsSelectionLeftRightLastSplitterPercentage
		{
			get
			{
				return _propertiesDetailsSelectionLeftRightLastSplitterPercentage;
			}
			set
			{
				_propertiesDetailsSelectionLeftRightLastSplitterPercentage = value;

				NotifyPropertyChanged(() => PropertiesDetailsSelectionLeftRightLastSplitterPercentage);
			}
		}

		public bool SplitPropertiesDetailsSelectionLeftRightHorizontally
		{
			get { return _splitPropertiesDetailsSelectionLeftRightHorizontally; }
			set
			{
				_splitPropertiesDetailsSelectionLeftRightHorizontally = value;

				NotifyPropertyChanged(() => SplitPropertiesDetailsSelectionLeftRightHorizontally);
			}
		}

		public double SpatialsSplitterPercentage
		{
			get
			{
				return _spatialsSplitterPercentage;
			}
			set
			{
				_spatialsSplitterPercentage = value;

				NotifyPropertyChanged(() => SpatialsSplitterPercentage);
			}
		}

		public double SpatialsLastSplitterPercentage
		{
			get
			{
				return _spatialsLastSplitterPercentage;
			}
			set
			{
				_spatialsLastSplitterPercentage = value;

				NotifyPropertyChanged(() => SpatialsLastSplitterPercentage);
			}
		}

		public bool SplitSpatialsPageHorizontally
		{
			get { return _splitSpatialsPageHorizontally; }
			set
			{
				_splitSpatialsPageHorizontally = value;

				NotifyPropertyChanged(() => SplitSpatialsPageHorizontally);
			}
		}

		public double ProvenancesSplitterPercentage
		{
			get
			{
				return _provenancesSplitterPercentage;
			}
			set
			{
				_provenancesSplitterPercentage = value;

				NotifyPropertyChanged(() => ProvenancesSplitterPercentage);
			}
		}

		public double ProvenancesLastSplitterPercentage
		{
			get
			{
				return _provenancesLastSplitterPercentage;
			}
			set
			{
				_provenancesLastSplitterPercentage = value;

				NotifyPropertyChanged(() => ProvenancesLastSplitterPercentage);
			}
		}

		public bool SplitProvenancesPageHorizontally
		{
			get { return _splitProvenancesPageHorizontally; }
			set
			{
				_splitProvenancesPageHorizontally = value;

				NotifyPropertyChanged(() => SplitProvenancesPageHorizontally);
			}
		}

		public double ReviewRunSplitterPercentage
		{
			get
			{
				return _reviewRunSplitterPercentage;
			}
			set
			{
				_reviewRunSplitterPercentage = value;

				NotifyPropertyChanged(() => ReviewRunSplitterPercentage);
			}
		}

		public double ReviewRunLastSplitterPercentage
		{
			get
			{
				return _reviewRunLastSplitterPercentage;
			}
			set
			{
				_reviewRunLastSplitterPercentage = value;

				NotifyPropertyChanged(() => ReviewRunLastSplitterPercentage);
			}
		}

		public bool SplitReviewRunPageHorizontally
		{
			get { return _splitReviewRunPageHorizontally; }
			set
			{
				_splitReviewRunPageHorizontally = value;

				NotifyPropertyChanged(() => SplitReviewRunPageHorizontally);
			}
		}

		/// <summary>
		/// The spatial header and the no, single and multiple spatial property flags are
		/// independent. These setters do not keep exactly one of them true, so whichever code sets
		/// one must clear the others.
		/// </summary>
		public bool ShowSpatialPropertyHeader
		{
			get { return _showSpatialPropertyHeader; }
			set
			{
				_showSpatialPropertyHeader = value;

				NotifyPropertyChanged(() => ShowSpatialPropertyHeader);
			}
		}

		public bool ShowNoSpatialProperty
		{
			get { return _showNoSpatialProperty; }
			set
			{
				_showNoSpatialProperty = value;

				NotifyPropertyChanged(() => ShowNoSpatialProperty);
			}
		}

		public bool ShowSingleSpatialProperty
		{
			get { return _showSingleSpatialProperty; }
			set
			{
				_showSingleSpatialProperty = value;

				NotifyPropertyChanged(() => ShowSingleSpatialProperty);
			}
		}

		public bool ShowMultipleSpatialProperties
		{
			get { return _showMultipleSpatialProperties; }
			set
			{
				_showMultipleSpatialProperties = value;

				NotifyPropertyChanged(() => ShowMultipleSpatialProperties);
			}
		}

		/// <summary>
		/// Each page flag is set on its own; setting one page visible does not hide any other, so
		/// page switching has to set every flag it needs.
		/// </summary>
		public bool ShowWelcomePage
		{
			get { return _showWelcomePage; }
			set
			{
				_showWelcomePage = value;
			
				NotifyPropertyChanged(() => ShowWelcomePage);
			}
		}

		public bool ShowEntitiesPage
		{
			get { return _showEntitiesPage; }
			set
			{
				_showEntitiesPage = value;

				NotifyPropertyChanged(() => ShowEntitiesPage);
			}
		}

		public bool ShowRelationshipsPage
		{
			get { return _showRelationshipsPage; }
			set
			{
				_showRelationshipsPage = value;

				NotifyPropertyChanged(() => ShowRelationshipsPage);
			}
		}

		public bool ShowPropertiesPage
		{
			get { return _showPropertiesPage; }
			set
			{
				_showPropertiesPage = value;

				NotifyPropertyChanged(() => ShowPropertiesPage);
			}
		}
		public bool ShowSpatialsPage
		{
			get { return _showSpatialsPage; }
			set
			{
				_showSpatialsPage = value;

				NotifyPropertyChanged(() => ShowSpatialsPage);
			}
		}

		public bool ShowProvenancesPage
		{
			get { return _showProvenancesPage; }
			set
			{
				_showProvenancesPage = value;

				NotifyPropertyChanged(() => ShowProvenancesPage);
			}
		}

		public bool ShowReviewRunPage
		{
			get { return _showReviewRunPage; }
			set
			{
				_showReviewRunPage = value;

				NotifyPropertyChanged(() => ShowReviewRunPage);
			}
		}

		public bool ShowSettingsPage
		{
			get { return _showSettingsPage; }
			set
			{
				_showSettingsPage = value;

				NotifyPropertyChanged(() => ShowSettingsPage);
			}
		}

		/// <summary>
		/// ShowColumnMappings and ExpandColumnMappings are separate flags, so the mapping list can
		/// be shown while its expansion state is kept apart.
		/// </summary>
		public bool ShowColumnMappings
		{
			get
			{
				return _showColumnMappings;
			}
			set
			{
				_showColumnMappings = value;

				NotifyPropertyChanged(() => ShowColumnMappings);
			}
		}

		public bool ExpandColumnMappings
		{
			get
			{
				return _expandColumnMappings;
			}
			set
			{
				_expandColumnMappings = value;

				NotifyPropertyChanged(() => ExpandColumnMappings);
			}
		}

		public bool ShowColumnMismatchWarning
		{
			get { return _showColumnMismatchWarning; }
			set
			{
				_showColumnMismatchWarning = value;

				NotifyPropertyChanged(() => ShowColumnMismatchWarning);
			}
		}

		public bool ShowPropertyDisabledWarning
		{
			get { return _showPropertyDisabledWarning; }
			set
			{
				_showPropertyDisabledWarning = value;

				NotifyPropertyChanged(() => ShowPropertyDisabledWarning);
			}
		}

		/// <summary>
		/// Provenance support is a stored flag; changing it does not show or hide the provenance
		/// page or its panels here.
		/// </summary>
		public bool IsProvenanceSupported
		{
			get { return _isProvenanceSupported; }
			set
			{
				_isProvenanceSupported = value;

				NotifyPropertyChanged(() => IsProvenanceSupported);
			}
		}

		/// <summary>
		/// Auto-property with a private setter and no notification, so a binding keeps the first
		/// value it read if the name is changed later.
		/// </summary>
		public string DocumentTypeName { get; private set; }

		/// <summary>
		/// Turning merge properties on turns provenance properties off, and the reverse holds in
		/// the next setter, so at most one panel is on at a time. Only the true branch cross-sets,
		/// so the nested call with false does not recurse back. Both flags may be false together.
		/// </summary>
		public bool ShowMergeProperties
		{
			get
			{
				return _showMergeProperties;
			}
			set
			{
				_showMergeProperties = value;

				NotifyPropertyChanged(() => ShowMergeProperties);

				if (_showMergeProperties)
				{
					ShowProvenanceProperties = false;
				}
			}
		}

		public bool ShowProvenanceProperties
		{
			get
			{
				return _showProvenanceProperties;
			}
			set
			{
				_showProvenanceProperties = value;

				NotifyPropertyChanged(() => ShowProvenanceProperties);

				if (_showProvenanceProperties)
				{
					ShowMergeProperties = false;
				}
			}
		}

		public string SpatialWarningMessage
		{
			get
			{
				return _spatialWarningMessage;
			}
			set
			{
				_spatialWarningMessage = value;

				NotifyPropertyChanged(() => SpatialWarningMessage);
			}
		}

		/// <summary>
		/// Computed on each get. With target columns whose OriginalName values are LON and LAT, it
		/// returns the caption, a space, a newline and then "{LON} {LAT}". With no target columns
		/// it returns an empty string. It reads _targetSpatialColumns without a null check.
		/// </summary>
		public string SpatialCoordinatesSummary
		{
			get
			{
				string summary = string.Empty;
				if (_targetSpatialColumns.Count > 0)
				{
					summary = Resources.Ltp_CoordinatesToBeUsedCaption + " " + Environment.NewLine;
					summary += string.Join(" ", _targetSpatialColumns.Select(cn => "{" + cn.OriginalName + "}"));
				}

				// Reading the summary also sets the visibility flag, which raises its own
				// notification, so the flag changes only when something reads this getter.
				this.ShowSpatialCoordinatesSummary = !string.IsNullOrEmpty(summary);
				return summary;
			}
		}

		public bool ShowSpatialCoordinatesSummary
		{
			get
			{
				return _showSpatialCoordinatesSummary;
			}
			set
			{
				_showSpatialCoordinatesSummary = value;

				NotifyPropertyChanged(() => ShowSpatialCoordinatesSummary);
			}
		}

		/// <summary>
		/// Builds " - " followed by the formatted name of the selection, or an empty string when
		/// nothing is selected. If both fields were set, the relationship would win because it is
		/// checked last. The selection setters clear the other selection, so normally only one is
		/// non-null.
		/// </summary>
		public string SelectedItemDescription
		{
			get
			{
				string _itemDesc = string.Empty;

				if (_selectedEntity != null)
				{
					// The local name only looks like a field; it is a fresh string on every get.
					_itemDesc = " - " + _selectedEntity.NameFormatted;
				}

				if (_selectedRelationship != null)
				{
					_itemDesc = " - " + _selectedRelationship.NameFormatted;
				}

				return _itemDesc;
			}
		}

		/// <summary>
		/// After notifying, the setter checks again whether page navigation and running the import
		/// are allowed, so both react to the run state. Setting true creates a
		/// System.Threading.Timer that calls DurationTimerElapsed one second later and then every
		/// second on a thread-pool thread. Setting false stops and disposes the timer and clears
		/// the reference, so a second false does nothing.
		/// </summary>
		public bool IsImportRunning
		{
			get { return _isImportRunning; }
			set
			{
				_isImportRunning = value;

				NotifyPropertyChanged(() => IsImportRunning);

				ValidatePageNavigation();
				ValidateCanRunImport();

				if (_isImportRunning)
				{
					_durationTimer = new Timer(DurationTimerElapsed, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
				}
				else
				{
					if (_durationTimer != null)
					{
						// Stopping the schedule before disposal means no new callbacks are queued.
						// A callback that has already started may still finish afterwards.
						_durationTimer.Change(Timeout.Infinite, Timeout.Infinite);
						_durationTimer.Dispose();
						_durationTimer = null;
					}
				}
			}
		}

		public bool ShowImportResult
		{
			get { return _showImportResult; }
			set
			{
				_showImportResult = value;

				NotifyPropertyChanged(() => ShowImportResult);
			}
		}

		/// <summary>
		/// Kind of outcome shown alongside ImportResultDescription when ShowImportResult is on.
		/// </summary>
		public MessageType ImportResultType
		{
			get { return _importResultType; }
			set
			{
				_importResultType = value;

				NotifyPropertyChanged(() => ImportResultType);
			}
		}

		public string ImportResultDescription
		{
			get { return _importResultDescription; }
			set
			{
				_importResultDescription = value;

				NotifyPropertyChanged(() => ImportResultDescription);
			}
		}

		public ObservableCollection<MessageInfoModel> ErrorMessages
		{
			get { return _errorMessages; }
			set
			{
				_errorMessages = value;

				NotifyPropertyChanged(() => ErrorMessages);
			}
		}

		#endregion

		#region Used for creating entity, property or edge items

		public string NewEntityType
		{
			get { return _newEntityType; }
			set
			{
				_newEntityType = value;

				NotifyPropertyChanged(() => NewEntityType);
			}
		}

		public string NewRelationshipType
		{
			get { return _newRelationshipType; }
			set
			{
				_newRelationshipType = value;

				NotifyPropertyChanged(() => NewRelationshipType);
			}
		}

		public string NewPropertyName
		{
			get { return _newPropertyName; }
			set
			{
				_newPropertyName = value;

				NotifyPropertyChanged(() => NewPropertyName);
			}
		}
		#endregion

		#region Used for updating UI selected entities

		/// <summary>
		/// Order matters: handlers are detached from the current ItemProperties before the
		/// collection is replaced, or they would stay attached to the previous item's properties
		/// and keep firing. A non-null value then clears SelectedRelationship. That setter skips
		/// its work for null, so the two setters do not bounce between each other. Setting null
		/// only notifies, and ItemProperties keeps the last item's properties. The loops require
		/// _itemProperties to be non-null.
		/// </summary>
		public EntityInfoModel SelectedEntity
		{
			get { return _selectedEntity; }
			set
			{
				_selectedEntity = value;

				NotifyPropertyChanged(() => SelectedEntity);

				if (_selectedEntity != null)
				{
					// Placeholders are never subscribed by the attach loop, so skipping them here
					// keeps every detach matched to an earlier attach.
					foreach (PropertyInfoModel propInfo in _itemProperties)
					{
						// placeholders aren't included in events. If this changes, be sure to un-code around the condition
						if (propInfo.IsPlaceholder == false)
						{
							propInfo.PropertyChanged -= PropertyInfoOnPropertyChanged;
						}
					}

					// Assigning through the property runs EnsurePropertiesPlaceHolder on the
					// entity's collection before the attach loop below walks it.
					ItemProperties = _selectedEntity.Properties;

					foreach (PropertyInfoModel propInfo in _itemProperties)
					{
						// placeholders aren't included in events. If this changes, be sure to un-code around the condition
						if (propInfo.IsPlaceholder == false)
						{
							propInfo.PropertyChanged += PropertyInfoOnPropertyChanged;
						}
					}

					// only one item type can be selected, so set the selected relationship to null
					SelectedRelationship = null;

					// The warning is set when the name is a type lookup with a multiple-type
					// definition that lacks a default type name. For example, NameIsTypeLookup
					// true, MultipleTypeLookup present and DefaultTypeName empty give true, and
					// the merge flags below are then left as they were.
					ShowPropertyDisabledWarning = _selectedEntity.Type.NameIsTypeLookup && _selectedEntity.Type.MultipleTypeLookup != null
						&& String.IsNullOrEmpty(_selectedEntity.Type.MultipleTypeLookup.DefaultTypeName);

					if (ShowPropertyDisabledWarning == false) // if the type lookup is valid, enable merge controls as they are enabled in the individual UI for non-type lookup entities
					{
						if (_selectedEntity.Type.NameIsTypeLookup == false) // only one type lookup, so we set IsMergeOnPropertiesEnabled
						{
							// Ensure individual property pull-throughs are set - this covers the case where there is more than one type column,
							// but the current value is not valid so some properties are "disabled"
							ValidateUseAllPropertiesForMergeState();

							IsMergeOnPropertiesEnabled = true;
						}
						else if(_selectedEntity.Type.MultipleTypeLookup != null   // multiple type lookup with a valid definition
							&& String.IsNullOrEmpty(_selectedEntity.Type.MultipleTypeLookup.DefaultTypeName) == false)
						{
							// Reached only for a type lookup whose multiple definition names a
							// default type, and turns off both the item and the global merge
							// options. When NameIsTypeLookup is true but MultipleTypeLookup is
							// null, no branch runs and the merge flags keep their previous values.
							IsMergeOnPropertiesEnabled = false;
							IsGlobalMergeOnPropertiesEnabled = false;
						}
					}
				}

				// Raised even when the selection is cleared, so a header bound to the description
				// falls back to the empty string.
				NotifyPropertyChanged(() => SelectedItemDescription);
			}
		}

		/// <summary>
		/// Selected relationship item
		/// </summary>
		public RelationshipInfoModel SelectedRelationship
		{
			// Moves the subscriptions in the same order as SelectedEntity: detach from the current
			// properties, assign, then attach. Unlike the entity path, it has no type-lookup
			// checks. It always rechecks the per-property merge state and then enables merge on
			// properties.
			get { return _selectedRelationship; }
			set
			{
				_selectedRelationship = value;

				NotifyPropertyChanged(() => SelectedRelationship);

				if (_selectedRelationship != null)
				{
					foreach (PropertyInfoModel propInfo in _itemProperties)
					{
						// placeholders aren't included in events. If this changes, be sure to un-code around the condition
						if (propInfo.IsPlaceholder == false)
						{
							propInfo.PropertyChanged -= PropertyInfoOnPropertyChanged;
						}
					}

					ItemProperties = _selectedRelationship.Properties;

					foreach (PropertyInfoModel propInfo in _itemProperties)
					{
						// placeholders aren't included in events. If this changes, be sure to un-code around the condition
						if (propInfo.IsPlaceholder == false)
						{
							propInfo.PropertyChanged += PropertyInfoOnPropertyChanged;
						}
					}

					// only one item type can be selected, so set the selected entity to null
					SelectedEntity = null;

					// Ensure individual property pull-throughs are set - this covers the case where there is more than one type column,
					// but the current value is not valid so some properties are "disabled"
					ValidateUseAllPropertiesForMergeState();

					// Set after ValidateUseAllPropertiesForMergeState, so that check runs against
					// the merge-enabled state the relationship had before this selection.
					IsMergeOnPropertiesEnabled = true;
				}

				NotifyPropertyChanged(() => SelectedItemDescription);
			}
		}

		/// <summary>
		/// Used for getting column model instances from the column checkbox/combobox List UI binding
		/// </summary>
		public ObservableCollection<ImportColumnInfoModel> SelectedColumns
		{
			get { return _selectedColumns; }
			set
			{
				_selectedColumns = value;

				NotifyPropertyChanged(() => SelectedColumns);
			}
		}

		/// <summary>
		/// The flag guards against re-entry: if ValidateSelectedSpatial sets SelectedSpatial again,
		/// the nested call stores and notifies but does not validate a second time. This stops
		/// endless recursion between the setter and the validation.
		/// </summary>
		public SpatialInfoModel SelectedSpatial
		{
			get { return _selectedSpatial; }
			set
			{
				_selectedSpatial = value;

				NotifyPropertyChanged(() => SelectedSpatial);

				if (_isValidatingSpatialProperty == false)
				{
					_isValidatingSpatialProperty = true;

					// update the validation status of the properties associated with this spatial
					ValidateSelectedSpatial();

					_isValidatingSpatialProperty = false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Changes the selected spatial's ImportColumns in place so that it holds exactly the
		/// chosen geometry column, or nothing when the column is null. For example, a spatial
		/// holding X and Y becomes just G after G is chosen. With no spatial selected, only the
		/// choice itself is stored.
		/// </summary>
		public ImportColumnInfoModel SelectedGeometryColumn
		{
			get { return _selectedGeometryColumn; }
			set
			{
				_selectedGeometryColumn = value;
				NotifyPropertyChanged(() => SelectedGeometryColumn);
				if (_selectedSpatial != null)
				{
					if (_selectedGeometryColumn == null)
					{
						// Both branches clear first, so the spatial never keeps coordinate columns
						// next to a geometry column.
						_selectedSpatial.ImportColumns.Clear();
					}
					else
					{
						_selectedSpatial.ImportColumns.Clear();
						_selectedSpatial.ImportColumns.Add(_selectedGeometryColumn);
					}
				}
			}
		}

		/// <summary>
		/// Replaced as a whole object, so bindings refresh only on assignment unless the model
		/// raises its own change events.
		/// </summary>
		public ImportProgressInfoModel ImportProgress
		{
			get { return _importProgress; }
			set
			{
				_importProgress = value;

				NotifyPropertyChanged(() => ImportProgress);
			}
		}

		#region Used for determining the lists that should be refreshed

		/// <summary>
		/// Plain notifying flags. Views can watch them to rebuild a list; nothing here resets them
		/// after a refresh.
		/// </summary>
		public bool RefreshEntities
		{
			get { return _refreshEntities; }
			set
			{
				_refreshEntities = value;

				NotifyPropertyChanged(() => RefreshEntities);
			}
		}

		public bool RefreshRelationships
		{
			get { return _refreshRelationships; }
			set
			{
				_refreshRelationships = value;

				NotifyPropertyChanged(() => RefreshRelationships);
			}
		}

		public bool RefreshProperties
		{
			get { return _refreshProperties; }
			set
			{
				_refreshProperties = value;

				NotifyPropertyChanged(() => RefreshProperties);
			}
		}

		public bool RefreshSpatials
		{
			get { return _refreshSpatials; }
			set
			{
				_refreshSpatials = value;

				NotifyPropertyChanged(() => RefreshSpatials);
			}
		}

		public bool RefreshProvenances
		{
			get { return _refreshProvenances; }
			set
			{
				_refreshProvenances = value;

				NotifyPropertyChanged(() => RefreshProvenances);
			}
		}

		/// <summary>
		/// Kept apart from RefreshProvenances so the details of a provenance can be refreshed
		/// without rebuilding the whole provenance list.
		/// </summary>
		public bool RefreshProvenanceDetails
		{
			get { return _refreshProvenanceDetails; }
			set
			{
				_refreshProvenanceDetails = value;

				NotifyPropertyChanged(() => RefreshProvenanceDetails);
			}
		}
		#endregion

		/// <summary>
		/// Names offered for choosing a saved load configuration. Assigning a new collection
		/// replaces the whole list in bound views.
		/// </summary>
		public ObservableCollection<string> SourceLoadConfigurationNames
		{
			get { return _sourceLoadConfigurationNames; }
			set
			{
				_sourceLoadConfigurationNames = value;

				NotifyPropertyChanged(() => SourceLoadConfigurationNames);
			}
		}
	}
}
