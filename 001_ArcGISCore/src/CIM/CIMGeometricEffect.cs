using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The base class for all geometric effects
  /// </summary>
  /// <remarks>
  /// Provides a way to transform a line or polygon geometry by moving or adding references associated with a symbol layer
  /// </remarks>
  public abstract class CIMGeometricEffect : CIMObject
  {
    /// <summary>
    /// The name used to identify a geometry effect.
    /// </summary>
    public string PrimitiveName
    {
      get { return _primitiveName; }
      set
      {
        _primitiveName = value;
        RaisePropertyChanged(_xml_element_PrimitiveName);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_PrimitiveName = "PrimitiveName";  // string
    #endregion

    #region JSON Serialization properties

    private const string _json_property_primitiveName = "primitiveName";  // string
    #endregion

    private string _primitiveName = default(string);

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_PrimitiveName) { _primitiveName = reader.ReadBasicElement<string>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_PrimitiveName, _primitiveName, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<string>(_json_property_primitiveName, ref _primitiveName);
    }
#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _primitiveName = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      Core.Internal.CIM.BinaryUtil.WriteString(_primitiveName, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

  }
}
