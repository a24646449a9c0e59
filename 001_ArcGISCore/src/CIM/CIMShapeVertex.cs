/*
 * Describes one vertex by three MapPoint values: its position, its normal vector and its texture
 * coordinate. It persists them after the inherited object state in XML, JSON and binary form. Each
 * format handles the base first and then the three points in the fixed order of position, normal,
 * texture coordinate. The points pass through geometry helpers in XML and binary and through
 * external-object helpers in JSON, not through the CIM object helpers. Each setter keeps the given
 * point and raises a change notice named after the XML element.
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
  ///<summary> Describes a vertex of a shape. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMObject">CIMObject</see>.</para></remarks>
  public class CIMShapeVertex : CIMObject
  {
    /// <summary>
    /// Only the most-derived Serialize writes this identifier before the fields, which lets a
    /// reader of the stream pick this class.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("4bc16f8e-a7bb-4473-9ce6-cd4fce2d043e");

    private const string _xml_element_Position = "Position";
    private const string _xml_element_NormalVector = "NormalVector";
    private const string _xml_element_TextureCoordinate = "TextureCoordinate";

    private const string _json_property_position = "position";
    private const string _json_property_normalVector = "normalVector";
    private const string _json_property_textureCoordinate = "textureCoordinate";

    /// <summary>
    /// All three points start null and can each be replaced on their own.
    /// </summary>
    private MapPoint _position;
    private MapPoint _normalVector;
    private MapPoint _textureCoordinate;


    ///<summary> Vertex position in local coordinates. </summary>
    public MapPoint Position
    {
      get { return _position; }
      set
      {
        _position = value;
        RaisePropertyChanged(_xml_element_Position);
      }
    }

    ///<summary> Vertex normal in local coordinates. </summary>
    public MapPoint NormalVector
    {
      get { return _normalVector; }
      set
      {
        _normalVector = value;
        RaisePropertyChanged(_xml_element_NormalVector);
      }
    }

    ///<summary> Vertex texture coordinate. </summary>
    public MapPoint TextureCoordinate
    {
      get { return _textureCoordinate; }
      set
      {
        _textureCoordinate = value;
        RaisePropertyChanged(_xml_element_TextureCoordinate);
      }
    }


    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base is tried first so that its element names keep priority over the three below.
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch matches one element name and reads it as a MapPoint geometry. Unmatched names
      // return false so the caller can deal with them.
      if (reader.Name == _xml_element_Position)
      {
        _position = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_NormalVector)
      {
        _normalVector = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      else if (reader.Name == _xml_element_TextureCoordinate)
      {
        _textureCoordinate = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // XML reading matches by element name, so the order written here is not needed to read the
      // points back. The binary format, by contrast, depends on order.
      writer.WriteGeometryElement<MapPoint>(_xml_element_Position, _position);
      writer.WriteGeometryElement<MapPoint>(_xml_element_NormalVector, _normalVector);
      writer.WriteGeometryElement<MapPoint>(_xml_element_TextureCoordinate, _textureCoordinate);
    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // MapPoint comes from the geometry namespace, so it goes through the external-object helper
      // rather than the CIM object helper that CIM members use.
      jObject.AddExternalObjectProperty(_json_property_position, _position, settings);
      jObject.AddExternalObjectProperty(_json_property_normalVector, _normalVector, settings);
      jObject.AddExternalObjectProperty(_json_property_textureCoordinate, _textureCoordinate, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Unlike the writing side, these calls take no settings argument; each field is assigned in
      // place through ref.
      jObject.TrySetExternalObjectMember(_json_property_position, ref _position);
      jObject.TrySetExternalObjectMember(_json_property_normalVector, ref _normalVector);
      jObject.TrySetExternalObjectMember(_json_property_textureCoordinate, ref _textureCoordinate);
    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMShapeVertex FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMShapeVertex>(json, settings);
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
    public new CIMShapeVertex Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The points are read in the order Serialize writes them: position, normal, then texture
      // coordinate. Swapping any two lines on one side alone would load the points into the wrong
      // members.
      BinaryUtil.ReadGeometry<MapPoint>(ref _position, reader);
      BinaryUtil.ReadGeometry<MapPoint>(ref _normalVector, reader);
      BinaryUtil.ReadGeometry<MapPoint>(ref _textureCoordinate, reader);
    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // False stops the base from writing a GUID of its own, so the stream holds one identifier,
      // then the base fields, then the three points.
      base.Serialize(writer, false);

      BinaryUtil.WriteGeometry<MapPoint>(_position, writer);
      BinaryUtil.WriteGeometry<MapPoint>(_normalVector, writer);
      BinaryUtil.WriteGeometry<MapPoint>(_textureCoordinate, writer);
    }

    #endregion

  }
}
