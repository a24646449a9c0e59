using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Runtime.InteropServices;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Animation that changes a symbol's colour. ColorMode picks the blending method, and ToColor is
  /// the target colour, which is described as used when the mode is change.
  /// </summary>
  public class CIMSymbolAnimationColor : CIMSymbolAnimation
  {
    #region Private members

    private const string _xml_element_ToColor = @"ToColor";
    private const string _xml_element_ColorMode = @"ColorMode";

    private const string _json_property_toColor = "toColor";
    private const string _json_property_colorMode = "colorMode";

    private CIMColor _toColor;

    /// <summary>
    /// Defaults to Multiply, while ToColor starts as null.
    /// </summary>
    private AnimationColorMode _colorMode = AnimationColorMode.Multiply;

    #endregion

    #region Public properties

    /// <summary>
    /// When mode is 'change', the to-color
    ///</summary>
    public CIMColor ToColor
    {
      get
      {
        return _toColor;
      }
      set
      {
        _toColor = value;
        RaisePropertyChanged(_xml_element_ToColor);
      }
    }

    /// <summary>
    /// Color replacement method to use for color blending
    ///</summary>
    public AnimationColorMode ColorMode
    {
      get
      {
        return _colorMode;
      }
      set
      {
        _colorMode = value;
        RaisePropertyChanged(_xml_element_ColorMode);
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Reads the CIMSymbolAnimationColor xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_ToColor)
      {
        _toColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_ColorMode)
      {
        _colorMode = reader.ReadBasicElement<AnimationColorMode>();
        return true;
      }
      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMSymbolAnimationColor xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ToColor, _toColor, false);
      writer.WriteElement(_xml_element_ColorMode, _colorMode, false);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_toColor, _toColor, settings);
      // The mode is written as its enum name on every call, with no default. Renaming a member
      // changes the JSON.
      jObject[_json_property_colorMode] = _colorMode.ToString();
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Unlike the ref-based members, the result is assigned outright. The old ToColor is always
      // replaced by whatever the lookup returns.
      _toColor = jObject.TryGetCIMColorMember(_json_property_toColor, settings);
      jObject.TrySetEnumMember(_json_property_colorMode, ref  _colorMode);
    }

    /// <summary>
    /// Create an CIMSymbolAnimationColor instance from a Json string.
    /// </summary>
    /// <param name="json">A json string obtained by calling the ToJson() instance method on an existing instance of CIMSymbolAnimationColor.</param>
    /// <param name="settings">Optional settings used internally by CIM to resolve CIM object references. This argument should be omitted or set to null.</param>
    /// <returns>A new CIMSymbolAnimationColor instance.</returns>
    public static CIMSymbolAnimationColor FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMSymbolAnimationColor>(json, settings);
    }

    /// <summary>
    /// Serialize this instance to a Json string.
    /// </summary>
    /// <param name="settings">Optional serialization settings. This argument should be omitted or set to null.</param>
    /// <returns>A Json string representation of this CIMSymbolAnimationColor instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Creates a new instance of CIMSymbolAnimationColor that is a deep clone of an existing instance of CIMSymbolAnimationColor.
    /// </summary>
    /// <returns>A new CIMSymbolAnimationColor instance that is a copy of this instance.</returns>
    public CIMSymbolAnimationColor Clone()
    {
      return ProJsonUtils.Clone<CIMSymbolAnimationColor>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Identifies this type in the binary stream. It is written before the base data when
    /// writeCLSID is true. Deserialize reads no id, so the caller must consume it first.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3188956581, 19124, 18399, 149, 184, 146, 32, 191, 206, 176, 254);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Null if the object read is not a CIMColor.
      _toColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      // The cast accepts any integer, so an unknown mode becomes an undefined enum value rather
      // than an error.
      _colorMode = (AnimationColorMode)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // After the id the order is base animation data, colour object, then mode. Deserialize reads
      // them in the same order.
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_toColor, writer);
      writer.Write(Convert.ToInt32(_colorMode));
    }
    #endregion
  }
}
