/*
 * A concrete voxel slice that adds a position and a normal, both stored as MapPoint geometry, to
 * the name and visibility inherited from CIMVoxelSlice. Its XML and JSON code first lets
 * CIMVoxelSlice handle the shared members, then handles the two points. XML uses the geometry
 * helpers and JSON uses the external-object helpers. It also provides the static FromXml and
 * FromJson helpers and the ToXml and ToJson overrides that the abstract base does not declare.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using global::ArcGIS.Core.Geometry;
using global::System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMVoxelStandardSlice : CIMVoxelSlice
  {
    #region data members

      private const string _xml_element_Position = "Position";
      private const string _xml_element_Normal = "Normal";
      /// <summary>
      /// Both points are null until set or loaded, and the setters accept any MapPoint, including
      /// null, without checks.
      /// </summary>
      private MapPoint _position;
      private MapPoint _normal;

      private const string _json_property_position = "position";
      private const string _json_property_normal = "normal";
    #endregion

    #region public properties
    public MapPoint Position
    {
          get { return _position; }
          set
          {
            _position = value;
                RaisePropertyChanged(_xml_element_Position);
          }
    }
    public MapPoint Normal
    {
          get { return _normal; }
          set
          {
            _normal = value;
                RaisePropertyChanged(_xml_element_Normal);
          }
    }
    #endregion

    #region xml serialization

    /// <summary>
    /// Runs the CIMVoxelSlice matching first, which covers Name, Visible and the CIMObject members,
    /// then checks Position and Normal; any other element returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
          if (base.ReadXmlElement(reader)) {
            return true;
        }
          if (reader.Name == _xml_element_Position)
          {
            // MapPoint values go through the geometry reader rather than ReadCIMElement.
            _position = reader.ReadGeometryElement<MapPoint>();
            return true;
          }
          if (reader.Name == _xml_element_Normal)
          {
            _normal = reader.ReadGeometryElement<MapPoint>();
            return true;
          }
          return false;
      }

      /// <summary>
      /// Writes the inherited elements, then Position and Normal through the geometry writer.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          writer.WriteGeometryElement(_xml_element_Position, _position);
          writer.WriteGeometryElement(_xml_element_Normal, _normal);
        }

    public static CIMVoxelStandardSlice FromXml(string xml)
    {
          return XmlReaderExtensions.FromXml<CIMVoxelStandardSlice>(xml);
        }

    public override string ToXml()
    {
          return XmlWriterExtensions.ToXml<CIMVoxelStandardSlice>(this);
    }

    #endregion

    #region json serialization

    /// <summary>
    /// The geometry members are added as external objects, and the serialization settings are
    /// passed along.
    /// </summary>
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
          base.Serialize(jObject, settings);
          jObject.AddExternalObjectProperty(_json_property_position, _position, settings);
          jObject.AddExternalObjectProperty(_json_property_normal, _normal, settings);
        }

    /// <summary>
    /// Unlike the CIM-object readers in the other classes, these MapPoint readers take no settings
    /// argument. The fields are assigned by ref, so no notification is raised.
    /// </summary>
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
          base.Deserialize(jObject, settings);
          JsonUtils.TrySetExternalObjectMember<MapPoint>(jObject, _json_property_position, ref _position);
          JsonUtils.TrySetExternalObjectMember<MapPoint>(jObject, _json_property_normal, ref _normal);
        }

    /// <summary>
    /// Returns a new CIMVoxelStandardSlice; settings may be null.
    /// </summary>
    public static CIMVoxelStandardSlice FromJson(string json, JsonDeserializationSettings settings = null)
    {
          return JsonUtils.FromJson<CIMVoxelStandardSlice>(json, settings);
        }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
          return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

}
