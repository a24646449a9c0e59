/*
 * Gives a stroke a single color and persists it after the inherited stroke state in XML, JSON and
 * binary form, with the base handled first in every case. The JSON reader assigns the color from a
 * color helper's return value, while the XML and binary readers read it as a CIM element or
 * object. The setter stores the color and raises a change notice named after the XML element.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary> A stroke of solid color. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMStroke">CIMStroke</see>.</para></remarks>
  public class CIMSolidStroke : CIMStroke
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier, which lets a reader of the binary
    /// stream pick this class.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("ab4c2b61-7fd1-48ba-a41e-bfd070dc4ae9");

    private const string _xml_element_Color = "Color";
    
    private const string _json_property_color = "color";

    private CIMColor _color;

    ///<summary> Color of the stroke. </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }



    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // This is the only element this class claims; every other name not taken by the base returns
      // false.
      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<CIMColor>(_xml_element_Color, _color);

    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The color is assigned directly instead of through ref, so every call overwrites the field
      // with whatever the helper returns.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMSolidStroke FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSolidStroke>(json, settings);
    }

    /// <summary> 
    /// Serializes the instance to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary> 
    /// Creates a clone of the instance.
    /// </summary>
    public new CIMSolidStroke Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null instead of throwing when the stored object is some other type than
      // CIMColor.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // The base gets false so that only this class's GUID precedes the base fields and the color.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_color, writer);
    }

    #endregion

  }
}
