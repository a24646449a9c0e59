/*
 * Abstract CIM point-cloud filter base that stores one field-name string and carries it through
 * XML, JSON and binary serialization. Each read or write override calls the base class first and
 * then handles the field, so the base data always comes before it in the output.
 */
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMPointCloudFilter : CIMObject
  {
    // xml element name constants

    private const string _xml_element_Field = "Field";

    // json property name constants

    private const string _json_property_field = "field";

    // private member variables

    private string _field;

    // public properties

    public string Field
    {
      get { return _field; }
      set { _field = value; RaisePropertyChanged(_xml_element_Field); }
    }

    // xml handling

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and only elements it does not claim
      // are checked here; returning false tells the caller this element was not handled.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Field)
      {
        _field = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Field, _field, false);
    }

    // json handling (using json definition)

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_field, _field, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_field, ref _field);
    }

    // binary handling

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The binary layout must match Serialize exactly: the base data first, then the string with
      // a character-count length prefix.
      _field = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      // Uses the same character-count size type that Deserialize reads.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_field, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
  }
}
