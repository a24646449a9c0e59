/*
 * Holds what every symbol animation shares: an animated-symbol properties object and the name of
 * the symbol primitive the effect targets. Both fields are exposed through change-notifying
 * properties and carried through XML, JSON and binary forms. Each serializer calls the base first
 * and then handles these two fields in the same order. The color and offset animations run this
 * code before their own fields.
 */
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The class is abstract, so it writes no binary class id; each concrete animation writes its own
  /// id before its base data.
  /// </summary>
  public abstract class CIMSymbolAnimation : CIMObject
  {
    #region Private members

    private const string _xml_element_AnimatedSymbolProperties = @"AnimatedSymbolProperties";
    private const string _xml_element_PrimitiveName = @"PrimitiveName";

    private const string _json_property_animatedSymbolProperties = "animatedSymbolProperties";
    private const string _json_property_primitiveName = "primitiveName";

    /// <summary>
    /// Both fields start null, and the setters store the given reference rather than a copy.
    /// </summary>
    private CIMAnimatedSymbolProperties _animatedSymbolProperties;

    private string _primitiveName;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMSymbolAnimation"/> class.
    /// </summary>
    protected CIMSymbolAnimation()
    {
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Properties controlling how symbol animation is rendered
    ///</summary>
    public CIMAnimatedSymbolProperties AnimatedSymbolProperties
    {
      get
      {
        return _animatedSymbolProperties;
      }
      set
      {
        _animatedSymbolProperties = value;
        RaisePropertyChanged(_xml_element_AnimatedSymbolProperties);
      }
    }

    /// <summary>
    /// Name of the symbol primitive this effect will be applied to
    ///</summary>
    public string PrimitiveName
    {
      get
      {
        return _primitiveName;
      }
      set
      {
        _primitiveName = value;
        RaisePropertyChanged(_xml_element_PrimitiveName);
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Reads the CIMSymbolAnimation xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_AnimatedSymbolProperties)
      {
				_animatedSymbolProperties = reader.ReadCIMElement<CIMAnimatedSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_PrimitiveName)
      {
        _primitiveName = reader.ReadBasicElement<string>();
        return true;
      }
      // False tells the caller that neither this class nor its bases recognised the element.
      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMSymbolAnimation xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_AnimatedSymbolProperties, _animatedSymbolProperties, false);
      writer.WriteElement(_xml_element_PrimitiveName, _primitiveName, false);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_animatedSymbolProperties, _animatedSymbolProperties, settings);
      jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_animatedSymbolProperties, ref  _animatedSymbolProperties, settings);
      jObject.TrySetSimpleMember(_json_property_primitiveName, ref  _primitiveName);
    }

    #endregion

    #region Binary Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast yields null when the stored object is of another type, so a mismatched stream
      // leaves the property null instead of throwing here.
      _animatedSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMAnimatedSymbolProperties;
      // The string must be read with the same size type it was written with. Reading a character
      // count as another size type would misplace every later byte.
      _primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The order must match Deserialize: base data, then the nested object, then the string.
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_animatedSymbolProperties, writer);
      BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
