/*
 * Carries two settings of a materialized view, a query string and an integer expiration, and
 * converts them to and from XML, JSON and binary after the base CIMObject data. Setters raise a
 * change notification named after each XML element. The binary pair writes the string with a
 * character-count length and the expiration as a raw Int32, and reads them back in the same order.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents the properties of a materialized view.
  /// </summary>
  public class CIMMaterializedViewProperties : CIMObject
  {
    #region Private Members
    private const string _xml_element_MaterializedViewQuery = "MaterializedViewQuery";
    private const string _xml_element_MaterializedViewExpiration = "MaterializedViewExpiration";

    private const string _json_property_materializedViewQuery = @"materializedViewQuery";
    private const string _json_property_materializedViewExpiration = @"materializedViewExpiration";

    private string _materializedViewQuery;
    /// <summary>
    /// No unit or range is enforced. Any int, including zero or a negative value, is stored and
    /// serialized unchanged.
    /// </summary>
    private int _materializedViewExpiration;
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the feature query that this materialized view is realizing.
    /// </summary>
    /// <value>The feature query.</value>
    public string MaterializedViewQuery
    {
      get { return _materializedViewQuery; }
      set
      {
        _materializedViewQuery = value;
        RaisePropertyChanged(_xml_element_MaterializedViewQuery);
      }
    }

    /// <summary>
    /// Gets or sets the materialized view expiration.
    /// </summary>
    /// <value>The materialized view expiration.</value>
    public int MaterializedViewExpiration
    {
      get { return _materializedViewExpiration; }
      set
      {
        _materializedViewExpiration = value;
        RaisePropertyChanged(_xml_element_MaterializedViewExpiration);
      }
    }
    #endregion

    #region XML

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      var localName = reader.Name;
      // Matching is by element name, so the two elements may appear in either order. Unrecognised
      // elements return false.
      if (localName == _xml_element_MaterializedViewQuery)
      {
        _materializedViewQuery = reader.ReadBasicElement<string>();
        return true;
      }
      else if (localName == _xml_element_MaterializedViewExpiration)
      {
        _materializedViewExpiration = reader.ReadBasicElement<int>();
        return true;
      }
      else
        return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_MaterializedViewQuery, _materializedViewQuery);
      writer.WriteElement(_xml_element_MaterializedViewExpiration, _materializedViewExpiration);
    }
    #endregion XML

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_materializedViewQuery, _materializedViewQuery, skipNullOrEmptyValue: false);
      // Unlike the query, which uses the skipNullOrEmptyValue overload, the int is passed together
      // with a 0 argument and the settings.
      jObject.AddValueProperty(_json_property_materializedViewExpiration, _materializedViewExpiration, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_materializedViewQuery, ref _materializedViewQuery);
      jObject.TrySetSimpleMember(_json_property_materializedViewExpiration, ref _materializedViewExpiration);
    }

    //Returning a concrete type here because we don't want to expose the JObject outside of CIM
    public static CIMMaterializedViewProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMaterializedViewProperties>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMMaterializedViewProperties Clone() { return ProJsonUtils.Clone<CIMMaterializedViewProperties>(this); }

    #endregion

    #region Binary

    /// <summary>
    /// Although it sits in the Binary region, it serves the same purpose as in the other classes:
    /// it is written ahead of the fields only when Serialize receives writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1498750407U, 60264, 17740, 163, 115, 121, 40, 16, 179, 159, 135);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _materializedViewQuery = (string)BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Read as a raw four-byte Int32 right after the length-prefixed query, mirroring Serialize.
      // Swapping these two reads on only one side would misread the stream.
      _materializedViewExpiration = reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_materializedViewQuery, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The BinaryWriter overload is chosen by the field's static type int, so changing that type
      // would change the byte count written.
      writer.Write(_materializedViewExpiration);
    }
    #endregion
  }
}
