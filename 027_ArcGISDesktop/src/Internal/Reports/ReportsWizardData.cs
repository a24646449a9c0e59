using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Reports
{
  #region ReportsWizard Data
  internal class ReportsWizardSourceData : PropertyChangedBase
  {
    private MapMember _mapMember;
    private CIMDataConnection _dataConnection;
    private ReportRows _reportRows;
    private List<Tuple<string, object>> _groupingPropSet;
    private List<Tuple<string, object>> _sortingPropSet;
    private List<CIMReportElementFieldProperties> _statsProperties;
    private bool _fieldsChanged;
    private Dictionary<string, string> _customChartElementsData;
    private bool? _isTableSource;

    /// <summary>
    /// Capture fields from user selection
    /// </summary>
    private ObservableCollection<CIMReportField> _fields = new ObservableCollection<CIMReportField>();

    /// <summary>
    /// This is the query expression that was captured from the user for attribute filtering
    /// </summary>
    private string _queryExpression = string.Empty;
    /// <summary>
    /// record the field name type for grouping and sorting use
    /// </summary>
    private Dictionary<string, FieldType> _fieldTypeLookup = new Dictionary<string, FieldType>();
    private Dictionary<string, string> _fieldAliasLookup = new Dictionary<string, string>();

    /// <summary>
    /// This is the basic information about the source data chosen by the user, which is :
    /// MapMember, which could be either a MapFrame, or a File Geodatabase feature class or table
    /// A shapefile, or a Map Layer, either a simple feature sublayer or a group layer(if contains table, it will be ingored)
    /// </summary>
    internal ReportsWizardSourceData()
    {
      Initialize();
    }
    public MapMember MapMember
    {
      get { return _mapMember; }
      set
      {
        SetProperty(ref _mapMember, value, () => MapMember);
      }
    }
    public CIMDataConnection DataConnection
    {
      get { return _dataConnection; }
      set
      {
        SetProperty(ref _dataConnection, value, () => DataConnection);
      }
    }
    public ReportRows ReportRows
    {
      get { return _reportRows; }
      set
      {
        SetProperty(ref _reportRows, value, () => ReportRows);
      }
    }
    public void SetReportRows(string text)
    {
      // Only the exact "query rows" resource text selects Query. Any other text, including null,
      // falls back to AllRows.
      if (text == LocalResources.ReportRes.ReportDataQueryRows)
        ReportRows = Internal.Reports.ReportRows.Query;
      else
        ReportRows = Internal.Reports.ReportRows.AllRows;
    }
    public ObservableCollection<CIMReportField> Fields
    {
      get { return _fields; }
      set { SetProperty(ref _fields, value, () => Fields); }
    }

    /// <summary>
    /// Grouping property set
    /// </summary>
    public List<Tuple<string, object>> GroupingPropSet
    {
      get { return _groupingPropSet; }
      set
      {
        SetProperty(ref _groupingPropSet, value, () => GroupingPropSet);
      }
    }

    /// <summary>
    /// Does this source have grouping properties set?
    /// </summary>
    public bool HasGroups
    {
      // A null set counts as having no groups.
      get { return (_groupingPropSet?.Count > 0) ? true : false; }
    }

    /// <summary>
    /// Sorting property set
    /// </summary>
    public List<Tuple<string, object>> SortingPropSet
    {
      get { return _sortingPropSet; }
      set
      {
        SetProperty(ref _sortingPropSet, value, () => SortingPropSet);
      }
    }

    /// <summary>
    /// Stats property set, from which CIMReportElementFieldProperties will be created
    /// </summary>
    public List<CIMReportElementFieldProperties> StatsProperties
    {
      get { return _statsProperties; }
      set
      {
        SetProperty(ref _statsProperties, value, () => StatsProperties);
      }
    }

    #region Fields

    /// <summary>
    /// Query expression
    /// </summary>
    public string QueryExpression
    {
      get { return _queryExpression; }
      set
      {
        SetProperty(ref _queryExpression, value, () => QueryExpression);
      }
    }

    /// <summary>
    /// Field type
    /// </summary>
    public Dictionary<string, FieldType> FieldTypeLookup
    {
      get { return _fieldTypeLookup; }
      set
      {
        // A null value clears the current dictionary instead of replacing it, so FieldTypeLookup
        // is never null and existing references stay valid.
        if (value == null)
          _fieldTypeLookup.Clear();
        else
          SetProperty(ref _fieldTypeLookup, value, () => FieldTypeLookup);
      }
    }
    public Dictionary<string, string> FieldAliasLookup
    {
      get { return _fieldAliasLookup; }
      set
      {
        // Same rule as FieldTypeLookup: a null value empties the dictionary in place and
        // FieldAliasLookup never becomes null.
        if (value == null)
          _fieldAliasLookup.Clear();
        else
          SetProperty(ref _fieldAliasLookup, value, () => FieldAliasLookup);
      }
    }
    #endregion

    #region Event
    public IReportWizardUpdate UpdatePage { get; set; }
    public bool FieldsChanged
    {
      get { return _fieldsChanged; }
      set { SetProperty(ref _fieldsChanged, value, () => FieldsChanged); }
    }
    #endregion

    #region Report Layout Customization Info
    /// <summary>
    /// Layout Customization Information
    /// Relaet Name
    /// </summary>
    private string _relateName = string.Empty;
    public string RelateName
    {
      get { return _relateName; }
      set
      {
        SetProperty(ref _relateName, value, () => RelateName);
      }
    }
    /// <summary>
    /// Custom Fields
    /// </summary>
    private List<TokenFieldItem> _customFields = new List<TokenFieldItem>();
    public List<TokenFieldItem> CustomFields
    {
      get { return _customFields; }
      set
      {
        SetProperty(ref _customFields, value, () => CustomFields);
      }
    }

    public Dictionary<string, string> CustomChartElementsData
    {
      get { return _customChartElementsData; }
      set { SetProperty(ref _customChartElementsData, value, () => CustomChartElementsData); }
    }
    #endregion

    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize()
    {
      //rather than creating a new object, remove the exising one to keep the binding valid
      _mapMember = null;
      _dataConnection = null;
      _reportRows = Internal.Reports.ReportRows.AllRows;
      if (_fields != null)
        _fields.Clear();
      else
        _fields = new ObservableCollection<CIMReportField>();
      _groupingPropSet = null;
      _sortingPropSet = null;
      _statsProperties = null;
      _fieldTypeLookup.Clear();
      _fieldAliasLookup.Clear();
      _queryExpression = string.Empty;
      _fieldsChanged = false;
      if (_customFields != null)
        _customFields.Clear();
      else
        _customFields = new List<TokenFieldItem>();
      // Drops the cached table check so it is worked out again for the next source.
      _isTableSource = null;
      
    }

    public void Notify(string property)
    {
      NotifyPropertyChanged(property);
    }

    /// <summary>
    /// Loads from MapMember when it is set, otherwise from DataConnection. With neither set, the
    /// field list ends up empty.
    /// </summary>
    public async Task LoadFieldsAsync(Action<ReportWizardFieldViewModel> fieldAddedAction)
    {
      FieldDescription[] fieldDescs = null;
      if (MapMember != null)
      {
        fieldDescs = await FieldUtilities.GetFieldDescriptionsAsync(MapMember, true);
      }
      else if (DataConnection != null)
      {
        fieldDescs = await FieldUtilities.GetFieldDescriptionsAsync(DataConnection);
      }
      InitializeFields(fieldDescs, fieldAddedAction);
    }

    /// <summary>
    /// Synchronous counterpart of LoadFieldsAsync, with the same source priority and the same empty
    /// result when no source is set.
    /// </summary>
    public void LoadFields(Action<ReportWizardFieldViewModel> fieldAddedAction)
    {
      FieldDescription[] fieldDescs = null;
      if (MapMember != null)
      {
        fieldDescs = FieldUtilities.GetFieldDescriptions(MapMember, true);
      }
      else if (DataConnection != null)
      {
        fieldDescs = FieldUtilities.GetFieldDescriptions(DataConnection);
      }
      InitializeFields(fieldDescs, fieldAddedAction);
    }

    /// <summary>
    /// Rebuilds Fields and both lookups from scratch. A null array leaves all three empty. The
    /// callback, when given, receives one view model for each field that is kept.
    /// </summary>
    internal void InitializeFields(FieldDescription[] fieldDescs, Action<ReportWizardFieldViewModel> fieldAddedAction)
    {
      #region Init
      // Clears the existing collection instead of replacing it, so bindings to Fields stay
      // attached to the same instance.
      this.Fields.Clear();
      this.FieldTypeLookup.Clear();
      this.FieldAliasLookup.Clear();
      #endregion

      #region Remove Shape, Blob and Raster fields and then Add to collection and dictionary
      if (fieldDescs != null)
      {
        // Order counts only the fields that are kept, so FieldOrder stays contiguous from 0 even
        // when some descriptions are skipped.
        int order = 0;
        //remove the existing shape field
        foreach (var fieldDesc in fieldDescs)
        {
          if (fieldDesc == null)
            continue;
          // Geometry, Blob and Raster fields can't be shown as report columns, so they never enter
          // Fields or either lookup.
          if (fieldDesc.Type == FieldType.Geometry || fieldDesc.Type == FieldType.Blob || fieldDesc.Type == FieldType.Raster)
            continue;
          // The type lookup doubles as the set of names already added. When the source reports
          // duplicate names, only the first one is kept.
          if (FieldTypeLookup.ContainsKey(fieldDesc.Name))//if this field already exist, skip
            continue;
          var reportField = new CIMReportField() { IsVisible = fieldDesc.IsVisible, Name = fieldDesc.Name, FieldOrder = order++ };
          this.Fields.Add(reportField);
          FieldTypeLookup[fieldDesc.Name] = fieldDesc.Type;
          FieldAliasLookup[fieldDesc.Name] = fieldDesc.Alias;
          //provide field name along with alias for both page1 and page2
          if (fieldAddedAction != null)
          {
            var reportWizardField = new ReportWizardFieldViewModel()
            {
              FieldName = fieldDesc.Name,
              Alias = fieldDesc.Alias,
              Type = fieldDesc.Type,
              IsSelected = fieldDesc.IsVisible
            };
            fieldAddedAction(reportWizardField);
          }
        }
      }
      #endregion

      // Clearing and adding to the collection doesn't raise PropertyChanged for Fields, so one
      // notification is raised after the whole rebuild.
      NotifyPropertyChanged(() => Fields);//manual notify
    }

    /// <summary>
    /// Update FieldCollection, if data source switched
    /// </summary>
    public async Task UpdateFields(Action<ReportWizardFieldViewModel> fieldAddedAction)
    {
      // Merges the new source's fields into the existing list instead of rebuilding it, so the
      // visibility and order the user chose for surviving fields are kept. When neither a
      // MapMember nor a DataConnection is set, nothing is removed or added.
      FieldDescription[] fieldDscs = null;
      if (MapMember != null)
      {
        fieldDscs = await FieldUtilities.GetFieldDescriptionsAsync(MapMember, true);
      }
      else if (DataConnection != null)
      {
        fieldDscs = await FieldUtilities.GetFieldDescriptionsAsync(DataConnection);
      }
      if (fieldDscs != null)
      {
        //remove the removed fields
        List<CIMReportField> currentFields = Fields.ToList();
        List<FieldDescription> newFields = fieldDscs.ToList();
        // Iterates over a snapshot because Fields is modified inside the loop. Enumerating the
        // ObservableCollection directly while removing from it would throw.
        foreach (var existingField in currentFields)
        {
          // Fields are matched by name only. A field that keeps its name but changes type or alias
          // keeps its old entries in both lookups.
          var correspondingNewField = newFields.FirstOrDefault(x => x.Name == existingField.Name);
          if (correspondingNewField == null)
          {
            Fields.Remove(existingField);
            FieldTypeLookup.Remove(existingField.Name);
            FieldAliasLookup.Remove(existingField.Name);
            _fieldsChanged = true;
          }
          else
          {
            // Removing each matched description here leaves newFields holding only the
            // descriptions that the current field list does not have yet. The loop below adds
            // exactly those.
            newFields.Remove(correspondingNewField);
          }
        }
        //reset field order
        foreach (CIMReportField reportField in Fields)
        {
          // Renumbers the surviving fields after removals so FieldOrder matches each field's
          // position again, with no gaps. For example, removing the second of four fields leaves
          // orders 0, 1, 2.
          reportField.FieldOrder = Fields.IndexOf(reportField);
        }
        #region Remove Shape, Blob and Raster fields and then Add to collection and dictionary
        //add the new fields
        foreach (FieldDescription fieldDesc in newFields)
        {
          if (fieldDesc == null)
            continue;
          if (fieldDesc.Type == FieldType.Geometry || fieldDesc.Type == FieldType.Blob || fieldDesc.Type == FieldType.Raster)
            continue;
          if (FieldTypeLookup.ContainsKey(fieldDesc.Name))//if this field already exist, skip
            continue;
          // Fields picked up from a changed source start hidden and unselected, so switching the
          // source never adds columns to the report on its own.
          var reportField = new CIMReportField() { IsVisible = false, Name = fieldDesc.Name, FieldOrder = Fields.Count() };
          this.Fields.Add(reportField);
          FieldTypeLookup[fieldDesc.Name] = fieldDesc.Type;
          FieldAliasLookup[fieldDesc.Name] = fieldDesc.Alias;
          //provide field name along with alias for both page1 and page2
          if (fieldAddedAction != null)
          {
            var reportWizardField = new ReportWizardFieldViewModel()
            {
              FieldName = fieldDesc.Name,
              Alias = fieldDesc.Alias,
              Type = fieldDesc.Type,
              IsSelected = false
            };
            fieldAddedAction(reportWizardField);
          }
          // Set on the backing field, so no change notification is raised for FieldsChanged.
          // Listeners learn of the update only through the Fields notification at the end.
          _fieldsChanged = true;
        }
        #endregion
      }

      NotifyPropertyChanged(() => Fields);//manual notify
    }

    /// <summary>
    /// A MapMember source takes priority. Only the three listed connection types become a
    /// DataConnection. Any other source, or a null item, clears both, and RelateName then becomes
    /// null.
    /// </summary>
    public void UpdateDataSource(ReportSourceItem sourceItem)
    {
      MapMember mapMember = null;
      CIMDataConnection dataConnection = null;
      string relateName = sourceItem?.RelateName;

      if (sourceItem?.Source is ArcGIS.Desktop.Mapping.MapMember)
      {
        dataConnection = null;
        mapMember = sourceItem.Source as ArcGIS.Desktop.Mapping.MapMember;
      }
      else if (sourceItem?.Source is CIMStandardDataConnection ||
              sourceItem?.Source is CIMFeatureDatasetDataConnection ||
              sourceItem?.Source is CIMAGSServiceConnection)
      {
        mapMember = null;
        dataConnection = sourceItem.Source as CIMDataConnection;
      }
      else
      {
        mapMember = null;
        dataConnection = null;
      }

      // Assigns only on a real change to avoid raising needless property notifications.
      if (mapMember != MapMember)
      {
        MapMember = mapMember;
      }

      if (dataConnection != DataConnection)
      {
        DataConnection = dataConnection;
      }

      if (relateName != RelateName)
      {
        RelateName = relateName;
      }

      // The geometry check depends on the source, so the cached answer is dropped whenever the
      // source may have changed.
      _isTableSource = null;
    }

    /// <summary>
    /// Result is cached until UpdateDataSource or Initialize resets it. A source whose geometry
    /// type is mitaDorNull counts as a table.
    /// </summary>
    internal async Task<bool> IsTableSource()
    {
      if (_isTableSource.HasValue)
      {
        return _isTableSource.Value;
      }

      var geoType = await ReportUtilities.GetReportSourceGeometryType(
        new ReportDataSource(MapMember, DataConnection, string.Empty, false, null));

      // Caches the answer so later calls return without querying the source again.
      _isTableSource = geoType == mitaDorType.mitaDorNull;

      return _isTableSource.Value;
    }


    /// <summary>
    /// The data fields
    /// </summary>
    /// <returns></returns>
    public async Task<List<ReportWizardFieldViewModel>> GetDataFields()
    {
      var fields = new List<ReportWizardFieldViewModel>();

      // if the fields are empty, try to load them
      if (Fields == null || Fields.Count <= 0)
        await LoadFieldsAsync(null);

      // if the fields are still empty, return
      if (Fields == null)
        return fields;

      foreach (var f in Fields)
      {
        // skip the non-visible fields
        if (!f.IsVisible)
          continue;

        string alias = string.Empty;
        // TryGetValue sets the out value to null when the name is missing, so alias can be null
        // here. A missing type gives the default FieldType.
        FieldAliasLookup.TryGetValue(f.Name, out alias);
        FieldType fieldType;
        FieldTypeLookup.TryGetValue(f.Name, out fieldType);

        var field = new ReportWizardFieldViewModel()
        {
          FieldName = f.Name,
          Alias = alias,
          Type = fieldType
        };

        fields.Add(field);
      }

      return fields;
    }
  }

  //Custom Templates Tag Field Info
  internal struct TokenFieldItem
  {
    public long TokenFieldIndex { get; set; }
    public TemplateFieldCategory TokenFieldCategory { get; set; }
    public string SourceFieldName { get; set; }

    public TokenFieldItem()
    {
      // -9999 marks an item whose token field index has not been assigned.
      TokenFieldIndex = -9999;
      TokenFieldCategory = TemplateFieldCategory.Any;
      SourceFieldName = null;
    }
  }

  //-------------Wizard Popup Page----Page Element Extension Info-------------------------

  /// <summary>
  /// Custom args to be passed for the event
  /// </summary>
  internal class ExtendedDictionaryEventArgs : EventArgs
  {

    public ExtendedDictionaryEventArgs(string sourceSectionName)
    {
      SourceSectionName = sourceSectionName;
    }

    public string SourceSectionName { get; set; }
  }

  /// <summary>
  /// A Dictionary that can raise ValueChanged. The event fires only when NotifyValueChanged is
  /// called, not on Add, Remove or indexer writes.
  /// </summary>
  internal class ExtendedDictionary<Tkey, Tvalue> : Dictionary<Tkey, Tvalue>
  {
    //-----------Create Event ----------------
    public event EventHandler ValueChanged;
    //-----------End Event---------------------

    public ExtendedDictionary() : base() { }

    /// <summary>
    /// The string is passed to handlers as SourceSectionName in ExtendedDictionaryEventArgs.
    /// Handlers must cast the args to read it.
    /// </summary>
    public void NotifyValueChanged(string value)
    {
      ValueChanged?.Invoke(this, new ExtendedDictionaryEventArgs(value));
    }

  }

  /// <summary>
  /// ReportsWizardData for store global report wizard data
  /// </summary>
  internal class ReportsWizardData : PropertyChangedBase
  {
    private Map _activeMap;
    private CIMPage _page;
    private string _reportName = string.Empty;

    private string _reportStyle = string.Empty;
    private ReportWizardMode _wizardMode;
    //System and Custom Report Templates Data
    private ReportTemplate _systemTemplate;
    private ReportTemplate _customTemplate;
    private bool _isGroupingTemplate;
    private bool _isLabelTemplate;
    private ReportsWizardSourceData _systemTemplateData;
    private ExtendedDictionary<string, ReportsWizardSourceData> _customTemplateDataList = new ExtendedDictionary<string, ReportsWizardSourceData>();
    private Dictionary<string, MapProjectItem> _customMapElementsData;
    private Dictionary<string, Item> _customSupplementalPagesData;
    private List<ReportCustomTemplateDataSourceInfo> _customTemplatesInfo = new List<ReportCustomTemplateDataSourceInfo>();
    private List<string> _customTemplateSupplementalPagesInfo = new List<string>();
    private bool _isCustomTemplate;

    internal ReportsWizardData()
    {
      Initialize();
    }

    /// <summary>
    /// Name of the report
    /// </summary>
    public string ReportName
    {
      get { return _reportName; }
      set
      {
        SetProperty(ref _reportName, value, () => ReportName);
      }
    }

    /// <summary>
    /// Active map from which the data are collected. The value will be :
    /// null, if no map document is opened
    /// A Map, if a map document is opened and there's an active map in the CurrentView
    /// </summary>
    public Map ActiveMap
    {
      get { return _activeMap; }
      set
      {
        SetProperty(ref _activeMap, value, () => ActiveMap);
      }
    }
    /// <summary>
    /// The page collecting information from user
    /// </summary>
    public CIMPage Page
    {
      get { return _page; }
      set
      {
        SetProperty(ref _page, value, () => Page);
      }
    }
    public void Notify(string property)
    {
      NotifyPropertyChanged(property);
    }
    /// <summary>
    /// The report style collected from user's selection
    /// </summary>
    public string ReportStyle
    {
      get { return _reportStyle; }
      set
      {
        SetProperty(ref _reportStyle, value, () => ReportStyle);
      }
    }

    public ReportTemplate SystemTemplate
    {
      get { return _systemTemplate; }
      set
      {
        // The template is stored first, and then both flags are derived from it. A null template
        // clears both flags.
        SetProperty(ref _systemTemplate, value, () => SystemTemplate);
        if (_systemTemplate != null)
        {
          IsGroupingTemplate = _systemTemplate.IsGrouping;
          IsLabelTemplate = _systemTemplate.IsLabel;
        }
        else
        {
          IsGroupingTemplate = false;
          IsLabelTemplate = false;
        }
      }
    }
    public ReportTemplate CustomTemplate
    {
      get { return _customTemplate; }
      set { SetProperty(ref _customTemplate, value, () => CustomTemplate); }
    }

    public bool IsGroupingTemplate
    {
      get { return _isGroupingTemplate; }
      set
      {
        SetProperty(ref _isGroupingTemplate, value, () => IsGroupingTemplate);
      }
    }
    public bool IsLabelTemplate
    {
      get { return _isLabelTemplate; }
      set
      {
        SetProperty(ref _isLabelTemplate, value, () => IsLabelTemplate);
      }
    }

    public ReportWizardMode WizardMode
    {
      get { return _wizardMode; }
      set
      {
        SetProperty(ref _wizardMode, value, () => WizardMode);
      }
    }
    public IReportWizardUpdate UpdatePage { get; set; }
    public bool IsCustomTemplate
    {
      get { return _isCustomTemplate; }
      set { SetProperty(ref _isCustomTemplate, value, () => IsCustomTemplate); }
    }

    /// <summary>
    /// Repot System Tempate Data
    /// </summary>
    public ReportsWizardSourceData SystemTemplateData
    {
      get { return _systemTemplateData; }
      set
      {
        SetProperty(ref _systemTemplateData, value);
      }
    }
    /// <summary>
    /// Report Custom Template Data Dictionary
    /// </summary>
    public ExtendedDictionary<string, ReportsWizardSourceData> CustomTemplateDataList
    {
      get { return _customTemplateDataList; }
      set { SetProperty(ref _customTemplateDataList, value, () => CustomTemplateDataList); }
    }
    /// <summary>
    /// Map Dictionary to cache all current map element items in the map view for custom report element
    /// </summary>
    public Dictionary<string, MapProjectItem> CustomMapElementsData
    {
      get { return _customMapElementsData; }
      set { SetProperty(ref _customMapElementsData, value, () => CustomMapElementsData); }
    }
    /// <summary>
    /// Map Dictionary to cache all current supplemental page items for custom report page
    /// </summary>
    public Dictionary<string, Item> CustomSupplementalPagesData
    {
      get { return _customSupplementalPagesData; }
      set { SetProperty(ref _customSupplementalPagesData, value, () => CustomSupplementalPagesData); }
    }
    /// <summary>
    /// List for all of the cutom template data info from the current report for custom template editting
    /// </summary>
    public List<ReportCustomTemplateDataSourceInfo> CustomTemplateInfoList
    {
      get { return _customTemplatesInfo; }
      set { SetProperty(ref _customTemplatesInfo, value, () => CustomTemplateInfoList); }
    }
    /// <summary>
    /// List for all of the cutom template supplemental page info from the current report
    /// </summary>
    public List<string> CustomTemplateSupplementalPagesInfo
    {
      get { return _customTemplateSupplementalPagesInfo; }
      set { SetProperty(ref _customTemplateSupplementalPagesInfo, value, () => CustomTemplateSupplementalPagesInfo); }
    }

    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize()
    {
      _reportName = string.Empty;
      _reportStyle = string.Empty;
      _wizardMode = ReportWizardMode.NewReport;
      IsCustomTemplate = false;
      IsGroupingTemplate = false;
      IsLabelTemplate = false;
      _systemTemplateData = null;
      // Cleared in place so existing references to these collections stay valid.
      _customTemplateDataList.Clear();
      _customTemplatesInfo.Clear();
      _customTemplateSupplementalPagesInfo.Clear();
    }
  }

  #endregion
}
