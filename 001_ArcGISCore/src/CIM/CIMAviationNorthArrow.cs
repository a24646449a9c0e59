/*
 * Holds the settings of an aviation north arrow on top of the CIMNorthArrow base: a date, a
 * spatial reference for declination, two CIMDeclination values, arrow definitions for true,
 * magnetic and grid north, a variation object, a text symbol and text for the rate of change, and
 * three boolean flags. Each public property stores its field and then raises a change notification
 * named by the matching XML element constant. The same fields move through three formats: XML
 * through ReadXmlElement and WriteXmlElements, JSON through the Serialize and Deserialize
 * overloads that take a JObject, and a binary stream through the BinaryReader and BinaryWriter
 * overloads. In every format the base class is handled first and this class's fields follow in one
 * fixed order, which the binary reader must repeat exactly. Loading assigns the fields directly,
 * so no change notifications are raised while an object is read.
 */
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMAviationNorthArrow : CIMNorthArrow
  {
    #region XML Element Name Constants
    /// <summary>
    /// These element names serve twice: as XML element names and as the names passed to
    /// RaisePropertyChanged. Each string equals its property name, so changing a value here renames
    /// both the XML element and the notification listeners see.
    /// </summary>
    private const string _xml_element_Date = "Date";
    private const string _xml_element_DeclinationSpatialReference = "DeclinationSpatialReference";
    private const string _xml_element_GMAngle = "GMAngle";
    private const string _xml_element_GridConvergence = "GridConvergence";
    private const string _xml_element_TrueNorthArrow = "TrueNorthArrow";
    private const string _xml_element_MagneticNorthArrow = "MagneticNorthArrow";
    private const string _xml_element_GridNorthArrow = "GridNorthArrow";
    private const string _xml_element_Variation = "Variation";
    private const string _xml_element_RateOfChangeTextSymbol = "RateOfChangeTextSymbol";
    private const string _xml_element_DisplayVariationDate = "DisplayVariationDate";
    private const string _xml_element_DisplayRateOfChange = "DisplayRateOfChange";
    private const string _xml_element_AutoUpdate = "AutoUpdate";
    private const string _xml_element_RateOfChangeText = "RateOfChangeText";
    #endregion

    #region JSON Property Name Constants
    /// <summary>
    /// The camelCase JSON names are shared by the JSON Serialize and Deserialize methods, so a
    /// changed value here makes JSON written under the old name stop filling that field on read.
    /// </summary>
    private const string _json_property_date = "date";
    private const string _json_property_declinationSpatialReference = "declinationSpatialReference";
    private const string _json_property_gMAngle = "gMAngle";
    private const string _json_property_gridConvergence = "gridConvergence";
    private const string _json_property_trueNorthArrow = "trueNorthArrow";
    private const string _json_property_magneticNorthArrow = "magneticNorthArrow";
    private const string _json_property_gridNorthArrow = "gridNorthArrow";
    private const string _json_property_variation = "variation";
    private const string _json_property_rateOfChangeTextSymbol = "rateOfChangeTextSymbol";
    private const string _json_property_displayVariationDate = "displayVariationDate";
    private const string _json_property_displayRateOfChange = "displayRateOfChange";
    private const string _json_property_autoUpdate = "autoUpdate";
    private const string _json_property_rateOfChangeText = "rateOfChangeText";
    #endregion

    #region Member Variables

    /// <summary>
    /// Backing fields for the properties below. All serialization methods read and write these
    /// fields directly and bypass the setters, so no change notification fires during loading.
    /// </summary>
    private TimeInstant _date;
    private ArcGIS.Core.Geometry.SpatialReference _declinationSpatialReference;
    private CIMDeclination _gMAngle;
    private CIMDeclination _gridConvergence;
    private CIMAviationArrow _trueNorthArrow;
    private CIMAviationArrow _magneticNorthArrow;
    private CIMAviationArrow _gridNorthArrow;
    private CIMAviationVariation _variation;
    private CIMSymbolReference _rateOfChangeTextSymbol;
    private bool _displayVariationDate;
    /// <summary>
    /// Starts as true, unlike DisplayVariationDate. In XML a field is assigned only when its
    /// element is met, so a document without this element leaves the object with true.
    /// </summary>
    private bool _displayRateOfChange = true;
    /// <summary>
    /// Defaults to true for the same reason as DisplayRateOfChange: an XML document that lacks the
    /// AutoUpdate element keeps this initial value.
    /// </summary>
    private bool _autoUpdate = true;
    private string _rateOfChangeText;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the Date.
    /// </summary>
    public TimeInstant Date
    {
      get { return _date; }
      // The notification is raised on every assignment, even when the new value equals the old
      // one. All the other setters in this class follow the same store-then-notify pattern.
      set { _date = value; RaisePropertyChanged(_xml_element_Date); }
    }

    /// <summary>
    /// Gets or sets the DeclinationSpatialReference.
    /// </summary>
    public ArcGIS.Core.Geometry.SpatialReference DeclinationSpatialReference
    {
      get { return _declinationSpatialReference; }
      set { _declinationSpatialReference = value; RaisePropertyChanged(_xml_element_DeclinationSpatialReference); }
    }

    /// <summary>
    /// Gets or sets the GMAngle.
    /// </summary>
    public CIMDeclination GMAngle
    {
      get { return _gMAngle; }
      set { _gMAngle = value; RaisePropertyChanged(_xml_element_GMAngle); }
    }

    /// <summary>
    /// Gets or sets the GridConvergence.
    /// </summary>
    public CIMDeclination GridConvergence
    {
      get { return _gridConvergence; }
      set { _gridConvergence = value; RaisePropertyChanged(_xml_element_GridConvergence); }
    }

    /// <summary>
    /// Gets or sets the TrueNorthArrow.
    /// </summary>
    public CIMAviationArrow TrueNorthArrow
    {
      get { return _trueNorthArrow; }
      set { _trueNorthArrow = value; RaisePropertyChanged(_xml_element_TrueNorthArrow); }
    }

    /// <summary>
    /// Gets or sets the MagneticNorthArrow.
    /// </summary>
    public CIMAviationArrow MagneticNorthArrow
    {
      get { return _magneticNorthArrow; }
      set { _magneticNorthArrow = value; RaisePropertyChanged(_xml_element_MagneticNorthArrow); }
    }

    /// <summary>
    /// Gets or sets the GridNorthArrow.
    /// </summary>
    public CIMAviationArrow GridNorthArrow
    {
      get { return _gridNorthArrow; }
      set { _gridNorthArrow = value; RaisePropertyChanged(_xml_element_GridNorthArrow); }
    }

    /// <summary>
    /// Gets or sets the Variation.
    /// </summary>
    public CIMAviationVariation Variation
    {
      get { return _variation; }
      set { _variation = value; RaisePropertyChanged(_xml_element_Variation); }
    }

    /// <summary>
    /// Gets or sets the RateOfChangeTextSymbol.
    /// </summary>
    public CIMSymbolReference RateOfChangeTextSymbol
    {
      get { return _rateOfChangeTextSymbol; }
      set { _rateOfChangeTextSymbol = value; RaisePropertyChanged(_xml_element_RateOfChangeTextSymbol); }
    }

    /// <summary>
    /// Gets or sets the DisplayVariationDate.
    /// </summary>
    public bool DisplayVariationDate
    {
      get { return _displayVariationDate; }
      set { _displayVariationDate = value; RaisePropertyChanged(_xml_element_DisplayVariationDate); }
    }

    /// <summary>
    /// Gets or sets the DisplayRateOfChange.
    /// </summary>
    public bool DisplayRateOfChange
    {
      get { return _displayRateOfChange; }
      set { _displayRateOfChange = value; RaisePropertyChanged(_xml_element_DisplayRateOfChange); }
    }

    /// <summary>
    /// Gets or sets the AutoUpdate.
    /// </summary>
    public bool AutoUpdate
    {
      get { return _autoUpdate; }
      set { _autoUpdate = value; RaisePropertyChanged(_xml_element_AutoUpdate); }
    }

    /// <summary>
    /// Gets or sets the RateOfChangeText.
    /// </summary>
    public string RateOfChangeText
    {
      get { return _rateOfChangeText; }
      set { _rateOfChangeText = value; RaisePropertyChanged(_xml_element_RateOfChangeText); }
    }

    #endregion

    #region Serialization Methods

    /// <exclude />
    /// <summary>
    /// Reads this object from an XmlReader.
    /// </summary>
    /// <param name="reader">The object from which this object will be read.</param>
    /// <returns>True if this object's data was read.</returns>
    /// <exclude />
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // give the parent class first bite
      if (base.ReadXmlElement(reader))
        return true;

      // Each call handles the one element the reader is positioned on. The base class has already
      // had its chance, and now the element name is compared with this class's constants. The
      // names are all distinct, so the order of these checks does not change the result.
      if (reader.Name == _xml_element_Date)
      {
  // TimeInstant is read with ReadExternalElement and the spatial reference with
  // ReadGeometryElement, while the nested CIM objects below use ReadCIMElement. The write side
  // mirrors this split: the spatial reference uses WriteGeometryElement and the rest use
  // WriteElement.
  _date = reader.ReadExternalElement<TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_DeclinationSpatialReference)
      {
  _declinationSpatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
        return true;
      }

      if (reader.Name == _xml_element_GMAngle)
      {
  // GMAngle and GridConvergence are both read as CIMDeclination, and the three arrows as
  // CIMAviationArrow. Only the element name decides which field receives the object.
  _gMAngle = reader.ReadCIMElement<CIMDeclination>();
        return true;
      }

      if (reader.Name == _xml_element_GridConvergence)
      {
  _gridConvergence = reader.ReadCIMElement<CIMDeclination>();
        return true;
      }

      if (reader.Name == _xml_element_TrueNorthArrow)
      {
  _trueNorthArrow = reader.ReadCIMElement<CIMAviationArrow>();
        return true;
      }

      if (reader.Name == _xml_element_MagneticNorthArrow)
      {
  _magneticNorthArrow = reader.ReadCIMElement<CIMAviationArrow>();
        return true;
      }

      if (reader.Name == _xml_element_GridNorthArrow)
      {
  _gridNorthArrow = reader.ReadCIMElement<CIMAviationArrow>();
        return true;
      }

      if (reader.Name == _xml_element_Variation)
      {
  _variation = reader.ReadCIMElement<CIMAviationVariation>();
        return true;
      }

      if (reader.Name == _xml_element_RateOfChangeTextSymbol)
      {
  _rateOfChangeTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_DisplayVariationDate)
      {
  // The three flags and the rate of change text are read with ReadBasicElement. If an element is
  // absent, its field keeps its initializer: DisplayVariationDate false, DisplayRateOfChange and
  // AutoUpdate true, and the text null.
  _displayVariationDate = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DisplayRateOfChange)
      {
  _displayRateOfChange = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_AutoUpdate)
      {
  _autoUpdate = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_RateOfChangeText)
      {
  _rateOfChangeText = reader.ReadBasicElement<string>();
        return true;
      }
      // Returning false means the element was not consumed here, so the caller deals with names
      // that neither this class nor its base knows.
      return false;
    }

    /// <exclude />
    /// <summary>
    /// Writes this object to an XmlWriter.
    /// </summary>
    /// <param name="writer">The object to which this object will be written.</param>
    /// <exclude />
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      //Call the parent class first so that the data will be written in the correct order.

      base.WriteXmlElements(writer);

  // This class's elements follow the base class's elements and use the same field order as the
  // read branches and the JSON and binary methods. A new field should take the same position in
  // every format so the layouts stay parallel.
  writer.WriteElement(_xml_element_Date, _date, false);
  writer.WriteGeometryElement(_xml_element_DeclinationSpatialReference, _declinationSpatialReference, false);
  writer.WriteElement(_xml_element_GMAngle, _gMAngle, false);
  writer.WriteElement(_xml_element_GridConvergence, _gridConvergence, false);
  writer.WriteElement(_xml_element_TrueNorthArrow, _trueNorthArrow, false);
  writer.WriteElement(_xml_element_MagneticNorthArrow, _magneticNorthArrow, false);
  writer.WriteElement(_xml_element_GridNorthArrow, _gridNorthArrow, false);
  writer.WriteElement(_xml_element_Variation, _variation, false);
  writer.WriteElement(_xml_element_RateOfChangeTextSymbol, _rateOfChangeTextSymbol, false);
  // The booleans and the string go through the same WriteElement call as the CIM objects, with the
  // same trailing false argument.
  writer.WriteElement(_xml_element_DisplayVariationDate, _displayVariationDate, false);
  writer.WriteElement(_xml_element_DisplayRateOfChange, _displayRateOfChange, false);
  writer.WriteElement(_xml_element_AutoUpdate, _autoUpdate, false);
  writer.WriteElement(_xml_element_RateOfChangeText, _rateOfChangeText, false);
    }

    #endregion

    #region JSON Methods

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // give the parent class first bite
      base.Serialize(jObject, settings);

      // The nested CIM objects are added with AddCIMObjectProperty. The spatial reference goes
      // through AddExternalObjectProperty, which pairs with the ProJsonUtils call used to read it
      // back.
      jObject.AddCIMObjectProperty(_json_property_date, _date, settings);
      jObject.AddExternalObjectProperty(_json_property_declinationSpatialReference, _declinationSpatialReference, settings);
      jObject.AddCIMObjectProperty(_json_property_gMAngle, _gMAngle, settings);
      jObject.AddCIMObjectProperty(_json_property_gridConvergence, _gridConvergence, settings);
      jObject.AddCIMObjectProperty(_json_property_trueNorthArrow, _trueNorthArrow, settings);
      jObject.AddCIMObjectProperty(_json_property_magneticNorthArrow, _magneticNorthArrow, settings);
      jObject.AddCIMObjectProperty(_json_property_gridNorthArrow, _gridNorthArrow, settings);
      jObject.AddCIMObjectProperty(_json_property_variation, _variation, settings);
      jObject.AddCIMObjectProperty(_json_property_rateOfChangeTextSymbol, _rateOfChangeTextSymbol, settings);
        // For the three booleans, the third argument matches each field's initializer: false for
        // DisplayVariationDate and true for DisplayRateOfChange and AutoUpdate. The string call
        // below passes no settings argument.
        jObject.AddValueProperty(_json_property_displayVariationDate, _displayVariationDate, false, settings);
        jObject.AddValueProperty(_json_property_displayRateOfChange, _displayRateOfChange, true, settings);
        jObject.AddValueProperty(_json_property_autoUpdate, _autoUpdate, true, settings);
        jObject.AddValueProperty(_json_property_rateOfChangeText, _rateOfChangeText, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // give the parent class first bite
      base.Deserialize(jObject, settings);

      // Reads use the same property-name constants as Serialize, so a name written there is the
      // name looked up here. Every member goes through a TrySet helper that takes the field by ref
      // and writes into the field directly.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<TimeInstant>(jObject, _json_property_date, ref _date, settings);
      // The spatial reference is read with ProJsonUtils.TrySetExternalObjectMember and no
      // settings, matching AddExternalObjectProperty on the write side.
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(jObject, _json_property_declinationSpatialReference, ref _declinationSpatialReference);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMDeclination>(jObject, _json_property_gMAngle, ref _gMAngle, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMDeclination>(jObject, _json_property_gridConvergence, ref _gridConvergence, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMAviationArrow>(jObject, _json_property_trueNorthArrow, ref _trueNorthArrow, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMAviationArrow>(jObject, _json_property_magneticNorthArrow, ref _magneticNorthArrow, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMAviationArrow>(jObject, _json_property_gridNorthArrow, ref _gridNorthArrow, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMAviationVariation>(jObject, _json_property_variation, ref _variation, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_rateOfChangeTextSymbol, ref _rateOfChangeTextSymbol, settings);
            // The simple members use TrySetSimpleMember, typed as bool for the flags and string
            // for the text, without the deserialization settings.
            ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_displayVariationDate, ref _displayVariationDate);
            ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_displayRateOfChange, ref _displayRateOfChange);
            ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_autoUpdate, ref _autoUpdate);
            ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_rateOfChangeText, ref _rateOfChangeText);
    }

    /// <summary>
    /// Initialize an Object from a json string using the given deserialization settings.
    /// <para>
    /// This is the inverse of the ToJson method.
    /// </para>
    /// </summary>
    /// <param name="json">JSON string</param>
    /// <param name="settings">Optional settings</param>
    /// <returns>CIMObject initialized with the given json.</returns>
    public static CIMAviationNorthArrow FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Builds an instance of this type from the JSON text through the shared generic helper. The
      // settings may be left null, which is the default.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMAviationNorthArrow>(json, settings);
    }

    /// <summary>
    /// Serialize this object to a JSON string.
    /// </summary>
    /// <param name="settings">Settings that modify serialization. May be null</param>
    /// <returns>JSON representation of a CIMAviationNorthArrow object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance and the optional settings to the shared helper, which produces the
      // JSON text.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a new CIMAviationNorthArrow object that is a copy of this object.
    /// </summary>
    /// <returns>Clone of this object</returns>
    public CIMAviationNorthArrow Clone()
    {
      // Returns the copy typed as CIMAviationNorthArrow, made by ProJsonUtils.Clone from this
      // instance, so callers need no cast.
      return ProJsonUtils.Clone<CIMAviationNorthArrow>(this);
    }

    #endregion

    #region Binary Methods

    /// <summary>
    /// This overload does not read a CLSID. Whatever reads the stream must have consumed the GUID
    /// written by Serialize before it calls this. The base data comes first, then the fields in
    /// exactly the order Serialize writes them; a mismatch in order or count shifts every later
    /// value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast means an object of some other type in this slot leaves the field null instead
      // of throwing. The same holds for each ReadCIMObject line below.
      _date = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      // The spatial reference has its own reader and writer pair, ReadSpatialReference and
      // WriteSpatialReference, instead of the generic CIM object calls.
      _declinationSpatialReference = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadSpatialReference(reader);
      _gMAngle = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDeclination;
      _gridConvergence = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDeclination;
      _trueNorthArrow = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMAviationArrow;
      _magneticNorthArrow = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMAviationArrow;
      _gridNorthArrow = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMAviationArrow;
      _variation = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMAviationVariation;
      _rateOfChangeTextSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        // The three flags are read with ReadVariantBool, each passing true as the second argument,
        // and are written with WriteVariantBool in the same order.
        _displayVariationDate = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        _displayRateOfChange = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        _autoUpdate = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        // The string is read with the CharacterCount size type, as WriteString uses below. Both
        // sides must agree on the size type or the string and anything after it are misread.
        _rateOfChangeText = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// A fixed GUID for this type, written ahead of the object's data when Serialize is called with
    /// writeCLSID true. Streams already written carry this exact value.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2845262722, 7607, 18045, 135, 87, 102, 28, 59, 63, 214, 144);

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when the caller asks for it. The base call below passes false, so
      // a stream holds one GUID, the one for this type, followed by the base data and then this
      // class's fields.
      if (writeCLSID) 
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false); // false means don't write CLSID.
      // These writes follow the same sequence as the binary Deserialize: date, spatial reference,
      // the two declinations, the three arrows, variation, text symbol, three flags, then the
      // text.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_date, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSpatialReference(_declinationSpatialReference, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_gMAngle, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_gridConvergence, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_trueNorthArrow, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_magneticNorthArrow, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_gridNorthArrow, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_variation, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_rateOfChangeTextSymbol, writer);
            // The flags are written as variant booleans, matching ReadVariantBool on the read
            // side, and come before the rate of change text.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayVariationDate, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayRateOfChange, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_autoUpdate, writer);
            // The text is written last with the CharacterCount size type, the same type the binary
            // Deserialize passes to ReadString.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_rateOfChangeText, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
        }

        #endregion
    }
}
