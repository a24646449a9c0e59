/*
 * Builds the read-only display data for a property page describing one linear referencing network:
 * the network name, a tolerance and resolution table, a table of configured fields and options,
 * optional multi-field route ID names, and a list of route priority rules. Tolerance, resolution
 * and unit values come from one of two entry overloads, one reading a spatial reference and
 * asynchronously querying M and Z values, the other reading keyed entries from a native property
 * set. Both hand their values to the nine-argument overload, which builds each collection locally
 * and then swaps it in through a private setter. The Show flags drive section visibility, and
 * HelpCmd picks one of two help topics from the documentation preference.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;

namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>
  /// Exposes every section as a bindable property; collections are replaced as a whole rather than
  /// edited in place, so bindings observe the replacement through the property change.
  /// </summary>
  public class LRSNetworkPropertyPageViewModelCommon : PropertyChangedBase
  {
    #region Private Memebers
    private bool _showNetworkFCName;
    /// <summary>
    /// Backing flag that also gates ShowRouteIDFields through its getter.
    /// </summary>
    private bool _showLRSFields;
    /// <summary>
    /// Stored separately from the value ShowRouteIDFields returns, which also requires
    /// _showLRSFields.
    /// </summary>
    private bool _showRouteIDFields;
    private bool _showRouteDominance;
    private bool _fatalError;
    private string _networkName = "";
    private string _networkFCName = "";
    private ObservableCollection<NameValuePairViewModel> _toleranceAndResolutionProperties = new ObservableCollection<NameValuePairViewModel>();
    private ObservableCollection<NameValuePairViewModel> _lrsFields = new ObservableCollection<NameValuePairViewModel>();
    private ObservableCollection<RoutePriorityRuleModel> _routePriorityRuleProperties = new ObservableCollection<RoutePriorityRuleModel>();
    private ObservableCollection<string> _routeFieldNames = new ObservableCollection<string>();
    private string _errorText = "";
    #endregion

    #region Constructor/Destructor
    public LRSNetworkPropertyPageViewModelCommon() : base()
    {
    }
    /// <summary>
    /// The finalizer has an empty body.
    /// </summary>
    ~LRSNetworkPropertyPageViewModelCommon()
    {
    }

    #endregion

    #region Properties
    public ObservableCollection<NameValuePairViewModel> ToleranceAndResolutionProperties
    {
      get { return _toleranceAndResolutionProperties; }
      private set
      {
        SetProperty(ref _toleranceAndResolutionProperties, value, () => ToleranceAndResolutionProperties);
      }
    }
    public ObservableCollection<NameValuePairViewModel> LRSFields
    {
      get { return _lrsFields; }
      private set
      {
        SetProperty(ref _lrsFields, value, () => LRSFields);
      }
    }
    public ObservableCollection<RoutePriorityRuleModel> RouteDominanceRules
    {
      get { return _routePriorityRuleProperties;}
      private set
      {
        SetProperty(ref _routePriorityRuleProperties, value, () => RouteDominanceRules);
      }
    }
    /// <summary>
    /// Changing this flag also raises ShowRouteIDFields, because that property's value depends on
    /// this one.
    /// </summary>
    public bool ShowLRSFields
    {
      get { return _showLRSFields; }
      set
      {
        if (_showLRSFields != value)
        {
          _showLRSFields = value;
          NotifyPropertyChanged("ShowLRSFields");
          NotifyPropertyChanged("ShowRouteIDFields");
        }
      }
    }
    public bool ShowRouteIDFields
    {
      get
      {
        // Returns true only when both flags are set, so hiding the LRS fields section also hides
        // the route ID field list, whatever _showRouteIDFields holds.
        return _showRouteIDFields && _showLRSFields;
      }
      set
      {
        if (_showRouteIDFields != value)
        {
          _showRouteIDFields = value;
          // Both names are raised so any binding on either flag re-reads its value after this
          // change.
          NotifyPropertyChanged("ShowLRSFields");
          NotifyPropertyChanged("ShowRouteIDFields");
        }
      }
    }
    public bool ShowRouteDominance
    {
      get { return _showRouteDominance; }
      set
      {
        if (_showRouteDominance != value)
        {
          _showRouteDominance = value;
          NotifyPropertyChanged("ShowRouteDominance");
        }
      }
    }
    public ObservableCollection<string> RouteFieldNames
    {
      get { return _routeFieldNames; }
      private set
      {
        SetProperty(ref _routeFieldNames, value, () => RouteFieldNames);
      }
    }
    public string NetworkNameLabel
    {
      // Labels are read straight from the resource class each time and never change through this
      // view model.
      get { return Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.NetworkNameLabel; }
    }
    public string NetworkNameValue
    {
      get { return _networkName; }
      private set
      {
        SetProperty(ref _networkName, value, () => NetworkNameValue);
      }
    }
    public bool ShowNetworkFeatureClass
    {
      get { return _showNetworkFCName; }
      private set
      {
        SetProperty(ref _showNetworkFCName, value, () => ShowNetworkFeatureClass);
      }
    }
    public string NetworkFeatureClassLabel
    {
      get { return Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.NetworkFeatureClassLabel; }
    }
    public string NetworkFeatureClassValue
    {
      get { return _networkFCName; }
      private set
      {
        SetProperty(ref _networkFCName, value, () => NetworkFeatureClassValue);
      }
    }
    public string LearnLRSNetworkProperties
    {
      get { return Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.LearnLRSNetworkProperties; }
    }
    public bool FatalError
    {
      get { return _fatalError; }
      set
      {
        SetProperty(ref _fatalError, value, () => FatalError);
      }
    }
    public string ErrorText
    {
      get { return _errorText; }
      set
      {
        SetProperty(ref _errorText, value, () => ErrorText);
      }
    }

    public ICommand HelpCmd
    {
      get
      {
        // A new EditingSettings is read on every get, so the topic follows the preference current
        // at that moment, and each get returns a new RelayCommand.
        if (new EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR)
        {
          return new RelayCommand(() =>
          {
            FrameworkApplication.ShowHelpTopic(@"120001503");
          }, true);
        }
        else
        {
          return new RelayCommand(() =>
          {
            FrameworkApplication.ShowHelpTopic(@"120003619");
          }, true);
        }
      }
    }
    #endregion

    /// <summary>
    /// Declared async void, so callers cannot await it; control returns to the caller at the first
    /// await, and the collections are filled only after all three awaited queries finish.
    /// </summary>
    internal async void LoadLRSNetworkProperties(LrsLayerInfo lrLayerInfo, SpatialReference sr)
    {
      // NaN marks a value as unknown; the nine-argument overload shows an empty value for unknown
      // M tolerance, M resolution and Z resolution.
      double xyTolerance = double.NaN;
      double mTolerance = double.NaN;
      double zTolerance = double.NaN;
      double xyResolution = double.NaN;
      double mResolution = double.NaN;
      double zResolution = double.NaN;
      string xyUnits = string.Empty;
      string zUnits = string.Empty;
      // With no spatial reference every value stays NaN and both unit names stay empty.
      if (sr != null)
      {
        xyTolerance = sr.XYTolerance;
        zTolerance = sr.ZTolerance;
        // The M tolerance is asked from MapUtilities using both the layer info and the spatial
        // reference, while the M and Z resolutions are asked using the layer info only.
        var mToleranceResult = await MapUtilities.GetMTolerance(lrLayerInfo, sr);
        if (!double.IsNaN(mToleranceResult))
        {
          mTolerance = mToleranceResult;
        }
        xyResolution = sr.XYResolution;
        mResolution = await MapUtilities.GetMResolution(lrLayerInfo);
        zResolution = await MapUtilities.GetZResolution(lrLayerInfo);
        // XY units come from the spatial reference's Unit name; Z units are taken only when a Z
        // unit exists and otherwise stay empty.
        xyUnits = sr.Unit.Name;
        if (sr.ZUnit != null)
        {
          zUnits = sr.ZUnit.Name;
        }
      }

      // Passes the collected values on in the order tolerance XY, M, Z, then resolution XY, M, Z,
      // then XY and Z units.
      LoadLRSNetworkProperties(lrLayerInfo, xyTolerance, mTolerance, zTolerance, xyResolution, mResolution, zResolution, xyUnits, zUnits);
    }
    /// <summary>
    /// Reads the same values from a keyed property set; any key that is absent leaves its value at
    /// NaN or an empty string.
    /// </summary>
    internal void LoadLRSNetworkProperties(LrsLayerInfo lrLayerInfo, INativePropertySet drtProperties)
    {
      double oldXYTolerance = double.NaN;
      double oldMTolerance = double.NaN;
      double oldZTolerance = double.NaN;
      double oldXYResolution = double.NaN;
      double oldMResolution = double.NaN;
      double oldZResolution = double.NaN;
      string oldXYUnits = string.Empty;
      string oldZUnits = string.Empty;
      if (drtProperties != null)
      {
        if (drtProperties.ContainsKey("XY_RESOLUTION"))
        {
          oldXYResolution = Convert.ToDouble(drtProperties.GetValue("XY_RESOLUTION"));
        }
        if (drtProperties.ContainsKey("Z_RESOLUTION"))
        {
          oldZResolution = Convert.ToDouble(drtProperties.GetValue("Z_RESOLUTION"));
        }
        if (drtProperties.ContainsKey("M_RESOLUTION"))
        {
          oldMResolution = Convert.ToDouble(drtProperties.GetValue("M_RESOLUTION"));
        }
        if (drtProperties.ContainsKey("XY_TOLERANCE"))
        {
          oldXYTolerance = Convert.ToDouble(drtProperties.GetValue("XY_TOLERANCE"));
        }
        if (drtProperties.ContainsKey("Z_TOLERANCE"))
        {
          oldZTolerance = Convert.ToDouble(drtProperties.GetValue("Z_TOLERANCE"));
        }
        if (drtProperties.ContainsKey("M_TOLERANCE"))
        {
          oldMTolerance = Convert.ToDouble(drtProperties.GetValue("M_TOLERANCE"));
        }
        // The singular key takes precedence; the plural key is read only when the singular one is
        // absent, and the same rule applies to the Z unit below.
        if (drtProperties.ContainsKey("XY_UNIT"))
        {
          oldXYUnits = Convert.ToString(drtProperties.GetValue("XY_UNIT"));
        }
        else if (drtProperties.ContainsKey("XY_UNITS"))
        {
          oldXYUnits = Convert.ToString(drtProperties.GetValue("XY_UNITS"));
        }
        if (drtProperties.ContainsKey("Z_UNIT"))
        {
          oldZUnits = Convert.ToString(drtProperties.GetValue("Z_UNIT"));
        }
        else if (drtProperties.ContainsKey("Z_UNITS"))
        {
          oldZUnits = Convert.ToString(drtProperties.GetValue("Z_UNITS"));
        }
      }

      // Hands the values read from the property set to the nine-argument overload, in the same
      // argument order as the spatial reference path.
      LoadLRSNetworkProperties(lrLayerInfo, oldXYTolerance, oldMTolerance, oldZTolerance, oldXYResolution, oldMResolution, oldZResolution, oldXYUnits, oldZUnits);
    }

    /// <summary>
    /// Builds every section from the network attached to the layer info; it throws when there is no
    /// network and fails with a null reference when lrLayerInfo itself is null.
    /// </summary>
    internal void LoadLRSNetworkProperties(LrsLayerInfo lrLayerInfo, 
                                           double xyTolerance, double mTolerance, double zTolerance, 
                                           double xyResolution, double mResolution, double zResolution, 
                                           string xyUnits, string zUnits)
    {
      var lrsNetwork = lrLayerInfo.Network;
      if (lrsNetwork == null)
        throw new Exception("LRSNetworkPropertyPageViewModel - Initialize failed - missing network");

      NetworkNameValue = lrsNetwork.Name;
      NetworkFeatureClassValue = lrLayerInfo.FeatureClassName;
      // The feature class row is shown only for a direct_db connection type.
      ShowNetworkFeatureClass = lrLayerInfo.LrsConnectionType == LrsConnectionType.direct_db;

      // Built locally and assigned in one step, so the bound table is replaced once instead of
      // raising a notification for every row added.
      var tolAndRes = new ObservableCollection<NameValuePairViewModel>();
      // M values are labelled with the network's own unit of measure, while XY and Z values use
      // the unit names passed in.
      string lrsUnitName = LrsUnits.GetUnitName(lrsNetwork.UnitsOfMeasure, true);

      // This table always gets seven rows in this order: measure precision, XY, M and Z tolerance,
      // then XY, M and Z resolution.
      tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MeasurePrecisionLabel, lrsNetwork.MeasuresDisplayPrecision.ToString()));
      // XY tolerance, Z tolerance and XY resolution are formatted even when NaN; only the M values
      // and Z resolution have an empty-value fallback.
      tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.XYToleranceLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, xyTolerance.ToNonScientificString(), xyUnits)));
      if (!double.IsNaN(mTolerance))
      {
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MToleranceLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, mTolerance.ToNonScientificString(), lrsUnitName)));
      }
      else
      {
        // An unknown value still adds its row with an empty value, keeping the row count and order
        // fixed.
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MToleranceLabel, ""));
      }
      tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.ZToleranceLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, zTolerance.ToNonScientificString(), zUnits)));
      tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.XYResolutionLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, xyResolution.ToNonScientificString(), xyUnits)));
      if (!double.IsNaN(mResolution))
      {
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MResolutionLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, mResolution.ToNonScientificString(), lrsUnitName)));
      }
      else
      {
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MResolutionLabel, ""));
      }
      if (!double.IsNaN(zResolution))
      {
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.ZResolutionLabel, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, zResolution.ToNonScientificString(), zUnits)));
      }
      else
      {
        tolAndRes.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.ZResolutionLabel, ""));
      }

      ToleranceAndResolutionProperties = tolAndRes;

      // LRS Fields
      var lrFields = new ObservableCollection<NameValuePairViewModel>();

      // Each field name is passed through GetUnqualifiedFieldName before display.
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RouteIDLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.PersistedFeatureClassRouteIdFieldName)));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RouteNameLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.RouteNameFieldName)));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.FromDateLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.FromDateFieldName)));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.ToDateLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.ToDateFieldName)));
      // The line ID, name and order field rows are added whether or not lines are supported.
      var supportsLines = lrsNetwork.SupportsLines();
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.SupportsLinesLabel, (supportsLines) ? Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.Yes : Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.No));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.LineIDLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.LineIdFieldName)));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.LineNameLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.LineNameFieldName)));
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.LineOrderLabel, FieldUtilities.GetUnqualifiedFieldName(lrsNetwork.LineOrderFieldName)));
      var isDerived = lrsNetwork.IsDerived;
      var derivedFromNetwork = "";
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.DerivedLabel, (isDerived) ? Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.Yes : Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.No));
      if (isDerived)
      {
        // The source network name is looked up by ID among the networks of the same LRS; it stays
        // empty when the network is not derived or no network has a matching ID.
        var n = lrLayerInfo.Lrs.Networks.FirstOrDefault(nn => nn.NetworkId == lrsNetwork.DerivedFromNetwork);
        if (n != null)
        {
          derivedFromNetwork = n.Name;
        }
      }
      lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.DerivedFromLabel, derivedFromNetwork));
      // Becomes true only for multi-field route IDs and decides whether route field names are
      // collected below.
      bool showRouteIDFields = false;
      // A route ID type not matched by any case adds no configuration row.
      switch (lrsNetwork.GetRouteIdType())
      {
        case RouteIdType.AutoGeneratedGuid:
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RouteIDConfigLabel, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.AutogeneratedRouteID));
          break;
        case RouteIdType.SingleField:
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RouteIDConfigLabel, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.SingleFieldRouteID));
          break;
        case RouteIdType.MultiField:
          showRouteIDFields = true;
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RouteIDConfigLabel, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.MultiFieldRouteID));
          break;
      }
      // A gap calibration type not matched by any case adds no method row.
      switch (lrsNetwork.GapCalibration)
      {
        case GapCalibrationType.AddingEuclideanDistance:
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.GapCalibrationMethod, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.AddingEuclideanDistance));
          break;
        case GapCalibrationType.AddingIncrement:
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.GapCalibrationMethod, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.AddingIncrement));
          break;
        case GapCalibrationType.SteppingIncrement:
          lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.GapCalibrationMethod, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.SteppingIncrement));
          break;
      }
      // The increment row is added in every case: empty for Euclidean distance, otherwise the
      // offset followed by the network's unit name from the false variant of GetUnitName.
      if (lrsNetwork.GapCalibration != GapCalibrationType.AddingEuclideanDistance)
      {
        string lrsUnitShortName = LrsUnits.GetUnitName(lrsNetwork.UnitsOfMeasure, false);
        lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.Increment, string.Format(Desktop.LocationReferencing.ProjectRes.PairOfSpacedStrings, lrsNetwork.GapCalibrationOffset.ToNonScientificString(), lrsUnitShortName)));
      }
      else
      {
        lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.Increment, string.Empty));
      }
      // Any value other than true is shown as No.
      if (lrsNetwork.UpdateRouteLengthInCartoRealignment == true)
      {
        lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.UpdateRouteLengthLabel, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.Yes));
      }
      else
      {
        lrFields.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.UpdateRouteLengthLabel, Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.No));
      }
      var routeFields = new ObservableCollection<String>();
      // Route field names are gathered only for multi-field route IDs; otherwise the list stays
      // empty.
      if (showRouteIDFields)
      {
        foreach (var rfName in lrsNetwork.RouteFieldNames)
        {
          routeFields.Add(FieldUtilities.GetUnqualifiedFieldName(rfName.Name));
        }
      }
      LRSFields = lrFields;
      RouteFieldNames = routeFields;
      // For example, a multi-field route ID with one field sets this to false and two fields set
      // it to true; the getter still returns false while ShowLRSFields is false, and this method
      // never sets ShowLRSFields.
      ShowRouteIDFields = showRouteIDFields && routeFields.Count > 1;

      // Route Priority Rules
      var rpRules = new ObservableCollection<RoutePriorityRuleModel>();
      // An index loop is used because the zero-based index gives the fallback rule name.
      for (int ruleNum = 0; ruleNum < lrsNetwork.RoutePriorityRules.Count; ruleNum++)
      {
        var rule = lrsNetwork.RoutePriorityRules[ruleNum];
        var rule1 = new ObservableCollection<NameValuePairViewModel>();

        rule1.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.SourceTableName, rule.TableName));
        // Falls back to the single FieldName when FieldNames is empty or holds one empty entry;
        // otherwise the names are joined with semicolons, so A and B display as A;B.
        rule1.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.FieldsLabel, (rule.FieldNames.IsEmpty() || (rule.FieldNames.Count == 1 && rule.FieldNames[0].IsEmpty()) ? rule.FieldName : string.Join(";", rule.FieldNames))));
        // The relational operator and order type are shown through their ToString text.
        rule1.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.OrderMethod, rule.RelationalOperator.ToString()));
        rule1.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.OrderType, rule.OrderType.ToString()));
        rule1.Add(new NameValuePairViewModel(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.PrioritizedExceptions, rule.Exceptions));

        var rulemodel = new RoutePriorityRuleModel();
        rulemodel.RuleProperties = rule1;
        // An unnamed rule gets a numbered name starting at 1, so the third rule (index 2) is
        // formatted with 3.
        rulemodel.RuleName = (rule.RuleName.IsEmpty()) ? string.Format(Desktop.LocationReferencing.LRSNetworkPropertyPageViewRes.RuleNum, ruleNum + 1) : rule.RuleName;
        rpRules.Add(rulemodel);
      }
      RouteDominanceRules = rpRules;
      // The route priority section is shown only when the network has at least one rule.
      ShowRouteDominance = (lrsNetwork.RoutePriorityRules.Count > 0);
    }
  }
}
