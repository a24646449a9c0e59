/*
 * Holds the spatial settings a create-feature-class wizard collects: XY and Z units, XY, Z and M
 * tolerances and resolutions, Z and M ranges, and a spatial reference given by factory codes and
 * WKT strings. Tolerances, resolutions and ranges each have a Default counterpart beside the
 * working value. Every property is a plain get and set with no validation, change notification or
 * link between values, so callers must keep min no greater than max, keep resolution and tolerance
 * consistent, and keep the WKT strings in step with the factory codes.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
  public class WizardSpatialData
  {
    private string _xyUnits = LocalResources.CreateFeatureClassWizardRes.USSurveyFoot;

    private string _zUnits = LocalResources.CreateFeatureClassWizardRes.Meter;

    /// <summary>
    /// Working tolerances start at zero, and nothing here fills them from the Default values, so a
    /// caller that never assigns them passes zero on.
    /// </summary>
    private double _xyTolerance = 0;

    private double _zTolerance = 0;

    private double _mTolerance = 0;

    private double _defaultXYTolerance = 0;

    private double _defaultZTolerance = 0;

    private double _defaultMTolerance = 0;

    /// <summary>
    /// Starts true; this class only stores the flag and never applies it to the resolution values.
    /// </summary>
    private bool _isAcceptingDefaultResolution = true;

    /// <summary>
    /// XY resolution starts at -1 while the Z and M resolutions start at 0; no code in this class
    /// reads or checks either value.
    /// </summary>
    private double _xyResolution = -1;

    private double _zResolution = 0;

    private double _mResolution = 0;

    /// <summary>
    /// The Z and M ranges start as 0 to 0, and nothing checks that min does not exceed max.
    /// </summary>
    private double _minZ = 0;

    private double _maxZ = 0;

    private double _minM = 0;

    private double _maxM = 0;

    /// <summary>
    /// The full WKT, the XY and Z WKT strings and the two factory codes are stored independently;
    /// setting one does not update the others.
    /// </summary>
    private string _fullSpatialReferenceWKT = string.Empty;

    private int _selectedFactoryCode = 3857; //WebMercator (default)

    private string _xywkt = string.Empty;

    private string _zwkt = string.Empty;

    private int _selectedVerticalCoordinateSystemFactoryCode = 0;

    public WizardSpatialData() { }

    public string XYUnits
    {
      get { return _xyUnits; }
      set { _xyUnits = value; }
    }

    public string ZUnits
    {
      get { return _zUnits; }
      set { _zUnits = value; }
    }

    public double XYTolerance
    {
      get { return _xyTolerance; }
      set { _xyTolerance = value; }
    }

    public double ZTolerance
    {
      get { return _zTolerance; }
      set { _zTolerance = value; }
    }

    public double MTolerance
    {
      get { return _mTolerance; }
      set { _mTolerance = value; }
    }

    public double DefaultXYTolerance
    {
      get { return _defaultXYTolerance; }
      set { _defaultXYTolerance = value; }
    }

    public double DefaultZTolerance
    {
      get { return _defaultZTolerance; }
      set { _defaultZTolerance = value; }
    }

    public double DefaultMTolerance
    {
      get { return _defaultMTolerance; }
      set { _defaultMTolerance = value; }
    }

    public bool IsAcceptingDefaultResolution
    {
      get { return _isAcceptingDefaultResolution; }
      set { _isAcceptingDefaultResolution = value; }
    }

    public double XYResolution
    {
      get { return _xyResolution; }
      set { _xyResolution = value; }
    }

    public double ZResolution
    {
      get { return _zResolution; }
      set { _zResolution = value; }
    }

    public double MResolution
    {
      get { return _mResolution; }
      set { _mResolution = value; }
    }

    /// <summary>
    /// These are auto-properties, so the default resolutions and ranges start at 0 with no explicit
    /// backing field.
    /// </summary>
    public double DefaultXYResolution { get; set; }

    public double DefaultZResolution { get; set; }

    public double DefaultMResolution { get; set; }

    public double MinZ
    {
      get { return _minZ; }
      set { _minZ = value; }
    }

    public double MaxZ
    {
      get { return _maxZ; }
      set { _maxZ = value; }
    }

    public double DefaultMinZ { get; set; }

    public double DefaultMaxZ { get; set; }

    public double MinM
    {
      get { return _minM; }
      set { _minM = value; }
    }

    public double MaxM
    {
      get { return _maxM; }
      set { _maxM = value; }
    }

    public double DefaultMinM { get; set; }

    public double DefaultMaxM { get; set; }

    public string FullSpatialReferenceWKT
    {
      get { return _fullSpatialReferenceWKT; }
      set { _fullSpatialReferenceWKT = value; }
    }

    public int SelectedFactoryCode
    {
      get { return _selectedFactoryCode; }
      set { _selectedFactoryCode = value; }
    }

    public string XYWKt
    {
      get { return _xywkt; }
      set { _xywkt = value; }
    }

    public int SelectedVerticalCoordinateSystemFactoryCode
    {
      get { return _selectedVerticalCoordinateSystemFactoryCode; }
      set { _selectedVerticalCoordinateSystemFactoryCode = value; }
    }

    public string ZWKt
    {
      get { return _zwkt; }
      set { _zwkt = value; }
    }
  }
}
