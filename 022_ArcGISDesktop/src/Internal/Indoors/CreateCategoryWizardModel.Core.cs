/*
 * Holds the state of a multi-page wizard that builds an indoors category from a map feature layer
 * and adds it to a group through the category manager. InitializeData subscribes to group and map
 * events and reads the active map's floor-aware settings, UnhookGroupEvents removes those
 * subscriptions, and Reset clears the page data so the wizard can run again. GetFieldInfos needs
 * SelectedLayer set first and fills the field list. CreateDefaultIcons renders the three icon
 * images that AddCategoryToIndoorsPropertiesAsync later turns into GDI handles, so icons must
 * exist before the category is added. Views listen for change notifications, some of them raised
 * under names such as "ClearIcons", "DefaultIcons" and "Groups" that match no property.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Field = ArcGIS.Core.Data.Field;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Shared by the wizard pages: each page writes its choices into these properties and the final
  /// step reads them all to build one IndoorsCategory.
  /// </summary>
  public class CreateCategoryWizardModel : PropertyChangedBase, ICreateCategoryWizardModel
  {
    public const int MaxLengthName = 255;

    /// <summary>
    /// Becomes true only at the end of the try block in InitializeData, so it stays false if any
    /// subscription or the floor-aware check throws synchronously.
    /// </summary>
    protected bool _isWizardInitialized = false;

    ICreateCategoryWizardDependencyModel _externalCategoryWizardDependencyModel;

    CreateCategoryWizardPageViewModelBase _currentPage;
    private string _categoryName = string.Empty;
    private string _suggestedGroup = string.Empty;

    private FeatureLayer _selectedLayer;
    private string _featureServiceLayerURL = string.Empty;
    private string _dynamicServiceLayerURL = string.Empty;
    /// <summary>
    /// -1 means no map service sublayer; the category gets map service settings only when this
    /// differs from -1 and DynamicServiceLayerURL is non-empty.
    /// </summary>
    private Int32 _dynamicServiceSublayerId = -1;
    private string _dynamicServiceSublayerURI = string.Empty;

    private GroupId _groupName;

    /// <summary>
    /// Filter text used as the category's FilterExpression; the RendererExpression setter
    /// overwrites it, while the Expression setter changes only this value, so a later edit can
    /// diverge from the renderer expression.
    /// </summary>
    private string _expression = string.Empty;
    private string _rendererExpression = string.Empty;
    /// <summary>
    /// Filled by GetFieldInfos with fields of the supported types only; cleared at the start of
    /// each GetFieldInfos call and by Reset.
    /// </summary>
    private List<FieldNameInfo> _fieldInfos = new List<FieldNameInfo>();
    /// <summary>
    /// Set from the OID-typed field found by GetFieldInfos and exposed read-only; only Reset clears
    /// it.
    /// </summary>
    private string _oidFieldName = string.Empty;
    private bool _hasDisplayField = false;
    private string _displayFieldName = string.Empty;
    private string _subtitleFieldName = string.Empty;
    private List<string> _searchFields = new List<string>();
    private string _suggestionTemplate = string.Empty;

    private string _lowResIconName = string.Empty;
    private ImageSource _lowResImageSource;
    private string _mediumResIconName = string.Empty;
    private ImageSource _mediumResImageSource;
    private string _highResIconName = string.Empty;
    private ImageSource _highResImageSource;

    /// <summary>
    /// Point is the default; every assignment through GeometryType discards the current icons.
    /// </summary>
    private mitaDorType _geometryType = mitaDorType.mitaDorPoint;

    /// <summary>
    /// Matches the seven WorkOrder*Field properties below, from WorkOrderIdField to
    /// WorkOrderAssignedToField.
    /// </summary>
    public const Int32 NumberWorkOrderFields = 7;

    /// <summary>
    /// Recomputed by the floor-aware helpers at the end of this class from the active map's
    /// definition.
    /// </summary>
    private bool _mapHasFloorAwareProperties = false;

    private UserControl _wizardContent;


    /// <summary>
    /// Field choices made on the wizard pages; a null value, an empty name or the resource None
    /// text each mean that no field was chosen, and AddCategoryToIndoorsPropertiesAsync then leaves
    /// that category property unset.
    /// </summary>
    public FieldNameInfo UniqueIdField { get; set; }
    public FieldNameInfo SubtitleField { get; set; }
    public FieldNameInfo DisplayField { get; set; }
    public FieldNameInfo FacilityIdField { get; set; }
    public FieldNameInfo FacilityNameField { get; set; }
    public FieldNameInfo LevelIdField { get; set; }
    public FieldNameInfo LevelNameField { get; set; }
    public FieldNameInfo LevelNumberField { get; set; }
    public FieldNameInfo LevelVerticalOrderField { get; set; }
    public FieldNameInfo WorkOrderIdField { get; set; }
    public FieldNameInfo WorkOrderTitleField { get; set; }
    public FieldNameInfo WorkOrderPriorityField { get; set; }
    public FieldNameInfo WorkOrderStatusField { get; set; }
    public FieldNameInfo WorkOrderCreatedDateField { get; set; }
    public FieldNameInfo WorkOrderCreatedByField { get; set; }
    public FieldNameInfo WorkOrderAssignedToField { get; set; }

    #region Constructors

    /// <summary>
    /// Falls back to a new CreateCategoryWizardDependencyModel when no dependency model is passed,
    /// so callers only pass one to substitute their own.
    /// </summary>
    public CreateCategoryWizardModel(ICreateCategoryWizardDependencyModel externalWizardDepClass = null)
    {
      if (externalWizardDepClass == null)
        _externalCategoryWizardDependencyModel = new CreateCategoryWizardDependencyModel();
      else
        _externalCategoryWizardDependencyModel = externalWizardDepClass;
    }

    #endregion

    /// <summary>
    /// Must be paired with UnhookGroupEvents when the wizard closes. SetFloorAwareMapProperty is
    /// async void and is not awaited, so the wizard can be flagged initialized before
    /// MapHasFloorAwareProperties has been computed.
    /// </summary>
    public void InitializeData(string suggestedGroup = "")
    {
      try
      {
        //hook the events into the group manager
        AddGroupEvent.Subscribe(OnGroupsChanged);
        RemoveGroupEvent.Subscribe(OnGroupsChanged);
        UpdateGroupEvent.Subscribe(OnGroupsChanged);
        RemoveGroupsEvent.Subscribe(OnGroupsChanged);
        RenameCategoryEvent.Subscribe(OnGroupsChanged);
        BulkCategoryChangesEvent.Subscribe(OnGroupsChanged);

        //hook the events for the map
        MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged);
        ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);

        // SuggestedGroup raises no change notification, so pages must read it after this call.
        SuggestedGroup = suggestedGroup;

        //check the active map for floor aware properties
        SetFloorAwareMapProperty();

        _isWizardInitialized = true;
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
      }
    }

    /// <summary>
    /// Removes exactly the eight handlers added in InitializeData: six group and category events
    /// plus the map property and active map view events.
    /// </summary>
    public void UnhookGroupEvents()
    {
      AddGroupEvent.Unsubscribe(OnGroupsChanged);
      RemoveGroupEvent.Unsubscribe(OnGroupsChanged);
      UpdateGroupEvent.Unsubscribe(OnGroupsChanged);
      RemoveGroupsEvent.Unsubscribe(OnGroupsChanged);
      RenameCategoryEvent.Unsubscribe(OnGroupsChanged);
      BulkCategoryChangesEvent.Unsubscribe(OnGroupsChanged);

      //unhook the events for the map
      MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);

    }

    /// <summary>
    /// Clears page data but keeps SelectedLayer, CategoryName, GroupName, GeometryType,
    /// DynamicServiceSublayerURI and MapHasFloorAwareProperties. A true argument also raises an
    /// "ActiveMap" notification so views can react to the map switch.
    /// </summary>
    public void Reset(bool activeMapChanged = false)
    {
      //clear out any page dependent data
      FeatureServiceLayerURL = string.Empty;
      DynamicServiceLayerURL = string.Empty;
      DynamicServiceSublayerId = -1;
      SuggestedGroup = string.Empty;

      // The list is cleared in place without a FieldInfos notification; GetFieldInfos raises that
      // notification when it repopulates.
      _fieldInfos.Clear();
      Expression = string.Empty;
      RendererExpression = string.Empty;
      // Clears the current list object in place rather than replacing it, so any holder of the
      // same list reference sees it empty.
      SearchFields.Clear();
      SuggestionTemplate = string.Empty;

      //reset the field information at the end of the process
      _oidFieldName = string.Empty;
      HasDisplayField = false;
      DisplayFieldName = string.Empty;
      SubtitleFieldName = string.Empty;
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

      //reset the icons
      LowResIconName = string.Empty;
      LowResImageSource = null;
      MediumResIconName = string.Empty;
      MediumResImageSource = null;
      HighResIconName = string.Empty;
      HighResImageSource = null;
      // "ClearIcons" is not a property name; listeners react to the name itself to drop their
      // displayed previews.
      NotifyPropertyChanged("ClearIcons");

      if (activeMapChanged)
        NotifyPropertyChanged("ActiveMap");
    }

    #region ICreateCategoryModel Members

    public UserControl WizardContent
    {
      get { return _wizardContent; }
      set { _wizardContent = value; }
    }

    public CreateCategoryWizardPageViewModelBase CurrentPage
    {
      get { return _currentPage; }
      set { _currentPage = value; }
    }

    public bool IsWizardInitialized
    {
      get { return _isWizardInitialized; }
    }

    /// <summary>
    /// GetFieldInfos reads the backing field directly, so a layer set here takes effect on the next
    /// GetFieldInfos call.
    /// </summary>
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

    public Int32 DynamicServiceSublayerId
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

    public mitaDorType GeometryType
    {
      get { return _geometryType; }
      set
      {
        // Icons are cleared on every assignment, even if the value is unchanged, because previews
        // rendered for one geometry type do not fit another.
        SetProperty(ref _geometryType, value, () => GeometryType);

        LowResIconName = string.Empty;
        LowResImageSource = null;
        MediumResIconName = string.Empty;
        MediumResImageSource = null;
        HighResIconName = string.Empty;
        HighResImageSource = null;
        NotifyPropertyChanged("ClearIcons");
      }
    }

    /// <summary>
    /// Unlike most properties here, this setter and the next few raise no change notification.
    /// </summary>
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

    public string CategoryName
    {
      get
      {
        return _categoryName;
      }
      set
      {
        _categoryName = value;
      }
    }

    /// <summary>
    /// Writes the same text to both RendererExpression and Expression, each with its own
    /// notification, so the filter follows the renderer by default.
    /// </summary>
    public string RendererExpression
    {
      get
      {
        return _rendererExpression;
      }
      set
      {
        SetProperty(ref _rendererExpression, value, () => RendererExpression);
        SetProperty(ref _expression, value, () => Expression);
      }
    }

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
    /// Assigning replaces the list reference; Reset instead clears whatever list is current.
    /// </summary>
    public List<string> SearchFields
    {
      get
      {
        return _searchFields;
      }
      set
      {
        _searchFields = value;
      }
    }

    public string SuggestionTemplate
    {
      get
      {
        return _suggestionTemplate;
      }
      set
      {
        _suggestionTemplate = value;
      }
    }

    /// <summary>
    /// Returns the live list, so callers see in-place changes made by GetFieldInfos and Reset.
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

    public string SubtitleFieldName
    {
      get
      {
        return _subtitleFieldName;
      }
      set
      {
        _subtitleFieldName = value;
      }
    }

    /// <summary>
    /// The icon names carry no notification; only the image properties notify, and the names are
    /// read when the category is built.
    /// </summary>
    public string LowResIconName
    {
      get { return _lowResIconName; }
      set { _lowResIconName = value; }
    }

    public ImageSource LowResImageSource
    {
      get { return _lowResImageSource; }
      set { SetProperty(ref _lowResImageSource, value, () => LowResImageSource); }
    }

    public string MediumResIconName
    {
      get { return _mediumResIconName; }
      set { _mediumResIconName = value; }
    }

    public ImageSource MediumResImageSource
    {
      get { return _mediumResImageSource; }
      set { SetProperty(ref _mediumResImageSource, value, () => MediumResImageSource); }
    }

    public string HighResIconName
    {
      get { return _highResIconName; }
      set { _highResIconName = value; }
    }

    public ImageSource HighResImageSource
    {
      get { return _highResImageSource; }
      set { SetProperty(ref _highResImageSource, value, () => HighResImageSource); }
    }


    public bool MapHasFloorAwareProperties
    {
      get { return _mapHasFloorAwareProperties; }
      set { SetProperty(ref _mapHasFloorAwareProperties, value, () => MapHasFloorAwareProperties); }
    }


    #endregion

    /// <summary>
    /// Runs the schema read on the queued task, keeps fields of seven types (SmallInteger, Integer,
    /// OID, Single, Double, Date, String) and drops the rest. For geodatabase layers it reads the
    /// display field from the layer's CIM definition; for feature service layers it builds the
    /// sublayer URL. It returns true when at least one field was kept, and false when SelectedLayer
    /// is null.
    /// </summary>
    internal async Task<bool> GetFieldInfos()
    {
      _fieldInfos.Clear();
      bool hasDisplayField = false;
      string displayFieldName = string.Empty;
      if (_selectedLayer != null)
      {
        await QueuedTask.Run(async () =>
        {
          try
          {
            //populate the _fieldInfos
            using var featureClass = _selectedLayer.GetFeatureClass();
            var fields = featureClass.Fields();
            foreach (Field field in fields)
            {
              if (field.FieldType == FieldType.SmallInteger ||
                  field.FieldType == FieldType.Integer ||
                  field.FieldType == FieldType.OID ||
                  field.FieldType == FieldType.Single ||
                  field.FieldType == FieldType.Double ||
                  field.FieldType == FieldType.Date ||
                  field.FieldType == FieldType.String)
              {
                _fieldInfos.Add(new FieldNameInfo()
                {
                  Name = field.Name,
                  Alias = field.AliasName,
                  DataType = field.FieldType
                });

                if (field.FieldType == FieldType.OID)
                  _oidFieldName = field.Name;
              }
            }

            // The datastore is cast to Geodatabase; if the cast or any later read throws, the
            // catch logs it and the fields already gathered stay in the list.
            using (Geodatabase gdb = (Geodatabase)featureClass.GetDatastore())
            {
              // Only remote and local geodatabases take the display field from the layer's CIM
              // feature table; feature service layers go to the next branch instead.
              if (gdb != null && (gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase || gdb.GetGeodatabaseType() == GeodatabaseType.LocalDatabase))
              {
                //populate display field info
                ICIMBasicFeatureLayer flayer = await ((IInternalLayer)_selectedLayer).QueryCIMDefinitionAsync() as ICIMBasicFeatureLayer;
                // This return leaves only the lambda: the collected fields remain and the display
                // field values stay false and empty.
                if (flayer == null)
                  return;

                CIMDisplayTable displayTable = flayer.FeatureTable;
                if (displayTable == null ||
                    string.IsNullOrEmpty(displayTable.DisplayField))
                  return;

                hasDisplayField = true;
                displayFieldName = displayTable.DisplayField;
              }
              else if (_selectedLayer.IsFeatureServiceLayer())
              {
                ServiceConnectionProperties serviceProperties = (ServiceConnectionProperties)gdb.GetConnector();
                FeatureServiceLayerURL = serviceProperties.URL != null ? serviceProperties.URL.AbsoluteUri : string.Empty;
                //If FeatureServer, include SubLayer Index
                if (!string.IsNullOrEmpty(FeatureServiceLayerURL))
                {
                  var dataConCIM = _selectedLayer.GetDataConnection() as CIMStandardDataConnection;
                  if (dataConCIM != null && !string.IsNullOrEmpty(dataConCIM.Dataset))
                    FeatureServiceLayerURL = FeatureServiceLayerURL + "/" + dataConCIM.Dataset;
                }
              }
            }
          }
          catch (Exception exc)
          {
            Logger.Error(exc);
          }
        });
      }

      // Published after the await so a display field found inside the lambda reaches the
      // properties; any early return inside leaves them false and empty.
      HasDisplayField = hasDisplayField;
      DisplayFieldName = displayFieldName;

      // Needed because the list was changed in place, which the FieldInfos getter alone cannot
      // signal.
      NotifyPropertyChanged(() => FieldInfos);

      return _fieldInfos.Count > 0;
    }

    /// <summary>
    /// Clears the icons, then renders 23, 43 and 69 pixel square previews. For a name "Room" the
    /// files are "Room-23.png", "Room-43.png" and "Room-69.png". Point symbols are resized to each
    /// size and previewed with the style preview; other symbols are drawn as a circle patch. The
    /// point symbol in the passed reference is resized in place and is left at size 69.
    /// </summary>
    public async Task CreateDefaultIcons(string name, CIMSymbolReference symbolReference)
    {
      LowResIconName = string.Empty;
      LowResImageSource = null;
      MediumResIconName = string.Empty;
      MediumResImageSource = null;
      HighResIconName = string.Empty;
      HighResImageSource = null;

      await QueuedTask.Run(async () =>
      {
        try
        {
          // With no symbol nothing is rendered, the icons stay cleared, and "DefaultIcons" is
          // still raised afterwards.
          if (symbolReference.Symbol != null)
          {
            //update the symbol size of the cim symbol so the correct image is loaded.
            CIMPointSymbol pointSymbol = symbolReference.Symbol as CIMPointSymbol;
            bool isPoint = pointSymbol != null;

            if (isPoint)
              pointSymbol.SetSize(23.0);
            // Serialized only after the resize so the XML carries the new size; the same
            // resize-then-serialize order repeats for the two larger icons.
            string symbolXml = XmlUtil.ToXml(symbolReference);
            LowResIconName = String.Format("{0}-{1}.png", name, 23);
            BitmapSource bm;
            if (isPoint)
            {
              bm = await GenerateSymbolPreviewAsync(symbolXml, 23, 23);
              LowResImageSource = bm;
            }
            else
              LowResImageSource = GenerateCircleSymbolPreview(symbolXml, 23, 23);

            if (isPoint)
              pointSymbol.SetSize(43.0);
            symbolXml = XmlUtil.ToXml(symbolReference);
            MediumResIconName = String.Format("{0}-{1}.png", name, 43);
            if (isPoint)
            {
              bm = await GenerateSymbolPreviewAsync(symbolXml, 43, 43);
              MediumResImageSource = bm;
            }
            else
              MediumResImageSource = GenerateCircleSymbolPreview(symbolXml, 43, 43);

            if (isPoint)
              pointSymbol.SetSize(69.0);
            symbolXml = XmlUtil.ToXml(symbolReference);
            HighResIconName = String.Format("{0}-{1}.png", name, 69);
            if (isPoint)
            {
              bm = await GenerateSymbolPreviewAsync(symbolXml, 69, 69);
              HighResImageSource = bm;
            }
            else
              HighResImageSource = GenerateCircleSymbolPreview(symbolXml, 69, 69);
          }
        }
        catch (Exception exc)
        {
          Logger.Error(exc);
        }
      });

      // Raised after the queued task ends, whether the rendering succeeded, failed or was skipped.
      NotifyPropertyChanged("DefaultIcons");
    }

    public async Task<bool> CategoryExistsAsync(string name)
    {
      return await ServiceMethods.DoesCategoryNameExist(name);
    }

    /// <summary>
    /// Converts each image to a System.Drawing bitmap and then to a GDI bitmap handle, builds the
    /// category from the wizard's choices, and adds it to the group in GroupName. Any exception,
    /// including one from the conversions before the category is built, is logged and no category
    /// is added.
    /// </summary>
    public async Task AddCategoryToIndoorsPropertiesAsync()
    {
      Bitmap bmpHighResolution = null;
      IntPtr bmpStreamHighResolution = IntPtr.Zero;
      Bitmap bmpMediumResolution = null;
      IntPtr bmpStreamMediumResolution = IntPtr.Zero;
      Bitmap bmpLowResolution = null;
      IntPtr bmpStreamLowResolution = IntPtr.Zero;
      try
      {
        bmpHighResolution = BitmapFromSource(HighResImageSource as BitmapSource);
        bmpStreamHighResolution = bmpHighResolution.GetHbitmap(System.Drawing.Color.Transparent);
        bmpMediumResolution = BitmapFromSource(MediumResImageSource as BitmapSource);
        bmpStreamMediumResolution = bmpMediumResolution.GetHbitmap(System.Drawing.Color.Transparent);
        bmpLowResolution = BitmapFromSource(LowResImageSource as BitmapSource);
        bmpStreamLowResolution = bmpLowResolution.GetHbitmap(System.Drawing.Color.Transparent);

        IndoorsCategory cat = new IndoorsCategory()
        {
          LayerUri = SelectedLayer.URI,
          Id = Guid.NewGuid(),
          Name = CategoryName,
          LargeIconName = HighResIconName,
          HandleLargeIcon = bmpStreamHighResolution,
          MediumIconName = MediumResIconName,
          HandleMediumIcon = bmpStreamMediumResolution,
          SmallIconName = LowResIconName,
          HandleSmallIcon = bmpStreamLowResolution,
          FilterExpression = Expression,
          SearchFields = SearchFields,
          SuggestionTemplate = SuggestionTemplate
        };
        // The category now holds the handles and deletes them when it is disposed.
        bmpStreamHighResolution = bmpStreamMediumResolution = bmpStreamLowResolution = IntPtr.Zero;

        // The feature service URL, with its sublayer index from GetFieldInfos, is copied only when
        // one was found.
        if (!string.IsNullOrEmpty(FeatureServiceLayerURL))
          cat.FeatureServiceLayerUrl = FeatureServiceLayerURL;
        // A map service sublayer needs both its URL and a real id, and then the layer URI is
        // replaced by the sublayer URI kept by the wizard.
        if (!string.IsNullOrEmpty(DynamicServiceLayerURL) && DynamicServiceSublayerId != -1)
        {
          cat.MapServiceLayerUrl = DynamicServiceLayerURL;
          cat.MapServiceLayerId = DynamicServiceSublayerId;
          //The LayerUri will not work in this situation 
          //Replace with the sublayer URI stored in the wizard 
          cat.LayerUri = DynamicServiceSublayerURI;
        }

        // An OBJECTID field name, in any letter case such as "ObjectId", is not stored, so the
        // category property keeps its default.
        if (UniqueIdField != null && !string.IsNullOrEmpty(UniqueIdField.Name) && !UniqueIdField.Name.Equals(CreateCategoryWizardRes.None) && !UniqueIdField.Name.Equals("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
          cat.UniqueIdFieldName = UniqueIdField.Name;
        if (SubtitleField != null && !string.IsNullOrEmpty(SubtitleField.Name) && !SubtitleField.Name.Equals(CreateCategoryWizardRes.None))
          cat.SubtitleFieldName = SubtitleField.Name;

        // A chosen display field is kept only if the layer had no CIM display field or is a
        // feature service. For example, a geodatabase layer whose CIM names a display field gives
        // HasDisplayField true and an empty service URL, so the name is cleared even if one was
        // picked.
        if (DisplayField != null && !string.IsNullOrEmpty(DisplayField.Name) && !DisplayField.Name.Equals(CreateCategoryWizardRes.None) && (HasDisplayField==false || !string.IsNullOrEmpty(FeatureServiceLayerURL)))
          cat.DisplayFieldName = DisplayField.Name;
        else
          cat.DisplayFieldName = string.Empty;

        //Floor aware properties
        if (FacilityIdField != null && !string.IsNullOrEmpty(FacilityIdField.Name) && !FacilityIdField.Name.Equals(CreateCategoryWizardRes.None) && !FacilityIdField.Name.Equals("FACILITY_ID", StringComparison.InvariantCultureIgnoreCase))
          cat.FacilityIdFieldName = FacilityIdField.Name;
        // As with the facility id, each floor-aware field is stored only when its name differs
        // from the default in the comparison (FACILITY_NAME, LEVEL_ID, LEVEL_NAME, LEVEL_NUMBER,
        // VERTICAL_ORDER), checked without regard to case.
        if (FacilityNameField != null && !string.IsNullOrEmpty(FacilityNameField.Name) && !FacilityNameField.Name.Equals(CreateCategoryWizardRes.None) && !FacilityNameField.Name.Equals("FACILITY_NAME", StringComparison.InvariantCultureIgnoreCase))
          cat.FacilityNameFieldName = FacilityNameField.Name;

        if (LevelIdField != null && !string.IsNullOrEmpty(LevelIdField.Name) && !LevelIdField.Name.Equals(CreateCategoryWizardRes.None) && !LevelIdField.Name.Equals("LEVEL_ID", StringComparison.InvariantCultureIgnoreCase))
          cat.LevelIdFieldName = LevelIdField.Name;
        if (LevelNameField != null && !string.IsNullOrEmpty(LevelNameField.Name) && !LevelNameField.Name.Equals(CreateCategoryWizardRes.None) && !LevelNameField.Name.Equals("LEVEL_NAME", StringComparison.InvariantCultureIgnoreCase))
          cat.LevelNameFieldName = LevelNameField.Name;
        if (LevelNumberField != null && !string.IsNullOrEmpty(LevelNumberField.Name) && !LevelNumberField.Name.Equals(CreateCategoryWizardRes.None) && !LevelNumberField.Name.Equals("LEVEL_NUMBER", StringComparison.InvariantCultureIgnoreCase))
          cat.LevelNumberFieldName = LevelNumberField.Name;
        if (LevelVerticalOrderField != null && !string.IsNullOrEmpty(LevelVerticalOrderField.Name) && !LevelVerticalOrderField.Name.Equals(CreateCategoryWizardRes.None) && !LevelVerticalOrderField.Name.Equals("VERTICAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
          cat.VerticalOrderFieldName = LevelVerticalOrderField.Name;

        //Work Order Field Names
        //(WorkOrderId, WorkOrderTitle, WorkOrderPriority, WorkOrderStatus, WorkOrderCreatedOnDate, WorkOrderCreatedby, WorkOrderAssignedTo)
        if (WorkOrderIdField != null && !string.IsNullOrEmpty(WorkOrderIdField.Name) && !WorkOrderIdField.Name.Equals(CreateCategoryWizardRes.None))
        {
          // The id field decides for the whole group: once it is chosen, the other six work order
          // names are copied without checks of their own.
          cat.WorkOrderIdFieldName = WorkOrderIdField.Name;
          cat.WorkOrderTitleFieldName = WorkOrderTitleField.Name;
          cat.WorkOrderPriorityFieldName = WorkOrderPriorityField.Name;
          cat.WorkOrderStatusFieldName = WorkOrderStatusField.Name;
          cat.WorkOrderCreatedOnFieldName = WorkOrderCreatedDateField.Name;
          cat.WorkOrderCreatedByFieldName = WorkOrderCreatedByField.Name;
          cat.WorkOrderAssignedToFieldName = WorkOrderAssignedToField.Name;
        }

        cat.Disconnected = false;
        // GroupName must already be set; the await inside the try means a failure in the category
        // manager is logged here.
        await CategoryManager.GetCategoryManager().AddCategoryAsync(GroupName.Id, cat);
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
      }
      finally
      {
        // The System.Drawing bitmaps are always disposed; GDI handles from GetHbitmap are separate
        // objects and are handled below.
        if (bmpHighResolution != null)
          bmpHighResolution.Dispose();
        if (bmpMediumResolution != null)
          bmpMediumResolution.Dispose();
        if (bmpLowResolution != null)
          bmpLowResolution.Dispose();
        // A handle is non-zero here only when the failure happened before the category was built,
        // because the handles are zeroed right after the category takes them.
        if (bmpStreamHighResolution != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpStreamHighResolution);
        if (bmpStreamMediumResolution != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpStreamMediumResolution);
        if (bmpStreamLowResolution != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpStreamLowResolution);
      }
    }

    /// <summary>
    /// Every subscribed group and category event ends here; the arguments are ignored and views
    /// re-read their group lists on "Groups".
    /// </summary>
    internal void OnGroupsChanged(System.EventArgs args)
    {
      NotifyPropertyChanged("Groups");
    }

    #region Renderer Expression
    /// <summary>
    /// Builds a where clause matching any value in the unique value class. With fields TYPE
    /// (string) and FLOOR (integer) and values ("Office","1") and ("Lab","2") it gives "TYPE =
    /// 'Office' And FLOOR = 1 Or TYPE = 'Lab' And FLOOR = 2". SQL evaluates And before Or, so each
    /// value's terms stay grouped. Field names are matched case-sensitively. It returns an empty
    /// string when a field is missing or is not SmallInteger, Integer or String, when there are no
    /// values, or when any exception occurs.
    /// </summary>
    public static string CreateDefaultExpression(IReadOnlyList<Field> allFields, string[] renderingFields, CIMUniqueValueClass uvClass)
    {
      try
      {
        StringBuilder sb = new StringBuilder();

        // Find the field definition for each rendering field.
        List<FieldType> renderingFieldTypes = new List<FieldType>();
        for (int i = 0; i < renderingFields.Length; i++)
        {
          // Find the matching field type based on the name.
          Field fieldDef = allFields.FirstOrDefault(def => def.Name.Equals(renderingFields[i]));

          // If we don't find the field or it isn't a supported type, bail.
          if (fieldDef == null || (fieldDef.FieldType != FieldType.SmallInteger && fieldDef.FieldType != FieldType.Integer && fieldDef.FieldType != FieldType.String))
          {
            return string.Empty;
          }

          // Save the type so we can correctly format the request based on the type.
          renderingFieldTypes.Add(fieldDef.FieldType);
        }

        // For each field value, enumerate the matching fields and append a where clause.
        for (int i = 0; i < uvClass.Values.Length; i++)
        {
          if (i > 0)
          {
            sb.Append(" Or ");
          }

          for (int j = 0; j < renderingFields.Length; j++)
          {
            if (j > 0)
            {
              sb.Append(" And ");
            }

            sb.Append(renderingFields[j] + " = ");
            if (renderingFieldTypes[j] == FieldType.String)
            {
              // Escape any embedded single-quotes.
              string encodedValue = uvClass.Values[i].FieldValues[j];
              // Doubling quotes keeps the literal valid, for example O'Brien becomes 'O''Brien'.
              encodedValue = encodedValue.Replace("'", "''");

              sb.Append("'" + encodedValue + "'");
            }
            else
            {
              // Numeric values are appended as stored, unquoted, which is why only integer field
              // types pass the check above.
              sb.Append(uvClass.Values[i].FieldValues[j]);
            }
          }
        }

        return sb.ToString();
      }
      catch
      {
        return string.Empty;
      }
    }
    #endregion

    #region Icons
    /// <summary>
    /// Converts the source to Bgra32, copies its pixels into a 32bpp GDI bitmap, takes a GDI handle
    /// and passes it with the requested height and width to BitmapUtil.CreateBitmap. It returns
    /// null when any step throws, and the handle and bitmap are always freed.
    /// </summary>
    public static BitmapSource ResizeBitmap(BitmapSource inputBitmapSource, int height, int width)
    {
      BitmapSource bitmapSource = null;
      Bitmap outputBitmap = null;
      IntPtr Handle = IntPtr.Zero;
      try
      {
        FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
        formatConvertedBitmap.BeginInit();
        formatConvertedBitmap.Source = inputBitmapSource;
        formatConvertedBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Bgra32;
        formatConvertedBitmap.EndInit();


        outputBitmap = new Bitmap(formatConvertedBitmap.PixelWidth, formatConvertedBitmap.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        BitmapData bitMapData = outputBitmap.LockBits(new Rectangle(System.Drawing.Point.Empty, outputBitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        // An empty rect copies the whole image; the buffer size is rows times stride, for example
        // a 23-pixel-wide image has stride 92 and 23 rows, giving 2116 bytes.
        formatConvertedBitmap.CopyPixels(System.Windows.Int32Rect.Empty, bitMapData.Scan0, bitMapData.Height * bitMapData.Stride, bitMapData.Stride);
        outputBitmap.UnlockBits(bitMapData);

        // get the IntPtr for GDI Handler
        Handle = outputBitmap.GetHbitmap(System.Drawing.Color.Transparent);
         bitmapSource = BitmapUtil.CreateBitmap(Handle, false, height, width);
        
      }
      catch (Exception exc)
      {
        Logger.Error("Exception resizing bitmap: " + exc.Message);
      }
      finally
      {
        // remove the IntPtr from memory as it is no longer required
        if (Handle != IntPtr.Zero)
          ResourceUtilities.DeleteObject(Handle);

        // dispose the bitmap to minimize overhead
        if (outputBitmap != null)
          outputBitmap.Dispose();
      }
      return bitmapSource;
    }

    /// <summary>
    /// Uses the same conversion as ResizeBitmap but returns the GDI+ bitmap itself; the caller owns
    /// it and must dispose it, as AddCategoryToIndoorsPropertiesAsync does in its finally block.
    /// </summary>
    public static Bitmap BitmapFromSource(BitmapSource bitmapsource)
    {
      FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
      formatConvertedBitmap.BeginInit();
      formatConvertedBitmap.Source = bitmapsource;
      formatConvertedBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Bgra32;
      formatConvertedBitmap.EndInit();
      Bitmap bitmap = new Bitmap(formatConvertedBitmap.PixelWidth, formatConvertedBitmap.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
      BitmapData bitMapData = bitmap.LockBits(new Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
      formatConvertedBitmap.CopyPixels(System.Windows.Int32Rect.Empty, bitMapData.Scan0, bitMapData.Height * bitMapData.Stride, bitMapData.Stride);
      bitmap.UnlockBits(bitMapData);
      return bitmap;
    }

    /// <summary>
    /// Returns null for empty XML or an empty preview buffer. Height is passed before width to the
    /// preview call, which makes no difference for the square sizes used in this class.
    /// </summary>
    public static async Task<BitmapSource> GenerateSymbolPreviewAsync(string symbolXML, int width, int height)
    {
      if (string.IsNullOrEmpty(symbolXML))
        return null;

      IPreviewBufferInterop previewBufferInterop = await SymbolUtil.GenerateStyleItemPreviewBufferAsync
        (symbolXML, height, width);
      if (previewBufferInterop == null || previewBufferInterop.GetSize() == 0)
        return null;

      return BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(), previewBufferInterop.GetSize(), height, width);
    }

    /// <summary>
    /// Used for non-point symbols, which are drawn on a circular patch of the given size instead of
    /// being resized; it returns null in the same cases as the point preview.
    /// </summary>
    public static BitmapSource GenerateCircleSymbolPreview(string symbolXML, int width, int height)
    {
      if (string.IsNullOrEmpty(symbolXML))
        return null;

      PatchShapeArgs patchShapeArgs = new PatchShapeArgs()
      {
        patchType = PatchType.Circle,
        patchHeight = height,
        patchWidth = width
      };

      IPreviewBufferInterop previewBufferInterop = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolXML, patchShapeArgs);
      if (previewBufferInterop == null || previewBufferInterop.GetSize() == 0)
        return null;

      return BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(), previewBufferInterop.GetSize(), height, width);
    }
    #endregion


    #region FloorAware Maps
        
    /// <summary>
    /// Recomputes the flag for each map in the event on the queued task, so the last map listed
    /// decides the result. The layer check inside UpdateFloorAwareMapProperty always uses the
    /// active map view, not the map from the event.
    /// </summary>
    private async void OnMapPropertyChanged(MapPropertyChangedEventArgs args)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          foreach (Map tempMap in args.Maps)
          {
            CIMMap map = tempMap.GetDefinition();
            if (map != null && map.FloorAwareMapProperties != null)
            {
              UpdateFloorAwareMapProperty(map.FloorAwareMapProperties);
            }
            else
            {
              MapHasFloorAwareProperties = false;
            }
          }
        });
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
      }
    }

    /// <summary>
    /// Only an incoming view with a map updates the flag; when the incoming view is null, for
    /// example when the last view closes, the flag keeps its old value.
    /// </summary>
    private async void OnActiveMapChanged(ActiveMapViewChangedEventArgs evt)
    {
      try
      {          
        if (evt != null && evt.IncomingView != null && evt.IncomingView.Map != null)
        {
          await QueuedTask.Run(() =>
            {
              CIMMap cimMap = evt.IncomingView.Map.GetDefinition();
              if (cimMap != null && cimMap.FloorAwareMapProperties != null)
              {
                UpdateFloorAwareMapProperty(cimMap.FloorAwareMapProperties);
              }
              else
              {
                MapHasFloorAwareProperties = false;
              }
            });
        }
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
      }
    }

    /// <summary>
    /// The flag is true only when both the facility and the level layer URIs are set and neither of
    /// those layers appears among the active map's feature layers with a broken connection. For
    /// example, both URIs set and the level layer broken gives false; a linked layer that is absent
    /// from the map does not count as broken.
    /// </summary>
    private void UpdateFloorAwareMapProperty(CIMFloorAwareMapProperties floorAwareMapProperties)
    {
      string facLayerUri = string.Empty;
      string lvlLayerUri =string.Empty;
      bool linkedLayerNotLoaded = false;
      MapViewInternal activMapView = MapUtilities.ActiveMapViewInternal;

      facLayerUri = (floorAwareMapProperties.FacilityLayerProperties == null)?string.Empty:floorAwareMapProperties.FacilityLayerProperties.LayerURI;
      lvlLayerUri = (floorAwareMapProperties.LevelLayerProperties == null)?string.Empty:floorAwareMapProperties.LevelLayerProperties.LayerURI;

      // The flattened list includes feature layers nested in group layers; Where never returns
      // null, so the count check alone decides whether the loop runs.
      IEnumerable<Layer> flayers = activMapView.Map.GetLayersAsFlattenedList().Where(l => l is FeatureLayer);
      if (flayers != null && flayers.Count() > 0)
      {
        foreach (var item in flayers)
        {
          if (item.ConnectionStatus == ConnectionStatus.Broken)
          {
            if (item.URI == facLayerUri)
              linkedLayerNotLoaded = true;
            else if (item.URI == lvlLayerUri)
              linkedLayerNotLoaded = true;
          }
        }
      }

      MapHasFloorAwareProperties = !string.IsNullOrEmpty(facLayerUri) && !string.IsNullOrEmpty(lvlLayerUri) && linkedLayerNotLoaded == false;
    }

    /// <summary>
    /// Runs once from InitializeData; unlike the event handlers, it leaves the flag unchanged when
    /// there is no active view or the map has no floor-aware properties.
    /// </summary>
    private async void SetFloorAwareMapProperty()
    {
      try
      {
        if (MapUtilities.ActiveMapViewInternal == null)
          return;

        await QueuedTask.Run(() =>
        {
          CIMMap cimMap = MapUtilities.ActiveMapViewInternal.Map.GetDefinition();
          if (cimMap != null && cimMap.FloorAwareMapProperties != null)
          {
            UpdateFloorAwareMapProperty(cimMap.FloorAwareMapProperties);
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
}
