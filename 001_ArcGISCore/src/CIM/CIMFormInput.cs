/*
 * Abstract base for form input types that adds no fields; each override forwards to the base, and
 * the protected constructor lets only subclasses create instances.
 */
namespace ArcGIS.Core.CIM
{
  public abstract class CIMFormInput : CIMObject
  {
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Ignores writeCLSID and always passes false, so no GUID is written at this level; concrete
    /// subclasses write their own before calling here.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
    }

    protected CIMFormInput()
    {
    }

  }

}
