/*
 * Gives a fill a single color and persists it after the inherited fill state in XML, JSON and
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
  ///<summary> A solid color fill. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMFill">CIMFill</see>.</para></remarks>
  public class CIMSolidFill : CIMFill
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier, so a reader of the binary stream can
    /// tell which class to build.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("b48ae4ec-8ce5-4253-b779-71dbd89a9054");

    private const string _xml_element_Color = "Color";
    
    private const string _json_property_color = "color";

    private CIMColor _color;

    ///<summary> Color of the fill. </summary>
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

      // This is the only element this class claims. Every other name not taken by the base returns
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

      // The color is assigned directly rather than through ref, so each call replaces the field
      // with the helper's result, whatever the JSON holds.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMSolidFill FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSolidFill>(json, settings);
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
    public new CIMSolidFill Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null rather than throwing when the stored object is not a CIMColor.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // False stops the base from writing its own GUID, so exactly one identifier comes before the
      // fields.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_color, writer);
    }

    #endregion

  }
}
