/*
 * Describes a knowledge graph layer as a data connection plus two arrays of string IDs, one for
 * its child layers and one for its standalone tables, and converts that state to and from XML,
 * JSON and binary. Setters store the value and raise change notifications named after the XML
 * elements, while the readers write fields directly. XML and JSON handle the members in the order
 * standalone tables, data connection, layers. The binary form uses data connection, layers,
 * standalone tables, so its reader and writer must stay in step with each other.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A Knowledge Graph Layer.
  /// </summary>
  public class CIMKnowledgeGraphLayer : CIMBaseLayer
  {
    /// <summary>
    /// Element names serve both as XML tags and as the names raised by RaisePropertyChanged.
    /// </summary>
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_Layers = "Layers";

    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_layers = "layers";

    /// <summary>
    /// Both arrays hold IDs as plain strings, not layer or table objects, so every format
    /// serializes them as simple arrays.
    /// </summary>
    private string[] _standaloneTables;
    private CIMDataConnection _dataConnection;
    private string[] _layers;

    internal static Guid CLSID { get; } = new Guid("653E5311-375E-46F5-8C5A-38E24F49C62F");

    #region Properties

    /// <summary>
    /// Collection of tables under the layer. (IDs).
    /// </summary>
    public string[] StandaloneTables
    {
      get => _standaloneTables;
      set
      {
        _standaloneTables = value;
        RaisePropertyChanged(_xml_element_StandaloneTables);
      }
    }

    /// <summary>
    /// The data connection.
    /// </summary>
    public CIMDataConnection DataConnection
    {
      get => _dataConnection;
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// Collection of layers under the layer (ID).
    /// </summary>
    public string[] Layers
    {
      get => _layers;
      set
      {
        _layers = value;
        RaisePropertyChanged(_xml_element_Layers);
      }
    }

    #endregion

    #region IXMLSerializable

    /// <summary>
    /// Read the xml element.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first; this type then matches by element name, so element order
      // does not matter when reading XML.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_StandaloneTables)
      {
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_Layers)
      {
        _layers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Write xml elements.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection);
      writer.WriteArrayElement(_xml_element_Layers, _layers);
    }

    #endregion

    #region IJSONSerializable

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // String arrays use the simple-array helper, while the data connection goes through the CIM
      // object helper with settings.
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
    }

    #endregion

    #region Binary

    /// <summary>
    /// Expects the CLSID to be consumed already. It reads in binary order, which differs from the
    /// XML and JSON order and must mirror Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast yields null if the stored object is not a CIMDataConnection.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _layers = BinaryUtil.ReadStringArray(reader);
      _standaloneTables = BinaryUtil.ReadStringArray(reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; the base is told false so that one GUID precedes
      // the data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      // Layers are written before standalone tables here, the reverse of the XML and JSON order;
      // swapping these lines would make Deserialize read each array into the other's field.
      BinaryUtil.WriteSimpleArray(_layers, writer);
      BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
    }

    #endregion

    #region JSON

    /// <summary>
    /// Convert JSON into <seealso cref="CIMKnowledgeGraphLayer"/> object.
    /// </summary>
    /// <param name="json">JSON String.</param>
    /// <param name="settings">See <seealso cref="JsonDeserializationSettings"/> for default settings.</param>
    public static CIMKnowledgeGraphLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Delegates parsing to JsonUtils with the given settings, which may be null.
      return JsonUtils.FromJson<CIMKnowledgeGraphLayer>(json, settings);
    }

    /// <summary>
    /// See <strong>ToJson(JsonSerializationSettings)</strong>, using default serialization settings.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

      /// <summary>
      /// Copying is delegated to ProJsonUtils.Clone, typed to this class.
      /// </summary>
      public CIMKnowledgeGraphLayer Clone()
      {
        return ProJsonUtils.Clone<CIMKnowledgeGraphLayer>(this);
      }

    #endregion
  }
}
