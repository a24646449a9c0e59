/*
 * Groups an array of isosurfaces under one variable name string and converts the group to and from
 * XML and JSON. The array is handled as a whole: XML uses the array element reader and writer,
 * JSON the CIM object array helpers, while the variable name is a simple string in both. Each
 * conversion method deals with base CIMObject members first. The static FromXml and FromJson and
 * the ToXml and ToJson overrides pass this type or instance to the shared helpers.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMIsosurfaceGroup : CIMObject
  {
    private const string _xml_element_Isosurfaces = "Isosurfaces";
    private const string _xml_element_Variable = "Variable";

    private const string _json_property_isosurfaces = "isosurfaces";
    private const string _json_property_variable = "variable";

    private CIMIsosurface[] _isosurfaces;
    private string _variable;

    /// <summary>
    /// The setter keeps the caller's array reference; editing elements of that array afterwards
    /// raises no change notification, only replacing the whole array does.
    /// </summary>
    public CIMIsosurface[] Isosurfaces
    {
      get
      {
        return _isosurfaces;
      }
      set
      {
        _isosurfaces = value;
        RaisePropertyChanged(_xml_element_Isosurfaces);
      }
    }

    public string Variable
    {
      get
      {
        return _variable;
      }
      set
      {
        _variable = value;
        RaisePropertyChanged(_xml_element_Variable);
      }
    }

    /// <summary>
    /// Base elements are tried first; reads then assign fields directly, so loading from XML raises
    /// no property-changed events, and a name matching neither field returns false to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Isosurfaces)
      {
        _isosurfaces = reader.ReadCIMArrayElement<CIMIsosurface>();
        return true;
      }

      if (reader.Name == _xml_element_Variable)
      {
        _variable = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Isosurfaces, _isosurfaces);
      writer.WriteElement(_xml_element_Variable, _variable);
    }

    public static CIMIsosurfaceGroup FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMIsosurfaceGroup>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The settings are handed on so each isosurface in the array is serialized with the same
      // options as the group.
      jObject.AddCIMObjectArrayProperty(_json_property_isosurfaces, _isosurfaces, settings);
      jObject.AddValueProperty(_json_property_variable, _variable);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_isosurfaces, ref _isosurfaces, settings);
      jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
    }

    /// <summary>
    /// Deserialize a JSON string to CIM object.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>
    /// The object built from its JSON represenation.
    /// </returns>
    public static CIMIsosurfaceGroup FromJson(string json,
        JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMIsosurfaceGroup>(json, settings);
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
