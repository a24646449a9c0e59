/*
 * Stores a point leader as a single MapPoint on top of the CIMLeader state and moves it through
 * XML, JSON and binary forms. Every reader and writer handles the base class first, then the point
 * field. Setting Point raises a change notification under the XML element name, whereas
 * deserialization writes the field directly and raises none.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies a point callout.
  /// </summary>
  public class CIMLeaderPoint : CIMLeader
  {
    private const string _xml_element_Point = "Point";

    private const string _json_property_point = "point";

    #region Members

    /// <summary>
    /// A point callout is drawn with a small circle centered at the given point.
    /// </summary>
    public ArcGIS.Core.Geometry.MapPoint Point
    {
      get { return _point; }
      set
      {
         _point = value;
          RaisePropertyChanged(_xml_element_Point);
      }
    }
    #endregion

    #region XML serialization
    /// <summary>
    /// Returns true once an element is consumed, either by the base class or because its name is
    /// Point; any other name returns false for the caller to deal with.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
       if (base.ReadXmlElement(reader))
         return true;

       if (reader.Name == _xml_element_Point)
      {
        _point = reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
        return true;
      }

       return false;
       }

    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.MapPoint>(_xml_element_Point, _point);
       }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Backing field for Point, assigned by ref from the JSON and binary readers.
    /// </summary>
    private ArcGIS.Core.Geometry.MapPoint _point;

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_point, _point, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The point comes from the JSON property named point in lower case, unlike the XML element
      // Point.
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.MapPoint>(jObject, _json_property_point, ref _point);
    }

    ///<summary>Converts JSON string to a CIMLeaderPoint object</summary>
    public static new CIMLeaderPoint FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLeaderPoint>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The new modifier hides the base Clone so the result is typed as CIMLeaderPoint.
    /// </summary>
    public new CIMLeaderPoint Clone() => ProJsonUtils.Clone<CIMLeaderPoint>(this);
     
    #endregion

    #region BinarySerialization
    /// <summary>
    /// Type identifier written ahead of the binary data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } =
      new Guid(((uint) 2852133567), (ushort) 63750, (ushort) 19220, (byte) 176, (byte) 127, (byte) 139, (byte) 76, (byte) 242, (byte) 46, (byte) 255, (byte) 175);

    /// <summary>
    /// Reads base data and then the point, mirroring Serialize; the binary layout has no tags, so
    /// both methods must keep the same order.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.MapPoint>(ref _point, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID goes out only from the outermost call; the base call gets false so no second
      // identifier is written before the base fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.MapPoint>(_point, writer);
    }
    #endregion

   }
}
