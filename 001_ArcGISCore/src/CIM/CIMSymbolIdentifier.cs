using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using JsonReader = Newtonsoft.Json.JsonReader;
using JsonWriter = Newtonsoft.Json.JsonWriter;

namespace ArcGIS.Core.CIM
{
  ///<summary>CIMSymbolIdentifier</summary>
  public class CIMSymbolIdentifier : CIMObject
  {
    /// <summary>
    /// Each XML element name doubles as the name passed to RaisePropertyChanged, so renaming one
    /// changes both the XML format and the change notifications.
    /// </summary>
    private const string _xml_element_ID = "ID";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Symbol = "Symbol";

    /// <summary>
    /// The JSON property names are camel-cased and separate from the XML names. Both must stay
    /// stable for existing documents to load.
    /// </summary>
    private const string _json_property_iD = "iD";
    private const string _json_property_name = "name";
    private const string _json_property_symbol = "symbol";

    ///<summary>ID: Property of CIMSymbolIdentifier</summary>
    private int _iD;

    ///<summary>ID of a symbol in an embedded or linked style.</summary>
    public int ID
    {
      get { return _iD; }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    ///<summary>Name: Property of CIMSymbolIdentifier</summary>
    private string _name;

    ///<summary>Name of the symbol in an embedded or linked style.</summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    ///<summary>Symbol: Property of CIMSymbolIdentifier</summary>
    private CIMSymbol _symbol;

    ///<summary>Definition of the symbol in an embedded style.</summary>
    public CIMSymbol Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// Reads the XML elements of the CIM type.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns>
    ///   <c>true</c> if current CIM element is consumed; otherwise, <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; only elements the base leaves unconsumed reach the checks
      // below.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_ID)
      {
        // Elements are matched by name, not position, so XML input may list ID, Name and Symbol in
        // any order.
        _iD = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Symbol)
      {
        // Symbol is read as a nested CIM element and may be any CIMSymbol subtype.
        _symbol = reader.ReadCIMElement<CIMSymbol>();
        return true;
      }

      // An unrecognized element name is returned to the caller instead of failing here.
      return false;
    }

    /// <summary>
    /// Specify the order of XML serialization
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Symbol, _symbol);
    }

    /// <summary>
    /// Serializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The 0 passed here is the default value for the ID.
      jObject.AddValueProperty(_json_property_iD, _iD, 0, settings);
      // The true passed here applies to the name string, which may be null.
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
    }

    /// <summary>
    /// Deserializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is assigned only when its property is present in the JSON. A missing property
      // leaves the field at its current value, for example an ID of 0 on a new instance.
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
    }

    /// <summary>
    /// Reads the object from a serialized JSON string representation.
    /// </summary>
    /// <param name="json">The JSON string representation.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The de-serialized object of this type.</returns>
    public static CIMSymbolIdentifier FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMSymbolIdentifier>(json, settings);
    }

    /// <summary>
    /// Converts the object into its serialized JSON string representation.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>The serialized JSON string representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a copy of the object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public CIMSymbolIdentifier Clone()
    {
      // The clone is built through JSON, so it holds exactly the state the JSON methods carry.
      return ProJsonUtils.Clone<CIMSymbolIdentifier>(this);
    }

    /// <summary>
    /// Reads the byte stream of the CIM type.
    /// </summary>
    /// <param name="reader">The BinaryReader instance, which contains the content of the byte stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The fields are read in the same order Serialize writes them: ID as a 32-bit int, then
      // Name, then Symbol. Changing either method alone breaks every stored stream.
      _iD = reader.ReadInt32();
      // The name is stored with a character-count length prefix, matching the size type used when
      // writing.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // A stored object that is not a CIMSymbol becomes null because of the as cast.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbol;
    }

    /// <summary>
    /// Writes the CIM type to a byte stream.
    /// </summary>
    /// <param name="writer">The destination BinaryWriter type that receives the byte stream.</param>
    /// <param name="writeCLSID">Specify if the class identifier (CLSID) values are to be written in the output byte stream.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class identifier precedes the fields only when requested, so a reader must know
      // whether one was written.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // for for now, assume all CIM object properties are packed into
      // a single byte stream. Currently we do not have mixed combination
      // of byte stream and properties.
      base.Serialize(writer, false);

      // This write order is the binary format and must mirror Deserialize(BinaryReader) exactly.
      writer.Write(_iD);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_symbol, writer);
    }

    #region properties implementation

    #endregion properties implementation

    #region construtor implementations

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMSymbolIdentifier"/> class.
    /// </summary>
    public CIMSymbolIdentifier()
    {
    }

    #endregion construtor implementations

    /// <summary>
    /// The internal unique class identifier (CLSID) for byte stream read/write purpose
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("A18B4B48-B34A-411C-8997-601B95A521B8");
  }
}
