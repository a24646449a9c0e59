using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;
using System.ComponentModel;
using System.Xml;
using ArcGIS.Core.Internal;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Holds an instance of a direction display unit
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public class
    DirectionDisplayUnit : DisplayUnit
  {
    #region private fields

    private  bool _isQBCountries = false;
    private  bool _isGonCountries = false;

    #endregion

    #region ctors

    /// <summary>
    /// Empty public constructor; required for serialization
    /// </summary>
    public DirectionDisplayUnit() : base()
    {
      // The country flags must be set before Define, because DefineFormat reads them.
      SetupCountry();
    }

    /// <summary>
    /// Constructor that uses the given display name, abbreviation name, and direction type.
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="abbrevName">User-facing (localized) abbreviated name of the display unit</param>
    /// <param name="peCode">Direction type that is tied to the direction unit</param>
    public DirectionDisplayUnit(string displayName, string abbrevName, DirectionType peCode)
      : base()
    {
      SetupCountry();
      Define(displayName, abbrevName, peCode);
    }

    /// <summary>
    /// Constructor that uses the given display name and direction type.
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="peCode">Direction type that is tied to the direction unit</param>
    public DirectionDisplayUnit(string displayName, DirectionType peCode)
      : base()
    {
      SetupCountry();
      Define(displayName, peCode);
    }

    /// <summary>
    /// Copy constructor; creates a new display unit from an existing display unit
    /// </summary>
    /// <param name="other">Instance of an existing display unit</param>
    public DirectionDisplayUnit(DirectionDisplayUnit other)
    {
      SetupCountry();
      // The PE name is copied as stored rather than looked up again, and the plural name is passed
      // through unchanged.
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PEName, other.PECode);
      // This replaces the format DefineFormat has just built with a clone of the source's format,
      // or with null.
      DirectionFormat = other.DirectionFormat != null ? other.DirectionFormat.Clone() : null;
    }

    #endregion

    #region Country logic

    private void SetupCountry()
    {
      CultureInfo current = Thread.CurrentThread.CurrentCulture;

      // The match is a substring test on the culture name; for example "en-US" selects quadrant
      // bearings, and "de-DE" or "sv-SE" select gons. A culture matching none of these gets north
      // azimuth.
      if (current.Name.Contains("-US"))
      {
        _isQBCountries = true;
      }
      else if (current.Name.Contains("-DE") || current.Name.Contains("-CH")
        || current.Name.Contains("-AT") || current.Name.Contains("-SE"))
      {
        _isGonCountries = true;
      }
    }

    private DirectionType DefaultCountryFormatType
    {
      get
      {
        DirectionType result = DirectionType.NorthAzimuth;
        // Only US cultures change the default type; gon countries still default to north azimuth
        // and differ only in their format.
        return (_isQBCountries) ? DirectionType.QuadrantBearing : result;
      }
    }

    #endregion

    #region Direction DisplayUnit Types

    /// <summary>
    /// Return an enumerable list of all Directional Units.
    /// </summary>
    /// <returns>Enumerable list of the native directional units.</returns>
    public static IEnumerable<DirectionDisplayUnit> QueryDirectionUnits()
    {
      // One unit is produced per enum value, in enum declaration order.
      foreach (DirectionType dtCode in Enum.GetValues(typeof(DirectionType)))
      {
        string sDisplayName = QueryDirectionUnitNameFromCode(dtCode);
        yield return new DirectionDisplayUnit(sDisplayName, dtCode);
      }
    }

    /// <summary>
    /// Return the localized direction type names
    /// </summary>
    /// <param name="code">Direction Type Code</param>
    /// <param name="abbreviation">If the name should be abbreviated</param>
    /// <returns>Names of direction units</returns>
    public static string QueryDirectionUnitNameFromCode(DirectionType code, bool abbreviation = false)
    {
      // Names and abbreviations of directional display units.
      if (code == DirectionType.NorthAzimuth)
      {
        if (!abbreviation)
          return Internal.Core.Properties.Resources.DirectionUnitNameNorthAzimuth;
        else
          return Internal.Core.Properties.Resources.DirectionUnitAbbrevNorthAzimuth;
      }
      else if (code == DirectionType.SouthAzimuth)
      {
        if (!abbreviation)
          return Internal.Core.Properties.Resources.DirectionUnitNameSouthAzimuth;
        else
          return Internal.Core.Properties.Resources.DirectionUnitAbbrevSouthAzimuth;
      }
      else if (code == DirectionType.Polar)
      {
        if (!abbreviation)
          return Internal.Core.Properties.Resources.DirectionUnitNamePolar;
        else
          return Internal.Core.Properties.Resources.DirectionUnitAbbrevPolar;
      }
      else if (code == DirectionType.QuadrantBearing)
      {
        if (!abbreviation)
          return Internal.Core.Properties.Resources.DirectionUnitNameQuadrantBearing;
        else
          return Internal.Core.Properties.Resources.DirectionUnitAbbrevQuadrantBearing;
      }

      // Codes with no matching resource give an empty name, which Define then also uses as the
      // display name.
      return "";
    }

    /// <summary>
    /// Return the direction type code from name or abbreviated name 
    /// </summary>
    /// <param name="name">Direction Type Name</param>
    /// <returns>Direction type code, or North azimuth if not found.</returns>
    public static DirectionType QueryDirectionUnitsCodeFromName(string name)
    {
      if (name == Internal.Core.Properties.Resources.DirectionUnitAbbrevNorthAzimuth
        || name == Internal.Core.Properties.Resources.DirectionUnitNameNorthAzimuth)
        return DirectionType.NorthAzimuth;
      else if (name == Internal.Core.Properties.Resources.DirectionUnitAbbrevSouthAzimuth
        || name == Internal.Core.Properties.Resources.DirectionUnitNameSouthAzimuth)
        return DirectionType.SouthAzimuth;
      else if (name == Internal.Core.Properties.Resources.DirectionUnitAbbrevPolar
        || name == Internal.Core.Properties.Resources.DirectionUnitNamePolar)
        return DirectionType.Polar;
      else if (name == Internal.Core.Properties.Resources.DirectionUnitAbbrevQuadrantBearing
        || name == Internal.Core.Properties.Resources.DirectionUnitNameQuadrantBearing)
        return DirectionType.QuadrantBearing;

      // An unknown or null name falls back to north azimuth, so this lookup never fails.
      return DirectionType.NorthAzimuth;
    }

    /// <summary>
    /// Query the standard direction type names
    /// </summary>
    /// <param name="abbreviation">Use abbreviated names or standard names</param>
    /// <returns></returns>
    public static List<string> QueryDirectionUnitNames(bool abbreviation = false)
    {
      List<string> l = new List<string>()
      { 
        QueryDirectionUnitNameFromCode(DirectionType.NorthAzimuth, abbreviation),
        QueryDirectionUnitNameFromCode(DirectionType.SouthAzimuth, abbreviation),
        QueryDirectionUnitNameFromCode(DirectionType.Polar, abbreviation),
        QueryDirectionUnitNameFromCode(DirectionType.QuadrantBearing, abbreviation)
      };

      return l;
    }

    #endregion

    #region Direction Format Defaults

    /// <summary>
    /// Direction Unit Format Options
    /// </summary>
    /// <remarks>
    /// Units, direction type, decimal places and default values
    /// depend on the direction unit code type.
    /// </remarks>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public CIMDirectionFormat DirectionFormat { get; set; }

    #endregion

    #region Define Methods

    /// <summary>
    /// Define an instance of a display unit by name and code
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="abbrevName">User-facing (localized) abbreviated name of the display unit</param>
    /// <param name="dtCode">Direction Type code that is tied to the direction unit</param>
    /// <remarks>This method also initializes variable <see cref="DirectionFormat"/>.</remarks>
    public void Define(string displayName, string abbrevName, DirectionType dtCode)
    {
      // define a DirectionalUnit
      string sActualName = QueryDirectionUnitNameFromCode(dtCode);
      // An empty display name is replaced by the localized type name; a null name is kept as null.
      if (displayName == "")
        displayName = sActualName;
      // The display name is also used as the plural, because direction units have no separate
      // plural.
      Define(displayName, displayName, abbrevName, sActualName, (int)dtCode);
      DefineFormat(dtCode);
    }

    /// <summary>
    /// Define an instance of a display unit by code 
    /// </summary>
    /// <param name="displayName">User-facing (localized) name of the display unit</param>
    /// <param name="dtCode">Direction Type code that is tied to the direction unit</param>
    /// <remarks>This method also initializes variable <see cref="DirectionFormat"/>.</remarks>
    public void Define(string displayName, DirectionType dtCode)
    {
      string sActualName = QueryDirectionUnitNameFromCode(dtCode);
      string sAbbreviatedName = QueryDirectionUnitNameFromCode(dtCode, true);
      if (displayName == "")
        displayName = sActualName;
      Define(displayName, displayName, sAbbreviatedName, sActualName, (int)dtCode);
      DefineFormat(dtCode);
    }

    /// <summary>
    /// Define the default direction unit instance
    /// </summary>
    /// <remarks>
    /// Calls <see cref="Define(string,ArcGIS.Core.CIM.DirectionType)"/> using empty display name and 
    /// the <see cref="DefaultCountryFormatType"/> directional type.
    /// </remarks>
    public void DefineDefault()
    {
      Define("", DefaultCountryFormatType);
    }

    private void DefineFormat(DirectionType dt)
    {
      // The country-specific format applies only when the requested type is the country's default
      // type; in gon countries a north azimuth request therefore gets gons with 7 decimals.
      if (DefaultCountryFormatType == dt)
      {
        DefaultFormatForCountry();
      }
      else
      {
        DefaultFormat(dt);
      }
    }

    private void DefaultFormatForCountry()
    {
      // An existing format object is reused, so fields not set here keep their previous values.
      if (DirectionFormat == null)
      {
        // if this has never been defined before.
        DirectionFormat = new CIMDirectionFormat();
      }

      // Only the units, direction type and decimal places are set here, for example
      // degrees-minutes-seconds, quadrant bearing and 0 decimals for US cultures.
      if (_isQBCountries)
      {
        DirectionFormat.Units = DirectionUnits.DegreesMinutesSeconds;
        DirectionFormat.DirectionType = DirectionType.QuadrantBearing;
        DirectionFormat.DecimalPlaces = 0;
      }
      else if (_isGonCountries)
      {
        DirectionFormat.Units = DirectionUnits.Gons;
        DirectionFormat.DirectionType = DirectionType.NorthAzimuth;
        DirectionFormat.DecimalPlaces = 7;
      }
      else // all other countries
      {
        DefaultFormat(DirectionType.NorthAzimuth);
      }
    }

    private void DefaultFormat(DirectionType dt)
    {
      if (DirectionFormat == null)
      {
        // if this has never been defined before.
        DirectionFormat = new CIMDirectionFormat();
      }

      DirectionFormat.Units = DirectionUnits.DegreesMinutesSeconds;
      DirectionFormat.DirectionType = dt;
      DirectionFormat.DecimalPlaces = 0;
    }

    /// <summary>
    /// Validate an instance of a direction unit type
    /// </summary>
    /// <returns>True if a match is found</returns>
    internal override bool Valid()
    {
      // use the name and make sure we can create the same atual name,
      try
      {
        // The code is cast back to the enum; a code outside the enum yields an empty name, which
        // will not match a stored name.
        string sNameFromCode = QueryDirectionUnitNameFromCode((DirectionType)PECode);
        if (PEName != sNameFromCode)
        {
          return false;
        }
      }
      catch (Exception) { return false; }

      return true;
    }

    #endregion

    /// <summary>
    /// Equaity check for this and the given object
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(Object obj)
    {
      // we check to see if both direction display units are equal or not
      DirectionDisplayUnit comparison = obj as DirectionDisplayUnit;
      if (comparison == null)
        return false;
      // Units created under cultures with different default types are never equal, even when their
      // formats match.
      if (DefaultCountryFormatType != comparison.DefaultCountryFormatType)
        return false;

      if ((DirectionFormat != null) != (comparison.DirectionFormat != null))
        return false;

      var p1 = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(DirectionFormat, CIMPayloadFormat.Binary);
      var p2 = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(comparison.DirectionFormat, CIMPayloadFormat.Binary);
      // If either payload serializes to null, the formats are treated as matching.
      if (p1 != null && p2 != null)
      {
        if (!p1.IsEqual(p2))
          return false;
      }

      return base.Equals(comparison);
    }
  }
}
