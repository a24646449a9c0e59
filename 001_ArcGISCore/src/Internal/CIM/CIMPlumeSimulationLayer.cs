/*
 * Holds the settings of a plume simulation layer and converts them to and from XML, JSON and a
 * binary stream. The settings are air flow rates, display units, atmospheric values, a vertical
 * range with a cell height, DEM source layer strings, a mode, a renderer and a storage URI. Each
 * property setter stores the new value and raises a change notification named after the property.
 * Each format method lets the base class handle its own part first and then handles this class's
 * members. The binary reader and writer must keep exactly the same field order, or streams will no
 * longer read back.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPlumeSimulationLayer : CIMSimulationLayer
  {
    private const string _xml_element_AirFlowRates = "AirFlowRates";
    private const string _xml_element_InterpolateAirFlowRates = "InterpolateAirFlowRates";
    private const string _xml_element_WindSpeedDisplayUnits = "WindSpeedDisplayUnits";
    private const string _xml_element_AirTemperatureDisplayUnits = "AirTemperatureDisplayUnits";
    private const string _xml_element_MiddayAlbedo = "MiddayAlbedo";
    private const string _xml_element_BowenRatio = "BowenRatio";
    private const string _xml_element_RoughnessLength = "RoughnessLength";
    private const string _xml_element_PlumeVerticalRange = "PlumeVerticalRange";
    private const string _xml_element_VerticalCellHeight = "VerticalCellHeight";
    private const string _xml_element_DEMSourceLayers = "DEMSourceLayers";
    private const string _xml_element_Mode = "Mode";
    private const string _xml_element_PlumeRenderer = "PlumeRenderer";
    private const string _xml_element_StorageURI = "StorageURI";
    private const string _json_property_airFlowRates = "airFlowRates";
    private const string _json_property_interpolateAirFlowRates = "interpolateAirFlowRates";
    private const string _json_property_windSpeedDisplayUnits = "windSpeedDisplayUnits";
    private const string _json_property_airTemperatureDisplayUnits = "airTemperatureDisplayUnits";
    private const string _json_property_middayAlbedo = "middayAlbedo";
    private const string _json_property_bowenRatio = "bowenRatio";
    private const string _json_property_roughnessLength = "roughnessLength";
    private const string _json_property_plumeVerticalRange = "plumeVerticalRange";
    private const string _json_property_verticalCellHeight = "verticalCellHeight";
    private const string _json_property_dEMSourceLayers = "dEMSourceLayers";
    private const string _json_property_mode = "mode";
    private const string _json_property_plumeRenderer = "plumeRenderer";
    private const string _json_property_storageURI = "storageURI";
    /// <summary>
    /// Stays null until it is set or read from one of the serialized forms. Every format method
    /// treats it as a whole array of CIM objects.
    /// </summary>
    private CIMAirFlowRate[] _airFlowRates;
    private bool _interpolateAirFlowRates;
    private ArcGIS.Core.Geometry.LinearUnit _windSpeedDisplayUnits;
    private TemperatureUnit _airTemperatureDisplayUnits;
    /// <summary>
    /// The field defaults of 0.1, 1.0, 1.0 and 10.0 are the same values that the JSON Serialize
    /// passes to AddValueProperty as defaults. Keep the two in step when changing either one.
    /// </summary>
    private double _middayAlbedo = 0.1;
    private double _bowenRatio = 1.0;
    private double _roughnessLength = 1.0;
    /// <summary>
    /// A nested CIM object. It is written and read as an element or object of its own, not as a
    /// plain value.
    /// </summary>
    private CIMRange _plumeVerticalRange;
    private double _verticalCellHeight = 10.0;
    /// <summary>
    /// A plain string array. It is handled by the simple-array helpers in every format, not by the
    /// CIM object helpers.
    /// </summary>
    private string[] _dEMSourceLayers;
    private PlumeSimulationMode _mode;
    private CIMSimulationRenderer _plumeRenderer;
    private string _storageURI;
    /// <summary>
    /// The setter stores the array reference it is given, so a later change to that array's
    /// elements is seen here without any notification.
    /// </summary>
    public CIMAirFlowRate[] AirFlowRates
    {
      get
      {
        return this._airFlowRates;
      }
      // Like every setter in this class, it raises the notification on each assignment, even when
      // the new value equals the old one.
      set
      {
        this._airFlowRates = value;
        this.RaisePropertyChanged("AirFlowRates");
      }
    }
    public bool InterpolateAirFlowRates
    {
      get
      {
        return this._interpolateAirFlowRates;
      }
      set
      {
        this._interpolateAirFlowRates = value;
        this.RaisePropertyChanged("InterpolateAirFlowRates");
      }
    }
    public ArcGIS.Core.Geometry.LinearUnit WindSpeedDisplayUnits
    {
      get
      {
        return this._windSpeedDisplayUnits;
      }
      set
      {
        this._windSpeedDisplayUnits = value;
        this.RaisePropertyChanged("WindSpeedDisplayUnits");
      }
    }
    public TemperatureUnit AirTemperatureDisplayUnits
    {
      get
      {
        return this._airTemperatureDisplayUnits;
      }
      set
      {
        this._airTemperatureDisplayUnits = value;
        this.RaisePropertyChanged("AirTemperatureDisplayUnits");
      }
    }
    public double MiddayAlbedo
    {
      get
      {
        return this._middayAlbedo;
      }
      set
      {
        this._middayAlbedo = value;
        this.RaisePropertyChanged("MiddayAlbedo");
      }
    }
    public double BowenRatio
    {
      get
      {
        return this._bowenRatio;
      }
      set
      {
        this._bowenRatio = value;
        this.RaisePropertyChanged("BowenRatio");
      }
    }
    public double RoughnessLength
    {
      get
      {
        return this._roughnessLength;
      }
      set
      {
        this._roughnessLength = value;
        this.RaisePropertyChanged("RoughnessLength");
      }
    }
    public CIMRange PlumeVerticalRange
    {
      get
      {
        return this._plumeVerticalRange;
      }
      set
      {
        this._plumeVerticalRange = value;
        this.RaisePropertyChanged("PlumeVerticalRange");
      }
    }
    public double VerticalCellHeight
    {
      get
      {
        return this._verticalCellHeight;
      }
      set
      {
        this._verticalCellHeight = value;
        this.RaisePropertyChanged("VerticalCellHeight");
      }
    }
    /// <summary>
    /// Stores the caller's array reference as it is, just as AirFlowRates does.
    /// </summary>
    public string[] DEMSourceLayers
    {
      get
      {
        return this._dEMSourceLayers;
      }
      set
      {
        this._dEMSourceLayers = value;
        this.RaisePropertyChanged("DEMSourceLayers");
      }
    }
    public PlumeSimulationMode Mode
    {
      get
      {
        return this._mode;
      }
      set
      {
        this._mode = value;
        this.RaisePropertyChanged("Mode");
      }
    }
    public CIMSimulationRenderer PlumeRenderer
    {
      get
      {
        return this._plumeRenderer;
      }
      set
      {
        this._plumeRenderer = value;
        this.RaisePropertyChanged("PlumeRenderer");
      }
    }
    public string StorageURI
    {
      get
      {
        return this._storageURI;
      }
      set
      {
        this._storageURI = value;
        this.RaisePropertyChanged("StorageURI");
      }
    }
    /// <summary>
    /// Returns true when the element under the reader was consumed, either by the base class or by
    /// one of this class's branches. It returns false for an unknown name so that the caller can
    /// deal with it. The base is asked first, so an element name it recognises never reaches these
    /// branches. Fields are assigned directly, so reading raises no change notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == "AirFlowRates")
      {
        this._airFlowRates = reader.ReadCIMArrayElement<CIMAirFlowRate>();
        return true;
      }
      if (reader.Name == "InterpolateAirFlowRates")
      {
        this._interpolateAirFlowRates = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == "WindSpeedDisplayUnits")
      {
        // Unit values go through the geometry reader, not the basic-value reader. WriteXmlElements
        // pairs this with WriteGeometryElement.
        this._windSpeedDisplayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      if (reader.Name == "AirTemperatureDisplayUnits")
      {
        this._airTemperatureDisplayUnits = reader.ReadBasicElement<TemperatureUnit>();
        return true;
      }
      if (reader.Name == "MiddayAlbedo")
      {
        this._middayAlbedo = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == "BowenRatio")
      {
        this._bowenRatio = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == "RoughnessLength")
      {
        this._roughnessLength = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == "PlumeVerticalRange")
      {
        this._plumeVerticalRange = reader.ReadCIMElement<CIMRange>();
        return true;
      }
      if (reader.Name == "VerticalCellHeight")
      {
        this._verticalCellHeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == "DEMSourceLayers")
      {
        // Read as a simple array of strings, which matches the WriteArrayElement<string> call in
        // WriteXmlElements.
        this._dEMSourceLayers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == "Mode")
      {
        this._mode = reader.ReadBasicElement<PlumeSimulationMode>();
        return true;
      }
      if (reader.Name == "PlumeRenderer")
      {
        this._plumeRenderer = reader.ReadCIMElement<CIMSimulationRenderer>();
        return true;
      }
      // This is the last known name. Any element that matched none of the branches above ends here
      // and returns false, leaving it unread.
      if (!(reader.Name == "StorageURI"))
      {
        return false;
      }
      this._storageURI = reader.ReadBasicElement<string>();
      return true;
    }
    /// <summary>
    /// Writes the base elements first and then every member of this class in a fixed order. A
    /// member is written whatever its value, including null arrays and objects, with the same
    /// trailing false argument each time.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<CIMAirFlowRate>("AirFlowRates", this._airFlowRates, false);
      writer.WriteElement<bool>("InterpolateAirFlowRates", this._interpolateAirFlowRates, false);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.LinearUnit>("WindSpeedDisplayUnits", this._windSpeedDisplayUnits, false);
      writer.WriteElement<TemperatureUnit>("AirTemperatureDisplayUnits", this._airTemperatureDisplayUnits, false);
      writer.WriteElement<double>("MiddayAlbedo", this._middayAlbedo, false);
      writer.WriteElement<double>("BowenRatio", this._bowenRatio, false);
      writer.WriteElement<double>("RoughnessLength", this._roughnessLength, false);
      writer.WriteElement<CIMRange>("PlumeVerticalRange", this._plumeVerticalRange, false);
      writer.WriteElement<double>("VerticalCellHeight", this._verticalCellHeight, false);
      writer.WriteArrayElement<string>("DEMSourceLayers", this._dEMSourceLayers, false);
      writer.WriteElement<PlumeSimulationMode>("Mode", this._mode, false);
      writer.WriteElement<CIMSimulationRenderer>("PlumeRenderer", this._plumeRenderer, false);
      writer.WriteElement<string>("StorageURI", this._storageURI, false);
    }
    /// <summary>
    /// Builds the JSON form on top of the base properties. The double and bool members are passed
    /// with their field defaults, and enums are written as their names, not their numbers.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty("airFlowRates", this._airFlowRates, settings);
      jObject.AddValueProperty("interpolateAirFlowRates", this._interpolateAirFlowRates, new bool?(false), settings);
      jObject.AddExternalObjectProperty("windSpeedDisplayUnits", this._windSpeedDisplayUnits, settings);
      // The enum is stored as the text of ToString, for example a member name rather than its
      // integer. It is set on every call, with no default check. Deserialize reads it back with
      // TrySetEnumMember.
      jObject["airTemperatureDisplayUnits"] = (JToken) this._airTemperatureDisplayUnits.ToString();
      jObject.AddValueProperty("middayAlbedo", this._middayAlbedo, new double?(0.1), settings);
      jObject.AddValueProperty("bowenRatio", this._bowenRatio, new double?(1.0), settings);
      jObject.AddValueProperty("roughnessLength", this._roughnessLength, new double?(1.0), settings);
      jObject.AddCIMObjectProperty("plumeVerticalRange", (CIMObject) this._plumeVerticalRange, settings);
      jObject.AddValueProperty("verticalCellHeight", this._verticalCellHeight, new double?(10.0), settings);
      // The DEM source layer strings use the simple-array helper, which takes no settings
      // argument, unlike the CIM object arrays above.
      jObject.AddSimpleArrayProperty<string>("dEMSourceLayers", this._dEMSourceLayers);
      // The mode is written as its enum name in the same way as airTemperatureDisplayUnits, so
      // renaming an enum member changes the JSON text.
      jObject["mode"] = (JToken) this._mode.ToString();
      jObject.AddCIMObjectProperty("plumeRenderer", (CIMObject) this._plumeRenderer, settings);
      jObject.AddValueProperty("storageURI", this._storageURI, true);
    }
    /// <summary>
    /// Reads the base part first and then each member by its camel-case JSON name, the same names
    /// Serialize writes. Each TrySet call writes through a ref to the field, so the setters and
    /// their notifications are bypassed.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember<CIMAirFlowRate>("airFlowRates", ref this._airFlowRates, settings);
      jObject.TrySetSimpleMember<bool>("interpolateAirFlowRates", ref this._interpolateAirFlowRates);
      jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.LinearUnit>("windSpeedDisplayUnits", ref this._windSpeedDisplayUnits);
      // Pairs with the ToString output in Serialize, turning the stored enum name back into a
      // TemperatureUnit.
      jObject.TrySetEnumMember<TemperatureUnit>("airTemperatureDisplayUnits", ref this._airTemperatureDisplayUnits);
      jObject.TrySetSimpleMember<double>("middayAlbedo", ref this._middayAlbedo);
      jObject.TrySetSimpleMember<double>("bowenRatio", ref this._bowenRatio);
      jObject.TrySetSimpleMember<double>("roughnessLength", ref this._roughnessLength);
      jObject.TrySetCIMObjectMember<CIMRange>("plumeVerticalRange", ref this._plumeVerticalRange, settings);
      jObject.TrySetSimpleMember<double>("verticalCellHeight", ref this._verticalCellHeight);
      jObject.TrySetSimpleArrayMember<string>("dEMSourceLayers", ref this._dEMSourceLayers);
      jObject.TrySetEnumMember<PlumeSimulationMode>("mode", ref this._mode);
      jObject.TrySetCIMObjectMember<CIMSimulationRenderer>("plumeRenderer", ref this._plumeRenderer, settings);
      jObject.TrySetSimpleMember<string>("storageURI", ref this._storageURI);
    }
    /// <summary>
    /// A static entry point that hands the text and the optional settings to the shared generic
    /// JsonUtils.FromJson. The settings may be left null.
    /// </summary>
    public static CIMPlumeSimulationLayer FromJson(
      string json,
      JsonDeserializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.FromJson<CIMPlumeSimulationLayer>(json, settings);
    }
    /// <summary>
    /// Delegates to the shared JsonUtils.ToJson, which calls back into the JSON Serialize override
    /// above.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Produces a separate CIMPlumeSimulationLayer through ProJsonUtils.Clone, typed as this class.
    /// </summary>
    public CIMPlumeSimulationLayer Clone()
    {
      return ProJsonUtils.Clone<CIMPlumeSimulationLayer>(this);
    }
    /// <summary>
    /// Reads fields in exactly the order the binary Serialize writes them after the base data. That
    /// order is the air flow array, a variant bool, the unit, an int32 enum, three doubles, the
    /// range object, a double, the string array, an int32 enum, the renderer and a
    /// character-counted string. Moving any one read shifts every field after it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray<CIMAirFlowRate>(ref this._airFlowRates, reader);
      this._interpolateAirFlowRates = BinaryUtil.ReadVariantBool(reader, true);
      BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.LinearUnit>(ref this._windSpeedDisplayUnits, reader);
      // The raw int32 is cast straight to the enum. C# does not check the cast, so a number with
      // no named member is stored as it is.
      this._airTemperatureDisplayUnits = (TemperatureUnit) reader.ReadInt32();
      this._middayAlbedo = reader.ReadDouble();
      this._bowenRatio = reader.ReadDouble();
      this._roughnessLength = reader.ReadDouble();
      // The `as` cast leaves the field null when the stream holds an object of some other type,
      // instead of throwing.
      this._plumeVerticalRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
      this._verticalCellHeight = reader.ReadDouble();
      this._dEMSourceLayers = BinaryUtil.ReadStringArray(reader);
      this._mode = (PlumeSimulationMode) reader.ReadInt32();
      this._plumeRenderer = BinaryUtil.ReadCIMObject(reader) as CIMSimulationRenderer;
      // Uses CharacterCount sizing, which must match the WriteString call in Serialize so that the
      // length prefix is read the same way.
      this._storageURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    /// <summary>
    /// When writeCLSID is true, this class's CLSID is written ahead of the data. The base is always
    /// called with false, so the stream carries one identifier, the one for this class, and not one
    /// for each level of the hierarchy.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CIMPlumeSimulationLayer.CLSID, writer);
      }
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray<CIMAirFlowRate>(this._airFlowRates, writer);
      BinaryUtil.WriteVariantBool(this._interpolateAirFlowRates, writer);
      BinaryUtil.WriteUnit(this._windSpeedDisplayUnits, writer);
      // Convert.ToInt32 on the boxed enum writes its underlying integer, the same number that
      // Deserialize reads back with ReadInt32 and casts.
      writer.Write(Convert.ToInt32((object) this._airTemperatureDisplayUnits));
      writer.Write(this._middayAlbedo);
      writer.Write(this._bowenRatio);
      writer.Write(this._roughnessLength);
      BinaryUtil.WriteCIMObject((CIMObject) this._plumeVerticalRange, writer);
      writer.Write(this._verticalCellHeight);
      // The DEM strings are written with WriteSimpleArray, and Deserialize reads them back with
      // ReadStringArray.
      BinaryUtil.WriteSimpleArray(this._dEMSourceLayers, writer);
      writer.Write(Convert.ToInt32((object) this._mode));
      BinaryUtil.WriteCIMObject((CIMObject) this._plumeRenderer, writer);
      BinaryUtil.WriteString(this._storageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    /// <summary>
    /// A fixed GUID written at the start of this class's binary form. Changing it would stop
    /// existing streams from matching this type.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xfb2f0df2, 0xebea, 0x4d6d, 0xb7, 0x38, 0x58, 0xf0, 0xf3, 0x48, 0x75, 0xd7);
  }
}
