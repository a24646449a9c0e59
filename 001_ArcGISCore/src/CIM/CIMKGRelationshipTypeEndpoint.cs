/*
 * Holds an origin and a destination entity type name as two strings, and reads and writes them in
 * XML, JSON and binary form. Each format has a reading method and a writing method. Each of these
 * calls the CIMObject base first and then handles the origin name before the destination name.
 * Setters raise a change notification, but the readers assign fields directly and raise none.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMKGRelationshipTypeEndpoint : CIMObject
  {
    public CIMKGRelationshipTypeEndpoint() {}
    #region Xml element names

    private const string _xml_element_OriginEntityTypeName = "OriginEntityTypeName";
    private const string _xml_element_DestinationEntityTypeName = "DestinationEntityTypeName";
    #endregion
    #region Json property names

    private const string _json_property_originEntityTypeName = "originEntityTypeName";
    private const string _json_property_destinationEntityTypeName = "destinationEntityTypeName";
    #endregion

    #region Public properties

    /// <summary>
    /// Stored only as a name string; nothing here checks that the name refers to an existing entity
    /// type.
    /// </summary>
    private string _originEntityTypeName;
    public string OriginEntityTypeName
    {
      get => _originEntityTypeName;
      set
      {
        _originEntityTypeName = value;
        // The notification name is the XML element constant, which equals the property name.
        RaisePropertyChanged(_xml_element_OriginEntityTypeName);
      }
    }

    private string _destinationEntityTypeName;
    public string DestinationEntityTypeName
    {
      get => _destinationEntityTypeName;
      set
      {
        _destinationEntityTypeName = value;
        RaisePropertyChanged(_xml_element_DestinationEntityTypeName);
      }
    }
    #endregion
    #region XML

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Exact, case-sensitive comparison, so an element named "originEntityTypeName" would match
      // neither test and return false.
      if (reader.Name == _xml_element_OriginEntityTypeName)
      {
        _originEntityTypeName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DestinationEntityTypeName)
      {
        _destinationEntityTypeName = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Both names are written as optional elements, origin first.
      writer.WriteElement(_xml_element_OriginEntityTypeName, _originEntityTypeName, isRequired: false);
      writer.WriteElement(_xml_element_DestinationEntityTypeName, _destinationEntityTypeName, isRequired: false);
    }
    #endregion
    #region JSON

    #region SerializeAndDeserialize

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The origin name is written before the destination name, and both calls pass true as the
      // third argument.
      jObject.AddValueProperty(_json_property_originEntityTypeName, _originEntityTypeName, true);
      jObject.AddValueProperty(_json_property_destinationEntityTypeName, _destinationEntityTypeName, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is set by its own JSON name, so property order in the JSON input does not
      // matter here.
      jObject.TrySetSimpleMember(_json_property_originEntityTypeName, ref _originEntityTypeName);
      jObject.TrySetSimpleMember(_json_property_destinationEntityTypeName, ref _destinationEntityTypeName);
    }
    #endregion
    #region Methods
    public static CIMKGRelationshipTypeEndpoint FromJson(string json, JsonDeserializationSettings settings = null) =>
      json.FromJson<CIMKGRelationshipTypeEndpoint>(settings);

    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    public CIMKGRelationshipTypeEndpoint Clone() => ProJsonUtils.Clone<CIMKGRelationshipTypeEndpoint>(this);
    #endregion
    #endregion
    #region Binary

    /// <summary>
    /// Declared with new so this type's own identifier, not the base one, is written by Serialize.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid("8008C635-4596-4BB9-8B1C-18DC22719272");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Both strings use the CharacterCount size type, and Serialize writes them with the same
      // type; the two must stay matched or the length prefix would be misread.
      _originEntityTypeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _destinationEntityTypeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // False keeps the base from writing a second identifier after this one.
      base.Serialize(writer, false);

      // Writes origin then destination, the same order Deserialize reads them, since binary fields
      // are identified only by position.
      BinaryUtil.WriteString(_originEntityTypeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_destinationEntityTypeName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
