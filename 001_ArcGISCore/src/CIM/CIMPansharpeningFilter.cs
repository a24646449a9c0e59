using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
  ///<summary>Pansharpening filter used to sharpen a multi-spectral image by fusing the details in a higher resolution panchromatic image.
  ///            </summary>
  [CIMClassAttribute(Version = 1)]
  public class CIMPansharpeningFilter : CIMObject
  {
    #region XML Element Names

    /// <summary>
    /// The element names serve both XML and RaisePropertyChanged, so a rename is a format change as
    /// well as a notification change.
    /// </summary>
    private const string _xml_element_PanImage = "PanImage";
    private const string _xml_element_PansharpeningType = "PansharpeningType";
    private const string _xml_element_InfraredImage = "InfraredImage";
    private const string _xml_element_RWeight = "RWeight";
    private const string _xml_element_GWeight = "GWeight";
    private const string _xml_element_BWeight = "BWeight";
    private const string _xml_element_IWeight = "IWeight";

    #endregion XML Element Names

    #region JSON Property Names

    private const string _json_property_panImage = "panImage";
    private const string _json_property_pansharpeningType = "pansharpeningType";
    private const string _json_property_infraredImage = "infraredImage";
    private const string _json_property_rWeight = "rWeight";
    private const string _json_property_gWeight = "gWeight";
    private const string _json_property_bWeight = "bWeight";
    private const string _json_property_iWeight = "iWeight";

    #endregion JSON Property Names

    #region Private Fields

    /// <summary>
    /// Both image connections may be null. XML, JSON and binary all accept a missing or null
    /// connection without complaint.
    /// </summary>
    private CIMDataConnection _panImage;
    private PansharpeningType _pansharpeningType;
    private CIMDataConnection _infraredImage;
    /// <summary>
    /// The weights are stored as given. No code here normalizes them, limits their range or
    /// requires them to sum to a given total.
    /// </summary>
    private double _rWeight;
    private double _gWeight;
    private double _bWeight;
    private double _iWeight;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Directory path to the panchromatic image used to sharpen the input image.</summary>
    public CIMDataConnection PanImage
    {
      get { return _panImage; }
      set 
      { 
        _panImage = value;
        RaisePropertyChanged(_xml_element_PanImage);
      }
    }

    /// <summary>Type of pansharpening filter used.</summary>
    public PansharpeningType PansharpeningType
    {
      get { return _pansharpeningType; }
      set 
      { 
        _pansharpeningType = value;
        RaisePropertyChanged(_xml_element_PansharpeningType);
      }
    }

    /// <summary>Directory path to the near-infrared image used to replace the red channel of the input image.
    ///                </summary>
    public CIMDataConnection InfraredImage
    {
      get { return _infraredImage; }
      set 
      { 
        _infraredImage = value;
        RaisePropertyChanged(_xml_element_InfraredImage);
      }
    }

    /// <summary>Weighting used for the red band com­puta­tion.</summary>
    public double RWeight
    {
      get { return _rWeight; }
      set 
      { 
        _rWeight = value;
        RaisePropertyChanged(_xml_element_RWeight);
      }
    }

    /// <summary>Weighting used for the green band com­puta­tion.</summary>
    public double GWeight
    {
      get { return _gWeight; }
      set 
      { 
        _gWeight = value;
        RaisePropertyChanged(_xml_element_GWeight);
      }
    }

    /// <summary>Weighting used for the blue band com­puta­tion.</summary>
    public double BWeight
    {
      get { return _bWeight; }
      set 
      { 
        _bWeight = value;
        RaisePropertyChanged(_xml_element_BWeight);
      }
    }

    /// <summary>Weighting used for the infrared band com­puta­tion.</summary>
    public double IWeight
    {
      get { return _iWeight; }
      set 
      { 
        _iWeight = value;
        RaisePropertyChanged(_xml_element_IWeight);
      }
    }

    #endregion Public Properties

    #region XML Routines
    /// <summary>
    /// Reads CIM object properties from the xml reader.
    /// </summary>
    /// <param name="reader">The XmlReader used to read the xml data.</param>
    /// <returns>True if the element is correctly read. Otherwise returns false.</returns>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_PanImage)
      {
        _panImage = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PansharpeningType)
      {
        // The enum is parsed from its XML text, so renaming an enum member breaks files that hold
        // the old name.
        _pansharpeningType = reader.ReadBasicElement<PansharpeningType>();
        return true;
      }
      if (reader.Name == _xml_element_InfraredImage)
      {
        _infraredImage = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_RWeight)
      {
        _rWeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_GWeight)
      {
        _gWeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BWeight)
      {
        _bWeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IWeight)
      {
        _iWeight = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes CIMObject Elements
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_PanImage, _panImage, false);
      // The enum goes into XML by value; JSON writes its name and binary writes its integer. All
      // three representations must stay stable.
      writer.WriteElement(_xml_element_PansharpeningType, _pansharpeningType, false);
      writer.WriteElement(_xml_element_InfraredImage, _infraredImage, false);
      writer.WriteElement(_xml_element_RWeight, _rWeight, false);
      writer.WriteElement(_xml_element_GWeight, _gWeight, false);
      writer.WriteElement(_xml_element_BWeight, _bWeight, false);
      writer.WriteElement(_xml_element_IWeight, _iWeight, false);
    }
    #endregion XML Routines

    #region JSON Routines

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // properties
      jObject.AddCIMObjectProperty(_json_property_panImage, _panImage, settings);
      // The enum is written under its member name, not its number. Renaming a member changes the
      // JSON, and older names may no longer deserialize.
      jObject[_json_property_pansharpeningType] = _pansharpeningType.ToString();
      jObject.AddCIMObjectProperty(_json_property_infraredImage, _infraredImage, settings);
      jObject.AddValueProperty(_json_property_rWeight, _rWeight, 0, settings);
      jObject.AddValueProperty(_json_property_gWeight, _gWeight, 0, settings);
      jObject.AddValueProperty(_json_property_bWeight, _bWeight, 0, settings);
      jObject.AddValueProperty(_json_property_iWeight, _iWeight, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // properties
      jObject.TrySetCIMObjectMember(_json_property_panImage, ref _panImage, settings);
      // Reading by name pairs with the ToString write above. An unmatched name leaves the current
      // value rather than setting a default.
      jObject.TrySetEnumMember(_json_property_pansharpeningType, ref _pansharpeningType);
      jObject.TrySetCIMObjectMember(_json_property_infraredImage, ref _infraredImage, settings);
      jObject.TrySetSimpleMember(_json_property_rWeight, ref _rWeight);
      jObject.TrySetSimpleMember(_json_property_gWeight, ref _gWeight);
      jObject.TrySetSimpleMember(_json_property_bWeight, ref _bWeight);
      jObject.TrySetSimpleMember(_json_property_iWeight, ref _iWeight);
    }

    /// <summary>
    /// Creates an instance of a <see cref="CIMPansharpeningFilter"/> class from the specified JSON string.
    /// </summary>
    /// <param name="json">The JSON string representing the <see cref="CIMPansharpeningFilter"/> object.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> used for special deserialization operations.</param>
    /// <returns>Returns an instance of the object on success. Otherwise returns null.</returns>
    /// <exception cref="JsonSerializationException">There are issues with deserializing the JSON.</exception>
    public static CIMPansharpeningFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPansharpeningFilter>(settings);
    }

    /// <summary>
    /// Serializes an instance of the <see cref="CIMPansharpeningFilter"/> class to a JSON string.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> used for special serialization operations.</param>
    /// <returns>Returns a JSON string representing the current instance of the object.</returns>
    /// <exception cref="JsonSerializationException">There are issues with serializing the object.</exception>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the current instance of the <see cref="CIMPansharpeningFilter"/> class.
    /// </summary>
    /// <returns>Returns a deep copy of the current instance of the object.</returns>
    /// <remarks>A deep copy is a copy of the values and any referenced values.</remarks>
    /// <exception cref="JsonSerializationException">There are issues with serializing or deserializing the object.</exception>
    public CIMPansharpeningFilter Clone()
    {
      return ProJsonUtils.Clone<CIMPansharpeningFilter>(this);
    }
    #endregion JSON Routines

    #region Binary Routines
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
			// Every read here mirrors a write in Serialize, in the same order and with the same
			// widths. A connection of the wrong type comes back as null.
			_panImage = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			// The int is cast straight to the enum without a range check, so an unknown number is
			// kept as an undefined enum value.
			_pansharpeningType = (PansharpeningType)reader.ReadInt32();
			_infraredImage = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			_rWeight = reader.ReadDouble();
			_gWeight = reader.ReadDouble();
			_bWeight = reader.ReadDouble();
			_iWeight = reader.ReadDouble();
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only at the top level; the base call passes false so nested data
      // carries no duplicate id.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_panImage, writer);
			// The enum is written as a 4-byte int, so renumbering enum members changes the meaning
			// of stored binary data.
			writer.Write((int)_pansharpeningType);
			BinaryUtil.WriteCIMObject(_infraredImage, writer);
			// Four 8-byte weights close the record in the order R, G, B, I, which is 32 bytes
			// after the infrared connection.
			writer.Write(_rWeight);
			writer.Write(_gWeight);
			writer.Write(_bWeight);
			writer.Write(_iWeight);
    }
    #endregion Binary Routines

    #region Identification

    /// <summary>
    /// This id marks the type in binary data and has to remain unchanged for previously written
    /// streams to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("6b3a0c0a-eb97-486c-854c-b972a50c1612");

    #endregion Identification

  }
}
