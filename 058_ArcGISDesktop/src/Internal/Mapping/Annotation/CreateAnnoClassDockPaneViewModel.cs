/*
 * Gathers the settings for a new annotation feature class in a workspace or feature dataset item,
 * and then creates that class. InitializeAsync resets every input for the item it is given. It
 * loads the configuration keywords, takes the coordinate system from the active map and the unit
 * from a feature dataset, and lists the feature classes that can be linked. CreateAnnoClass checks
 * the name on the worker thread and builds one default label class, its symbol and its placement
 * properties. It serializes them into CreateAnnoFeatureClassProps, creates the class, adds it to
 * the active map and then re-initializes while keeping the success message. Project closing and
 * active map changes reset the pane or reload the coordinate system picker.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Input;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Data;
  using ArcGIS.Core.Geometry;
  using ArcGIS.Core.Internal.CIM;
  using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
  using Unit = ArcGIS.Core.Geometry.Unit;
  using LabelEngine = ArcGIS.Desktop.Mapping.LabelEngine;
  using ArcGIS.Core.Licensing;
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Core.Events;
  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Framework.Contracts;
  using ArcGIS.Desktop.Framework.Threading.Tasks;
  using ArcGIS.Desktop.Internal.Catalog;
  using ArcGIS.Desktop.Internal.Core;
  using ArcGIS.Desktop.Internal.Core.CommonControls;
  using ArcGIS.Desktop.Internal.DesktopService;
  using ArcGIS.Desktop.Internal.Framework;
  using ArcGIS.Desktop.Internal.Mapping.Labeling;
  using ArcGIS.Desktop.Mapping;
  using ArcGIS.Desktop.Internal.Mapping.CommonControls;
  using ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem;
  using ArcGIS.Desktop.Mapping.Events;
  using ESRI.ArcGIS.ItemIndex;

  /// <summary>
  /// Bound to the dock pane UI: most setters go through SetProperty so bindings are notified, and
  /// the four commands wrap the private methods below.
  /// </summary>
  internal class CreateAnnoClassDockPaneViewModel : DockPane
  {
    /// <summary>
    /// The workspace or feature dataset item the class is created in; when it is null, HasWorkspace
    /// is false and the load and create methods return early.
    /// </summary>
    private Item _projectItem;

    /// <summary>
    /// Set by the user; CreateAnnoClass reads the source connection only when this is true and
    /// LinkedFeatureClass is not null.
    /// </summary>
    private bool _isFeatureLinked;
    private LinkedFeatureClassViewModel _linkedFeatureClass;

    private Scale _refScale;
    /// <summary>
    /// Nullable so the picker can show no selection; CreateAnnoClass sends esriUnknownUnits when it
    /// has no value.
    /// </summary>
    private KeyValuePair<esriUnits, string>? _mapUnit;
    private CoordinateSystemPickerProperties _coordinateSystemProperties;

    private string _configKeyword;
    /// <summary>
    /// First keyword returned for the workspace at initialization; CreateAnnoClass sends it instead
    /// of _configKeyword whenever DefaultConfig is true.
    /// </summary>
    private string _defaultKeyword;

    private bool _hasError;

    private int _selectedIndex;

    private RelayCommand _selectFeatureClassCmd;
    private RelayCommand _createAnnoClassCmd;
    private RelayCommand _loadConfigKeywordsCmd;
    private RelayCommand _resetDefaultToleranceCmd;

    /// <summary>
    /// Restored by InitializeAsync and by ResetXYTolerance.
    /// </summary>
    private const double _defaultXYTolerance = 1e-4;
    /// <summary>
    /// Fallback factory code for the picker when there is no active map or its spatial reference
    /// has no Wkid.
    /// </summary>
    private const int _webMercatorFactoryCode = 3857;
    /// <summary>
    /// Compared with a unit's FactoryCode in ToEsriUnits, after all the LinearUnit checks, to
    /// detect decimal degrees.
    /// </summary>
    private const int _decimalDegreesFactoryCode = 909003;

    /// <summary>
    /// The pane stays empty until InitializeAsync receives an item; the subscriptions here keep it
    /// in step with project closing and active map view changes.
    /// </summary>
    public CreateAnnoClassDockPaneViewModel()
    {
      // Takes the picked item as the command parameter, which SelectFeatureClass filters by type.
      _selectFeatureClassCmd = new RelayCommand((x) => { SelectFeatureClass(x); }, () => true, true, true);
      _createAnnoClassCmd = new RelayCommand(() => CreateAnnoClass(), true);
      _loadConfigKeywordsCmd = new RelayCommand(() => LoadConfigKeywords(), true);
      _resetDefaultToleranceCmd = new RelayCommand(() => ResetXYTolerance(), true);

      // Standard is added first and Maplex second, so the list shows them in that order.
      _labelEngines.Add(LocalResources.CreateAnnotationFeatureClass.LabelEngineStandard);
      _labelEngines.Add(LocalResources.CreateAnnotationFeatureClass.LabelEngineMaplex);

      ProjectClosingEvent.Subscribe(OnProjectClosing, false);

      ActiveMapViewChangedEvent.Subscribe(OnMapChangedEvent, false);
    }

    /// <summary>
    /// Resets the inputs for projectItem in a fixed order: keywords load before _defaultKeyword is
    /// taken, and the unit default is set before a feature dataset's unit can replace it.
    /// Exceptions are only traced, so a failure partway leaves the later fields unchanged. Passing
    /// clearError as false keeps the message that CreateAnnoClass has just set.
    /// </summary>
    public async Task InitializeAsync(Item projectItem, bool clearError = true)
    {
      try
      {
        _projectItem = projectItem;

        if (clearError)
        {
          HasError = false;
          ErrorMessage = string.Empty;
        }

        // With a null item, as on project closing, only the error state and HasWorkspace are
        // refreshed; the other fields keep their values.
        if (projectItem == null)
        {
          NotifyPropertyChanged(() => HasWorkspace);
          return;
        }

        SelectedIndex = 0;

        NotifyPropertyChanged(() => HasWorkspace);

        NotifyPropertyChanged(() => InFeatureDataset);

        Name = string.Empty;

        Alias = string.Empty;

        LabelEngine = LabelEngine.Maplex;

        // Awaited so _configKeywords is filled before its first entry becomes the default. With no
        // keywords, FirstOrDefault gives null and the ConfigKeyword setter ignores it, so the
        // previous keyword stays.
        await LoadConfigKeywords();
        _defaultKeyword = _configKeywords.FirstOrDefault();
        ConfigKeyword = _defaultKeyword;

        // reference scale...
        const double scale = 100000.0;
        // The display text is built from the same 100000 value with the default map scale format.
        ReferenceScale = new Scale(scale, ScalesHelper.ScaleToString(scale, ScalesHelper.DefaultMapScaleFormat, true, null), null);

        // distance unit
        MapUnit = _mapUnits.First();

        // Runs after any earlier picker state, so each initialization preselects the active map's
        // current coordinate system.
        ReloadCoordinateSystem();

        XYTolerance = _defaultXYTolerance;

        LinkedFeatureClass = null;
        IsFeatureLinked = false;

        // For a feature dataset, the reference scale unit defaults to the linear unit of the
        // dataset's spatial reference. For example, a dataset in feet maps through ToEsriUnits to
        // esriFeet and selects the Feet entry.
        if (IsFeatureDataset(projectItem))
        {
          KeyValuePair<esriUnits, string>? mapUnit = null;

          await QueuedTask.Run(() =>
          {
            // The dataset and its definition are opened and disposed on the worker thread; a null
            // cast result skips the unit lookup.
            using (var fds = DataFactory.GetDataset(projectItem) as FeatureDataset)
            if (fds != null)
            {
              using (var fdEdfn = fds.GetDefinition())
              {
                var unit = fdEdfn?.GetSpatialReference()?.Unit;
                if (unit != null)
                {
                  // ToEsriUnits returns only keys present in _mapUnits, and esriUnknownUnits for
                  // any unrecognised code, so an unusual unit selects the Unknown entry.
                  mapUnit = _mapUnits.FirstOrDefault(x => ToEsriUnits(unit) == x.Key);
                }
              }
            }

            if (mapUnit.HasValue)
            {
              MapUnit = mapUnit;
            }
          });
        }

        // Runs last so the linkable list reflects the item now stored in _projectItem.
        await LoadFeatureClasses();
      }
      catch (Exception exc)
      {
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : begin ---");
        Trace.WriteLine(exc);
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : end ---");
      }
    }

    /// <summary>
    /// Passes true, so Disposing returns on this path without disconnecting the commands.
    /// </summary>
    ~CreateAnnoClassDockPaneViewModel()
    {
      Disposing(true);
    }

    /// <summary>
    /// Only a false argument reaches the disconnect calls for the four commands.
    /// </summary>
    private void Disposing(bool garbageCollection)
    {
      if (garbageCollection)
        return;

      _selectFeatureClassCmd.Disconnect();
      _createAnnoClassCmd.Disconnect();
      _loadConfigKeywordsCmd.Disconnect();
      _resetDefaultToleranceCmd.Disconnect();
    }

    public bool HasWorkspace
    {
      get { return _projectItem != null; }
    }

    public bool InFeatureDataset
    {
      get
      {
        return IsFeatureDataset(_projectItem);
      }
    }

    private string _name = string.Empty;
    public string Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, () => Name);
        NotifyPropertyChanged(() => IsValid);
      }
    }

    private string _alias = string.Empty;
    public string Alias
    {
      get { return _alias; }
      set { SetProperty(ref _alias, value, () => Alias); }
    }

    private LabelEngine _labelEngine = LabelEngine.Maplex;
    public LabelEngine LabelEngine
    {
      get { return _labelEngine; }
      set { SetProperty(ref _labelEngine, value, () => LabelEngine); }
    }

    private System.Collections.ObjectModel.ObservableCollection<string> _labelEngines = new System.Collections.ObjectModel.ObservableCollection<string>();
    public System.Collections.ObjectModel.ObservableCollection<string> LabelEngines
    {
      get { return _labelEngines; }
    }

    public bool IsFeatureLinked
    {
      get { return _isFeatureLinked; }
      set { SetProperty(ref _isFeatureLinked, value, () => IsFeatureLinked); }
    }

    /// <summary>
    /// Feature linking is offered only above the Basic license level.
    /// </summary>
    public bool IsFeatureLinkedEnabled
    {
      get { return LicenseInformation.Level > LicenseLevels.Basic; }
    }

    public string LinkedFeatureClassName
    {
      get
      {
        if (_linkedFeatureClass == null)
          return string.Empty;
        return _linkedFeatureClass.Name;
      }
      // The assigned value is discarded; the setter only raises change notification, and the name
      // always comes from LinkedFeatureClass.
      set { NotifyPropertyChanged(() => LinkedFeatureClassName); }
    }

    public LinkedFeatureClassViewModel LinkedFeatureClass
    {
      get { return _linkedFeatureClass; }
      set
      {
        // LinkedFeatureClassName is raised only when the selection actually changes.
        if (SetProperty(ref _linkedFeatureClass, value, () => LinkedFeatureClass))
        {
          NotifyPropertyChanged(() => LinkedFeatureClassName);
        }
      }
    }

    private ObservableCollection<LinkedFeatureClassViewModel> _featureClasses = new ObservableCollection<LinkedFeatureClassViewModel>();
    public ObservableCollection<LinkedFeatureClassViewModel> FeatureClasses
    {
      get { return _featureClasses; }
    }

    public Scale ReferenceScale
    {
      get { return _refScale; }
      set
      {
        SetProperty(ref _refScale, value, () => ReferenceScale);
      }
    }

    public KeyValuePair<esriUnits, string>? MapUnit
    {
      get { return _mapUnit; }
      set
      {
        SetProperty(ref _mapUnit, value, () => MapUnit);
      }
    }

    /// <summary>
    /// The list order sets the picker order, and the first entry is the default that
    /// InitializeAsync chooses. Every value ToEsriUnits can return has an entry here.
    /// </summary>
    private ObservableCollection<KeyValuePair<esriUnits, string>> _mapUnits = new ObservableCollection<KeyValuePair<esriUnits, string>> 
    {
      new KeyValuePair<esriUnits, string>(esriUnits.esriUnknownUnits, LocalResources.CreateAnnotationFeatureClass.UnitsUnknown),
      new KeyValuePair<esriUnits, string>(esriUnits.esriInches, LocalResources.CreateAnnotationFeatureClass.UnitsInches),
      new KeyValuePair<esriUnits, string>(esriUnits.esriPoints, LocalResources.CreateAnnotationFeatureClass.UnitsPoints),
      new KeyValuePair<esriUnits, string>(esriUnits.esriFeet, LocalResources.CreateAnnotationFeatureClass.UnitsFeet),
      new KeyValuePair<esriUnits, string>(esriUnits.esriYards, LocalResources.CreateAnnotationFeatureClass.UnitsYards),
      new KeyValuePair<esriUnits, string>(esriUnits.esriMiles, LocalResources.CreateAnnotationFeatureClass.UnitsMiles),
      new KeyValuePair<esriUnits, string>(esriUnits.esriNauticalMiles, LocalResources.CreateAnnotationFeatureClass.UnitsNauticalMiles),
      new KeyValuePair<esriUnits, string>(esriUnits.esriMillimeters, LocalResources.CreateAnnotationFeatureClass.UnitsMillimeters),
      new KeyValuePair<esriUnits, string>(esriUnits.esriCentimeters, LocalResources.CreateAnnotationFeatureClass.UnitsCentimeters),
      new KeyValuePair<esriUnits, string>(esriUnits.esriMeters, LocalResources.CreateAnnotationFeatureClass.UnitsMeters),
      new KeyValuePair<esriUnits, string>(esriUnits.esriKilometers, LocalResources.CreateAnnotationFeatureClass.UnitsKilometers),
      new KeyValuePair<esriUnits, string>(esriUnits.esriDecimalDegrees, LocalResources.CreateAnnotationFeatureClass.UnitsDecimalDegrees),
      new KeyValuePair<esriUnits, string>(esriUnits.esriDecimeters, LocalResources.CreateAnnotationFeatureClass.UnitsDecimeters)
    };
    public ObservableCollection<KeyValuePair<esriUnits, string>> MapUnits
    {
      get { return _mapUnits; }
    }

    public CoordinateSystemPickerProperties CoordinateSystemProperties
    {
      get { return _coordinateSystemProperties; }
      set
      {
        SetProperty(ref _coordinateSystemProperties, value, () => CoordinateSystemProperties);
      }
    }

    private double _xyTolerance = _defaultXYTolerance;
    public double XYTolerance
    {
      get { return _xyTolerance; }
      set
      {
        SetProperty(ref _xyTolerance, value, () => XYTolerance);
      }
    }

    private bool _acceptsDefaultResolution = true;
    /// <summary>
    /// Sent to the create call as acceptsDefaultTolerances.
    /// </summary>
    public bool DefaultResolution
    {
      get { return _acceptsDefaultResolution; }
      set
      {
        SetProperty(ref _acceptsDefaultResolution, value, () => DefaultResolution);
      }
    }

    private bool _defaultConfig = true;
    public bool DefaultConfig
    {
      get { return _defaultConfig; }
      set
      {
        SetProperty(ref _defaultConfig, value, () => DefaultConfig);
      }
    }

    public string ConfigKeyword
    {
      get { return _configKeyword; }
      set
      {
        // Null or empty values are ignored, so a workspace that returns no keywords keeps the
        // previous choice.
        if (String.IsNullOrEmpty(value))
          return;

        SetProperty(ref _configKeyword, value, () => ConfigKeyword);
      }
    }

    private ObservableCollection<string> _configKeywords = new ObservableCollection<string>();
    public ObservableCollection<string> ConfigKeywords
    {
      get { return _configKeywords; }
    }

    private string _errorMessage = string.Empty;
    public string ErrorMessage
    {
      get { return _errorMessage; }
      private set
      {
        SetProperty(ref _errorMessage, value, () => ErrorMessage);
      }
    }

    public bool HasError
    {
      get { return _hasError; }
      private set
      {
        SetProperty(ref _hasError, value, () => HasError);
      }
    }

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        SetProperty(ref _selectedIndex, value, () => SelectedIndex);
      }
    }

    public bool IsValid
    {
      // Checks only for a non-empty name, and Name's setter raises it on each change. A
      // whitespace-only name passes here, but CreateAnnoClass rejects it.
      get { return !String.IsNullOrEmpty(_name); }
    }

    public ICommand SelectFeatureClassCmd
    {
      get { return _selectFeatureClassCmd; }
    }

    public ICommand CreateAnnoClassCmd
    {
      get { return _createAnnoClassCmd; }
    }

    public ICommand LoadConfigKeywordsCmd
    {
      get { return _loadConfigKeywordsCmd; }
    }

    public ICommand ResetDefaultToleranceCmd
    {
      get { return _resetDefaultToleranceCmd; }
    }

    /// <summary>
    /// Clears the list before reloading so that repeated initialization does not duplicate entries;
    /// exceptions are traced and leave whatever was added so far.
    /// </summary>
    private async Task LoadFeatureClasses()
    {
      if (_projectItem == null)
        return;

      try
      {
        _featureClasses.Clear();

        await LoadFeatureClasses(_projectItem);
      }
      catch (Exception exc)
      {
        Trace.WriteLine("--- CreateAnotationClassDockPaneVM : begin ---");
        Trace.WriteLine(exc);
        Trace.WriteLine("--- CreateAnotationClassDockPaneVM : end ---");
      }
    }

    /// <summary>
    /// Lists only the direct children of parent, without recursion, on the worker thread. Each
    /// feature class child is wrapped in a view model after the await; other item types and null
    /// entries are skipped.
    /// </summary>
    private async Task LoadFeatureClasses(Item parent)
    {
      if (parent == null)
        return;

      var items =
        await
          QueuedTask.Run(() => ((IItemInternal) parent).GetItems(null));
      if (items == null)
        return;

      foreach (var item in items)
      {
        if (item == null)
          continue;

        if (IsFeatureClass(item))
        {
          var flc = new LinkedFeatureClassViewModel() {Item = item};
          _featureClasses.Add(flc);
        }
      }
    }

    /// <summary>
    /// Matches the two feature dataset TypeIDs; a null item gives a null typeId through the
    /// null-conditional and so returns false.
    /// </summary>
    private bool IsFeatureDataset(Item item)
    {
      var typeId = item?.TypeID;

      // fds
      if (typeId == "dataset_fgdb" || typeId == "dataset_egdb")
        return true;

      return false;
    }

    /// <summary>
    /// Returns true only for the listed TypeIDs with the fgdb, egdb, sqlite and mgdb prefixes; any
    /// other TypeID falls through to false. Unlike IsFeatureDataset, item must not be null.
    /// </summary>
    private bool IsFeatureClass(Item item)
    {
      var typeId = item.TypeID;

      // fc 
      switch (typeId)
      {
        // feature classes
        case "fgdb_fc_point":
        case "fgdb_fc_line":
        case "fgdb_fc_polygon":
        case "fgdb_fc_multipoint":
        case "fgdb_fc_multipatch":

        case "egdb_fc_point":
        case "egdb_fc_line":
        case "egdb_fc_polygon":
        case "egdb_fc_multipoint":
        case "egdb_fc_multipatch":
        case "egdb_fc_general":

        case "sqlite_fc_general":
        case "sqlite_fc_point":
        case "sqlite_fc_multipoint":
        case "sqlite_fc_line":
        case "sqlite_fc_polygon":

        case "mgdb_fc_general":
        case "mgdb_fc_point":
        case "mgdb_fc_multipoint":
        case "mgdb_fc_line":
        case "mgdb_fc_polygon":
          return true;
      }

      return false;
    }

    /// <summary>
    /// Compares the unit's FactoryCode with each LinearUnit in turn, then with
    /// _decimalDegreesFactoryCode; null or any other code gives esriUnknownUnits.
    /// </summary>
    private esriUnits ToEsriUnits(Unit unit)
    {
      if (unit == null)
        return esriUnits.esriUnknownUnits;
      if (LinearUnit.Centimeters.FactoryCode == unit.FactoryCode)
        return esriUnits.esriCentimeters;
      else if (LinearUnit.Decimeters.FactoryCode == unit.FactoryCode)
        return esriUnits.esriDecimeters;
      else if (LinearUnit.Feet.FactoryCode == unit.FactoryCode)
        return esriUnits.esriFeet;
      else if (LinearUnit.Inches.FactoryCode == unit.FactoryCode)
        return esriUnits.esriInches;
      else if (LinearUnit.Kilometers.FactoryCode == unit.FactoryCode)
        return esriUnits.esriKilometers;
      else if (LinearUnit.Meters.FactoryCode == unit.FactoryCode)
        return esriUnits.esriMeters;
      else if (LinearUnit.Miles.FactoryCode == unit.FactoryCode)
        return esriUnits.esriMiles;
      else if (LinearUnit.Millimeters.FactoryCode == unit.FactoryCode)
        return esriUnits.esriMillimeters;
      else if (LinearUnit.NauticalMiles.FactoryCode == unit.FactoryCode)
        return esriUnits.esriNauticalMiles;
      else if (LinearUnit.Points.FactoryCode == unit.FactoryCode)
        return esriUnits.esriPoints;
      else if (LinearUnit.Yards.FactoryCode == unit.FactoryCode)
        return esriUnits.esriYards;
      else if (_decimalDegreesFactoryCode == unit.FactoryCode)
        return esriUnits.esriDecimalDegrees;

      return esriUnits.esriUnknownUnits;
    }

    /// <summary>
    /// Anything that is not a LinkedFeatureClassViewModel, including null, leaves the current
    /// selection unchanged.
    /// </summary>
    private void SelectFeatureClass(object value)
    {
      var vm = value as LinkedFeatureClassViewModel;
      if (vm == null)
        return;
      LinkedFeatureClass = vm;
    }

    /// <summary>
    /// Validates the name, builds the label, symbol and placement definitions, and creates the
    /// class on the worker thread. It then refreshes the item, adds the new class to the active map
    /// and re-initializes. Validation failures set HasError and return; exceptions set the failure
    /// message.
    /// </summary>
    private async Task CreateAnnoClass()
    {

      // Whitespace-only names pass IsValid but are stopped here, before any workspace call.
      if (String.IsNullOrWhiteSpace(Name))
      {
        DialogManager.ShowMessageBox(LocalResources.CreateAnnotationFeatureClass.NoFeatureClassNameMessage,
          LocalResources.CreateAnnotationFeatureClass.NoFeatureClassName, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }

      try
      {
        int? spatialReferenceWkid = _coordinateSystemProperties.SelectedFactoryCode;

        IItemInternal projectItem = _projectItem;
        if (projectItem == null)
          return;

        var itemInfo = projectItem.ItemInfoValue;

        // data connection xml
        var dataConnectionXml = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(projectItem.ItemInfoValue);

        bool containsDataset = false;
        bool isValidTableName = false;
        string suggestedName = null;

        // validate class name...
        await QueuedTask.Run(() =>
        {
          containsDataset = MappingModule.Current.IsExistingDataset(Name, dataConnectionXml);
          MappingModule.Current.ValidateTableName(Name, dataConnectionXml, out isValidTableName, out suggestedName);
        });

        if (containsDataset)
        {
          HasError = true;
          ErrorMessage = LocalResources.CreateAnnotationFeatureClass.DuplicateNames;
          return;
        }
        if (isValidTableName == false)
        {
          ErrorMessage = String.Format(LocalResources.CreateAnnotationFeatureClass.InvalidAnnoFeatureClassName, suggestedName);
          HasError = true;
          return;
        }

        // if linked feature class is requested. need to obtain the data connection
        //  (for shape type + default label expression)
        IItemInternal link = LinkedFeatureClass?.Item;
        string sourceFeatureDataConnectionXml = null;
        // Without linking, the connection stays null, so the class is created without a source and
        // the label defaults below are used.
        if (IsFeatureLinked && link != null)
        {
          sourceFeatureDataConnectionXml = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(link.ItemInfoValue);
        }

        // build default label expr and label class
        var expr = String.Empty;
        // Without a source, the label class uses polygon features and an empty expression. A
        // source that is not a DEFeatureClass keeps polygon but still supplies the default
        // expression.
        LabelFeatureType featureType = LabelFeatureType.Polygon;
        if (!String.IsNullOrEmpty(sourceFeatureDataConnectionXml))
        {
          var dsTable =
            await ItemInfoHelper.GetTableFromDataConnectionAsync(sourceFeatureDataConnectionXml) as
              DEFeatureClass;

          if (dsTable != null)
          {
            featureType = Labeling.Util.GetFeatureType(dsTable.ShapeType);
          }

          expr =
            await
              QueuedTask.Run(() => MappingModule.Current.QueryDefaultLabelExpression(sourceFeatureDataConnectionXml));
        }

        var labelClass = await Labeling.Util.CreateDefaultLabelClass(expr, LabelEngine, featureType);
        // A null label class ends the method with no error or message shown.
        if (labelClass == null)
          return;

        // The single class gets ID 0, and its symbol name is that ID as text. The symbol
        // collection entry repeats the same ID and name, tying the label class to its symbol.
        labelClass.Name = String.Format("{0} {1}", LocalResources.CreateAnnotationFeatureClass.DefaultClassName, 1);
        labelClass.ID = 0;

        labelClass.Visibility = true;
        labelClass.TextSymbol.SymbolName = String.Format("{0}", labelClass.ID);

        CIMLabelClass[] annoClasses = new[] { labelClass };
        CIMSymbolIdentifier[] symbolCollection = new[]
        {
          new CIMSymbolIdentifier()
          {
            ID = labelClass.ID, 
            Name = labelClass.Name,
            Symbol = labelClass.TextSymbol.Symbol
          }
        };

        // default placement properties..
        CIMGeneralPlacementProperties placementProperties;
        // Maplex gets default Maplex placement properties and the Standard engine gets empty
        // Standard ones, matching the engine used for the label class.
        if (LabelEngine == LabelEngine.Maplex)
          placementProperties = await MappingModule.Current.CreateDefaultMaplexGeneralPlacementProperties();
        else
          placementProperties = new CIMStandardGeneralPlacementProperties();

        CreateAnnoFeatureClassProps props = new CreateAnnoFeatureClassProps();
        props.name = Name;
        props.alias = Alias;

        var selfWkt = await CoordinateSystemProperties.GetSpatialReference();
        // The WKT comes from the picker's current selection; a null spatial reference sends a null
        // WKT.
        props.spatialReferenceWKT = selfWkt?.Wkt;

        props.refScale = ReferenceScale.Value;
        props.refScaleUnits = MapUnit.HasValue ? MapUnit.Value.Key : esriUnits.esriUnknownUnits;

        props.sourceFeatureClassDataConnectionXml = sourceFeatureDataConnectionXml;

        props.labelClassesXml = XmlUtil.SerializeCartoXObject(annoClasses);
        props.symbolCollectionXml = XmlUtil.SerializeCartoXObject(symbolCollection);
        props.generalPlacementPropertiesXml = XmlUtil.SerializeCartoXObject(placementProperties);

        props.XYTolerance = XYTolerance;
        props.acceptsDefaultTolerances = DefaultResolution;
        // With DefaultConfig true, the keyword captured at initialization is sent regardless of
        // ConfigKeyword.
        props.configKeyword = DefaultConfig ? _defaultKeyword : ConfigKeyword;

        await QueuedTask.Run(() =>
        {
          // itemInfo and props are passed by reference to the worker-thread call; an exception
          // here skips the success steps and reaches the catch.
          MappingModule.Current.CreateAnnoFeatureClass(ref itemInfo, ref props);
        });

        HasError = false;
        ErrorMessage = LocalResources.CreateAnnotationFeatureClass.SuccessMessage;

        // refresh browse tree..
        await QueuedTask.Run(() =>
        {
          ((IItemInternal)_projectItem).RefreshChildren(null);
        });

        // With an active map, the first child whose name equals Name is added to it; without a map
        // the class is created but not added.
        var map = MappingModule.ActiveMapView?.Map;
        if (map != null)
        {
          var items = ((IItemInternal)_projectItem).Children.Where(x => x.Name == Name);
          Item newItem = items?.FirstOrDefault<Item>();
          if (newItem != null)
          {
            map.Add(items.First());
          }
        }

        // clearError is false so the success message survives while the inputs return to their
        // defaults.
        await InitializeAsync(_projectItem, false);

      }
      catch (Exception exc)
      {
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : begin ---");
        Trace.WriteLine(exc);
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : end ---");

        // Earlier steps are not rolled back here; only the trace and the failure message record
        // the exception.
        HasError = true;
        ErrorMessage = LocalResources.CreateAnnotationFeatureClass.FailureMessage;
      }
    }

    /// <summary>
    /// Also bound to LoadConfigKeywordsCmd. The keywords are queried on the worker thread and
    /// replace the list after the await; a null result keeps the old list.
    /// </summary>
    private async Task LoadConfigKeywords()
    {
      try
      {
        IItemInternal projectItem = _projectItem;
        if (projectItem == null)
          return;

        var itemInfo = projectItem.ItemInfoValue;

        var keywords =
            await QueuedTask.Run(() => MappingModule.Current.QueryConfigKeywords(itemInfo));

        if (keywords == null)
          return;

        _configKeywords.Clear();
        foreach (var item in keywords)
        {
          _configKeywords.Add(item);
        }

      }
      catch (Exception exc)
      {
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : begin ---");
        Trace.WriteLine(exc);
        Trace.WriteLine("--- CreateAnnoFeatureClassDockPane : end ---");
      }
    }

    private void ResetXYTolerance()
    {
      // Writes through the property so the bound tolerance field updates.
      XYTolerance = _defaultXYTolerance;
    }

    /// <summary>
    /// Replaces the picker properties with a new object so the binding refreshes. The active map's
    /// Wkid is preselected, or the fallback code; when the map has a URI, its layers provide user
    /// coordinate systems and a spatial filter, otherwise both providers are null.
    /// </summary>
    private void ReloadCoordinateSystem()
    {
      var map = MappingModule.ActiveMapView?.Map;
      var path = map?.URI;
      int wkid = map?.SpatialReference?.Wkid ?? _webMercatorFactoryCode;
      CoordinateSystemProperties = new CoordinateSystemPickerProperties() 
      { 
        SelectedFactoryCode = wkid,
        ShowGcs = true,
        ShowVcs = false,
        IsDockPaneLayout = true,
        UserDefinedCoordinateSystemsProvider = string.IsNullOrEmpty(path) ? (ICoordinateSystemsProvider)null : new LayerCoordinateSystemProvider(path),
        UserSpatialFilterProvider = string.IsNullOrEmpty(path) ? (ICoordinateSystemSpatialFilterProvider)null : new CoordinateSystemSpatialFilterProvider(path),
      };
    }

    /// <summary>
    /// Clearing the item through InitializeAsync empties the workspace and error state before the
    /// project goes away.
    /// </summary>
    private Task OnProjectClosing(ProjectClosingEventArgs e)
    {
      return InitializeAsync(null, true);
    }

    /// <summary>
    /// The reload is run on the UI thread because it replaces a property that the view binds to.
    /// </summary>
    private void OnMapChangedEvent(ActiveMapViewChangedEventArgs e)
    {
      Utilities.RunOnUIThread(() =>
      {
        ReloadCoordinateSystem();
      });
    }
  }
}
