/*
 * Loads a parcel dataset's catalog properties into view models held by one shared instance that
 * other code reads. InitializeGeneralPropertiesAsync fetches a nested property set through
 * ItemInfoHelper and builds the data source, dataset info, parcel type, extent, spatial reference
 * and tolerance view models from whichever sub-sets are present. InitializeFeatureClassesAsync and
 * InitializeRulesAsync each fetch their own set and build row collections once per instance. Each
 * loader returns false when its fetch throws or yields nothing. Reset drops the shared instance,
 * so the next Instance access starts empty with both loaded flags cleared.
 */
using System;
using ExtentViewModel = ArcGIS.Desktop.Internal.Mapping.ExtentViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class ParcelDatasetModel
  {
    /// <summary>
    /// Backing field for Instance; null until first access and again after Reset.
    /// </summary>
    static private ParcelDatasetModel _parcelDatasetModel;

    #region fields
    private PropertiesViewModel _dataSourceProperties;
    private PropertiesViewModelEx _parcelDatasetInfoViewModel;
    private ObservableCollection<ParcelTypePropertiesModel> _parcelTypeViewModel;
    private PropertiesViewModel _noParcelTypeViewModel;
    private ExtentViewModel _extentViewModel;
    private SpatialReferenceViewModel _spatialReferenceViewModel;
    private DomainResolutionToleranceViewModel _domainResolutionToleranceViewModel;

    private ObservableCollection<ParcelFeatureClassModel> _featureClasses;
    private ObservableCollection<ParcelRuleModel> _rules;
    /// <summary>
    /// These two flags are set only after a successful load, so a failed call is retried next time,
    /// while a successful one returns true immediately on every later call for this instance.
    /// </summary>
    private bool _featureClassesInitialized = false;
    private bool _rulesInitialized = false;
    /// <summary>
    /// Maps each name from the fourth list of the general-properties result to the name at the same
    /// index in the third list; PropertiesViewModelEx looks up display keys here to pick the
    /// record-shape tooltip.
    /// </summary>
    private Dictionary<string, string> _propertyLocaleOriginalNamesDict;
    #endregion

    #region const
    internal const string SourcePropertiesKey = "SOURCE_PROPERTIES";
    internal const string ParcelDatasetPropertiesKey = "PARCEL_DATASET_PROPERTIES";
    internal const string ParcelDatasetInfoKey = "ParcelDatasetInfo";
    internal const string ParcelTypesKey = "ParcelTypes";
    internal const string ExtentPropertiesKey = "EXTENT_PROPERTIES";
    internal const string SpatialReferencePropertiesKey = "SPATIAL_REFERENCE_PROPERTIES";
    internal const string DomainResolutionTolerancePropertiesKey = "DOMAIN_RESOLUTION_TOLERANCE_PROPERTIES";
    internal const string MaximumParcelCountForRecordShapePropertyName = "MaximumParcelCountForRecordShape";
    #endregion

    #region properties

    internal static ParcelDatasetModel Instance
    {
      get
      {
        if (_parcelDatasetModel == null)
        {
          _parcelDatasetModel = new ParcelDatasetModel();
        }
        return _parcelDatasetModel;
      }
    }

    public bool HasParcelType
    {
      get
      {
        // Null-conditional comparison: false both before the general properties load and when the
        // loaded collection is empty.
        return _parcelTypeViewModel?.Count > 0;
      }
    }
    public bool HasParcelRules
    {
      get
      {
        return _rules?.Count > 0;
      }
    }

    internal PropertiesViewModel DataSourceProperties
    {
      get
      {
        return _dataSourceProperties;
      }
    }
    internal PropertiesViewModelEx ParcelDatasetInfoViewModel
    {
      get
      {
        return _parcelDatasetInfoViewModel;
      }
    }
    internal ObservableCollection<ParcelTypePropertiesModel> ParcelTypeViewModel
    {
      get
      {
        return _parcelTypeViewModel;
      }
    }

    #region extent/sr/res

    internal ExtentViewModel ExtentViewModel
    {
      get
      {
        return _extentViewModel;
      }
    }
    internal SpatialReferenceViewModel SpatialReferenceViewModel
    {
      get
      {
        return _spatialReferenceViewModel;
      }
    }
    internal DomainResolutionToleranceViewModel DomainResolutionToleranceViewModel
    {
      get
      {
        return _domainResolutionToleranceViewModel;
      }
    }

    #endregion

    internal ObservableCollection<ParcelRuleModel> Rules
    {
      get
      {
        return _rules;
      }
    }
    internal ObservableCollection<ParcelFeatureClassModel> FeatureClasses
    {
      get
      {
        return _featureClasses;
      }
    }

    internal PropertiesViewModel NoParcelTypeViewModel
    {
      get
      {
        return _noParcelTypeViewModel;
      }
    }

    internal Dictionary<string, string> PropertyLocaleOriginalNamesDict
    {
      get
      {
        return _propertyLocaleOriginalNamesDict;
      }
    }



    #endregion

    #region public APIs
    /// <summary>
    /// Only clears the static reference; view models already handed out from the old instance stay
    /// as they are but no longer belong to Instance.
    /// </summary>
    internal static void Reset()
    {
      if (_parcelDatasetModel != null)
      {
        _parcelDatasetModel = null;
      }
    }
    #endregion
    #region initialize

    /// <summary>
    /// Fields are assigned only for sub-sets that exist, so on a reused instance a missing sub-set
    /// leaves the value from an earlier call in place.
    /// </summary>
    internal async Task<bool> InitializeGeneralPropertiesAsync(ItemInfoValue iiv)
    {
      System.Tuple<INativePropertySet, List<string>, List<string>, List<string>> result;
      try
      {
        // Item1 is the nested property set, Item2 is passed on as the editable property names, and
        // Item3 and Item4 are the paired name lists for the tooltip dictionary.
        result = await ItemInfoHelper.GetParcelDatasetDisplayPropertiesFromItemInfoAsync(iiv);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving parcel fabric properties: \n" + ex);
        return false;
      }
      // A null tuple or a missing property set counts as failure before any field is touched.
      if (result == null || result.Item1 == null)
        return false;

      if (result.Item3 != null && result.Item4 != null)
      {
        // Pairs only as many entries as the shorter list holds, e.g. 3 and 5 names give 3 entries;
        // a repeated Item4 name makes Add throw, and that exception is not caught here.
        var count = Math.Min(result.Item3.Count(), result.Item4.Count());
        _propertyLocaleOriginalNamesDict = new Dictionary<string, string>();
        for (int i = 0; i < count; i++)
          _propertyLocaleOriginalNamesDict.Add(result.Item4[i], result.Item3[i]);
      }


      var propertySet = result.Item1;

      if (propertySet.ContainsKey(SourcePropertiesKey))
      {
        var sourcePropertySet = propertySet.GetValue(SourcePropertiesKey) as INativePropertySet;
        _dataSourceProperties = new PropertiesViewModel();
        DataSourceProperties.LoadDisplayProperties(sourcePropertySet);
      }

      if (propertySet.ContainsKey(ParcelDatasetPropertiesKey))
      {

        var parcelDatasetPropertySet = propertySet.GetValue(ParcelDatasetPropertiesKey) as INativePropertySet;
        // Returning here skips the extent, spatial reference and tolerance sections, though data
        // source properties may already be loaded.
        if (parcelDatasetPropertySet == null)
          return false;

        if (parcelDatasetPropertySet.ContainsKey(ParcelDatasetInfoKey))
        {
          var parcelDatasetInfo = parcelDatasetPropertySet.GetValue(ParcelDatasetInfoKey) as INativePropertySet;
          if (parcelDatasetInfo != null)
          {
            _parcelDatasetInfoViewModel = new PropertiesViewModelEx();
            // Item2 decides which rows are editable and the dictionary supplies tooltips; see
            // PropertiesViewModelEx.GetDisplayProperties.
            ParcelDatasetInfoViewModel.LoadDisplayProperties(parcelDatasetInfo, result.Item2, PropertyLocaleOriginalNamesDict);
          }
        }

        // A fresh collection is created even when no ParcelTypes entry exists, so HasParcelType
        // then reports false rather than keeping earlier types.
        _parcelTypeViewModel = new ObservableCollection<ParcelTypePropertiesModel>();

        if (parcelDatasetPropertySet.ContainsKey(ParcelTypesKey))
        {
          var parcelTypePropertySet = parcelDatasetPropertySet.GetValue(ParcelTypesKey) as INativePropertySet;
          InitializeParcelTypeViewMode(parcelTypePropertySet);
        }

        if (!HasParcelType)
        {
          _noParcelTypeViewModel = new PropertiesViewModel();
          _noParcelTypeViewModel.DisplayProperties.Add(new NameValuePairViewModel(Resources.NoParcelType, Resources.NoParcelType, true));
        }
      }

      if (propertySet.ContainsKey(ExtentPropertiesKey))
      {
        var extentPropertyset = propertySet.GetValue(ExtentPropertiesKey) as INativePropertySet;
        _extentViewModel = new ExtentViewModel(false, false);
        // Extent and spatial reference initialize asynchronously and are awaited in turn; the
        // tolerance view model below initializes synchronously.
        await ExtentViewModel.Initialize(extentPropertyset);
      }
      if (propertySet.ContainsKey(SpatialReferencePropertiesKey))
      {
        var srPropertyset = propertySet.GetValue(SpatialReferencePropertiesKey) as INativePropertySet;
        _spatialReferenceViewModel = new SpatialReferenceViewModel();
        await SpatialReferenceViewModel.Initialize(srPropertyset);
      }
      if (propertySet.ContainsKey(DomainResolutionTolerancePropertiesKey))
      {
        var tolerancePropertyset = propertySet.GetValue(DomainResolutionTolerancePropertiesKey) as INativePropertySet;
        _domainResolutionToleranceViewModel = new DomainResolutionToleranceViewModel();
        DomainResolutionToleranceViewModel.Initialize(tolerancePropertyset);
      }

      return true;

    }

    /// <summary>
    /// Each entry's key becomes the class id, and its value must be a string array whose first two
    /// items are the name and the administrative-boundary flag; e.g. key "7" with {"Lot", "True"}
    /// adds ClassId 7, Name Lot. Entries with an empty key, a non-array value or fewer than two
    /// items are skipped, and extra items are ignored.
    /// </summary>
    private void InitializeParcelTypeViewMode(INativePropertySet parcelTypePropertySet)
    {
      if (parcelTypePropertySet == null || _parcelTypeViewModel == null)
        return;
      for (int i = 0; i < parcelTypePropertySet.Count(); i++)
      {
        string key;
        object value;
        parcelTypePropertySet.GetKeyValue(i, out key, out value);
        if (!string.IsNullOrEmpty(key))
        {
          var val = value as string[];
          if (val != null && val.Count() >= 2)
          {
            _parcelTypeViewModel.Add(new ParcelTypePropertiesModel(key, val[0], val[1]));
          }
        }
      }
    }

    /// <summary>
    /// Each entry of the fetched set is a feature class name keyed to its own property set; rows
    /// are added to a new collection in the set's order.
    /// </summary>
    internal async Task<bool> InitializeFeatureClassesAsync(ItemInfoValue iiv)
    {
      if (_featureClassesInitialized)
        return true;

      INativePropertySet propertySet;
      try
      {
        propertySet = await ItemInfoHelper.GetParcelFeatureClassesPropertiesFromItemInfoAsync(iiv);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> FeatureClassesViewModel : Initialize failed, exception while retrieving parcel fabric feature class rank properties: \n" + ex);
        return false;
      }
      if (propertySet == null)
        return false;

      // Created only after a successful fetch, so FeatureClasses stays null until a fetch
      // succeeds.
      _featureClasses = new ObservableCollection<ParcelFeatureClassModel>();
      for (int i = 0; i < propertySet.Count(); i++)
      {
        string key;
        object value;
        propertySet.GetKeyValue(i, out key, out value);
        if (!string.IsNullOrEmpty(key) && value != null)
        {
          var featureClassPropertiesSet = value as INativePropertySet;
          if (featureClassPropertiesSet != null)
          {
            var model = new ParcelFeatureClassModel();
            model.FeatureClassName = key;

            // value is reused for the nested lookups; the switch matches case-sensitively, so only
            // the exact texts POINT, LINE and POLYGON pick a specific type and icon, and any other
            // text such as "point" falls to Unknown.
            value = featureClassPropertiesSet.GetValue("SHAPE_TYPE");
            if (value != null)
            {
              switch (Convert.ToString(value))
              {
                case ("POINT"):
                  model.ShapeType = ShapeType.Point;
                  model.ShapeTypeIconPackUri = ThemeUtilities.MakeThemeAwareIconPackUri("GeodatabaseFeatureClassPoint16.png");
                  break;
                case ("LINE"):
                  model.ShapeType = ShapeType.Line;
                  model.ShapeTypeIconPackUri = ThemeUtilities.MakeThemeAwareIconPackUri("GeodatabaseFeatureClassLine16.png");
                  break;
                case ("POLYGON"):
                  model.ShapeType = ShapeType.Polygon;
                  model.ShapeTypeIconPackUri = ThemeUtilities.MakeThemeAwareIconPackUri("GeodatabaseFeatureClassPolygon16.png");
                  break;
                default:
                  model.ShapeType = ShapeType.Unknown;
                  model.ShapeTypeIconPackUri = ThemeUtilities.MakeThemeAwareIconPackUri("GeodatabaseFeatureClassUnknown16.png");
                  break;
              }
            }
            else
            {
              model.ShapeType = ShapeType.Unknown;
              model.ShapeTypeIconPackUri = ThemeUtilities.MakeThemeAwareIconPackUri("GeodatabaseFeatureClassUnknown16.png");
            }

            value = featureClassPropertiesSet.GetValue("PARCEL_TYPE");
            // A missing parcel type shows as an empty string rather than null.
            model.ParcelType = value != null ? Convert.ToString(value) : string.Empty;

            _featureClasses.Add(model);
          }
        }
      }

      _featureClassesInitialized = true;

      return true;
    }

    /// <summary>
    /// Builds one ParcelRuleModel per rule entry; the entry key is only checked for emptiness and
    /// is not stored.
    /// </summary>
    internal async Task<bool> InitializeRulesAsync(ItemInfoValue iiv)
    {
      if (_rulesInitialized)
        return true;

      INativePropertySet propertySet;
      try
      {
        propertySet = await ItemInfoHelper.GetParcelRulesPropertiesFromItemInfoAsync(iiv);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> RulesViewModel : Initialize failed, exception while retrieving parcel fabric rules properties: \n" + ex);
        return false;
      }
      if (propertySet == null)
        return false;

      _rules = new ObservableCollection<ParcelRuleModel>();
      for (int i = 0; i < propertySet.Count(); i++)
      {
        string key = string.Empty;
        object value;
        propertySet.GetKeyValue(i, out key, out value);
        if (!string.IsNullOrEmpty(key) && value != null)
        {
          var rulePropertySet = value as INativePropertySet;
          if (rulePropertySet != null)
          {
            ParcelRuleModel ruleModel = new ParcelRuleModel();

            value = rulePropertySet.GetValue("ORIGIN_CLASS_NAME");
            ruleModel.FeatureClass1 = value != null ? Convert.ToString(value) : string.Empty;

            value = rulePropertySet.GetValue("ORIGIN_SUBTYPE_NAME");
            ruleModel.SubType1 = value != null ? Convert.ToString(value) : string.Empty;

            // Enum.TryParse is case-sensitive here and also accepts numeric text; a value that
            // does not parse leaves RuleType at its default.
            value = rulePropertySet.GetValue("RULE_TYPE");
            if (value != null)
            {
              esriParcelRuleType ruleType;
              if (Enum.TryParse<esriParcelRuleType>(value.ToString(), out ruleType))
                ruleModel.RuleType = ruleType;
            }

            value = rulePropertySet.GetValue("RULE_NAME");
            ruleModel.RuleName = value != null ? Convert.ToString(value) : string.Empty;

            // Destination fields are filled only when the destination name differs from the origin
            // by ordinal comparison; e.g. origin Lots and destination Lots leaves FeatureClass2
            // and SubType2 null, while Lots to Lines sets both.
            value = rulePropertySet.GetValue("DESTINATION_CLASS_NAME");
            var featureClass2Name = value != null ? Convert.ToString(value) : string.Empty;
            if (!ruleModel.FeatureClass1.Equals(featureClass2Name))
            {
              ruleModel.FeatureClass2 = featureClass2Name;

              value = rulePropertySet.GetValue("DESTINATION_SUBTYPE_NAME");
              ruleModel.SubType2 = value != null ? Convert.ToString(value) : string.Empty;
            }
            _rules.Add(ruleModel);
          }
        }
      }

      // Set after the loop, so an exception while building rows leaves the flag false and the
      // partly filled collection in place.
      _rulesInitialized = true;

      return true;
    }

    #endregion
  }
}
