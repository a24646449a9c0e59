/*
 * Stores one class break made of an upper bound, a label, a description and a color, and reads and
 * writes it as XML, JSON or a binary stream. Each property setter stores its backing field and
 * raises a change notification keyed by the XML element name. Every serializer lets the base class
 * handle its own members first, then handles upper bound, label, description and color in that
 * order. The binary reader and writer must keep that order in step because the stream carries no
 * field names.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMColorClassBreak : CIMObject
  {
  public double UpperBound
  {
    get {return _upperBound;}
    // The setter raises the notification on every assignment, even when the value is unchanged,
    // and passes the XML element name rather than the JSON key.
    set{_upperBound = value; RaisePropertyChanged(_xml_element_UpperBound);}
  }
  public string Label
  {
    get {return _label;}
    set{_label = value; RaisePropertyChanged(_xml_element_Label);}
  }
  public string Description
  {
    get {return _description;}
    set{_description = value; RaisePropertyChanged(_xml_element_Description);}
  }
  public CIMColor Color
  {
    get {return _color;}
    set{_color = value; RaisePropertyChanged(_xml_element_Color);}
  }
  #region Fields
    /// <summary>
    /// Each member has a PascalCase XML element name, a camelCase JSON key and a backing field.
    /// Changing either constant changes the persisted format.
    /// </summary>
    private const string _xml_element_UpperBound = "UpperBound";
    private const string _json_property_upperBound = "upperBound";
    private double _upperBound;
    private const string _xml_element_Label = "Label";
    private const string _json_property_label = "label";
    private string _label;
    private const string _xml_element_Description = "Description";
    private const string _json_property_description = "description";
    private string _description;
    private const string _xml_element_Color = "Color";
    private const string _json_property_color = "color";
    private CIMColor _color;
    #endregion

    #region Xml Serialization
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at the element. Returning true tells the caller the
      // element was consumed, and the final false leaves unknown names to the caller.
      if (base.ReadXmlElement(reader))
          return true;

      if (reader.Name == _xml_element_UpperBound)
      {
        _upperBound = reader.ReadBasicElement<double>();
        return true;
      }
      
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_UpperBound, _upperBound);
      writer.WriteElement(_xml_element_Label, _label);
      writer.WriteElement(_xml_element_Description, _description);
      writer.WriteElement(_xml_element_Color, _color);
    }
    #endregion
    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
       base.Serialize(jObject, settings);
      // The default passed is 0, the same as the field's zero initial value. Label and description
      // are passed with no default argument.
      jObject.AddValueProperty(_json_property_upperBound, _upperBound, 0d, settings);
      jObject.AddValueProperty(_json_property_label, _label);
      jObject.AddValueProperty(_json_property_description, _description);
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Fields are passed by ref, so the helper can leave the current value in place when it does
      // not assign one. The color instead takes whatever the helper returns.
      jObject.TrySetSimpleMember(_json_property_upperBound, ref _upperBound);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      _color = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_color, settings);
    }

    public static CIMColorClassBreak FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMColorClassBreak>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMColorClassBreak Clone()
    {
      return ProJsonUtils.Clone<CIMColorClassBreak>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Type identifier written ahead of this object's fields when Serialize is called with
    /// writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(new byte[] { 0x6a, 0xc1, 0xe7, 0x79, 0x21, 0x36, 0xdc, 0x44, 0x8c, 0x32, 0x11, 0x17, 0xf6, 0x92, 0xa2, 0xbb });

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _upperBound = reader.ReadDouble();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null instead of throwing when the stored object is not a CIMColor.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the identifier. The base is called with false, so a single
      // GUID precedes the combined base and derived fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      writer.Write(_upperBound);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_color, writer);
    }
    #endregion
  }
}
