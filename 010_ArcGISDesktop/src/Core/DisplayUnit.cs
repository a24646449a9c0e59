/*
 * Defines display units of measure (linear, angular and area) that carry user-facing names, an
 * abbreviation, and a projection-engine code and name, and can be serialized to XML. Each
 * subclass's Define looks the code up through GeodesyUtilities.GeodesyService to get the engine
 * name, its CIM unit and its conversion factor, then attaches a fresh default format. Valid runs
 * after deserialization: subclass overrides first fill in formats the data may leave null, then
 * the base checks that the stored name still matches the code. Equals compares factor, serialized
 * formats and then base fields; the explicit operator copies a unit into a CIMDisplayUnit.
 */
namespace ArcGIS.Desktop.Core
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Internal.CIM;
  using LinearUnit = ArcGIS.Core.Internal.CIM.LinearUnit;
  using ArcGIS.Desktop.Internal.DesktopService;
  using ArcGIS.Desktop.Internal.Core;
  using System.Linq;

  /// <summary>
  /// <para>Base class for display units.
  /// <para>This class is the base class for specific display unit classes, and cannot be accessed directly.
  /// <para>For example, the specific display units are <see cref="LinearDisplayUnit"/>, 
  /// <see cref="AngularDisplayUnit"/>, <see cref="AreaDisplayUnit"/>, and <see cref="LocationDisplayUnit"/>.
  /// <para>See the documentation for the specific display units to find out what properties are available.
  /// <para>The <see cref="DisplayName"/> and <see cref="DisplayNamePlural"/>
  /// properties give to display a user-friendly name for the display unit.
  /// </remarks>
  [XmlInclude(typeof(LinearDisplayUnit))]
  [XmlInclude(typeof(AngularDisplayUnit))]
  [XmlInclude(typeof(AreaDisplayUnit))]
  [XmlInclude(typeof(LocationDisplayUnit))]
  [XmlInclude(typeof(DirectionDisplayUnit))]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  public class DisplayUnit
  {
    #region Private members

    string _displayName;
    string _displayNamePlural;
    string _abbrevName;
    string _peName;
    /// <summary>
    /// Stays -1 until Define or the XML serializer assigns a code.
    /// </summary>
    int _peCode = -1;

    #endregion
    
    #region private constructors

    /// <summary>
    /// Used by subclass constructors, which fill the fields afterwards through Define.
    /// </summary>
    internal DisplayUnit() { }

    /// <summary>
    /// Reads the plural through DisplayNamePlural, so a source with no plural gives the copy its
    /// singular name as an explicit plural.
    /// </summary>
    internal DisplayUnit(DisplayUnit other)
    {
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PEName, other.PECode);
    }
    #endregion

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public string DisplayName
    {
      get { return _displayName; }
      set { _displayName = value; }
    }
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public string DisplayNamePlural
    {
      // Example: a unit defined with plural "" reports its singular name, so callers never see an
      // empty plural while a singular exists.
      get { return !string.IsNullOrEmpty(_displayNamePlural) ? _displayNamePlural : _displayName; }
      set { _displayNamePlural = value; }
    }
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public string AbbreviationName
    {
      get { return _abbrevName; }
      set { _abbrevName = value; }
    }
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public string PEName
    {
      get { return _peName; }
      set { _peName = value; }
    }
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public int PECode
    {
      get { return _peCode; }
      set { _peCode = value; }
    }

    #region Helper functions

    /// <summary>
    /// Assigns all five fields as given, with no lookup or check; the subclass overloads call it
    /// after querying the geodesy service for the engine name.
    /// </summary>
    internal void Define(string displayName, string displayNamePlural, string abbrevName, string peName, int peCode)
    {
      _displayName = displayName;
      _displayNamePlural = displayNamePlural;
      _abbrevName = abbrevName;
      _peName = peName;
      _peCode = peCode;
    }

    internal virtual bool Valid()
    {
      //valid if the PEName matches the PECode
      try
      {
        // Any exception from the lookup is swallowed below and reported as invalid rather than
        // propagating.
        if (this.PEName != GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(PECode))
          return false;
      }
      catch (System.Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Used to compare two display units for equality
    /// </summary>
    /// <param name="obj">The display unit used for comparison</param>
    /// <returns>True if both display units are the same</returns>
    public override bool Equals(object obj)
    {
      DisplayUnit unit = obj as DisplayUnit;
      if (unit == null)
        return false;

      // Compares code, engine name and the three names, using the fallback plural; each subclass
      // override calls this last, after its own checks.
      return PECode == unit.PECode && 
        PEName == unit.PEName && 
        DisplayName == unit.DisplayName && 
        DisplayNamePlural == unit.DisplayNamePlural && 
        AbbreviationName == unit.AbbreviationName;
    }

    #endregion

    #region Conversions
    
    /// <summary>
    /// Copies code, names and abbreviation, then sets Format from whichever tested subclass the
    /// unit is; a unit matching none of them leaves Format unset.
    /// </summary>
    public static explicit operator CIMDisplayUnit(DisplayUnit unit)
    {
      CIMDisplayUnit cUnit = new CIMDisplayUnit();
      cUnit.WKID = unit.PECode;
      cUnit.Name = unit.DisplayName;
      cUnit.AbbreviationName = unit.AbbreviationName;
      cUnit.PluralName = unit.DisplayNamePlural;

      LinearDisplayUnit lUnit = unit as LinearDisplayUnit;
      if (lUnit != null)
      { //Linear
        cUnit.Format = lUnit.NumericFormat;
      }
      else
      {
        AngularDisplayUnit aUnit = unit as AngularDisplayUnit;
        if (aUnit != null)
        { //Angular
          // A direction format wins over the angle format, in the same order FormatNumber uses.
          if (aUnit.DirectionFormat != null)
          {
            cUnit.Format = aUnit.DirectionFormat;
          }
          else
          {
            cUnit.Format = aUnit.AngleFormat;
          }
        }
        else
        {
          AreaDisplayUnit aDUnit = unit as AreaDisplayUnit;
          if (aDUnit != null)
          {   //Area
            cUnit.Format = aDUnit.NumericFormat;
          }
          else
          {
            LocationDisplayUnit lDUnit = unit as LocationDisplayUnit;
            if (lDUnit != null)
            {   //Location
              cUnit.Format = lDUnit.NumericFormat;
            }
          }
        }
      }
      return cUnit;
    }
    #endregion
  }

  /// <summary>
  /// Linear display unit. Contains information about a linear (distance) unit of 
  /// measurement.
  /// </summary>
  [Serializable()]
  [XmlType(Namespace = "http://www.vendor.example/schemas/ArcGIS/3.7.0")] 
  public class LinearDisplayUnit : DisplayUnit
  {
    /// <summary>
    /// Define with only a code fills this from the CIM unit's StandardUnitsPerUnit; the overload
    /// taking metersPerUnit stores the caller's value.
    /// </summary>
    private double _metersPerUnit;

    public LinearDisplayUnit() { }

    /// <summary>
    /// Construction calls the geodesy service, so it needs unit XML for this code.
    /// </summary>
    public LinearDisplayUnit(string displayName, string displayNamePlural, string abbrevName, int peCode)
    {
      Define(displayName, displayNamePlural, abbrevName, peCode);
    }

    /// <summary>
    /// Define re-runs the code lookup, then the factor and format are overwritten with the
    /// source's; the format is cloned so the two units do not share one mutable object.
    /// </summary>
    public LinearDisplayUnit(LinearDisplayUnit other)
    {
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PECode);
      MetersPerUnit = other.MetersPerUnit;
      NumericFormat = other.NumericFormat?.Clone();
    }

    /// <summary>
    /// Uses the first quoted token of the WKT as both singular and plural with an empty
    /// abbreviation, then keeps the passed unit in place of the one Define deserialized.
    /// </summary>
    public LinearDisplayUnit(LinearUnit linearUnit)
    {
      //Adapted code that returns the first quoted string
      var wkt = linearUnit.WKT;
      var delimiters = new char[] { '"' };
      int index = wkt.IndexOf(delimiters[0]);
      int closingQuoteIndex = wkt.IndexOfAny(delimiters, index + 1);
      // Example: for WKT X["abc",1] the quotes sit at 2 and 6, giving Substring(3, 3) = "abc".
      // With no quote, or only an opening one, the length clamps to 0 and the name is empty.
      string unitName = wkt.Substring(index + 1, Math.Max(0, closingQuoteIndex - index - 1));
      Define(unitName, unitName, "", linearUnit.WKID);
      LinearUnit = linearUnit;
    }
    
      /// <summary>
      /// Gets or sets the LinearUnit. 
      /// This provides access to the generated CIM LinearUnit from the SDK.
      /// </summary>
      [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public LinearUnit LinearUnit { get; set; } = null;



    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public double MetersPerUnit
    {
      get { return _metersPerUnit; }
      set { _metersPerUnit = value; }
    }
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public ArcGIS.Core.CIM.CIMNumericFormat NumericFormat {
      get; set;
    }

    /// <summary>
    /// Trusts the caller's factor: it fetches the engine name but leaves LinearUnit unchanged and
    /// resets NumericFormat to a new default.
    /// </summary>
    public void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode, double metersPerUnit)
    {
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _metersPerUnit = metersPerUnit;
      NumericFormat = new CIMNumericFormat();
    }

    public void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode)
    {
      string xml = GeodesyUtilities.GeodesyService.QueryUnitXml(peCode);
      // Must come before the StandardUnitsPerUnit read below, which uses this deserialized unit;
      // any earlier format is then replaced by a default one.
      LinearUnit = XmlUtil.DeserializeXML<LinearUnit>(xml, false);
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _metersPerUnit = LinearUnit.StandardUnitsPerUnit;
      NumericFormat = new CIMNumericFormat();
    }


    //JSON deserializer has default values where the XmlSerializer does not.
    //Ensure these NumberFormats not null...
    internal override bool Valid()
    {
      // The format is filled before the base check runs, so this change happens even when the unit
      // turns out invalid.
      if (NumericFormat == null)
        NumericFormat = new ArcGIS.Core.CIM.CIMNumericFormat();

      return base.Valid();
    }
    /// <summary>
    /// Checks run in order: exact double comparison of the factor, whether both formats exist,
    /// their binary serializations, then the base fields.
    /// </summary>
    public override bool Equals(object obj)
    {
      LinearDisplayUnit other = obj as LinearDisplayUnit;
      if (other == null)
        return false;

      // Compare MetersPerUnit
      if (this.MetersPerUnit != other.MetersPerUnit)
        return false;

      //compare nullity
      if ((this.NumericFormat != null) != (other.NumericFormat != null))
        return false;

      //compare NumericFormat binaries
      ICIMPayload thisNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(this.NumericFormat, CIMPayloadFormat.Binary);
      ICIMPayload otherNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(other.NumericFormat, CIMPayloadFormat.Binary);

      // The formats count as different only when both serializations succeed and differ; if either
      // payload is null, the result rests on the base fields.
      if ((thisNF != null) && (otherNF != null))
      {
        if (!thisNF.IsEqual(otherNF))
        {
          return false;
        }
      }

      return base.Equals(other as DisplayUnit);
    }
  }

  /// <summary>
  /// The direction format, when present, takes priority over the angle format in FormatNumber and
  /// in the CIMDisplayUnit conversion.
  /// </summary>
  [Serializable()]
  [XmlType(Namespace = "http://www.vendor.example/schemas/ArcGIS/3.7.0")] 
  public class AngularDisplayUnit : DisplayUnit
  {
    private double _conversionFactor;

    internal AngularDisplayUnit() { }

    public AngularDisplayUnit(string displayName, string displayNamePlural, string abbrevName, int peCode)
    {
      Define(displayName, displayNamePlural, abbrevName, peCode);
    }

    /// <summary>
    /// Define rebuilds both formats from the code, then clones of the source's replace them; a null
    /// source format clears the one Define created.
    /// </summary>
    public AngularDisplayUnit(AngularDisplayUnit other)
    {
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PECode);
      ConversionFactor = other.ConversionFactor;
      AngleFormat = other.AngleFormat?.Clone() as CIMAngleFormat;
      DirectionFormat = other.DirectionFormat?.Clone() as CIMDirectionFormat;
    }

    /// <summary>
    /// Parses the WKT the same way as the linear constructor; the passed AngularUnit then replaces
    /// the deserialized one.
    /// </summary>
    public AngularDisplayUnit(AngularUnit angularUnit)
    {
      //Adapted code that returns the first quoted string
      var wkt = angularUnit.WKT;
      var delimiters = new char[] { '"' };
      int index = wkt.IndexOf(delimiters[0]);
      int closingQuoteIndex = wkt.IndexOfAny(delimiters, index + 1);
      string unitName = wkt.Substring(index + 1, Math.Max(0, closingQuoteIndex - index - 1));
      Define(unitName, unitName, "", angularUnit.WKID);
      AngularUnit = angularUnit;
    }

    /// <summary>
    /// Gets or sets the AngularUnit. 
    /// This provides access to the generated CIM AngularUnit from the SDK.
    /// </summary>
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public AngularUnit AngularUnit { get; set; } = null;

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public double ConversionFactor
    {
      get { return _conversionFactor; }
      set { _conversionFactor = value; }
    }

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public ArcGIS.Core.CIM.CIMAngleFormat AngleFormat { get; set; } = null;

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public ArcGIS.Core.CIM.CIMDirectionFormat DirectionFormat { get; set; } = null;

    /// <summary>
    /// Unlike the four-argument overload, this leaves AngularUnit untouched and stores the caller's
    /// factor.
    /// </summary>
    internal void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode, double conversionFactor)
    {
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _conversionFactor = conversionFactor;
      AngleFormat = DefineAngleFormat(peCode);
      // Degrees get 7 as their rounding value; other units keep a new CIMAngleFormat's default.
      if (peCode == 9102) //Degree
        AngleFormat.RoundingValue = 7;
      // Sets DirectionFormat as a side effect: a new format for DirectionalDegree, null for any
      // other code.
      DefineDirectionFormat(peCode);
    }

    public void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode)
    {
      string xml = GeodesyUtilities.GeodesyService.QueryUnitXml(peCode);
      AngularUnit = XmlUtil.DeserializeXML<AngularUnit>(xml, false);
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _conversionFactor = AngularUnit.StandardUnitsPerUnit;
      AngleFormat = DefineAngleFormat(peCode);
      if (peCode == 9102) //Degree
        AngleFormat.RoundingValue = 7;
      DefineDirectionFormat(peCode);
    }

    /// <summary>
    /// Sets both degree flags from the code. With no format passed it makes a new one; otherwise it
    /// updates the passed one in place, keeping settings such as rounding.
    /// </summary>
    private CIMAngleFormat DefineAngleFormat(int peCode, CIMAngleFormat format = null)
    {
      bool isDegree = peCode == 9102; // Degree
      if (format == null)
        format = new CIMAngleFormat();
      format.AngleInDegrees = isDegree;
      format.DisplayDegrees = isDegree;
      return format;
    }
    private void DefineDirectionFormat(int peCode)
    {
      switch (peCode)
      {
        // Decimal-degree north azimuths with no decimal places, and negative angles allowed.
        case 909004: //DirectionalDegree
          {
            DirectionFormat = new CIMDirectionFormat();
            DirectionFormat.Units = DirectionUnits.DecimalDegrees;
            DirectionFormat.DirectionType = DirectionType.NorthAzimuth;
            DirectionFormat.DecimalPlaces = 0;
            DirectionFormat.UseNegativeAngles = true;
          };
          break;

        default:
          DirectionFormat = null;
          break;
      }
    }
    /// <summary>
    /// Define always sets AngleFormat, so this is false only when both formats are null, as after
    /// copying a unit that had neither.
    /// </summary>
    public bool HasNumberFormater { get { return (DirectionFormat != null || AngleFormat != null); } }

    /// <summary>
    /// With neither format set, this returns an empty string rather than a plain number.
    /// </summary>
    public string FormatNumber(double value)
    {
      if (DirectionFormat != null)
        return new ArcGIS.Desktop.Internal.Core.NumberFormat<CIMDirectionFormat>(DirectionFormat).FormatNumber(value);
      else if (AngleFormat != null)
        return new ArcGIS.Desktop.Internal.Core.NumberFormat<CIMAngleFormat>(AngleFormat).FormatNumber(value);
      else
        return "";
    }


    //JSON deserializer has default values where the XmlSerializer does not.
    //Initialize: DirectionFormat, AngleFormat
    internal override bool Valid()
    {
      // Rebuilds DirectionFormat from the code, replacing any direction settings that were read in
      // with the defaults for that code.
      DefineDirectionFormat(PECode);
      // Passing the existing AngleFormat keeps its deserialized settings and resets only the
      // degree flags; a null one becomes a new default.
      AngleFormat = DefineAngleFormat(PECode, AngleFormat);
      
      return base.Valid();
    }
    /// <summary>
    /// Same order as the linear comparison, applied to the angle format and then the direction
    /// format; each format's bytes are compared only when both serializations come back non-null.
    /// </summary>
    public override bool Equals(object obj)
    {
      var other = obj as AngularDisplayUnit;
      if (other == null)
        return false;

      // Compare Conversion Factor
      if (this.ConversionFactor != other.ConversionFactor)
        return false;

      //compare nullity - AngleFormat
      if ((this.AngleFormat != null) != (other.AngleFormat != null))
        return false;

      //compare AngleFormat binaries
      var thisNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(this.AngleFormat, CIMPayloadFormat.Binary);
      var otherNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(other.AngleFormat, CIMPayloadFormat.Binary);

      if ((thisNF != null) && (otherNF != null))
      {
        if (!thisNF.IsEqual(otherNF))
        {
          return false;
        }
      }

      //compare nullity - DirectionFormat
      if ((this.DirectionFormat != null) != (other.DirectionFormat != null))
        return false;

      //compare DirectionFormat binaries
      var thisDF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(this.DirectionFormat, CIMPayloadFormat.Binary);
      var otherDF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(other.DirectionFormat, CIMPayloadFormat.Binary);

      if ((thisDF != null) && (otherDF != null))
      {
        if (!thisDF.IsEqual(otherDF))
        {
          return false;
        }
      }

      return base.Equals(other as DisplayUnit);
    }
  }

  /// <summary>
  /// Unlike the linear and angular types, it has no constructor from a CIM unit.
  /// </summary>
  [Serializable()]
  [XmlType(Namespace = "http://www.vendor.example/schemas/ArcGIS/3.7.0")] 
  public class AreaDisplayUnit : DisplayUnit
  {
    private double _squareMetersPerUnit;

    public AreaDisplayUnit() { }

    public AreaDisplayUnit(string displayName, string displayNamePlural, string abbrevName, int peCode)
    {
      Define(displayName, displayNamePlural, abbrevName, peCode);
    }

    public AreaDisplayUnit(AreaDisplayUnit other)
    {
      Define(other.DisplayName, other.DisplayNamePlural, other.AbbreviationName, other.PECode);
      SquareMetersPerUnit = other.SquareMetersPerUnit;
      NumericFormat = other.NumericFormat?.Clone() as CIMNumericFormat;
    }
    /// <summary>
    /// Gets or sets the AreaUnit. 
    /// This provides access to the generated CIM AreaUnit from the SDK.
    /// </summary>
    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public AreaUnit AreaUnit { get; set; } = null;

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public double SquareMetersPerUnit
    {
      get { return _squareMetersPerUnit; }
      set { _squareMetersPerUnit = value; }
    }

    [XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
    public ArcGIS.Core.CIM.CIMNumericFormat NumericFormat { get; set; }

    internal void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode, double squareMetersPerUnit)
    {
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _squareMetersPerUnit = squareMetersPerUnit;
      NumericFormat = new CIMNumericFormat();
    }

    /// <summary>
    /// AreaUnit must be deserialized first, because its StandardUnitsPerUnit becomes
    /// _squareMetersPerUnit.
    /// </summary>
    public void Define(string displayName, string displayNamePlural, string abbrevName,
      int peCode)
    {
      string xml = GeodesyUtilities.GeodesyService.QueryUnitXml(peCode);
      AreaUnit = XmlUtil.DeserializeXML<AreaUnit>(xml, false);
      string peName = GeodesyUtilities.GeodesyService.QueryUnitNameFromCode(peCode);
      Define(displayName, displayNamePlural, abbrevName, peName, peCode);
      _squareMetersPerUnit = AreaUnit.StandardUnitsPerUnit;
      NumericFormat = new CIMNumericFormat();
    }

    //JSON deserializer has default values where the XmlSerializer does not.
    //Ensure these NumberFormats not null...
    internal override bool Valid()
    {
      if (NumericFormat == null)
        NumericFormat = new ArcGIS.Core.CIM.CIMNumericFormat();

      return base.Valid();    
    }

    /// <summary>
    /// Same order as LinearDisplayUnit: exact factor, format nullity, format bytes when both
    /// serialize, then base fields.
    /// </summary>
    public override bool Equals(object obj)
    {
      var other = obj as AreaDisplayUnit;
      if (other == null)
        return false;

      // Compare SquareMetersPerUnit
      if (this.SquareMetersPerUnit != other.SquareMetersPerUnit)
        return false;

      //compare nullity
      if ((this.NumericFormat != null) != (other.NumericFormat != null))
        return false;

      //compare NumericFormat binaries
      ICIMPayload thisNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(this.NumericFormat, CIMPayloadFormat.Binary);
      ICIMPayload otherNF = ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(other.NumericFormat, CIMPayloadFormat.Binary);

      if ((thisNF != null) && (otherNF != null))
      {
        if (!thisNF.IsEqual(otherNF))
        {
          return false;
        }
      }

      return base.Equals(other as DisplayUnit);
    }
  }
}
