/*
 * Holds the state of a wizard that builds an Indoors category from a feature layer and registers
 * it with the category manager. InitializeData subscribes one handler to six group and category
 * events, and that handler raises a "Groups" change notification; UnhookGroupEvents removes the
 * same six subscriptions, so the two calls belong together. GetFieldInfos reads the selected
 * layer's usable fields, its display field and, for feature service layers, the service layer URL.
 * CreateDefaultIcons renders three icon sizes from a symbol, and
 * AddCategoryToIndoorsPropertiesAsync turns the chosen fields, expression and icons into an
 * IndoorsCategory. Reset clears fields, expressions and icons between runs, and the static helpers
 * build a definition expression from a unique value class and convert between WPF and GDI+
 * bitmaps.
 */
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
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Indoors.Utilities;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Change notifications come from PropertyChangedBase, but only some setters go through
  /// SetProperty; the plain properties such as SuggestedGroup, CategoryName and the icon names
  /// change without raising anything.
  /// </summary>
  public class CreateCategoryWizardModel : PropertyChangedBase, ICreateCategoryWizardModel
  {
    #region Members

    public const int MaxLengthName = 255;

    // access in pages that use the wizard model as DataContext
    protected bool _isWizardInitialized = false;

    private ICreateCategoryWizardDependencyModel _externalCategoryWizardDependencyModel;

    private CreateCategoryWizardPageViewModelBase _currentPage;
    private FeatureLayer _selectedLayer;
    private GroupId _groupName;
    private string _categoryName = String.Empty;
    private string _suggestedGroup = String.Empty;
    private string _featureServiceLayerURL = String.Empty;
    private string _expression = String.Empty;
    private string _rendererExpression = String.Empty;

    /// <summary>
    /// GetFieldInfos clears and refills this list and Reset clears it; FieldInfos returns this same
    /// instance, so callers see it change in place.
    /// </summary>
    private List<FieldNameInfo> _fieldInfos = new List<FieldNameInfo>();
    /// <summary>
    /// Set by GetFieldInfos to the name of the layer's OID field, and left empty when no OID field
    /// is read.
    /// </summary>
    private string _oidFieldName = String.Empty;
    private string _displayFieldName = String.Empty;
    private string _subtitleFieldName = String.Empty;
    private List<string> _searchFields = new List<string>();
    private string _suggestionTemplate = String.Empty;

    // definition fields
    public const int NumberWorkOrderFields = 7;

    // All fields
    public FieldNameInfo UniqueIdField { get; set; }

    public FieldNameInfo SubtitleField { get; set; }

    // Polygon category fields
    public FieldNameInfo DisplayField { get; set; }

    // Level Fields
    public FieldNameInfo FacilityIdField { get; set; }
    public FieldNameInfo FacilityNameField { get; set; }
    public FieldNameInfo LevelIdField { get; set; }
    public FieldNameInfo LevelNameField { get; set; }
    public FieldNameInfo LevelNumberField { get; set; }
    public FieldNameInfo LevelVerticalOrderField { get; set; }

    // Work Order summary fields
    public FieldNameInfo WorkOrderIdField { get; set; }
    /// <summary>
    /// Once WorkOrderIdField is chosen, these six are read by Name with no null check of their own,
    /// so each needs a value; a null one throws, and the category is then not added.
    /// </summary>
    public FieldNameInfo WorkOrderTitleField { get; set; }
    public FieldNameInfo WorkOrderPriorityField { get; set; }
    public FieldNameInfo WorkOrderStatusField { get; set; }
    public FieldNameInfo WorkOrderCreatedDateField { get; set; }
    public FieldNameInfo WorkOrderCreatedByField { get; set; }
    public FieldNameInfo WorkOrderAssignedToField { get; set; }

    /// <summary>
    /// True only when GetFieldInfos finds a display field named in the table definition of a local
    /// or remote geodatabase layer.
    /// </summary>
    private bool _hasDisplayField = false;
    private string _lowResIconName = String.Empty;
    private ImageSource _lowResImageSource;
    private string _mediumResIconName = String.Empty;
    private ImageSource _mediumResImageSource;
    private string _highResIconName = String.Empty;
    private ImageSource _highResImageSource;

    /// <summary>
    /// Starts as mitaDorPoint; any later assignment through GeometryType also discards the icons
    /// made so far.
    /// </summary>
    private mitaDorType _geometryType = mitaDorType.mitaDorPoint;

    private UserControl _wizardContent;

    #endregion

    /// <summary>
    /// Uses the passed dependency model, or a new CreateCategoryWizardDependencyModel when the
    /// argument is null or left out.
    /// </summary>
    public CreateCategoryWizardModel(ICreateCategoryWizardDependencyModel externalWizardDepClass = null)
    {
      if (externalWizardDepClass == null)
        _externalCategoryWizardDependencyModel = new CreateCategoryWizardDependencyModel();
      else
        _externalCategoryWizardDependencyModel = externalWizardDepClass;
    }

    #region Public methods

    /// <summary>
    /// Subscribes OnGroupsChanged to the group and category events and only then stores the
    /// suggested group and marks the wizard initialized. If a subscription throws, the error is
    /// only logged and IsWizardInitialized stays false.
    /// </summary>
    public void InitializeData(string suggestedGroup = "")
    {
      try
      {
        // Hook up to whenever the Indoors group changes to refresh the list
        AddGroupEvent.Subscribe(OnGroupsChanged);
        RemoveGroupEvent.Subscribe(OnGroupsChanged);
        UpdateGroupEvent.Subscribe(OnGroupsChanged);
        RemoveGroupsEvent.Subscribe(OnGroupsChanged);
        RenameCategoryEvent.Subscribe(OnGroupsChanged);
        BulkCategoryChangesEvent.Subscribe(OnGroupsChanged);

        SuggestedGroup = suggestedGroup;

        _isWizardInitialized = true;
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

    /// <summary>
    /// Removes the six handlers added by InitializeData; it does not reset IsWizardInitialized.
    /// </summary>
    public void UnhookGroupEvents()
    {
      AddGroupEvent.Unsubscribe(OnGroupsChanged);
      RemoveGroupEvent.Unsubscribe(OnGroupsChanged);
      UpdateGroupEvent.Unsubscribe(OnGroupsChanged);
      RemoveGroupsEvent.Unsubscribe(OnGroupsChanged);
      RenameCategoryEvent.Unsubscribe(OnGroupsChanged);
      BulkCategoryChangesEvent.Unsubscribe(OnGroupsChanged);
    }

    /// <summary>
    /// Returns the wizard to an empty state: strings become empty, field choices and image sources
    /// become null, and the two lists are cleared in place rather than replaced. SelectedLayer,
    /// GroupName, CategoryName and GeometryType keep their values.
    /// </summary>
    public void Reset(bool activeMapChanged = false)
    {
      FeatureServiceLayerURL = string.Empty;
      SuggestedGroup = string.Empty;
      _fieldInfos.Clear();
      Expression = string.Empty;
      RendererExpression = string.Empty;
      // Clear empties whatever list was last assigned to SearchFields, including a list a caller
      // passed in.
      SearchFields.Clear();
      SuggestionTemplate = String.Empty;
      // Written to the backing field because OIDFieldName has no setter.
      _oidFieldName = string.Empty;

      HasDisplayField = false;
      DisplayFieldName = String.Empty;
      SubtitleFieldName = String.Empty;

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

      LowResIconName = string.Empty;
      LowResImageSource = null;
      MediumResIconName = String.Empty;
      MediumResImageSource = null;
      HighResIconName = String.Empty;
      HighResImageSource = null;

      // ClearIcons matches no property of this class; it is raised once, after all six icon values
      // have been cleared.
      NotifyPropertyChanged("ClearIcons");

      // ActiveMap is raised only when the reset was requested because the active map changed.
      if (activeMapChanged)
        NotifyPropertyChanged("ActiveMap");
    }

    #endregion

    #region Properties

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

    /// <summary>
    /// Read-only; becomes true only after InitializeData finishes all its subscriptions without an
    /// exception.
    /// </summary>
    public bool IsWizardInitialized
    {
      get { return _isWizardInitialized; }
    }

    public FeatureLayer SelectedLayer
    {
      get => _selectedLayer;
      // GetFieldInfos, CreateDefaultIcons and AddCategoryToIndoorsPropertiesAsync all read the
      // backing field, so the layer has to be set before they run.
      set => SetProperty(ref _selectedLayer, value, () => SelectedLayer);
    }

    public string FeatureServiceLayerURL
    {
      get { return _featureServiceLayerURL; }
      set => SetProperty(ref _featureServiceLayerURL, value, () => FeatureServiceLayerURL);
    }

    public mitaDorType GeometryType
    {
      get { return _geometryType; }
      // The six icon values are cleared and ClearIcons raised on every assignment, whatever
      // SetProperty reports, so assigning the same geometry type again still drops the icons.
      set
      {
        SetProperty(ref _geometryType, value, () => GeometryType);

        LowResIconName = string.Empty;
        LowResImageSource = null;
        MediumResIconName = String.Empty;
        MediumResImageSource = null;
        HighResIconName = String.Empty;
        HighResImageSource = null;

        NotifyPropertyChanged("ClearIcons");
      }
    }

    public string SuggestedGroup
    {
      get { return _suggestedGroup; }
      set { _suggestedGroup = value; }
    }

    public GroupId GroupName
    {
      get { return _groupName; }
      set { _groupName = value; }
    }
  
    public string CategoryName
    {
      get => _categoryName;
      set => _categoryName = value;
    }

    public string RendererExpression
    {
      get
      {
        return _rendererExpression;
      }
      set
      {
        // Setting RendererExpression also overwrites Expression with the same value and raises
        // notifications for both, so an Expression set earlier is lost.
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
      // A direct assignment changes only the filter expression, raises no notification and leaves
      // RendererExpression as it was.
      set
      {
        _expression = value;
      }
    }

    public List<string> SearchFields
    {
      get { return _searchFields; }
      set { _searchFields = value; }
    }

    public string SuggestionTemplate
    {
      get { return _suggestionTemplate; }
      set { _suggestionTemplate = value; }
    }

    /// <summary>
    /// Returns the live list, which GetFieldInfos clears and refills.
    /// </summary>
    public List<FieldNameInfo> FieldInfos
    {
      get { return _fieldInfos; }
    }

    public string OIDFieldName
    {
      get { return _oidFieldName; }
    }

    /// <summary>
    /// Written by GetFieldInfos; AddCategoryToIndoorsPropertiesAsync reads it to decide whether the
    /// chosen DisplayField is copied.
    /// </summary>
    public bool HasDisplayField
    {
      get { return _hasDisplayField; }
      set { _hasDisplayField = value; }
    }

    public string DisplayFieldName
    {
      get { return _displayFieldName; }
      set
      {
      _displayFieldName = value;
      }
    }

    public string SubtitleFieldName
    {
      get { return _subtitleFieldName; }
      set
      {
        _subtitleFieldName = value;
      }
    }

    /// <summary>
    /// CreateDefaultIcons builds the names as name-size.png, so a category named Rooms gets
    /// Rooms-23.png here and Rooms-43.png and Rooms-69.png for medium and high.
    /// </summary>
    public string LowResIconName
    {
      get { return _lowResIconName; }
      set { _lowResIconName = value; }
    }

    /// <summary>
    /// The image setters raise change notifications, while the icon name setters do not.
    /// </summary>
    public ImageSource LowResImageSource
    {
      get => _lowResImageSource;
      set => SetProperty(ref _lowResImageSource, value, () => LowResImageSource);
    }

    public string MediumResIconName
    {
      get { return _mediumResIconName; }
      set { _mediumResIconName = value; }
    }

    public ImageSource MediumResImageSource
    {
      get => _mediumResImageSource;
      set => SetProperty(ref _mediumResImageSource, value, () => MediumResImageSource);
    }

    public string HighResIconName
    {
      get { return _highResIconName; }
      set { _highResIconName = value; }
    }

    public ImageSource HighResImageSource
    {
      get => _highResImageSource;
      set => SetProperty(ref _highResImageSource, value, () => HighResImageSource);
    }

    #endregion

    /// <summary>
    /// Rebuilds FieldInfos from the selected layer on the MCT and returns true when at least one
    /// field was kept. Only date, integer, small integer, single, double, string and OID fields are
    /// listed; every other field type is skipped. With no selected layer it still clears the list,
    /// sets HasDisplayField false and DisplayFieldName empty, and returns false.
    /// </summary>
    internal async Task<bool> GetFieldInfos()
    {
      _fieldInfos.Clear();

      // These locals carry the display field result out of the queued task and are copied to the
      // properties after it ends.
      bool hasDisplayField = false;
      string displayFieldName = string.Empty;

      if (_selectedLayer != null)
      {
        // The queued task is awaited; an exception inside it is logged, and any fields already
        // added stay in the list.
        await QueuedTask.Run(async () =>
        {
          try
          {
            // The feature class is disposed when the lambda returns, by either return or an
            // exception.
            using var featureClass = _selectedLayer.GetFeatureClass();
            foreach (var field in featureClass.Fields())
            {
              if (field.FieldType == FieldType.Date || field.FieldType == FieldType.Integer || field.FieldType == FieldType.SmallInteger ||
                field.FieldType == FieldType.Single || field.FieldType == FieldType.Double || field.FieldType == FieldType.String ||
                field.FieldType == FieldType.OID)
              {
                _fieldInfos.Add(new FieldNameInfo() { Name = field.Name, Alias = field.AliasName, DataType = field.FieldType });
                // If more than one OID field were read, the last one would be kept.
                if (field.FieldType == FieldType.OID)
                  _oidFieldName = field.Name;
              }
            }

            // The explicit cast throws for a datastore that is not a Geodatabase; the catch below
            // logs that, and the layer then gets no display field or service URL.
            using (Geodatabase gdb = (Geodatabase)featureClass.GetDatastore())
            {
              // file geodatabase or SDE, check if there is a display field
              if (gdb != null && (gdb.GetGeodatabaseType() == GeodatabaseType.LocalDatabase || gdb.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase))
              {
                // The table's display field is read from the layer's CIM definition; only a
                // non-empty name sets hasDisplayField.
                if (await ((IInternalLayer)_selectedLayer).QueryCIMDefinitionAsync() is ICIMBasicFeatureLayer fLayer)
                {
                  var table = fLayer.FeatureTable;
                  if (table != null && !String.IsNullOrEmpty(table.DisplayField))
                  {
                    hasDisplayField = true;
                    displayFieldName = table.DisplayField;
                  }
                }
                // Returns from the lambda only, so a local or remote geodatabase layer never gets
                // a FeatureServiceLayerURL here.
                return;
              }

              // hosted feature service, get the service layer URL from the connector
              if (ExtendsLayer.IsFeatureServiceLayer(_selectedLayer))
              {
                // For a service layer, the connector URL and the dataset are joined: a URL ending
                // in FeatureServer with dataset 0 gives .../FeatureServer/0.
                var connector = (ServiceConnectionProperties)gdb.GetConnector();
                // A null connector URL leaves FeatureServiceLayerURL empty, and then no dataset is
                // appended.
                FeatureServiceLayerURL = connector.URL != null ? connector.URL.AbsoluteUri : String.Empty;
                if (!String.IsNullOrEmpty(FeatureServiceLayerURL))
                {
                  var standardDataDonnection = _selectedLayer.GetDataConnection() as CIMStandardDataConnection;
                  if (standardDataDonnection != null && !String.IsNullOrEmpty(standardDataDonnection.Dataset))
                    FeatureServiceLayerURL = FeatureServiceLayerURL + "/" + standardDataDonnection.Dataset;
                }
              }

              return;
            }
          }
          catch (Exception e)
          {
            Logger.Error(e);
          }
        });
      }

      // Copied whether or not a layer was selected, so a run without a layer resets them to false
      // and empty.
      HasDisplayField = hasDisplayField;
      DisplayFieldName = displayFieldName;

      // Raised by name because FieldInfos has no setter and the list itself was changed in place.
      NotifyPropertyChanged("FieldInfos");

      return _fieldInfos.Count > 0;
    }

    /// <summary>
    /// Renders the symbol at 23, 43 and 69 pixels into the low, medium and high icons, after
    /// clearing all six values so that a failed run leaves no earlier icons. Point symbols are
    /// resized before each render and previewed as style items; other symbols are drawn as
    /// circle-key patches at the same pixel sizes. A reference with no symbol leaves every icon
    /// empty, and errors are only logged.
    /// </summary>
    public async Task CreateDefaultIcons(string name, CIMSymbolReference symbolReference)
    {
      LowResIconName = string.Empty;
      LowResImageSource = null;
      MediumResIconName = String.Empty;
      MediumResImageSource = null;
      HighResIconName = String.Empty;
      HighResImageSource = null;

      await QueuedTask.Run(async () =>
      {
        try
        {
          if (symbolReference.Symbol != null)
          {
            CIMPointSymbol pointSymbol = symbolReference.Symbol as CIMPointSymbol;
            bool isPoint = (pointSymbol != null);
            // SetSize changes the caller's point symbol object itself, so after this method that
            // symbol is left at size 69.
            if (isPoint)
              pointSymbol.SetSize(23);

            // The XML is taken again after each resize so that each render uses the size just set.
            string xml = symbolReference.ToXml();

            LowResIconName = string.Format("{0}-{1}.png", name, 23);

            if (isPoint)
            {
              BitmapSource bmpSym = await GenerateSymbolPreviewAsync(xml, 23, 23);
              LowResImageSource = bmpSym;
            }
            else
              LowResImageSource = GenerateCircleSymbolPreview(xml, 23, 23);

            // Non-point symbols are never resized; the circle patch is simply drawn at the
            // requested pixel size.
            if (isPoint)
              pointSymbol.SetSize(43);

            xml = symbolReference.ToXml();

            MediumResIconName = string.Format("{0}-{1}.png", name, 43);

            if (isPoint)
            {
              BitmapSource bmpMedSym = await GenerateSymbolPreviewAsync(xml, 43, 43);
              MediumResImageSource = bmpMedSym;
            }
            else
              MediumResImageSource = GenerateCircleSymbolPreview(xml, 43, 43);

            if (isPoint)
              pointSymbol.SetSize(69);

            xml = symbolReference.ToXml();

            HighResIconName = string.Format("{0}-{1}.png", name, 69);

            if (isPoint)
            {
              BitmapSource bmpHighSym = await GenerateSymbolPreviewAsync(xml, 69, 69);
              HighResImageSource = bmpHighSym;
            }
            else
              HighResImageSource = GenerateCircleSymbolPreview(xml, 69, 69);
          }
        }
        catch (Exception e)
        {
          Logger.Error(e);
        }
      });

      // DefaultIcons is raised after the queued task ends, even if rendering failed and the icons
      // stayed empty.
      NotifyPropertyChanged("DefaultIcons");
    }

    /// <summary>
    /// Delegates the check to ServiceMethods.DoesCategoryNameExist, which decides how names are
    /// compared.
    /// </summary>
    public async Task<bool> CategoryExistsAsync(string name)
    {
      return await ServiceMethods.DoesCategoryNameExist(name);
    }

    /// <summary>
    /// Builds an IndoorsCategory with a new Guid from the wizard state and adds it to the group in
    /// GroupName through CategoryManager. Every exception, whether from a missing icon, layer or
    /// group, is logged and not rethrown, so the returned task completes normally either way.
    /// </summary>
    public async Task AddCategoryToIndoorsPropertiesAsync()
    {
      // The GDI+ bitmaps are only intermediate copies used to make the HBITMAPs, and the finally
      // block disposes them on every path.
      Bitmap bmpHighResolution = null;
      IntPtr bmpHighResHbitmap = IntPtr.Zero;
      Bitmap bmpMediumResolution = null;
      IntPtr bmpMediumResHbitmap = IntPtr.Zero;
      Bitmap bmpLowResolution = null;
      IntPtr bmpLowResHbitmap = IntPtr.Zero;
      try
      {
        // Get an unmanaged pointer to IndoorsIcon bitmaps
        bmpHighResolution = BitmapFromSource(HighResImageSource as BitmapSource);
        // The HBITMAP handles go to the category; they are deleted here only when it is not built.
        // All three icon sources must already be created, because a null source makes
        // BitmapFromSource fail.
        bmpHighResHbitmap = bmpHighResolution.GetHbitmap(System.Drawing.Color.Transparent);

        bmpMediumResolution = BitmapFromSource(MediumResImageSource as BitmapSource);
        bmpMediumResHbitmap = bmpMediumResolution.GetHbitmap(System.Drawing.Color.Transparent);

        bmpLowResolution = BitmapFromSource(LowResImageSource as BitmapSource);
        bmpLowResHbitmap = bmpLowResolution.GetHbitmap(System.Drawing.Color.Transparent);

        // add the category to IndoorsProperties
        IndoorsCategory newIndoorsCategory = new IndoorsCategory()
        {
          Id = Guid.NewGuid(),
          Name = CategoryName,
          LargeIconName = HighResIconName,
          HandleLargeIcon = bmpHighResHbitmap,
          MediumIconName = MediumResIconName,
          HandleMediumIcon = bmpMediumResHbitmap,
          SmallIconName = LowResIconName,
          HandleSmallIcon = bmpLowResHbitmap,
          LayerUri = _selectedLayer.URI,
          FilterExpression = Expression,
          SearchFields = SearchFields,
          SuggestionTemplate = SuggestionTemplate
        };
        // The category now holds the handles and deletes them when it is disposed.
        bmpHighResHbitmap = bmpMediumResHbitmap = bmpLowResHbitmap = IntPtr.Zero;

        // Set only when GetFieldInfos found a service layer URL.
        if (!String.IsNullOrEmpty(FeatureServiceLayerURL))
          newIndoorsCategory.FeatureServiceLayerUrl = FeatureServiceLayerURL;

        // A field choice is copied only when it is set, not empty and not the None entry. The
        // unique id also skips OBJECTID in any letter case, so both OBJECTID and an unset choice
        // leave UniqueIdFieldName unassigned.
        if (UniqueIdField != null && !String.IsNullOrEmpty(UniqueIdField.Name) && !UniqueIdField.Name.Equals(CreateCategoryWizardRes.None) 
          && !UniqueIdField.Name.Equals("OBJECTID", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.UniqueIdFieldName = UniqueIdField.Name;

        // SubtitleField has no reserved name to skip. In the display field check after it, a
        // geodatabase layer whose definition names a display field gets an empty DisplayFieldName,
        // while a service layer or a layer without a display field gets the chosen DisplayField.
        if (SubtitleField != null && !String.IsNullOrEmpty(SubtitleField.Name) && !SubtitleField.Name.Equals(CreateCategoryWizardRes.None))
          newIndoorsCategory.SubtitleFieldName = SubtitleField.Name;

        // If has display field and is not a service layer creation, use the one defined in the definition
        if (DisplayField != null && !String.IsNullOrEmpty(DisplayField.Name) && !DisplayField.Name.Equals(CreateCategoryWizardRes.None)
          && (!HasDisplayField || !String.IsNullOrEmpty(FeatureServiceLayerURL)))
          newIndoorsCategory.DisplayFieldName = DisplayField.Name;
        else
          newIndoorsCategory.DisplayFieldName = String.Empty;

        // The facility and level fields follow the same pattern, and each one skips one fixed name
        // compared without case: FACILITY_ID, FACILITY_NAME, LEVEL_ID, LEVEL_NAME, LEVEL_NUMBER or
        // VERTICAL_ORDER. For example, a FacilityIdField named facility_id is not copied, while
        // FAC_ID is.
        if (FacilityIdField != null && !String.IsNullOrEmpty(FacilityIdField.Name) && !FacilityIdField.Name.Equals(CreateCategoryWizardRes.None) 
          && !FacilityIdField.Name.Equals("FACILITY_ID", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.FacilityIdFieldName = FacilityIdField.Name;

        if (FacilityNameField != null && !String.IsNullOrEmpty(FacilityNameField.Name) && !FacilityNameField.Name.Equals(CreateCategoryWizardRes.None) 
          && !FacilityNameField.Name.Equals("FACILITY_NAME", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.FacilityNameFieldName = FacilityNameField.Name;

        if (LevelIdField != null && !String.IsNullOrEmpty(LevelIdField.Name) && !LevelIdField.Name.Equals(CreateCategoryWizardRes.None) 
          && !LevelIdField.Name.Equals("LEVEL_ID", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.LevelIdFieldName = LevelIdField.Name;

        if (LevelNameField != null && !String.IsNullOrEmpty(LevelNameField.Name) && !LevelNameField.Name.Equals(CreateCategoryWizardRes.None) 
          && !LevelNameField.Name.Equals("LEVEL_NAME", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.LevelNameFieldName = LevelNameField.Name;

        if (LevelNumberField != null && !String.IsNullOrEmpty(LevelNumberField.Name) && !LevelNumberField.Name.Equals(CreateCategoryWizardRes.None) 
          && !LevelNumberField.Name.Equals("LEVEL_NUMBER", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.LevelNumberFieldName = LevelNumberField.Name;

        if (LevelVerticalOrderField != null && !String.IsNullOrEmpty(LevelVerticalOrderField.Name) && !LevelVerticalOrderField.Name.Equals(CreateCategoryWizardRes.None) 
          && !LevelVerticalOrderField.Name.Equals("VERTICAL_ORDER", System.StringComparison.InvariantCultureIgnoreCase))
          newIndoorsCategory.VerticalOrderFieldName = LevelVerticalOrderField.Name;

        // The whole work order group depends on WorkOrderIdField; the other six names are copied
        // with no None or empty check of their own.
        if (WorkOrderIdField != null && !String.IsNullOrEmpty(WorkOrderIdField.Name) && !WorkOrderIdField.Name.Equals(CreateCategoryWizardRes.None))
        {
          newIndoorsCategory.WorkOrderIdFieldName = WorkOrderIdField.Name;
          newIndoorsCategory.WorkOrderTitleFieldName = WorkOrderTitleField.Name;
          newIndoorsCategory.WorkOrderPriorityFieldName = WorkOrderPriorityField.Name;
          newIndoorsCategory.WorkOrderStatusFieldName = WorkOrderStatusField.Name;
          newIndoorsCategory.WorkOrderCreatedOnFieldName = WorkOrderCreatedDateField.Name;
          newIndoorsCategory.WorkOrderCreatedByFieldName = WorkOrderCreatedByField.Name;
          newIndoorsCategory.WorkOrderAssignedToFieldName = WorkOrderAssignedToField.Name;
        }
        
        newIndoorsCategory.Disconnected = false;

        // GroupName.Id is read here, after the handles were handed to the category, so if
        // GroupName is null the catch leaves those handles to the category.
        await CategoryManager.GetCategoryManager().AddCategoryAsync(GroupName.Id, newIndoorsCategory);
      }
      catch (Exception e)
      {
        Logger.Error(e);
        // Only handles not yet handed to the category are nonzero here, so a failure while making
        // the icons frees just the handles already created.
        if (bmpHighResHbitmap != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpHighResHbitmap);
        if (bmpMediumResHbitmap != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpMediumResHbitmap);
        if (bmpLowResHbitmap != IntPtr.Zero)
          ResourceUtilities.DeleteObject(bmpLowResHbitmap);
      }
      finally
      {
        bmpHighResolution?.Dispose();
        bmpMediumResolution?.Dispose();
        bmpLowResolution?.Dispose();
      }
    }

    // Refresh the list of groups
    internal void OnGroupsChanged(EventArgs args)
    {
      // Each of the six subscribed events raises the same Groups notification, and the event
      // arguments are not used.
      NotifyPropertyChanged("Groups");
    }

    #region  Static Methods

    /// <summary>
    /// Builds a where clause for one unique value class: each value becomes one Or term, and inside
    /// a term each rendering field is joined with And to its value. With fields Type and Floor and
    /// values (Office, 2) and (Lab, 3), the result is Type = 'Office' And Floor = 2 Or Type = 'Lab'
    /// And Floor = 3. Returns empty if a rendering field is missing or is not a string, integer or
    /// small integer field, or if anything throws.
    /// </summary>
    public static string CreateDefaultExpression(IReadOnlyList<Field> allFields, string[] renderingFields, CIMUniqueValueClass uvClass)
    {
      StringBuilder sbDefinitionExpression = new StringBuilder();
      try
      {
        // get field info ordered by renderingFields order in case that the fields order in uniqueValues.Fields are not in the right order
        var fieldTypes = new List<FieldType>();
        for (int i = 0; i < renderingFields.Length; i++)
        {
          // Field names are matched with case-sensitive Equals, so Floor does not match FLOOR.
          var fieldDef = allFields.FirstOrDefault(def => def.Name.Equals(renderingFields[i]));
          if (fieldDef == null || (fieldDef.FieldType != FieldType.String && fieldDef.FieldType != FieldType.Integer && fieldDef.FieldType != FieldType.SmallInteger))
            return String.Empty;

          fieldTypes.Add(fieldDef.FieldType);
        }

        // the singleValues, groups and classes only have 1 instance
        for (int i = 0; i < uvClass.Values.Length; i++)
        {
          // Values and fields are joined by position: FieldValues[j] of each value pairs with
          // renderingFields[j] and fieldTypes[j].
          if (i > 0)
            sbDefinitionExpression.Append(" Or ");
          for (int j = 0; j < renderingFields.Length; j++)
          {
            if (j > 0)
              sbDefinitionExpression.Append(" And ");

            sbDefinitionExpression.Append(renderingFields[j] + " = ");
            // String values are quoted with single quotes doubled, so O'Neil becomes 'O''Neil',
            // and a null value gives ''; numeric values are appended unquoted as stored.
            if (fieldTypes[j] == FieldType.String)
              sbDefinitionExpression.Append(@"'" + uvClass.Values[i].FieldValues[j]?.Replace("'", "''") + @"'");
            else
              sbDefinitionExpression.Append(uvClass.Values[i].FieldValues[j]);
          }
        }
      }
      catch
      {
        return string.Empty;
      }

      var definitionExpression = sbDefinitionExpression.ToString();
      return definitionExpression;
    }

    /// <summary>
    /// Converts the source to 32-bit BGRA, copies its pixels into a GDI+ bitmap, and lets
    /// BitmapUtil.CreateBitmap build the result from an HBITMAP at the requested height and width.
    /// The finally block releases the HBITMAP and the GDI+ bitmap on every path; any error is
    /// logged and null is returned.
    /// </summary>
    public static BitmapSource ResizeBitmap(BitmapSource inputBitmapSource, int height, int width)
    {
      BitmapSource resizedBitmapSource = null;
      Bitmap converted = null;
      IntPtr unmanagedBitmapHandle = IntPtr.Zero;
      try
      {
        FormatConvertedBitmap fcb = new FormatConvertedBitmap();
        fcb.BeginInit();
        fcb.Source = inputBitmapSource;
        fcb.DestinationFormat = PixelFormats.Bgra32;
        fcb.EndInit();

        converted = new Bitmap(fcb.PixelWidth, fcb.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        BitmapData data = converted.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, converted.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        // Int32Rect.Empty copies the whole image; the buffer size is rows times stride of the
        // locked bitmap, which fits because both images have the same size and 32 bits per pixel.
        fcb.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);

        converted.UnlockBits(data);
        unmanagedBitmapHandle = converted.GetHbitmap(System.Drawing.Color.Transparent);
        resizedBitmapSource = BitmapUtil.CreateBitmap(unmanagedBitmapHandle, false, height, width);
      }
      catch (Exception e)
      {
        Logger.Error("Exception resizing bitmap: " + e.Message);
      }
      finally
      {
        if (unmanagedBitmapHandle != IntPtr.Zero)
          ResourceUtilities.DeleteObject(unmanagedBitmapHandle);

        converted?.Dispose();
      }

      return resizedBitmapSource;
    }

    /// <summary>
    /// Performs the same conversion as ResizeBitmap but returns the GDI+ bitmap itself, which the
    /// caller has to dispose.
    /// </summary>
    public static System.Drawing.Bitmap BitmapFromSource(BitmapSource bitmapsource)
    {
      FormatConvertedBitmap bitmap32bppArgb = new FormatConvertedBitmap();
      bitmap32bppArgb.BeginInit();
      bitmap32bppArgb.Source = bitmapsource;
      bitmap32bppArgb.DestinationFormat = PixelFormats.Bgra32;
      bitmap32bppArgb.EndInit();

      Bitmap bitmap = new Bitmap(bitmap32bppArgb.PixelWidth, bitmap32bppArgb.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      // WPF Bgra32 and GDI+ Format32bppArgb store the same bytes in the same order, so the pixels
      // copy without reordering.
      bitmap32bppArgb.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);

      bitmap.UnlockBits(data);

      return bitmap;
    }

    /// <summary>
    /// Returns null for empty XML or an empty preview buffer; otherwise the buffer becomes a bitmap
    /// of the requested size.
    /// </summary>
    public static async Task<BitmapSource> GenerateSymbolPreviewAsync(string symbolXML, int width, int height)
    {
      if (String.IsNullOrEmpty(symbolXML))
        return null;

      // The preview utilities take height before width, so the arguments are swapped from this
      // method's width, height order.
      var previewBufferInterop = await SymbolUtil.GenerateStyleItemPreviewBufferAsync(symbolXML, height, width, Progressor.None);
      if (previewBufferInterop == null || previewBufferInterop.GetSize() == 0)
        return null;

      return BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(), previewBufferInterop.GetSize(), height, width);
    }

    /// <summary>
    /// Renders synchronously on the calling thread; CreateDefaultIcons calls it from inside its
    /// queued task.
    /// </summary>
    public static BitmapSource GenerateCircleSymbolPreview(string symbolXML, int width, int height)
    {
      if (String.IsNullOrEmpty(symbolXML))
        return null;

      // The colour settings are taken from the active view, and the false argument is passed
      // through to that utility unchanged.
      var colorMgmtArg = ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgFromActiveView(false);

      var previewBufferInterop = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolXML, PatchType.CircleKeys, height, width, null, colorMgmtArg);
      if (previewBufferInterop == null || previewBufferInterop.GetSize() == 0)
        return null;

      return BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(), previewBufferInterop.GetSize(), height, width);
    }

    #endregion
  }
}
