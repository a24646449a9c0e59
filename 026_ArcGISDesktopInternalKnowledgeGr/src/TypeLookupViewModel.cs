/*
 * Backs a dialog that edits how one entity's properties are mapped onto several graph entity
 * types, with an optional default type. The constructor starts from the entity's saved multiple
 * type lookup, or an empty one, and InitializeView builds one editable lookup per configured type,
 * plus error-flagged entries for saved types that are no longer configured. Each change to the
 * selection runs OrganizeProperties, which fills ItemProperties with one lookup's properties or
 * with those every selected lookup shares, linking the matching copies as aggregated properties.
 * Row edits go through PropertyInfoOnPropertyChanged, and OkCommand builds a new lookup, compares
 * it with the old one to set HasChanges, and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using quaraRel;
using ServiceContracts;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class TypeLookupViewModel : ViewModelBase, IDataErrorInfo
  {
    /// <summary>
    /// Prefix for an Arcade field reference; a column named Owner is opened in the expression
    /// builder as $feature['Owner'].
    /// </summary>
    private const string ArcadeFieldPrefix = "$feature";

    #region private fields

    private string _title;
    private bool? _dialogResult;
    private EntityInfoModel _entity;
    private MultipleTypeLookupInfoModel _multipleTypeLookup;
    /// <summary>
    /// Graph property definitions keyed by entity type name; keys starting with * count as
    /// generated types, and InitializeView builds editable lookups only for keys without *.
    /// </summary>
    private Dictionary<string, List<GraphPropertyInfoModel>> _lookupEntities;
    /// <summary>
    /// Name and field type of the graph's object ID property, or null; when set, its name is left
    /// out of the names offered while a row's name is being edited.
    /// </summary>
    private (string, quaraRel.esriFieldType)? _oidPropertyInfo;
    private PropertyInfoModel _addedProperty;
    private string _investigationCimPath;
    private List<string> _reservedSystemPropertyNames;
    private List<(string, ArcGIS.Core.CIM.esriFieldType)> _allowedSystemProperties;
    private List<string> _availableColumnNames;
    private string _catalogPath;
    private string _newEntityType;
    private string _selectedEntityType;
    private bool _useDefaultType;
    private bool _hasChanges;
    private ICommand _okCommand;
    private ICommand _deleteTypeLookupCommand;
    private ICommand _addPropertyCommand;
    private ICommand _deletePropertiesCommand;
    private ICommand _openExpressionBuilderCommand;
    /// <summary>
    /// Every lookup the dialog edits, including error-flagged ones for types that are no longer
    /// configured.
    /// </summary>
    private ObservableCollection<TypeLookupInfoModel> _typeLookups = new ObservableCollection<TypeLookupInfoModel>();
    /// <summary>
    /// Filled by the view's selection; every change rebuilds ItemProperties through the handler
    /// attached in the constructor.
    /// </summary>
    private ObservableCollection<TypeLookupInfoModel> _selectedTypeLookups = new ObservableCollection<TypeLookupInfoModel>();
    /// <summary>
    /// Rows shown for the current selection, with a placeholder row kept as the last item once
    /// anything has been selected.
    /// </summary>
    private ObservableCollection<PropertyInfoModel> _itemProperties = new ObservableCollection<PropertyInfoModel>();
    private ObservableCollection<PropertyInfoModel> _selectedProperties = new ObservableCollection<PropertyInfoModel>();
    private ObservableCollection<TypeLookupInfoModel> _summaryItems = new ObservableCollection<TypeLookupInfoModel>();
    private ObservableCollection<string> _allowedPropertyNames = new ObservableCollection<string>();
    private ObservableCollection<string> _availableEntityTypes = new ObservableCollection<string>();
    /// <summary>
    /// Starts true because no lookup is selected when the dialog opens.
    /// </summary>
    private bool _showTypeSelectionWarning = true;
    private bool _showSummaryWarning = true;
    /// <summary>
    /// Rewritten by the IDataErrorInfo indexer on each query and read by OkCommand's can-execute
    /// check.
    /// </summary>
    private string _error = string.Empty;

    #endregion private fields

    #region Constructor

    /// <summary>
    /// The handler for selection changes is attached after InitializeView, so only selection
    /// changes made after construction rebuild ItemProperties.
    /// </summary>
    public TypeLookupViewModel(EntityInfoModel entity, Dictionary<string, List<GraphPropertyInfoModel>> lookupEntities, 
      (string, quaraRel.esriFieldType)? oidPropertyInfo, string investigationCimPath, string catalogPath, List<string> reservedSystemPropertyNames, 
      List<(string, ArcGIS.Core.CIM.esriFieldType)> allowedSystemProperties, List<string> availableColumnNames)
    {
      Title = Resources.Ltp_MultipleTypeLookupCaption + " - " + entity.Name;
      _entity = entity;
      // A saved lookup is reused only when the entity's type name is marked as coming from a
      // lookup; otherwise editing starts from an empty one.
      if (_entity.Type.NameIsTypeLookup && _entity.Type.MultipleTypeLookup is not null)
        _multipleTypeLookup = _entity.Type.MultipleTypeLookup;
      else
        _multipleTypeLookup = new MultipleTypeLookupInfoModel();

      _lookupEntities = lookupEntities;
      _oidPropertyInfo = oidPropertyInfo;
      _investigationCimPath = investigationCimPath;
      _catalogPath = catalogPath;
      _reservedSystemPropertyNames = reservedSystemPropertyNames;
      _allowedSystemProperties = allowedSystemProperties;
      _availableColumnNames = availableColumnNames;
      // The default type choices are the lookup entity keys sorted with the default string
      // comparer; InitializeView later checks this list for the saved default name.
      AvailableEntityTypes.AddRange(_lookupEntities.Keys.OrderBy(k => k).ToList());
      InitializeView();
      SelectedTypeLookups.CollectionChanged += SelectedTypeLookups_CollectionChanged;
    }

    #endregion Constructor

    #region public properties

    public string Title
    {
      get { return this._title; }
      set
      {
        this.SetProperty(ref this._title, value, () => Title);
      }
    }

    public MultipleTypeLookupInfoModel MultipleTypeLookup => _multipleTypeLookup;

    public ObservableCollection<TypeLookupInfoModel> TypeLookups => _typeLookups;

    public ObservableCollection<TypeLookupInfoModel> SelectedTypeLookups => _selectedTypeLookups;

    public ObservableCollection<PropertyInfoModel> ItemProperties => _itemProperties;

    public ObservableCollection<PropertyInfoModel> SelectedProperties => _selectedProperties;

    public PropertyInfoModel AddedProperty
    {
      get => _addedProperty;
      set
      {
        _addedProperty = value;
        NotifyPropertyChanged(() => AddedProperty);
      }
    }

    public bool ShowTypeSelectionWarning
    {
	    get => _showTypeSelectionWarning;
	    set
	    {
		    _showTypeSelectionWarning = value;
        NotifyPropertyChanged(() => ShowTypeSelectionWarning);
	    }
    }

    public bool ShowSummaryWarning
    {
	    get => _showSummaryWarning;
	    set
	    {
		    _showSummaryWarning = value;
        NotifyPropertyChanged(() => ShowSummaryWarning);
	    }
    }

    public ObservableCollection<TypeLookupInfoModel> SummaryItems => _summaryItems;

    public ObservableCollection<string> AllowedPropertyNames => _allowedPropertyNames;

    /// <summary>
    /// NewEntityType is notified as well so that its validation runs again, because the indexer
    /// reports errors for it only while this flag is true.
    /// </summary>
    public bool UseDefaultType
    {
      get => _useDefaultType;
      set
      {
        _useDefaultType = value;
        NotifyPropertyChanged(() => UseDefaultType);
        NotifyPropertyChanged(() => NewEntityType);
      }
    }

    public ObservableCollection<string> AvailableEntityTypes => _availableEntityTypes;

    /// <summary>
    /// A typed name either matches an existing choice, compared ignoring case and with or without a
    /// leading *, or is added as a new generated entry; the typed text then becomes
    /// SelectedEntityType. Example: with choices Person and *Car, typing Car matches *Car and
    /// selects Car, while typing Boat adds and selects *Boat.
    /// </summary>
    public string NewEntityType
    {
      get { return this._newEntityType; }
      set
      {
        _newEntityType = value;

        if (string.IsNullOrEmpty(_newEntityType) == false)
        {
          bool entityTypeExists = false;
          // Used by the removal step below, so that generated entries that are also lookup entity
          // keys survive.
          var configuredEntityTypes = _lookupEntities.Keys.ToList();
          // Remove not configured generated entity types
          _availableEntityTypes.Remove(type => type.StartsWith("*") && !configuredEntityTypes.Contains(type));

          if (_newEntityType.StartsWith("*"))
            entityTypeExists = _availableEntityTypes.Contains(_newEntityType, StringComparer.CurrentCultureIgnoreCase) 
                               || _availableEntityTypes.Contains(_newEntityType.Replace("*", ""), StringComparer.CurrentCultureIgnoreCase);
          else
            entityTypeExists = _availableEntityTypes.Contains(_newEntityType, StringComparer.CurrentCultureIgnoreCase) 
                               || _availableEntityTypes.Contains("*" + _newEntityType, StringComparer.CurrentCultureIgnoreCase);
          // Only an unmatched name is added, with * prepended if the user left it out, so both the
          // stored choice and the selection carry the marker.
          if (!entityTypeExists)
          {
	          // Make sure the new entity type is treated as generated.
	          if (!_newEntityType.StartsWith("*"))
		          _newEntityType = "*" + _newEntityType;
	          _availableEntityTypes.Add(_newEntityType);
          }

          _selectedEntityType = _newEntityType;
          NotifyPropertyChanged(() => SelectedEntityType);
        }

        NotifyPropertyChanged(() => NewEntityType);
      }
    }

		/// <summary>
		/// Choosing from the list writes the NewEntityType backing field directly, so the setter's
		/// add and remove logic is skipped.
		/// </summary>
		public string SelectedEntityType
    {
      get { return this._selectedEntityType; }
      set
      {
        _selectedEntityType = value;
        NotifyPropertyChanged(() => SelectedEntityType);
        _newEntityType = _selectedEntityType;
        NotifyPropertyChanged(() => NewEntityType);
      }
    }

    public bool HasChanges
    {
      get => _hasChanges;
      set
      {
        _hasChanges = value;
        NotifyPropertyChanged(() => HasChanges);
      }
    }

    /// <summary>
    /// OK is enabled only when no lookup and none of its properties report an error, the indexer
    /// has left no error, and at least one lookup has properties.
    /// </summary>
    public ICommand OkCommand
    {
      get
      {
        return _okCommand ??
               (_okCommand = new RelayCommand(() =>
               {
	               var lookup = new MultipleTypeLookupInfoModel();
                 // The default type name is stored only while UseDefaultType is on, so turning it
                 // off clears any saved default.
                 if (_useDefaultType && !string.IsNullOrEmpty(_selectedEntityType))
	                 lookup.DefaultTypeName = _selectedEntityType;

                 // Lookups without properties are dropped from the result, including error-flagged
                 // ones kept only for display.
                 IEnumerable<TypeLookupInfoModel> enabledLookups = _typeLookups.Where(tl => tl.HasProperties);
                 lookup.TypeLookups.AddRange(enabledLookups);

                 // Must run before _multipleTypeLookup is replaced, since it compares the new
                 // lookup against the one the dialog opened with.
                 this.CheckForChanges(lookup, _multipleTypeLookup);

                 _multipleTypeLookup = lookup;

                 DialogResult = true;
               },
                 () => _typeLookups.Any(tl => tl.HasError || tl.HasPropertyErrors) == false && string.IsNullOrEmpty(_error) && _typeLookups.Any(tl => tl.HasProperties), true));
      }
    }

    /// <summary>
    /// Removes a lookup only if it has HasError set, such as the ones InitializeView flags for
    /// types that are no longer configured; other lookups stay and can only be excluded on OK by
    /// having no properties.
    /// </summary>
    public ICommand DeleteTypeLookupCommand
    {
      get
      {
        return _deleteTypeLookupCommand ??
               (_deleteTypeLookupCommand = new RelayCommand((tl) =>
               {
                 if (tl is TypeLookupInfoModel typeLookup)
                 {
			             if (typeLookup.HasError)
				             _typeLookups.Remove(typeLookup);
		             }
               },
                 () => true, true));
      }
    }

    /// <summary>
    /// Adds a new property to each selected lookup. The first becomes the row shown in
    /// ItemProperties, and the copies in the other lookups are linked to it as aggregated
    /// properties, so one grid row stands for one property per selected lookup. The command is
    /// disabled while any selected lookup has an error.
    /// </summary>
    public ICommand AddPropertyCommand
    {
      get
      {
        return _addPropertyCommand ??
               (_addPropertyCommand = new RelayCommand(() =>
               {
		             if (_selectedTypeLookups.Count > 0)
		             {
			             // Each copy gets its own list of reserved names, so the rows do not share
			             // one collection.
			             PropertyInfoModel property = new PropertyInfoModel(_investigationCimPath, new ObservableCollection<string>(_reservedSystemPropertyNames), _allowedSystemProperties);
			             property.AvailableColumnNames = new ObservableCollection<string>(_availableColumnNames);
			             _selectedTypeLookups[0].Properties.Add(property);
			             _selectedTypeLookups[0].Refresh();
			             for (int i = 1; i < _selectedTypeLookups.Count; i++)
			             {
				             var propertyDuplicate = new PropertyInfoModel(_investigationCimPath, new ObservableCollection<string>(_reservedSystemPropertyNames), _allowedSystemProperties);
				             propertyDuplicate.AvailableColumnNames = new ObservableCollection<string>(_availableColumnNames);
				             _selectedTypeLookups[i].Properties.Add(propertyDuplicate);
				             _selectedTypeLookups[i].Refresh();
				             property.AddAggregatedProperty(propertyDuplicate);
			             }
                   // The row goes just before the placeholder. Because a selection is required
                   // here, OrganizeProperties has already run and added the placeholder, so Count
                   // - 1 is its index.
                   _itemProperties.Insert(_itemProperties.Count - 1, property);
                   // Subscribed here because OrganizeProperties subscribes only the rows it
                   // rebuilds.
                   property.PropertyChanged += PropertyInfoOnPropertyChanged;
                   AddedProperty = property;
                   // Lookups may have just gained their first property, so the summary and its
                   // warning are recomputed.
                   OrganizeSummaryItems();
                 }
               },
                 () => _selectedTypeLookups.Any(tl => tl.HasError) == false, true));
      }
    }

    /// <summary>
    /// Removes each selected non-placeholder row from the selected lookup that holds it, and
    /// removes its aggregated copies from their lookups.
    /// </summary>
    public ICommand DeletePropertiesCommand
    {
      get
      {
        return _deletePropertiesCommand ??
               (_deletePropertiesCommand = new RelayCommand(
                 () =>
                 {
	                 // Both lists are copied first, so removing rows from ItemProperties and the
	                 // lookups does not change the sequences being enumerated.
	                 var propertiesToDelete = _selectedProperties.ToList();

	                 var selectedLookups = _selectedTypeLookups.ToList();
	                 foreach (var propertyToDelete in propertiesToDelete.Where(prop => !prop.IsPlaceholder))
	                 {
		                 TypeLookupInfoModel matchingLookup = selectedLookups.FirstOrDefault(ph => ph.Properties.Contains(propertyToDelete));
		                 matchingLookup?.Properties.Remove(propertyToDelete);
                     matchingLookup?.Refresh();

		                 foreach (var aggregatedProperty in propertyToDelete.GetAggregatedProperties())
		                 {
			                 TypeLookupInfoModel aggregatedMatchingLookup = selectedLookups.FirstOrDefault(ph => ph.Properties.Contains(aggregatedProperty));
			                 aggregatedMatchingLookup?.Properties.Remove(aggregatedProperty);
                       aggregatedMatchingLookup?.Refresh();
		                 }

		                 // The links are cleared once the copies are gone, so the deleted row
		                 // holds no references to them.
		                 propertyToDelete.ClearAggregatedProperties();
		                 _itemProperties.Remove(propertyToDelete);
	                 }

		               _selectedProperties.Clear();

                   OrganizeSummaryItems();

	               },
                 () => _selectedProperties.Count > 0, true));
      }
    }

    /// <summary>
    /// Opens the expression builder for a row, seeded with its saved expression or, for a
    /// column-backed row, with a field reference. The command does nothing in test mode, and it
    /// also returns early when no data connection can be read for the catalog path.
    /// </summary>
    public ICommand OpenExpressionBuilderCommand
    {
      get
      {
        return _openExpressionBuilderCommand ?? (_openExpressionBuilderCommand = new RelayCommand(async (p) =>
        {
          if (FrameworkApplication.TestMode)
            return;

          if (p is PropertyInfoModel property)
          {            
            string title = Resources.Ltp_CustomExpressionTitle;
            string name = Resources.Ltp_DefaultExpressionName;
            string expression = string.Empty;
            ExpressionReturnType returnType = ExpressionReturnType.Default;
            if (property.ValueIsExpression && property.ExpressionInfo != null)
            {
              title = property.ExpressionInfo.Title;
              name = property.ExpressionInfo.Name;
              expression = property.ExpressionInfo.Expression;
              returnType = property.ExpressionInfo.ReturnType;
            }
            else if (property.ValueIsColumn && !string.IsNullOrEmpty(property.SourceColumnName))
              expression = $"{ArcadeFieldPrefix}['{property.SourceColumnName}']";

            var supportedEngines = new List<LabelExpressionEngine>()
            {
              LabelExpressionEngine.Arcade
            };

            CIMDataConnection selectedDataConnection;

            string dataConnectionXML = string.Empty;
            // The data connection XML comes from the item info when the catalog path resolves to
            // an item; otherwise the path is treated as a URL.
            ItemInfoValue? itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(_catalogPath);
            if (itemInfo.HasValue)
            {
              dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfo);
            }
            else
            {
              dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromUrlAsync(_catalogPath);
            }
            if (string.IsNullOrEmpty(dataConnectionXML))
              return;

            // Deserialization runs inside QueuedTask.Run; if it yields null, the dialog is not
            // shown.
            selectedDataConnection = await QueuedTask.Run(() =>
            {
              return XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionXML,false);
            });
            if (selectedDataConnection == null)
              return;

            var newViewModel = new BasicExpressionViewModel(expression, title, supportedEngines, LabelExpressionEngine.Arcade, false, false, false)
            {
              Name = name,
              DataConnection = selectedDataConnection,
              ExpressionReturnType = returnType
            };

            // The popup is modal, so the checks below run only after the user closes it.
            newViewModel.ExpressionType = ExpressionType.Annotation;
            var dlg = new ExpressionBuilderPopupViewModel(newViewModel);
            DialogManager.ShowDialog(dlg);
            
            if (dlg.DialogResult != null)
            {
              // Only an accepted dialog changes the row: the value source becomes the expression,
              // and the column name and fixed value are cleared so that only one source remains.
              if (dlg.DialogResult.Value)
              {
                var expressionInfo = new ExpressionInfoModel(newViewModel.Title, newViewModel.Name, newViewModel.Expression, newViewModel.ExpressionReturnType);
                property.ValueSource = PropertyValueSourceType.IsExpression;
                property.SourceColumnName = string.Empty;
                property.FieldValue = null;
                property.ExpressionInfo = expressionInfo;
                property.HasExpressionError = false;
              }
            }

            // Reached whether the dialog was accepted or cancelled, so column editing ends either
            // way.
            property.IsColumnEditing = false;
          }            
        }, () => true, true));
      }
    }

    public bool? DialogResult
    {
      get
      {
        return _dialogResult;
      }

      set
      {
        this.SetProperty(ref this._dialogResult, value, () => DialogResult);
      }
    }
    #endregion public properties

    #region private Methods

    /// <summary>
    /// Builds lookups for configured, non-generated types, filled from the saved lookup with the
    /// same name compared ignoring case; saved properties whose names are missing from that type's
    /// graph definitions are marked with an error.
    /// </summary>
    private void InitializeView()
    {
      // add entity types that are configured
      foreach (string entityType in _lookupEntities.Keys.Where(type => !type.Contains("*")))
      {
        // find type lookup for entity type from multiple type lookup
        TypeLookupInfoModel newLookupViewModel = new TypeLookupInfoModel() { TypeName = entityType };
        TypeLookupInfoModel existingTypeLookup = _multipleTypeLookup.TypeLookups.FirstOrDefault(tl => string.Equals(tl.TypeName, entityType, StringComparison.CurrentCultureIgnoreCase));
        if (existingTypeLookup is not null)
        {
          newLookupViewModel.Properties.AddRange(existingTypeLookup.Properties);
          // Check remaining properties
          foreach (var property in newLookupViewModel.Properties)
          {
            bool isMatch = _lookupEntities[entityType].Any(prop => string.Equals(prop.Name, property.Name, StringComparison.CurrentCultureIgnoreCase));
            if (isMatch==false)
            {
              // add error
              property.ErrorMessage = Resources.Ltp_PropertyNameNotValidMessage;
              property.HasError = true;
            }
        }
        }
        _typeLookups.Add(newLookupViewModel);
      }

      // Read properties for type lookup that are not configured anymore
      foreach (TypeLookupInfoModel typeLookup in _multipleTypeLookup.TypeLookups)
      {
        // A saved lookup whose type has no configured lookup is added empty with HasError set, so
        // it appears in the list and DeleteTypeLookupCommand can remove it.
        bool isMatch = _typeLookups.Any(tl => string.Equals(tl.TypeName, typeLookup.TypeName, StringComparison.CurrentCultureIgnoreCase));
        if (isMatch == false)
        {
	        // Need to capture all of the type lookups to preserve
	        var tl = new TypeLookupInfoModel() { TypeName = typeLookup.TypeName, HasError = true };
	        _typeLookups.Add(tl);
        }
      }

      // A saved default name that is not among the choices is added as a generated * entry. The
      // backing field is set directly, so the NewEntityType setter's removal of unconfigured
      // generated entries does not run.
      if (string.IsNullOrEmpty(_multipleTypeLookup.DefaultTypeName) == false)
      {
	      UseDefaultType = true;
        if (_availableEntityTypes.Contains(_multipleTypeLookup.DefaultTypeName, StringComparer.CurrentCultureIgnoreCase) == false)
        {
	        var tlName = _multipleTypeLookup.DefaultTypeName;
	        if (!tlName.StartsWith("*"))
		        tlName = "*" + tlName;
	        _availableEntityTypes.Add(tlName);
	        _selectedEntityType= tlName;
        }
		    else
        {
			    _selectedEntityType = _multipleTypeLookup.DefaultTypeName;
		    }
	      NotifyPropertyChanged(() => SelectedEntityType);
      }

      // Sorting is applied to the default collection view, so the grid lists lookups by TypeName
      // while _typeLookups keeps its insertion order.
      var view = CollectionViewSource.GetDefaultView(_typeLookups);
      view?.SortDescriptions.Add(new SortDescription() { PropertyName = "TypeName", Direction = ListSortDirection.Ascending });

      OrganizeSummaryItems();
    }

    /// <summary>
    /// Rebuilds the rows for the new selection, and shows the warning when nothing is selected.
    /// </summary>
    private void SelectedTypeLookups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OrganizeProperties();
      ShowTypeSelectionWarning = _selectedTypeLookups.Count == 0;
    }

    /// <summary>
    /// With one lookup selected, shows all its properties and clears old aggregation links. With
    /// several, shows a property of the first selected lookup only if every other selected lookup
    /// has an equal one under PropertiesAreEqual, and links those matches to it. Example: A holds
    /// Name from column N and Age, and B holds Name from column N, so one Name row linked to B's
    /// Name is shown.
    /// </summary>
    private void OrganizeProperties()
    {
      if (_selectedTypeLookups.Count > 0)
      {
        var multiList = _selectedTypeLookups.Select(tl => tl.Properties.ToList()).ToList();
        var newItemList = new List<PropertyInfoModel>();
        if (_selectedTypeLookups.Count == 1)
        {
          // single entity type: show all its fields
          newItemList.AddRange(multiList.SelectMany(pl => pl));
          newItemList.ForEach(prop => prop.ClearAggregatedProperties());
        }
        else
        {
          // show properties that all entity types have in common
          foreach (var sourceProperty in multiList[0])
          {
            var aggregatedProperties = new List<PropertyInfoModel>();
            for (int i = 1; i < multiList.Count; i++)
            {
              if (multiList[i] is not null)
              {
                PropertyInfoModel matchByName = multiList[i].FirstOrDefault(prop => PropertiesAreEqual(prop, sourceProperty));
                if (matchByName is null)
                {
                  // no match in entity type, so stop
                  aggregatedProperties.Clear();
                  break;
                }
                matchByName.ClearAggregatedProperties();
                aggregatedProperties.Add(matchByName);
              }
            }
            // Links from earlier selections are cleared first, so a row is linked only to copies
            // in the lookups that are selected now.
            sourceProperty.ClearAggregatedProperties();
            if (aggregatedProperties.Count > 0)
            {
              sourceProperty.AddAggregatedProperties(aggregatedProperties);
              newItemList.Add(sourceProperty);
            }
          }
        }

        // Handlers are removed from the old rows before the rebuild and attached to the new rows
        // afterwards, so a row that reappears is not subscribed twice.
        ManagePropertyChangeNotification(false);

        _itemProperties.Clear();

        _itemProperties.AddRange(newItemList);

        ManagePropertyChangeNotification(true);
      }
      // Also runs with an empty selection, so a placeholder row still exists for the grid.
      EnsurePropertiesPlaceHolder();
    }

    /// <summary>
    /// Lists the graph properties an edited row may be named after: all of the single selected
    /// type's properties, or those with the same name and type on every selected type, minus names
    /// used by other rows, unique by name and sorted. Selected lookups whose type has no lookup
    /// entity key add no definitions.
    /// </summary>
    private List<GraphPropertyInfoModel> GetCommonGraphProperties(PropertyInfoModel currentProperty)
    {
      List<GraphPropertyInfoModel> commonProperties = new List<GraphPropertyInfoModel>();
      if (_selectedTypeLookups.Count > 0)
      {
        var selectedEntityTypes = _selectedTypeLookups.ToList();
        List<List<GraphPropertyInfoModel>> multiProperties = new List<List<GraphPropertyInfoModel>>();

        var selectedPropertyNames = new List<string>();
        foreach (var tl in selectedEntityTypes)
        {
          if (_lookupEntities.TryGetValue(tl.TypeName, out List<GraphPropertyInfoModel> graphProperties))
          {
            multiProperties.Add(graphProperties);
          }

          // This runs once per selected lookup but records each row name only once; the edited
          // row's own name is left out so it stays selectable.
          foreach (var prop in _itemProperties.Where(prop => !prop.IsPlaceholder))
          {
            if (!selectedPropertyNames.Contains(prop.Name) && !string.Equals(prop.Name, currentProperty.Name))
              selectedPropertyNames.Add(prop.Name);
          }
        }

        List<GraphPropertyInfoModel> newItemList = new List<GraphPropertyInfoModel>();
        if (_selectedTypeLookups.Count == 1)
        {
          // single entity type: show all its fields
          newItemList.AddRange(multiProperties.SelectMany(pl => pl));
        }
        else
        {
          // show properties that all entity types have in common
          if (multiProperties.Count > 0)
          {
            foreach (var sourceProperty in multiProperties[0])
            {
              var aggregatedProperties = new List<GraphPropertyInfoModel>();
              for (int i = 1; i < multiProperties.Count; i++)
              {
                if (multiProperties[i] is not null)
                {
                  GraphPropertyInfoModel matchByName = multiProperties[i].FirstOrDefault(prop => PropertiesAreEqual(prop, sourceProperty));
                  if (matchByName is null)
                  {
                    // no match in entity type, so stop
                    aggregatedProperties.Clear();
                    break;
                  }
                  aggregatedProperties.Add(matchByName);
                }
              }
              if (aggregatedProperties.Count > 0)
              {
                newItemList.Add(sourceProperty);
              }
            }
          }
        }

        // Remove properties that are already selected
        foreach (var property in newItemList)
        {
          // Keeps only the first definition of each name and drops names that other rows already
          // use.
          if (!selectedPropertyNames.Contains(property.Name) && !commonProperties.Any(prop => string.Equals(prop.Name, property.Name)))
            commonProperties.Add(property);
        }
      }
      return commonProperties.OrderBy(prop => prop.Name).ToList();
    }

    /// <summary>
    /// The placeholder is appended at the end, which is where AddPropertyCommand expects to find
    /// it.
    /// </summary>
    private void EnsurePropertiesPlaceHolder()
    {
      if (_itemProperties.Any(prop => prop.IsPlaceholder) == false)
      {
	      PropertyInfoModel property = new PropertyInfoModel(_investigationCimPath, new ObservableCollection<string>(_reservedSystemPropertyNames), _allowedSystemProperties) { IsPlaceholder = true };
        _itemProperties.Insert(_itemProperties.Count, property);
      }
    }

    /// <summary>
    /// Rows are equal when their names match ignoring case, their field types match, and both take
    /// their value from the same kind of source with the same column name, fixed value or
    /// expression text. Example: two Age rows of one type that both read column AGE are equal; a
    /// column row and a fixed-value row never are. A null on either side gives false.
    /// </summary>
    private bool PropertiesAreEqual(PropertyInfoModel property1, PropertyInfoModel property2)
    {
      bool areEqual = false;
      if (property1 is not null && property2 is not null)
      {
        if (string.Equals(property1.Name, property2.Name, StringComparison.CurrentCultureIgnoreCase) && property1.FieldType == property2.FieldType)
        {
          if ((property1.ValueIsColumn && property2.ValueIsColumn && property1.SourceColumnName == property2.SourceColumnName)
                            || (property1.ValueIsValue && property2.ValueIsValue && object.Equals(property1.FieldValue, property2.FieldValue))
                            || (property1.ValueIsExpression && property2.ValueIsExpression && property1.ExpressionInfo.Expression == property2.ExpressionInfo.Expression))
            areEqual = true;
          else
            areEqual = false;
        }
        else
        {
          areEqual = false;
        }
      }
      return areEqual;
    }

    /// <summary>
    /// Here names are compared case-sensitively, unlike in the row overload, and only name and
    /// graph type are checked.
    /// </summary>
    private bool PropertiesAreEqual(GraphPropertyInfoModel property1, GraphPropertyInfoModel property2)
    {
      bool areEqual = false;
      if (property1 is not null && property2 is not null)
      {
        areEqual = string.Equals(property1.Name, property2.Name) && property1.Type == property2.Type;
      }
      return areEqual;
    }

    /// <summary>
    /// Lists the lookups that have properties, sorted by type name; the warning shows when none
    /// have any.
    /// </summary>
    private void OrganizeSummaryItems()
    {
      _summaryItems.Clear();

	    _summaryItems.AddRange(_typeLookups.Where(tl => tl.HasProperties).OrderBy(tl => tl.TypeName));
	    ShowSummaryWarning = _summaryItems.Count == 0;
    }

    private void ManagePropertyChangeNotification(bool subscribe)
    {
      if (subscribe)
      {
        foreach (var prop in _itemProperties)
        {
          prop.PropertyChanged += PropertyInfoOnPropertyChanged;
        }
      }
      else
      {
        foreach (var prop in _itemProperties)
        {
          prop.PropertyChanged -= PropertyInfoOnPropertyChanged;
        }
      }
    }

		private void PropertyInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
			if (sender is PropertyInfoModel propertyInfoModel)
      {
        switch (e.PropertyName)
        {
          // When name editing starts, the allowed names become the common graph properties whose
          // Geometry is SupportedMitaDorType.None, excluding the object ID property when one is
          // known.
          case nameof(PropertyInfoModel.IsNameEditing):
            if (propertyInfoModel.IsNameEditing)
            {
              _allowedPropertyNames.Clear();
              // get all the matching properties and only return the ones that are not the OID in the graph.
              var newTypeProperties = GetCommonGraphProperties(propertyInfoModel);
              if (newTypeProperties.Count > 0)
              {
                var allowedProperties = newTypeProperties.Where(gp => gp.Geometry == SupportedMitaDorType.None && _oidPropertyInfo is null
                  || gp.Geometry == SupportedMitaDorType.None && _oidPropertyInfo is not null && !string.Equals(gp.Name, _oidPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase)).ToList();
                _allowedPropertyNames.AddRange(allowedProperties.Select(prop => prop.Name));
              }
            }
            break;
          // A new name copies the field type from the graph property with exactly that name, when
          // there is one.
          case nameof(PropertyInfoModel.Name):
            {
                var newTypeProperties = GetCommonGraphProperties(propertyInfoModel);
                if (newTypeProperties.Count > 0 && !string.IsNullOrEmpty(propertyInfoModel.Name))
                {
                  GraphPropertyInfoModel matchByName = newTypeProperties.FirstOrDefault(prop => prop.Name == propertyInfoModel.Name);
                  if (matchByName is not null)
                    propertyInfoModel.FieldType = matchByName.Type;
                }
                // With several lookups selected, a property with the new name, compared ignoring
                // case, that is neither this row nor one of its linked copies is removed from its
                // lookup, so a lookup does not end up with two properties of the same name.
                if (_selectedTypeLookups.Count > 1)
                {
                  foreach (var tl in _selectedTypeLookups.ToList())
                  {
                    PropertyInfoModel matchByName = tl.Properties.FirstOrDefault(prop => string.Equals(propertyInfoModel.Name, prop.Name, StringComparison.CurrentCultureIgnoreCase) 
                                                                              && propertyInfoModel != prop && (propertyInfoModel.HasAggregatedProperties == false || propertyInfoModel.GetAggregatedProperties().Any(ap => ap == prop) == false));
                    if (matchByName is not null)
                      tl.Properties.Remove(matchByName);
                  }
                }
                break;
            }
          // Each time column editing starts, the row gets a fresh copy of the available column
          // names.
          case nameof(PropertyInfoModel.IsColumnEditing):
            if (propertyInfoModel.IsColumnEditing)
            {
              propertyInfoModel.AvailableColumnNames = new ObservableCollection<string>(_availableColumnNames);
            }
            break;
        }
        // Every lookup is refreshed after any handled or unhandled change, because an edit can
        // change the state of several lookups.
        _typeLookups.ForEach(tl =>
        {
	        tl.Refresh();
        });
			}
    }

    /// <summary>
    /// Reports no change only when both lookups have the same default name ignoring case and the
    /// same number of type lookups, and each type lookup in the first has a namesake in the second
    /// with the same property count and an equal property, under PropertiesAreEqual, for each of
    /// its own. Example: changing one column source counts as a change, while reordering properties
    /// does not.
    /// </summary>
    private void CheckForChanges(MultipleTypeLookupInfoModel lookup1, MultipleTypeLookupInfoModel lookup2)
    {
      bool noMatch = false;
      if (string.Equals(lookup1.DefaultTypeName,lookup2.DefaultTypeName,StringComparison.CurrentCultureIgnoreCase) && lookup1.TypeLookups.Count==lookup2.TypeLookups.Count)
      {
        foreach (var typeLookup in lookup1.TypeLookups)
        {
          var map = lookup2.TypeLookups.FirstOrDefault(tl => string.Equals(typeLookup.TypeName, tl.TypeName, StringComparison.CurrentCultureIgnoreCase));
          if (map is not null && typeLookup.Properties.Count == map.Properties.Count)
          {
            foreach (var prop1 in typeLookup.Properties)
            {
              bool found = map.Properties.FirstOrDefault(prop => PropertiesAreEqual(prop1, prop)) != null;
              if (found == false)
              {
                noMatch = true;
                break;
              }
            }
          }
          else
          {
            noMatch = true;
            break;
          }
          if (noMatch)
            break;
        }
      }
      else
      {
        noMatch = true;
      }

      this.HasChanges = noMatch;
    }
    #endregion private Methods

    #region IDataErrorInfo
    public string Error { get { return this._error; } }

    /// <summary>
    /// Validates only NewEntityType, and only while UseDefaultType is on; any other query resets
    /// _error to empty. A leading * is stripped before the name and keyword checks, so *Boat is
    /// checked as Boat.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        this._error = string.Empty;
        if (propertyName == "NewEntityType" && _useDefaultType)
        {
          if (string.IsNullOrEmpty(_newEntityType))
          {
            _error = Resources.Validation_EntityTypeEmpty;
          }
          else
          {
            // Remove generated entity type character to subsequent checks.
            string name = _newEntityType.StartsWith("*") ? _newEntityType[1..] : _newEntityType;
            if (Utilities.ValidateTypeName(name))
            {
              _error = Resources.Ltp_TypeNameNotValidMessage;
            }
            else if (KnowledgeGraphModule.KGService_IsSQLKeywordWithoutThreadCheck(name))
            {
              _error = Resources.Ltp_TypeNameKeywordWarning;
            }
          }
        }

        return _error;
      }
    }
    #endregion IDataErrorInfo
  }
}
