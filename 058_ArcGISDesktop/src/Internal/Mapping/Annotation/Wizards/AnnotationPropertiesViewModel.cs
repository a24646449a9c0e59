/*
 * Drives the annotation Properties page of a feature class wizard by mirroring each user choice
 * into the shared FeatureClassWizardContent object, which the wizard reads when it creates the
 * class. When the page's content or data changes, OnWizardPagePropertyChanged runs
 * InitializeDefaults. That method subscribes to the content, seeds local fields from it and starts
 * an asynchronous load of candidate feature classes from the content's ProjectItem. Label
 * placement settings live in one CIMGeneralPlacementProperties object; its runtime type (Maplex or
 * Standard) decides the label engine and which options and commands apply. The page stays hidden,
 * and counts as valid, until the content's FeatureClassType becomes the annotation type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.Pages;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ViewModelBase = ArcGIS.Desktop.Framework.Contracts.ViewModelBase;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation.Wizards
{
  /// <summary>
  /// View model for the Properties page of the Annotation Feature Class Wizard.
  /// </summary>
  internal class AnnotationPropertiesViewModel : CreateTableWizardPageViewModelBase
  {
    #region private variables

    // Feature linked
    private readonly BulkObservableCollection<Item> _featureClasses = new BulkObservableCollection<Item>();
    /// <summary>
    /// Read-only view over _featureClasses, built in the constructor, so bindings can observe the
    /// list without changing it.
    /// </summary>
    private readonly ReadOnlyObservableCollection<Item> _featureClassesReadOnly;
    /// <summary>
    /// Set only after a load has finished. Together with the list count it drives
    /// HasFeatureClasses, so a list that has not loaded yet and an empty project both read as
    /// false.
    /// </summary>
    private bool _featureClassesLoaded;
    /// <summary>
    /// The content instance whose PropertyChanged this page listens to, kept so the handler can be
    /// detached when the content is replaced.
    /// </summary>
    private INotifyPropertyChanged _subscribedWizardContent;
    private bool _isFeatureLinked;
    private Item _linkedFeatureClass;

    // Reference scale and unit
    private const double _defaultRefScale = 100000d;
    /// <summary>
    /// Stays null until ReferenceScale is first read or set; IsValid fails while it is null.
    /// </summary>
    private Scale _refScale;
    private KeyValuePair<esriUnits, string>? _mapUnit;

    // Behavior options
    private bool _requireSymbolID;
    private bool _autoCreate;
    private bool _updateOnShapeChange;

    // Related commands
    private readonly RelayCommand _showKeyNumberingDialogCmd;
    private readonly RelayCommand _showAbbreviationDictionaryCmd;

    // Labeling options
    private static readonly List<string> _labelEngines = new List<string>
    {
      LocalResources.CreateAnnotationFeatureClass.LabelEngineMaplex,
      LocalResources.CreateAnnotationFeatureClass.LabelEngineStandard
    };

    // Label placement
    private CIMGeneralPlacementProperties _generalPlacementProperties;
    /// <summary>
    /// Static unit choices shared by every instance, in display order; MapUnit holds one of these
    /// pairs.
    /// </summary>
    private static readonly ObservableCollection<KeyValuePair<esriUnits, string>> _mapUnits =
      new ObservableCollection<KeyValuePair<esriUnits, string>>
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
        new KeyValuePair<esriUnits, string>(esriUnits.esriDecimeters, LocalResources.CreateAnnotationFeatureClass.UnitsDecimeters),
      };

    // Expander expanded states
    private static bool _isEditingBehaviorExpanderExpanded = true;
    /// <summary>
    /// Both expander flags are static, so an expanded or collapsed section keeps that state for
    /// every later instance of this page in the process.
    /// </summary>
    private static bool _isLabelingPropertiesExpanderExpanded = true;

    #endregion

    /// <summary>
    /// Standard constructor.
    /// </summary>
    public AnnotationPropertiesViewModel()
    {
      // Hidden from the start; OnWizardContentPropertyChanged shows the page only when the
      // content's FeatureClassType equals the annotation type.
      IsVisible = false;

      // Initial properties
      GeneralPlacementProperties = MaplexUtil.DefaultMaplexGeneralPlacementProperties();

      // Handle page property changes
      PropertyChanged += OnWizardPagePropertyChanged;

      // Related commands
      _showKeyNumberingDialogCmd = new RelayCommand(
        () => ShowKeyNumberingDialog(),
        () => IsMaplex,
        true,
        true);

      // Both dialog commands use IsMaplex as their can-execute test, because key numbering and
      // abbreviation dictionaries exist only on Maplex placement properties.
      _showAbbreviationDictionaryCmd = new RelayCommand(
        () => ShowAbbreviationDictionary(),
        () => IsMaplex,
        true,
        true);

      // Observable collection wrappers
      _featureClassesReadOnly = new ReadOnlyObservableCollection<Item>(_featureClasses);
    }


    /// <summary>
    /// Computed from current state instead of a stored flag. Example: visible, feature linked, no
    /// linked class chosen, so the result is false until a class is picked.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        // This page doesn't matter unless the content is an annotation feature class.
        if (!IsVisible)
          return true;

        // All other cases we need these things.
        if (_generalPlacementProperties == null)
          return false;
        if (_isFeatureLinked && _linkedFeatureClass == null)
          return false;
        if (_refScale == null)
          return false;

        return true;

      }
      set
      {
        // Writes go to the base implementation only; the getter above never reads that stored
        // value.
        base.IsValid = value;
      }
    }


    #region feature linked

    public bool IsFeatureLinked
    {
      get { return _isFeatureLinked; }
      // Ignored until content exists, so a binding write before initialisation is lost rather than
      // queued.
      set
      {
        if (FeatureClassWizardContent == null)
          return;

        var changed = SetProperty(ref _isFeatureLinked, value, () => IsFeatureLinked);
        if (changed)
          FeatureClassWizardContent.IsFeatureLinked = value;

        // Raised even when the value is unchanged, since turning linking on with no linked class
        // can flip validity.
        NotifyPropertyChanged(() => IsValid);
      }
    }

    public Item LinkedFeatureClass
    {
      get { return _linkedFeatureClass; }
      set
      {
        // Null writes are dropped, which is why the ProjectItem handler clears _linkedFeatureClass
        // directly instead of through this setter.
        if (value == null)
          return;

        if (FeatureClassWizardContent == null)
          return;

        var changed = SetProperty(ref _linkedFeatureClass, value, () => LinkedFeatureClass);
        if (changed)
          FeatureClassWizardContent.LinkedFeatureClass = value;

        NotifyPropertyChanged(() => IsValid);
      }
    }

    public ReadOnlyObservableCollection<Item> FeatureClasses => _featureClassesReadOnly;

    /// <summary>
    /// Requires both the license check and a finished, non-empty load.
    /// </summary>
    public bool IsFeatureLinkedEnabled => HasFeatureLinkedLicenseLevel && HasFeatureClasses;

    /// <summary>
    /// Compares the numeric value of the current license level with 100; any level at or above it
    /// passes.
    /// </summary>
    public bool HasFeatureLinkedLicenseLevel => (int)LicenseInformation.Level >= 100;

    public bool HasFeatureClasses => _featureClassesLoaded && _featureClasses.Count > 0;

    #endregion


    #region reference scale

    public Scale ReferenceScale
    {
      // Lazily creates the default on first read. Example: _refScale is null, so a Scale of 100000
      // is built with its display text and the content's ReferenceScale is set to 100000.
      get
      {
        if (FeatureClassWizardContent == null)
          return null;

        // Set a default.
        if (_refScale == null)
        {
          _refScale = new Scale(_defaultRefScale, ScalesHelper.ScaleToString(_defaultRefScale, ScalesHelper.DefaultMapScaleFormat, true, null), null);
          FeatureClassWizardContent.ReferenceScale = _defaultRefScale;
        }

        // The getter raises IsValid because creating the default can move the page from invalid to
        // valid.
        NotifyPropertyChanged(() => IsValid);

        return _refScale;
      }
      set
      {
        if (FeatureClassWizardContent == null)
          return;

        var changed = SetProperty(ref _refScale, value, () => ReferenceScale);
        // Only the numeric scale is written to the content; the display text stays on this page.
        if (changed)
          FeatureClassWizardContent.ReferenceScale = _refScale.Value;
      }
    }

    public KeyValuePair<esriUnits, string>? MapUnit
    {
      get { return _mapUnit; }
      set
      {
        if (FeatureClassWizardContent == null)
          return;

        // A null selection is ignored, so the last chosen unit stays in effect.
        if (value == null)
          return;

        var changed = SetProperty(ref _mapUnit, value, () => MapUnit);
        if (changed)
          FeatureClassWizardContent.RefScaleUnit = value.Value.Key;
      }
    }

    public ObservableCollection<KeyValuePair<esriUnits, string>> MapUnits => _mapUnits;

    #endregion


    #region behavior options

    public bool RequireSymbolID
    {
      get { return _requireSymbolID; }
      set
      {
        // The content is written only when SetProperty reports a change, which also avoids
        // redundant writes on rebinding.
        if (SetProperty(ref _requireSymbolID, value, () => RequireSymbolID))
          FeatureClassWizardContent.RequireSymbolID = value;
      }
    }

    public bool AutoCreate
    {
      get { return _autoCreate; }
      set
      {
        if (SetProperty(ref _autoCreate, value, () => AutoCreate))
          FeatureClassWizardContent.AutoCreate = value;
      }
    }

    public bool UpdateOnShapeChange
    {
      get { return _updateOnShapeChange; }
      set
      {
        if (SetProperty(ref _updateOnShapeChange, value, () => UpdateOnShapeChange))
          FeatureClassWizardContent.UpdateOnShapeChange = value;
      }
    }

    #endregion


    #region labeling options

    public CIMGeneralPlacementProperties GeneralPlacementProperties
    {
      get { return _generalPlacementProperties; }
      set
      {
        // Pushing happens only on change, but IsValid is raised every time because a null value
        // makes the page invalid.
        var changed = SetProperty(ref _generalPlacementProperties, value, () => GeneralPlacementProperties);
        if (changed)
          UpdateGeneralPlacementProperties();

        NotifyPropertyChanged(() => IsValid);
      }
    }

    public string LabelEngine
    {
      get
      {
        // No separate engine field is kept; the engine is read back from the runtime type of the
        // placement object.
        return _generalPlacementProperties is CIMMaplexGeneralPlacementProperties
          ? LocalResources.CreateAnnotationFeatureClass.LabelEngineMaplex
          : LocalResources.CreateAnnotationFeatureClass.LabelEngineStandard;
      }
      set
      {
        // The match is against the localized display text, so any other string means Standard.
        // Example: current object is Maplex and value is the Standard text, so a fresh Standard
        // default replaces it.
        var isMaplexNew = value == LocalResources.CreateAnnotationFeatureClass.LabelEngineMaplex;
        var isMaplex = _generalPlacementProperties is CIMMaplexGeneralPlacementProperties;
        if (isMaplexNew != isMaplex)
        {
          // Switching engines swaps in a whole new default object, so earlier edits such as
          // unplaced label colour or overlap do not carry over.
          if (isMaplexNew)
            GeneralPlacementProperties = MaplexUtil.DefaultMaplexGeneralPlacementProperties();
          else
            GeneralPlacementProperties = StandardUtil.DefaultStandardGeneralPlacementProperties();
        }

        // Ensure all the relevant subordinate properties are updated following a change.
        NotifyPropertyChanged(() => LabelEngine);
        // Every property below reads from the placement object, so each must be refreshed after a
        // swap even if the engine did not change.
        NotifyPropertyChanged(() => IsMaplex);
        NotifyPropertyChanged(() => UnplacedLabelColor);
        NotifyPropertyChanged(() => VerticalOrientation);
        NotifyPropertyChanged(() => RotateWithDisplay);
        NotifyPropertyChanged(() => AllowOverlap);
      }
    }

    public List<string> LabelEngines => _labelEngines;

    public bool IsMaplex => _generalPlacementProperties is CIMMaplexGeneralPlacementProperties;

    public CIMColor UnplacedLabelColor
    {
      get { return _generalPlacementProperties?.UnplacedLabelColor; }
      set
      {
        // These setters mutate the shared placement object in place and then push the same
        // reference to the content again.
        if (value == null || _generalPlacementProperties == null)
          return;

        _generalPlacementProperties.UnplacedLabelColor = value;
        UpdateGeneralPlacementProperties();
        NotifyPropertyChanged(() => UnplacedLabelColor);
      }
    }

    public double VerticalOrientation
    {
      // Bound to InvertedLabelTolerance; reads 0 when no placement object exists.
      get { return _generalPlacementProperties?.InvertedLabelTolerance ?? 0d; }
      set
      {
        if (_generalPlacementProperties == null)
          return;

        _generalPlacementProperties.InvertedLabelTolerance = value;
        UpdateGeneralPlacementProperties();
        NotifyPropertyChanged(() => VerticalOrientation);
      }
    }

    public bool RotateWithDisplay
    {
      get { return _generalPlacementProperties?.RotateLabelWithDisplay ?? false; }
      set
      {
        if (_generalPlacementProperties == null)
          return;

        _generalPlacementProperties.RotateLabelWithDisplay = value;
        UpdateGeneralPlacementProperties();
        NotifyPropertyChanged(() => RotateWithDisplay);
      }
    }

    public bool AllowOverlap
    {
      // Standard placement always reads false here and ignores writes, because only the Maplex
      // type carries AllowBorderOverlap.
      get { return _generalPlacementProperties is CIMMaplexGeneralPlacementProperties mgpp && mgpp.AllowBorderOverlap; }
      set
      {
        var mgpp = _generalPlacementProperties as CIMMaplexGeneralPlacementProperties;
        if (mgpp == null)
          return;

        mgpp.AllowBorderOverlap = value;
        UpdateGeneralPlacementProperties();
        NotifyPropertyChanged(() => AllowOverlap);
      }
    }

    public RelayCommand ShowKeyNumberingDialogCmd => _showKeyNumberingDialogCmd;

    public RelayCommand ShowAbbreviationDictionaryCmd => _showAbbreviationDictionaryCmd;

    #endregion


    #region expanders

    public bool IsEditingBehaviorExpanderExpanded
    {
      get { return _isEditingBehaviorExpanderExpanded; }
      // SetProperty works on the static field, so the change is shared by all instances but raised
      // only on this one.
      set { SetProperty(ref _isEditingBehaviorExpanderExpanded, value, () => IsEditingBehaviorExpanderExpanded); }
    }

    public bool IsLabelingPropertiesExpanderExpanded
    {
      get { return _isLabelingPropertiesExpanderExpanded; }
      set { SetProperty(ref _isLabelingPropertiesExpanderExpanded, value, () => IsLabelingPropertiesExpanderExpanded); }
    }

    #endregion


    #region non-binding methods

    protected override void OnInitialize()
    {
      // The tooltip is set before base initialisation runs.
      Tooltip = AnnotationFeatureClassRes.AnnoWizard_AnnoPropertiesTooltip;
      base.OnInitialize();
    }

    private void ShowKeyNumberingDialog()
    {
      // Does nothing for Standard placement or before content exists, matching the command's
      // can-execute test.
      var maplexGPP = _generalPlacementProperties as CIMMaplexGeneralPlacementProperties;
      if (maplexGPP == null || FeatureClassWizardContent == null)
        return;

      var dlgVM = new MaplexKeyNumberGroupViewModel(
        maplexGPP,
        gpp =>
        {
          if (gpp == null)
            return Task.FromResult(0);

          // The callback assigns the field directly, not through GeneralPlacementProperties, so no
          // property change is raised; a null result keeps the current object.
          _generalPlacementProperties = gpp;
          FeatureClassWizardContent.GeneralplacementProperties = _generalPlacementProperties;
          return Task.FromResult(0);
        });
      dlgVM.Initialize();
      DialogManager.ShowDialog(dlgVM);
    }

    private void ShowAbbreviationDictionary()
    {
      var maplexGPP = _generalPlacementProperties as CIMMaplexGeneralPlacementProperties;
      if (maplexGPP == null || FeatureClassWizardContent == null)
        return;

      var dlgVM = new MaplexAbbreviationDictionaryViewModel(
        maplexGPP,
        gpp =>
        {
          if (gpp == null)
            return Task.FromResult(0);

          _generalPlacementProperties = gpp;
          FeatureClassWizardContent.GeneralplacementProperties = _generalPlacementProperties;
          return Task.FromResult(0);
        });
      dlgVM.Initialize();
      DialogManager.ShowDialog(dlgVM);
    }

    private async Task LoadFeatureClasses()
    {
      try
      {
        // Returns early without content or ProjectItem; GetItems then runs on the QueuedTask
        // worker thread, and the list is filled after the await.
        if (FeatureClassWizardContent?.ProjectItem == null)
          return;

        // Get the project items
        var items =
          await QueuedTask.Run(() =>
            FeatureClassWizardContent.ProjectItem?.GetItems());

        // !!!Add the items to the observable collection inside a single suspend/resume notification!!!
        if (_featureClasses.Count <= 0)
        {
          // Items are added inside one suspend/resume block so the bound list raises a single
          // change notification. The load runs only while the list is empty; a ProjectItem change
          // clears it first, and a repeated load after re-initialisation adds no duplicates.
          using (var suspend = new AutoSuspendNotification(_featureClasses))
          {
            foreach (var i in items)
            {
              // Only items whose TypeID passes IsFeatureClass are offered for linking.
              if (IsFeatureClass(i))
                _featureClasses.Add(i);
            }
          }

          // Select the first one as a default.
          if (_linkedFeatureClass == null && _featureClasses.Count > 0)
            LinkedFeatureClass = _featureClasses[0];

          // Set only after the items are added and a default is picked, so HasFeatureClasses never
          // reports a half-built list.
          _featureClassesLoaded = true;

          // The presence of feature classes affect the page validity.
          NotifyPropertyChanged(() => HasFeatureClasses);
          NotifyPropertyChanged(() => IsFeatureLinkedEnabled);
        }
      }
      catch (Exception ex)
      {
        // Exceptions are written to trace output and not rethrown, since the method runs without a
        // caller awaiting it.
        System.Diagnostics.Trace.WriteLine("--- AnnotationPropertiesViewModel : begin ---");
        System.Diagnostics.Trace.WriteLine(ex);
        System.Diagnostics.Trace.WriteLine("--- AnnotationPropertiesViewModel : end ---");
      }
    }

    private bool IsFeatureClass(Item i)
    {
      // Membership test on the item's TypeID string; IDs not listed here, including all
      // non-feature-class items, return false.
      switch (i.TypeID)
      {
        case "fgdb_fc_point":
        case "egdb_fc_point":
        case "mgdb_fc_point":
        case "fgdb_fc_line":
        case "egdb_fc_line":
        case "mgdb_fc_line":
        case "fgdb_fc_polygon":
        case "egdb_fc_polygon":
        case "egdb_fc_general":
        case "sqlite_fc_point":
        case "mgdb_fc_general":
        case "mgdb_fc_polygon":
        case "dbconn_fc_point":
        case "fgdb_fc_multipoint":
        case "fgdb_fc_multipatch":
        case "egdb_fc_multipoint":
        case "egdb_fc_multipatch":
        case "mgdb_fc_multipoint":
        case "parquet_fc_general":
        case "egdb_fc_cdw":
        case "egdb_fc_db":
        case "sqlite_fc_general":
        case "sqlite_fc_polygon":
        case "dbconn_fc_polygon":
        case "dbconn_fc_general":
        case "sqlite_fc_multipoint":
        case "dbconn_fc_multipoint":
        case "sqlite_fc_line":
        case "dbconn_fc_line":
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Central point for pushing the current placement object to the content; it does nothing while
    /// no content is attached.
    /// </summary>
    private void UpdateGeneralPlacementProperties()
    {
      if (FeatureClassWizardContent == null)
        return;

      FeatureClassWizardContent.GeneralplacementProperties = _generalPlacementProperties;
    }

    /// <summary>
    /// Initializes this page's values using the hosting wizard's initial values.
    /// </summary>
    private void InitializeDefaults()
    {
      // May run more than once, on each Data or content change, so every step tolerates repeats.
      if (FeatureClassWizardContent == null)
        return;

      // Input properties
      if (_subscribedWizardContent != null)
        _subscribedWizardContent.PropertyChanged -= OnWizardContentPropertyChanged;
      // The old content's handler is detached first, so a replaced content no longer drives this
      // page and the same content is never subscribed twice.
      _subscribedWizardContent = FeatureClassWizardContent;
      _subscribedWizardContent.PropertyChanged += OnWizardContentPropertyChanged;

      // Make sure we have something for these.
      if (_generalPlacementProperties == null)
        _generalPlacementProperties = MaplexUtil.DefaultMaplexGeneralPlacementProperties();

      // The content's own placement object wins if it already has one; this page's object is
      // pushed only to fill a gap.
      if (FeatureClassWizardContent.GeneralplacementProperties == null)
        FeatureClassWizardContent.GeneralplacementProperties = _generalPlacementProperties;

      // Started without awaiting; LoadFeatureClasses fills the list later and skips the work when
      // the list is already filled.
      if (FeatureClassWizardContent?.ProjectItem != null)
        ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => LoadFeatureClasses());

      // Local defaults
      _mapUnit = _mapUnits.FirstOrDefault(x => x.Key == FeatureClassWizardContent.RefScaleUnit);

      // Fields are assigned directly instead of through the setters, so seeding does not write the
      // same values back to the content.
      _requireSymbolID = FeatureClassWizardContent.RequireSymbolID;
      _autoCreate = FeatureClassWizardContent.AutoCreate;
      _updateOnShapeChange = FeatureClassWizardContent.UpdateOnShapeChange;
    }

    private void OnWizardPagePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only these two page property names trigger initialisation, and only once content is
      // present.
      if (e.PropertyName == "Data" || e.PropertyName == "FeatureClassWizardContent")
      {
        if (FeatureClassWizardContent != null)
          InitializeDefaults();
      }
    }
    private void OnWizardContentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A new ProjectItem makes the loaded list and linked class stale, so both are reset before
      // the reload.
      if (e.PropertyName == "ProjectItem")
      {
        // A new project item clears the list and the linked class, then starts a fresh load.
        _featureClasses.Clear();
        _featureClassesLoaded = false;
        // Cleared on the field and on the content separately because the LinkedFeatureClass setter
        // ignores null.
        _linkedFeatureClass = null;
        if (FeatureClassWizardContent != null)
          FeatureClassWizardContent.LinkedFeatureClass = null;
        NotifyPropertyChanged(() => LinkedFeatureClass);
        NotifyPropertyChanged(() => HasFeatureClasses);
        NotifyPropertyChanged(() => IsFeatureLinkedEnabled);
        NotifyPropertyChanged(() => IsValid);
        if (FeatureClassWizardContent?.ProjectItem != null)
          ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => LoadFeatureClasses());
        return;
      }
      if (e.PropertyName == "FeatureClassType")
      {
        if (FeatureClassWizardContent == null)
          return;
        // Visibility follows the chosen class type; a hidden page returns true from IsValid and
        // does not block the wizard.
        IsVisible = FeatureClassWizardContent.FeatureClassType == AnnoUtil.AnnotationFeatureClass;
      }
    }

    #endregion
  }
}
