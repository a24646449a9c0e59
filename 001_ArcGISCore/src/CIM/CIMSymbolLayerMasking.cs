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
  ///<summary>CIMSymbolLayerMasking</summary>
  public class CIMSymbolLayerMasking : CIMObject
  {
    /// <summary>
    /// This name is used both for the XML element and for the property-changed notification.
    /// </summary>
    private const string _xml_element_SymbolLayers = "SymbolLayers";

    /// <summary>
    /// The JSON key differs from the XML element only in case; both are part of the stored format.
    /// </summary>
    private const string _json_property_symbolLayers = "symbolLayers";

    ///<summary>SymbolLayers: Property of CIMSymbolLayerMasking</summary>
    private CIMSymbolLayerIdentifier[] _symbolLayers;

    /// <summary>
    /// An empty list (default) indicates that there is no masking of symbol layers.
    /// <para>
    /// Symbol layer identifiers, representing symbol layers whose layer visibility can be affected by different  masking strategies.
    /// </para>
    /// </summary>
    public CIMSymbolLayerIdentifier[] SymbolLayers
    {
      // The property hands out the stored array itself, so changes made through that reference
      // raise no change notification.
      get { return _symbolLayers; }
      set
      {
        // Only assigning a new array raises the notification; replacing an element inside the
        // array does not.
        _symbolLayers = value;
        RaisePropertyChanged(_xml_element_SymbolLayers);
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
      // Base elements are handled first, so only SymbolLayers can be consumed below.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_SymbolLayers)
      {
        // The whole array is read from one element holding the child identifiers, and it replaces
        // any existing array.
        _symbolLayers = reader.ReadCIMArrayElement<CIMSymbolLayerIdentifier>();
        return true;
      }

      // Returning false leaves an unknown element for the caller to handle.
      return false;
    }

    /// <summary>
    /// Specify the order of XML serialization
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The array goes out as a single wrapping element, matching ReadCIMArrayElement on the read
      // side.
      writer.WriteArrayElement(_xml_element_SymbolLayers, _symbolLayers);
    }

    /// <summary>
    /// Serializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each CIMSymbolLayerIdentifier is serialized as a nested JSON object inside the array.
      jObject.AddCIMObjectArrayProperty(_json_property_symbolLayers, _symbolLayers, settings);
    }

    /// <summary>
    /// Deserializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The array is replaced only when the property is present. Otherwise the current value,
      // which may be null, is kept.
      jObject.TrySetCIMObjectArrayMember(_json_property_symbolLayers, ref _symbolLayers, settings);
    }

    /// <summary>
    /// Reads the object from a serialized JSON string representation.
    /// </summary>
    /// <param name="json">The JSON string representation.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The de-serialized object of this type.</returns>
    public static CIMSymbolLayerMasking FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMSymbolLayerMasking>(json, settings);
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
    public CIMSymbolLayerMasking Clone()
    {
      // The JSON round trip gives the clone its own array and identifier objects.
      return ProJsonUtils.Clone<CIMSymbolLayerMasking>(this);
    }

    /// <summary>
    /// Reads the byte stream of the CIM type.
    /// </summary>
    /// <param name="reader">The BinaryReader instance, which contains the content of the byte stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The array is filled through a ref argument, in the same position Serialize writes it.
      BinaryUtil.ReadCIMObjectArray(ref _symbolLayers, reader);
    }

    /// <summary>
    /// Writes the CIM type to a byte stream.
    /// </summary>
    /// <param name="writer">The destination BinaryWriter type that receives the byte stream.</param>
    /// <param name="writeCLSID">Specify if the class identifier (CLSID) values are to be written in the output byte stream.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // for for now, assume all CIM object properties are packed into
      // a single byte stream. Currently we do not have mixed combination
      // of byte stream and properties.
      base.Serialize(writer, false);

      // The array is the only field after the base data, and it must stay in step with
      // ReadCIMObjectArray.
      BinaryUtil.WriteCIMObjectArray(_symbolLayers, writer);
    }

    #region properties implementation

    #endregion properties implementation

    #region construtor implementations

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMSymbolLayerMasking"/> class.
    /// </summary>
    public CIMSymbolLayerMasking()
    {
    }

    #endregion construtor implementations

    /// <summary>
    /// The internal unique class identifier (CLSID) for byte stream read/write purpose
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("429E7D41-B785-42BE-9BCE-9C637712F878");
  }
}
