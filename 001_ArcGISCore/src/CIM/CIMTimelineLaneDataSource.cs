using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary>A poly-morphic type that describes a way to retrieve data that will be displayed in a timeline lane.</summary>
  public class CIMTimelineLaneDataSource : CIMObject
  {
    #region XML Constants
    /// <summary>
    /// XML and JSON use different spellings, "ID" and "iD". Renaming either breaks files written
    /// with the other spelling.
    /// </summary>
    private const string _xml_element_ID = "ID";
    #endregion

    #region JSON Constants
    //JSON
    private const string _json_property_iD = "iD";
    #endregion

    private string _iD;


    /// <summary>Uniquely identifies the data source, this ID is never shown to the user.</summary>
    public string ID
    {
      get { return _iD; }
      set { _iD = value; RaisePropertyChanged(nameof(ID)); }
    }

    #region XML

    #region Reader
    /// <summary>Reads CIM object XML element</summary>
    /// <param name="reader">XML reader</param>
    /// <returns>True if the XML element has been read</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class reads its own elements first. Only the ID element is handled here; anything
      // else reports false so the caller can deal with it.
      if (base.ReadXmlElement(reader))
      {
      }
      else if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<string>();
      }
      else
      {
        return false;
      }
      return true;
    }
    #endregion

    #region Writer
    /// <summary>Writes CIM object XML element</summary>
    /// <param name="writer">XML writer</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<string>(_xml_element_ID, _iD);
    }

    #endregion

    #endregion

    #region JSON

    #region Serializer
    /// <summary>Serializes CIM object to JSON.</summary>
    /// <param name="jObject">JSON object</param>
    /// <param name="settings">JSON serialization settings</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      //Required type/dataType members will only be serialized when called against explicit dataTypes
      jObject.AddValueProperty(_json_property_iD, _iD, true);
    }
    #endregion

    #region Deserializer

    /// <summary>Deserializes CIM object from JSON.</summary>
    /// <param name="jObject">JSON object</param>
    /// <param name="settings">JSON deserialization settings</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      //Required type/dataType members will only be deserialized when called against explicit dataTypes that match DataTypeEnum except for members of type object
      jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD);
    }
    #endregion
    /// <summary>Create a CIM object from JSON string.</summary>
    /// <param name="json">JSON string</param>
    /// <param name="settings">JSON deserialization settings</param>
    /// <returns>CIM object</returns>
    public static CIMTimelineLaneDataSource FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTimelineLaneDataSource>(json, settings);
    }

    /// <summary>Create a JSON sting for this object.</summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }


    /// <summary>Duplicate a CIM object by serializing to and from a JSON string.</summary>
    /// <remarks>All child CIM Objects are duplicated.</remarks>
    /// <returns>CIM Object</returns>
    public CIMTimelineLaneDataSource Clone()
    {
      // Cloning goes through JSON, so a derived data source keeps only what its own JSON overrides
      // write.
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary
    /// <summary>
    /// Derived data source types write their own identifier. This one marks the base type in binary
    /// data and must stay fixed.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("60F039E3-1344-421A-AA94-9A5EB482EF7C");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // This read must mirror the write in Serialize. A derived type reads its own fields only
      // after this one.
      _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Derived types pass writeCLSID as false so that only the concrete type's identifier comes
    /// first.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
