using System;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Internal.CIM.LinearUnit;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;
using System.ComponentModel;
using System.Xml;
using ArcGIS.Core.Internal;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Holds an instance of a location display unit
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public class
    LocationDisplayUnit : DisplayUnit
  {
    private double _squareMetersPerUnit;

    /// <summary>
    /// Empty public constructor; required for serialization
    /// </summary>
    public LocationDisplayUnit()
    {
    }

    /// <summary>
    /// Constructor that uses the given display name, plural display name, abbreviation name, and code.
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="displayNamePlural">User-facing (localized) plural name of the display unit</param>
    /// <param name="abbrevName">User-facing (localized) abbreviated name of the display unit</param>
    /// <param name="peCode">Projection Engine code that is tied to the spatial reference</param>
    public LocationDisplayUnit(string displayName, string displayNamePlural, string abbrevName, int peCode)
    {
      Define(displayName, displayNamePlural, abbrevName, peCode);
    }

    /// <summary>
    /// Constructor that uses the given display name and code.
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="peCode">Projection Engine code that is tied to the spatial reference</param>
    public LocationDisplayUnit(string displayName, int peCode)
    {
      Define(displayName, peCode);
    }

    /// <summary>
    /// Copy constructor; creates a new display unit from an existing display unit
    /// </summary>
    /// <param name="other">Instance of an existing display unit</param>
    public LocationDisplayUnit(LocationDisplayUnit other)
    {
      // Define runs first because it resets the format, precision and flags; the assignments after
      // it then restore the source's values.
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PECode);
      SquareMetersPerUnit = other.SquareMetersPerUnit;
      // The format is cloned so that edits to the copy do not change the source's format.
      NumericFormat = other.NumericFormat != null ? other.NumericFormat.Clone() : null;
      Precision = other.Precision;
      ShowLabels = other.ShowLabels;
      ShowLatitudeFirst = other.ShowLatitudeFirst;
    }

    /// <summary>
    /// Square Meters per Unit
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public double SquareMetersPerUnit
    {
      get { return _squareMetersPerUnit; }
      set { _squareMetersPerUnit = value; }
    }

    /// <summary>
    /// Location Units Numeric Format
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public CIMNumericFormat NumericFormat { get; set; }

    /// <summary>
    /// Precision
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public int Precision { get; set; }

    /// <summary>
    /// Show Labels
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool ShowLabels { get; set; }

    /// <summary>
    /// Show Latitude First
    /// </summary>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool ShowLatitudeFirst { get; set; }

    /// <summary>
    /// Define an instance of a display unit by name and code
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="displayNamePlural">User-facing (localized) plural name of the display unit</param>
    /// <param name="abbrevName">User-facing (localized) abbreviated name of the display unit</param>
    /// <param name="peCode">Projection Engine code that is tied to the spatial reference</param>
    /// <remarks>This method also initializes variables <see cref="SquareMetersPerUnit"/>, <see cref="NumericFormat"/>, <see cref="Precision"/>, <see cref="ShowLabels"/> and <see cref="ShowLatitudeFirst"/>.</remarks>
    public void Define(string displayName, string displayNamePlural, string abbrevName, int peCode)
    {
      // Codes 909003-909005 take their size from unit 9102 rather than their own code; 9101, 9102
      // and the grid codes 909000-909002 leave the size unchanged, so a fresh instance keeps zero
      // there.
      switch (peCode)
      {
        case 909003:
        case 909004:
        case 909005:
          {
              string sXml = GeodesyService.QueryUnitXml(9102);
              AngularUnit unit = XmlUtil.DeserializeXML<AngularUnit>(sXml);
              _squareMetersPerUnit = unit.StandardUnitsPerUnit;
          }
          break;
        case 9101:
        case 9102:
          break;
        case 909000:
        case 909001:
        case 909002:
          break;
    default:
          {
            // Any other code is tried first as a linear unit, then as an angular unit; if neither
            // parses, the previous size is kept rather than an exception being raised.
            string sXml = GeodesyService.QueryUnitXml(peCode);
            // LinearUnit ?
            LinearUnit unit = SafeDeserializeXML<LinearUnit>(sXml);
            if (unit != null)
            {
              _squareMetersPerUnit = unit.StandardUnitsPerUnit;
            }
            else
            {
              // or AngularUnit ?
              AngularUnit aUnit = SafeDeserializeXML<AngularUnit>(sXml);
              if (aUnit != null)
              {
                _squareMetersPerUnit = aUnit.StandardUnitsPerUnit;
              }
            }
          }
          break;
      }

      // define as a geodetic unit
      string sLocNameFromCode = GeodesyService.QueryLocationUnitNameFromCode(peCode);
      // The geodetic name is looked up from the code, so Valid later compares against this same
      // lookup.
      Define(displayName, displayNamePlural, abbrevName, sLocNameFromCode, peCode);

      // define the numeric format and precision
      NumericFormat = new CIMNumericFormat();

      // Grid codes 909000 and 909001 get 5 decimals, 909003 and 909005 get 7, 909004 gets 0, and
      // every other code, 909002 included, gets 2.
      switch (peCode)
      {
        case 909000:
        case 909001:
          Precision = 5;
          // This assignment is overwritten below, where every code ends with ShowLabels true.
          ShowLabels = true;
          break;
        case 909003:
        case 909005:
          Precision = 7;
          break;
        case 909004:
          Precision = 0;
          break;
        default:
          Precision = 2;
          break;
      }

      // The rounding value is copied from Precision, so the two stay in step only while Define is
      // the last thing to set them.
      NumericFormat.RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals;
      NumericFormat.RoundingValue = Precision;
      NumericFormat.ZeroPad = true;

      // Both flags are reset on every Define call, so any value set earlier, including by a copy,
      // is lost if Define runs again.
      ShowLabels = true;
      ShowLatitudeFirst = false;
    }

    /// <summary>
    /// Define an instance of a core unit by code 
    /// </summary>
    /// <param name="peCode">Projection Engine code that is tied to the spatial reference. See remarks.</param>
    /// <returns>CoreUnit instance</returns>
    /// <remarks><list type="bullet">
    /// <item>For peCode 909000-909002 returns GridUnit</item>
    /// <item>For peCode 909003-909005 returns AngularUnit</item>
    /// <item>For all other pe codes a linear unit is returned.</item>
    /// </list></remarks>
    internal static ArcGIS.Core.Geometry.Unit DefineCoreUnit(int peCode)
    {
      // Grid and angular code ranges match the ones used by Type; every other code goes to the
      // linear unit factory, even if it is actually angular.
      switch (peCode)
      {
        case 909000:
        case 909001:
        case 909002:
          return ArcGIS.Core.Geometry.GridUnit.CreateGridUnit(peCode);
        case 909003:
        case 909004:
        case 909005:
          return ArcGIS.Core.Geometry.AngularUnit.CreateAngularUnit(peCode);
      }

      return ArcGIS.Core.Geometry.LinearUnit.CreateLinearUnit(peCode);
    }

    /// <summary>
    /// Deserializes an CIM XML into a SpatialReference or a Unit (any CIM object, really)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="xml"></param>
    /// <param name="setRoot">Sets the root element to define the top-level class</param>
    /// <returns></returns>
    public static T SafeDeserializeXML<T>(string xml, bool setRoot = false)
    {
      // Any exception from deserialization is swallowed and default(T) is returned, which is null
      // for the unit classes; callers use null to try the next unit type.
      try
      {
        return XmlUtil.DeserializeXML<T> (xml, setRoot);
      }
      catch { }
      return default(T);
    }

    /// <summary>
    /// Define an instance of a display unit by code 
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="peCode">Projection Engine code that is tied to the spatial reference</param>
    /// <remarks>This method also initializes variables <see cref="SquareMetersPerUnit"/>, <see cref="ShowLabels"/> and <see cref="ShowLatitudeFirst"/>.</remarks>
    public void Define(string displayName, int peCode)
    {
      // Unlike the four-argument Define, this overload does not set NumericFormat or Precision,
      // and it does not special-case 9101.
      if (peCode >= 909003 && peCode <= 909005)
      {
        string sXml = GeodesyService.QueryUnitXml(9102);
        AngularUnit unit = XmlUtil.DeserializeXML<AngularUnit>(sXml);
        _squareMetersPerUnit = unit.StandardUnitsPerUnit;
      }
      else if (peCode < 909000 || peCode > 909002)
      {
        string sXml = GeodesyService.QueryUnitXml(peCode);
        LinearUnit unit = SafeDeserializeXML<LinearUnit>(sXml);
        if (unit != null)
        {
          _squareMetersPerUnit = unit.StandardUnitsPerUnit;
        }
        else
        {
          AngularUnit aUnit = SafeDeserializeXML<AngularUnit>(sXml);
          if (aUnit != null)
          {
            _squareMetersPerUnit = aUnit.StandardUnitsPerUnit;
          }
        }
      }

      string sLocNameFromCode = GeodesyService.QueryLocationUnitNameFromCode(peCode);
      // Plural and abbreviated names come from the geodesy service instead of the caller.
      string sPluralNameFromCode = GeodesyService.QueryPluralFromCode(peCode);
      string sAbbrevNameFromCode = GeodesyService.QueryAbbreviationFromCode(peCode);
      Define(displayName, sPluralNameFromCode, sAbbrevNameFromCode, sLocNameFromCode, peCode);

      ShowLabels = true;
      ShowLatitudeFirst = false;
    }

    /// <summary>
    /// Validate an instance of a location unit type
    /// </summary>
    /// <returns>True if a match is found</returns>
    internal override bool Valid()
    {
      // A lookup failure counts as invalid rather than being propagated.
      try
      {
        string sLocNameFromCode = GeodesyService.QueryLocationUnitNameFromCode(PECode);
        if (PEName != sLocNameFromCode)
          return false;
      }
      catch (Exception) { return false; }

      return true;
    }

    /// <summary>
    /// Returns the type of location unit (grid, geographic or projected)
    /// </summary>
    public LocationType Type
    {
      get
      {
        int iCode = PECode;
        // These ranges must agree with the ones in Define and DefineCoreUnit.
        if (iCode >= 909000 && iCode <= 909002)
          return LocationType.Grid;
        else if (iCode >= 909003 && iCode <= 909005)
          return LocationType.LatLong;
        else
          return LocationType.Projected;
      }
    }

    /// <summary>
    /// Returns if the given object matches this instance
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(Object obj)
    {
      // we check to see if both location display units are equal or not
      if (!(obj is LocationDisplayUnit comparison))
        return false;
      // Exact floating-point comparison; sizes match only when they come from the same lookup.
      if (SquareMetersPerUnit != comparison.SquareMetersPerUnit)
        return false;

      // One format null and the other not means unequal; when both are null, the payload
      // comparison below is skipped.
      if ((NumericFormat != null) != (comparison.NumericFormat != null))
        return false;

      var p1 = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(NumericFormat, CIMPayloadFormat.Binary);
      var p2 = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(comparison.NumericFormat, CIMPayloadFormat.Binary);
      // If either payload serializes to null, the formats are treated as matching and only the
      // remaining fields are compared.
      if (p1 != null && p2 != null)
      {
        if (!p1.IsEqual(p2))
          return false;
      }
      if (Precision != comparison.Precision)
        return false;
      if (ShowLabels != comparison.ShowLabels)
        return false;
      if (ShowLatitudeFirst != comparison.ShowLatitudeFirst)
        return false;

      // Name and code comparison is left to the base class.
      return base.Equals(comparison);
    }
  }
}
