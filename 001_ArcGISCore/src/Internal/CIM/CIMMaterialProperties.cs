/*
 * Holds a specular color, a shininess value and a mode for mixing the renderer's color with a
 * texture's color, and carries them through XML, JSON and binary forms. Setters store the value
 * and raise a notification named by the XML element constant. Each format handles the base
 * CIMObject first and then the three fields in one order, and the binary read and write must stay
 * in step.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// CIM Material Properties class
  /// </summary>
  /// <remarks>
  ///<para>This is a PRO SDK CIM class.</para>
  ///</remarks>
  [Obsolete("CIMMaterialProperties is deprecated at 3.0. ")]
  public class CIMMaterialProperties : CIMObject
  {
    #region XML Constants
    private const string _xml_element_SpecularColor = "SpecularColor";
    private const string _xml_element_Shininess = "Shininess";
    private const string _xml_element_ExternalColorMixMode = "ExternalColorMixMode";
    #endregion

    #region JSON Constants
    private const string _json_property_specularColor = "specularColor";
    private const string _json_property_shininess = "shininess";
    private const string _json_property_externalColorMixMode = "externalColorMixMode";
    #endregion

    #region Private Members
    private CIMColor _specularColor;
    private float _shininess;
    /// <summary>
    /// A new object starts in Multiply mode.
    /// </summary>
    private ExternalColorMixMode _externalColorMixMode = ExternalColorMixMode.Multiply;
    #endregion

    #region Public Properties
    /// <summary>
    /// specular color - deprecated at 3.0
    /// </summary>
    public CIMColor SpecularColor
    {
      get { return _specularColor; }
      set
      {
        _specularColor = value;
        RaisePropertyChanged(_xml_element_SpecularColor);
      }
    }

    /// <summary>
    /// specular shininess - deprecated at 3.0
    /// </summary>
    public float Shininess
    {
      get { return _shininess; }
      set
      {
        _shininess = value;
        RaisePropertyChanged(_xml_element_Shininess);
      }
    }

    /// <summary>
    /// Specifies the mix mode of the color drawn from the renderer with the color of the texture
    /// </summary>
    public ExternalColorMixMode ExternalColorMixMode
    {
      get => _externalColorMixMode;
      set
      {
        _externalColorMixMode = value;
        RaisePropertyChanged(_xml_element_ExternalColorMixMode);
      }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Base elements are tried first. Returning false tells the caller the element belongs to
    /// neither this class nor its base.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SpecularColor)
      {
        _specularColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_Shininess)
      {
        _shininess = reader.ReadBasicElement<float>();
        return true;
      }
      if (reader.Name == _xml_element_ExternalColorMixMode)
      {
        // The element text is read as the enum type by ReadBasicElement.
        _externalColorMixMode = reader.ReadBasicElement<ExternalColorMixMode>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_SpecularColor, _specularColor);
      writer.WriteElement(_xml_element_Shininess, _shininess);
      writer.WriteElement(_xml_element_ExternalColorMixMode, _externalColorMixMode);
    }
    #endregion

    #region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_specularColor, _specularColor, settings);
      // Shininess is a float but its default is given as a double 0, so a zero shininess is
      // compared against that default under the given settings.
      jObject.AddValueProperty(_json_property_shininess, _shininess, (double?)0, settings);
      // The mix mode is always written, as its enum member name such as "Multiply", with no
      // default check, unlike the other fields.
      jObject[_json_property_externalColorMixMode] = _externalColorMixMode.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      _specularColor = jObject.TryGetCIMColorMember(_json_property_specularColor, settings);
      jObject.TrySetSimpleMember(_json_property_shininess, ref _shininess);
      // Reads the mix mode back by name, the same form Serialize writes.
      jObject.TrySetEnumMember(_json_property_externalColorMixMode, ref _externalColorMixMode);
    }

    public static new CIMMaterialProperties FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMMaterialProperties>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null)=>JsonUtils.ToJson(this, settings);

    public new CIMMaterialProperties Clone() => ProJsonUtils.Clone(this);
    #endregion

    #region Binary Serialization
    /// <summary>
    /// Mirrors Serialize: color, then shininess as a 4-byte float, then the mix mode as a 32-bit
    /// integer cast straight to the enum.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _specularColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _shininess = reader.ReadSingle();
      _externalColorMixMode = (ExternalColorMixMode)reader.ReadInt32();
    }

    internal static readonly Guid CLSID = new Guid(0x4EC86082, 0x75BD, 0x4F42, 0xA9, 0xAD, 0x5E, 0x98, 0xA0, 0xB4, 0x6E, 0xB6);
    /// <summary>
    /// Writes this class's identifier only when asked and passes false to the base, so a single
    /// identifier precedes the data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_specularColor, writer);
      writer.Write(_shininess);
      // Convert.ToInt32 yields the enum's underlying number, the form Deserialize casts back.
      writer.Write(Convert.ToInt32(_externalColorMixMode));
    }
    #endregion
  }
}
