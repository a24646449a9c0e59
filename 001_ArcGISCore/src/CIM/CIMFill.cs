namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// <para>Dictates how the renderer should color all polygons and caps for its given geometry.</para>
  /// </summary>
  public abstract class CIMFill : CIMSymbolLayer
  {
    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
    }
    #endregion

  }
}
