/*
 * Extends the service layer with two boolean options, ConstantScreenSize and Snappable, both
 * starting true, and converts them to and from XML and JSON on top of what the base class handles.
 * Each setter stores the value and raises a change notification named after its XML element. The
 * XML reader and writer and the JSON Serialize and Deserialize methods all delegate to the base
 * first, then deal with the two fields directly. Static FromXml and FromJson and the ToXml and
 * ToJson overrides route through the shared helpers with this type or instance.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMGlobeServiceLayer : CIMServiceLayer
  {
    private const string _xml_element_ConstantScreenSize = "ConstantScreenSize";
    private const string _xml_element_Snappable = "Snappable";

    private const string _json_property_constantScreenSize = "constantScreenSize";
    private const string _json_property_snappable = "snappable";

    /// <summary>
    /// Both fields start true, and Serialize passes that same true as its third argument; an XML
    /// document with neither element leaves both true on a new object.
    /// </summary>
    private bool _constantScreenSize = true;
    private bool _snappable = true;

    public bool ConstantScreenSize
    {
      get
      {
        return _constantScreenSize;
      }
      set
      {
        _constantScreenSize = value;
        RaisePropertyChanged(_xml_element_ConstantScreenSize);
      }
    }

    public bool Snappable
    {
      get
      {
        return _snappable;
      }
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
      }
    }

    /// <summary>
    /// Returns true only for an element consumed by the base or matched to one of the two names
    /// here; false hands anything else back to the caller. Fields are set directly, so no change
    /// notifications fire while reading.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ConstantScreenSize)
      {
        _constantScreenSize = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ConstantScreenSize, _constantScreenSize);
      writer.WriteElement(_xml_element_Snappable, _snappable);
    }

    public static CIMGlobeServiceLayer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMGlobeServiceLayer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_constantScreenSize, _constantScreenSize, true);
      jObject.AddValueProperty(_json_property_snappable, _snappable, true);
    }

    /// <summary>
    /// Fields are passed by ref so the helpers write them without raising change notifications; a
    /// field they skip keeps its current value.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_constantScreenSize, ref _constantScreenSize);
      jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
    }

    /// <summary>
    /// Deserialize a JSON string to CIM object.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>
    /// The object built from its JSON represenation.
    /// </returns>
    public static CIMGlobeServiceLayer FromJson(string json,
        JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMGlobeServiceLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIM object to JSON string.
    /// </summary>
    /// <param name="settings">The serialization setting.</param>
    /// <returns>
    /// The JSON representation of the CIM object.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }
  }
}
