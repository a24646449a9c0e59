/*
 * Pairs an integer index value with a string of shapes and persists both after the inherited
 * object state in XML, JSON and binary form. Each reader and writer handles the base first, then
 * the index, then the shapes string. The binary reader must keep that order exactly because the
 * stream carries no names. Each setter stores the value and raises a change notice named after the
 * XML element.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  ///<summary> Establishes an indexed list of shapes to be used in geometry patch. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMObject">CIMObject</see>.</para></remarks>
  public class CIMShapeVertices : CIMObject
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier before the fields, so a reader of the
    /// stream can tell which class to build.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("660a345c-6ef8-433e-aa28-294585b1a76e");

    private const string _xml_element_Indices = "Indices";
    private const string _xml_element_Shapes = "Shapes";

    private const string _json_property_indices = "indices";
    private const string _json_property_shapes = "shapes";

    /// <summary>
    /// On a new instance the index is 0 and the shapes string is null.
    /// </summary>
    private int _indices;
    private string _shapes;

    ///<summary> The indices value. </summary>
    public int Indices
    {
      get { return _indices; }
      set
      {
        _indices = value;
        RaisePropertyChanged(_xml_element_Indices);
      }
    }

    ///<summary> A string that records the shapes. </summary>
    public string Shapes
    {
      get { return _shapes; }
      set
      {
        _shapes = value;
        RaisePropertyChanged(_xml_element_Shapes);
      }
    }



    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch claims one element name; any other name returns false to the caller.
      if (reader.Name == _xml_element_Indices)
      {
        _indices = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_Shapes)
      {
        _shapes = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<int>(_xml_element_Indices, _indices);
      writer.WriteElement<string>(_xml_element_Shapes, _shapes);
    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The 0 passed along with the value is the same as the field's default.
      jObject.AddValueProperty(_json_property_indices, _indices, 0, settings);
      jObject.AddValueProperty(_json_property_shapes, _shapes, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref so the helper assigns it in place.
      jObject.TrySetSimpleMember(_json_property_indices, ref _indices);
      jObject.TrySetSimpleMember(_json_property_shapes, ref _shapes);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMShapeVertices FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMShapeVertices>(json, settings);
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
    public new CIMShapeVertices Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // BinaryWriter stores an int as four little-endian bytes, which ReadInt32 reads back. For
      // example, an index of 3 is stored as 03 00 00 00.
      _indices = reader.ReadInt32();
      _shapes = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // False keeps the base from writing another GUID after this class's own.
      base.Serialize(writer, false);

      writer.Write(_indices);
      // The string must be written in the same character-count size mode that Deserialize reads it
      // with.
      BinaryUtil.WriteString(_shapes, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

  }
}
