/*
 * Backs a property page that shows the settings of an LRS network's intersection class. Two entry
 * overloads of LoadLRSIntersectionProperties gather XY, M and Z tolerances, resolutions and unit
 * names. One reads them from a spatial reference plus layer lookups, the other from a keyed native
 * property set. Any value not found stays NaN or empty. Both hand off to a third overload that
 * checks the intersection class and network, then builds fresh collections of label/value rows and
 * assigns them through private setters so bound controls refresh. FatalError and ErrorText are set
 * from outside to switch the page into an error display.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.LocationReferencing;
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.LocationReferencing
{
  public class LRSIntersectionPropertyPageViewModelCommon : PropertyChangedBase
  {
    #region variables
    /// <summary>
    /// Set by code outside this class; this class only stores it and raises change notification.
    /// </summary>
    private bool _fatalError;

    /// <summary>
    /// Initialized to empty strings so bindings show blank text rather than null before a load
    /// runs.
    /// </summary>
    private string _intersectionNameValue = "";
    private string _parentNetworkNameValue = "";
    /// <summary>
    /// Every collection starts empty and non-null, so the page can bind before loading. Loading
    /// replaces each collection instance rather than adding to it.
    /// </summary>
    private ObservableCollection<NameValuePairViewModel> _toleranceAndResolutionProperties = new ObservableCollection<NameValuePairViewModel>();
    private ObservableCollection<NameValuePairViewModel> _lrsFields = new ObservableCollection<NameValuePairViewModel>();
    private ObservableCollection<string> _intersectingLayerFCNames = new ObservableCollection<string>();
    private ObservableCollection<string> _intersectingIDFields = new ObservableCollection<string>();
    private ObservableCollection<string> _descriptionFields = new ObservableCollection<string>();
    private ObservableCollection<string> _nameSeparators = new ObservableCollection<string>();
    private string _errorText = "";
    #endregion
    #region Constructor, Destructor
    public LRSIntersectionPropertyPageViewModelCommon() : base() { }
    ~LRSIntersectionPropertyPageViewModelCommon() { }
    #endregion
    #region LocalizableStrings
    /// <summary>
    /// Read-only localized label; it comes from the resource class each time and never changes per
    /// instance.
    /// </summary>
    public string IntersectionNameLabel
    {
      get
      {
        return LRSNetworkPropertyPageViewRes.IntersectionNameLabel;
      }
    }
    public string IntersectionNameValue
    {
      get
      {
        return _intersectionNameValue;
      }
      private set
      {
        // SetProperty stores the new value and raises PropertyChanged for IntersectionNameValue.
        // The setter is private, so only the load method changes it.
        SetProperty(ref _intersectionNameValue, value, () => IntersectionNameValue);
      }
    }
    public string ParentNetworkNameLabel
    {
      get
      {
        return LRSNetworkPropertyPageViewRes.ParentNetworkLabel;
      }
    }

    public string ParentNetworkNameValue
    {
      get
      {
        return _parentNetworkNameValue;
      }
      private set
      {
        SetProperty(ref _parentNetworkNameValue, value, () => ParentNetworkNameValue);
      }
    }
    /// <summary>
    /// Holds the six tolerance/resolution rows built by the final load overload, always in the
    /// order XY, M, Z tolerance then XY, M, Z resolution.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> ToleranceAndResolutionProperties
    {
      get
      {
        return _toleranceAndResolutionProperties;
      }
      private set
      {
        SetProperty(ref _toleranceAndResolutionProperties, value, () => ToleranceAndResolutionProperties);
      }
    }
    /// <summary>
    /// Holds the eleven field-mapping rows built by the final load overload; field names are shown
    /// unqualified.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> LrsFields
    {
      get
      {
        return _lrsFields;
      }
      private set
      {
        SetProperty(ref _lrsFields, value, () => LrsFields);
      }
    }

    /// <summary>
    /// IntersectingLayerFCNames, IntersectingIDFields, DescriptionFields and NameSeparators are
    /// parallel lists: index i in each describes the same intersecting feature class.
    /// </summary>
    public ObservableCollection<string> IntersectingLayerFCNames
    {
      get
      {
        return _intersectingLayerFCNames;
      }
      private set
      {
        SetProperty(ref _intersectingLayerFCNames, value, () => IntersectingLayerFCNames);
      }
    }

    public ObservableCollection<string> IntersectingIDFields
    {
      get
      {
        return _intersectingIDFields;
      }
      private set
      {
        SetProperty(ref _intersectingIDFields, value, () => IntersectingIDFields);
      }
    }
    public ObservableCollection<string> DescriptionFields
    {
      get
      {
        return _descriptionFields;
      }
      private set
      {
        SetProperty(ref _descriptionFields, value, () => DescriptionFields);
      }
    }
    public ObservableCollection<string> NameSeparators
    {
      get
      {
        return _nameSeparators;
      }
      private set
      {
        SetProperty(ref _nameSeparators, value, () => NameSeparators);
      }
    }

    public string LearnLRSIntersectionProperties
    {
      get
      {
        return LRSNetworkPropertyPageViewRes.LearnLRSIntersectionProperties;
      }
    }

    // In the case where a fatal error has been found in the initialization of View.
    // This should be used to set the appropriate description text
    public bool FatalError
    {
      get
      {
        return _fatalError;
      }
      set
      {
        SetProperty(ref _fatalError, value, () => FatalError);
      }
    }

    public string ErrorText
    {
      // Set from outside alongside FatalError to give the message shown when loading failed.
      get { return _errorText; }
      set
      {
        SetProperty(ref _errorText, value, () => ErrorText);
      }
    }

    /// <summary>
    /// Each read builds a new EditingSettings and a new command. The help topic therefore follows
    /// the documentation preference in effect when the binding reads the property, not when the
    /// page was created.
    /// </summary>
    public System.Windows.Input.ICommand HelpCmd
    {
      get
      {
        var editingSettings = new EditingSettings();
        if (editingSettings.DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR)
        {
          return new RelayCommand(()
            => FrameworkApplication.ShowHelpTopic("120002205"),
            true
            );
        }
        return new RelayCommand(()
        => FrameworkApplication.ShowHelpTopic("120003621"),
        true
        );
      }
    }

    #endregion
    #region Methods
    /// <summary>
    /// Because this overload is async void, the caller cannot await it. The page's properties are
    /// filled only after the awaited M and Z lookups finish, and an exception thrown by the final
    /// overload is not returned to the caller.
    /// </summary>
    internal async void LoadLRSIntersectionProperties(LrsLayerInfo lrsLayerInfo, SpatialReference sr, bool mEnabled, bool zEnabled)
    {
      //Strip out All values needed below for Tolerances and Resolutions 
      double xyTolerance = double.NaN;
      double mTolerance = double.NaN;
      double zTolerance = double.NaN;
      double xyResolution = double.NaN;
      double mResolution = double.NaN;
      double zResolution = double.NaN;
      string xyUnits = string.Empty;
      string zUnits = string.Empty;
      // With a null spatial reference, every value stays NaN and both unit names stay empty. The
      // final overload then shows blank M and Z rows, while the XY rows are formatted from NaN
      // without a check.
      if (sr != null)
      {
        // M values are looked up only for M-enabled data; otherwise they stay NaN and their rows
        // are shown blank.
        if (mEnabled)
        {
          // The tolerance is taken only when the lookup returns a number, leaving the NaN default
          // in place otherwise.
          var mTolerance2 = await MapUtilities.GetMTolerance(lrsLayerInfo, sr);
          if (!double.IsNaN(mTolerance2))
            mTolerance = mTolerance2;
          mResolution = await MapUtilities.GetMResolution(lrsLayerInfo);
        }
        if (zEnabled)
        {
          // Z tolerance comes straight from the spatial reference, while Z resolution is looked up
          // from the layer info.
          zTolerance = sr.ZTolerance;
          zResolution = await MapUtilities.GetZResolution(lrsLayerInfo);
        }
        xyTolerance = sr.XYTolerance;
        xyResolution = sr.XYResolution;
        xyUnits = sr.Unit.Name;
        // A spatial reference without a Z unit leaves zUnits empty, so Z rows show just the number
        // and a trailing space.
        if (sr.ZUnit != null) zUnits = sr.ZUnit.Name;
      }

      LoadLRSIntersectionProperties(lrsLayerInfo, xyTolerance, mTolerance, zTolerance, xyResolution, mResolution, zResolution, xyUnits, zUnits);
    }
    internal void LoadLRSIntersectionProperties(LrsLayerInfo lrsLayerInfo, INativePropertySet drtProperties)
    {
      //Strip out All values needed below for Tolerances and Resolutions 
      double xyTolerance = double.NaN;
      double mTolerance = double.NaN;
      double zTolerance = double.NaN;
      double xyResolution = double.NaN;
      double mResolution = double.NaN;
      double zResolution = double.NaN;
      string xyUnits = string.Empty;
      string zUnits = string.Empty;

      if (drtProperties != null)
      {
        if (drtProperties.ContainsKey("XY_RESOLUTION"))
          xyResolution = Convert.ToDouble(drtProperties.GetValue("XY_RESOLUTION"));
        if (drtProperties.ContainsKey("M_RESOLUTION"))
          mResolution = Convert.ToDouble(drtProperties.GetValue("M_RESOLUTION"));
        if (drtProperties.ContainsKey("Z_RESOLUTION"))
          zResolution = Convert.ToDouble(drtProperties.GetValue("Z_RESOLUTION"));
        if (drtProperties.ContainsKey("XY_TOLERANCE"))
          xyTolerance = Convert.ToDouble(drtProperties.GetValue("XY_TOLERANCE"));
        if (drtProperties.ContainsKey("M_TOLERANCE"))
          mTolerance = Convert.ToDouble(drtProperties.GetValue("M_TOLERANCE"));
        if (drtProperties.ContainsKey("Z_TOLERANCE"))
          zTolerance = Convert.ToDouble(drtProperties.GetValue("Z_TOLERANCE"));
        // XY_UNIT takes precedence; XY_UNITS is read only when XY_UNIT is absent. Z has a single
        // key.
        if (drtProperties.ContainsKey("XY_UNIT"))
          xyUnits = Convert.ToString(drtProperties.GetValue("XY_UNIT"));
        else if (drtProperties.ContainsKey("XY_UNITS"))
          xyUnits = Convert.ToString(drtProperties.GetValue("XY_UNITS"));
        if (drtProperties.ContainsKey("Z_UNIT"))
          zUnits = Convert.ToString(drtProperties.GetValue("Z_UNIT"));
      }
      LoadLRSIntersectionProperties(lrsLayerInfo, xyTolerance, mTolerance, zTolerance, xyResolution, mResolution, zResolution, xyUnits, zUnits);
    }

    /// <summary>
    /// Builds all displayed data from already-gathered values. Both entry overloads end here, and
    /// it may also be called directly with explicit numbers.
    /// </summary>
    internal void LoadLRSIntersectionProperties(LrsLayerInfo lrsLayerInfo, double xyTolerance, double mTolerance, double zTolerance, double xyResolution, double mResolution, double zResolution, string xyUnits, string zUnits)
    {
      ArcGIS.Desktop.Internal.LocationReferencing.Network lrsNetwork = lrsLayerInfo.Network;
      ArcGIS.Desktop.Internal.LocationReferencing.IntersectionClass intersectionClass = lrsLayerInfo.IntersectionClass;

      // This check runs before any property is assigned, so a failed load leaves the page's
      // earlier values in place.
      if (intersectionClass == null || lrsNetwork == null)
      {
        throw new Exception(LRSNetworkPropertyPageViewRes.ErrorNotIntersectionClass);
      }

      IntersectionNameValue = intersectionClass.Name;

      ParentNetworkNameValue = lrsNetwork.Name;

      // Rows are collected in a local list and assigned once, so bound controls receive one change
      // notification for a complete list.
      ObservableCollection<NameValuePairViewModel> toleranceAndResolutionProperties = new ObservableCollection<NameValuePairViewModel>();

      // Get M units of measurement from the Network.
      var measurementUnits = LrsUnits.GetUnitName(lrsNetwork.UnitsOfMeasure, true);
      // XY rows are always formatted. M and Z rows use an empty value when their number is NaN.
      // For example, mTolerance NaN yields a row with MToleranceLabel and an empty string, so the
      // list always has six rows.
      toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.XYToleranceLabel,
        xyTolerance.ToNonScientificString() + " " + xyUnits, true));
      if (!double.IsNaN(mTolerance))
      {
        // M tolerance and M resolution are labeled with the network's unit of measure, not with
        // the spatial reference's units.
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.MToleranceLabel,
          mTolerance.ToNonScientificString() + " " + measurementUnits, true));
      }
      else
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.MToleranceLabel, string.Empty, true));
      }
      if (!double.IsNaN(zTolerance))
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ZToleranceLabel,
          zTolerance.ToNonScientificString() + " " + zUnits, true));
      }
      else
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ZToleranceLabel, string.Empty, true));
      }
      toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.XYResolutionLabel,
        xyResolution.ToNonScientificString() + " " + xyUnits, true));
      if (!double.IsNaN(mResolution))
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.MResolutionLabel,
          mResolution.ToNonScientificString() + " " + measurementUnits, true));
      }
      else
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.MResolutionLabel, string.Empty, true));
      }
      if (!double.IsNaN(zResolution))
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ZResolutionLabel,
          zResolution.ToNonScientificString() + " " + zUnits, true));
      }
      else
      {
        toleranceAndResolutionProperties.Add(new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.ZResolutionLabel, string.Empty, true));
      }

      ToleranceAndResolutionProperties = toleranceAndResolutionProperties;
      // MaxZDifference greater than zero means Z values are considered. At zero or below, both the
      // number and its unit are empty, and the ConsiderZValues row reads No. For example,
      // MaxZDifference 0.5 gives its formatted number plus a unit name and a Yes row.
      string maximumZDifference = intersectionClass.MaxZDifference > 0 ? intersectionClass.MaxZDifference.ToNonScientificString() : string.Empty;
      // Called with false here but with true for the M units above, so the two unit strings may be
      // worded differently.
      string zUnit = intersectionClass.MaxZDifference > 0 ? LrsUnits.GetUnitName(lrsNetwork.UnitsOfMeasure, false) : string.Empty;
      // Rows appear in this fixed order. IntersectionNameLabel is reused here as the label for the
      // intersection-name field row.
      LrsFields = new ObservableCollection<ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel>() {
           new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.NetworkDescriptionLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.ParentNetworkDescriptionFieldName),
            true),
           new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.IntersectingIDFieldLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.IntersectionIdFieldName),
            true),
           new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.IntersectionNameLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.IntersectionNameFieldName),
            true),
           new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.RouteIDLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.RouteIdFieldName),
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.FeatureIdLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.FeatureIdFieldName),
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.FeatureClassNameLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.IntersectingFeatureClassNameFieldName),
            true),           
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.FromDateLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.FromDateFieldName),
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.ToDateLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.ToDateFieldName),
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.MeasureLabel,
            FieldUtilities.GetUnqualifiedFieldName(intersectionClass.MeasureFieldName),
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.ConsiderZValues,
            intersectionClass.MaxZDifference>0 ? LRSNetworkPropertyPageViewRes.Yes : LRSNetworkPropertyPageViewRes.No,
            true),
        new ArcGIS.Desktop.Internal.Mapping.DataSources.NameValuePairViewModel(
            LRSNetworkPropertyPageViewRes.MaximumZDifference,
            string.Format(ProjectRes.PairOfSpacedStrings, maximumZDifference, zUnit),
            true)
        };

      // The four per-feature-class lists are filled in one pass and assigned only after the loop,
      // so each published list is complete when it is set.
      var intersectingLayerFCNames = new ObservableCollection<string>();
      var intersectingIDFields = new ObservableCollection<string>();
      var descriptionFields = new ObservableCollection<string>();
      var nameSeparators = new ObservableCollection<string>();

      // One entry is added to each list per intersecting feature class, keeping the lists the same
      // length. With no intersecting classes, all four become empty collections.
      foreach (IntersectingFeatureClassProperties item in intersectionClass.IntersectingFeatureClassNames)
      {
        intersectingLayerFCNames.Add(FieldUtilities.GetUnqualifiedFieldName(item.FeatureClassName));
        intersectingIDFields.Add(FieldUtilities.GetUnqualifiedFieldName(item.IdFieldName));
        descriptionFields.Add(FieldUtilities.GetUnqualifiedFieldName(item.DescriptionFieldName));
        // The name separator is shown as stored, without the unqualifying helper used for field names.
        nameSeparators.Add(item.NameSeparator);
      }
      // Assigning new instances raises change notification for each list in turn.
      IntersectingLayerFCNames = intersectingLayerFCNames;
      IntersectingIDFields = intersectingIDFields;
      DescriptionFields = descriptionFields;
      NameSeparators = nameSeparators;
    }
    #endregion
  }
}
