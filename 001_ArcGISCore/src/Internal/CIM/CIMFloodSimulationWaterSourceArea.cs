/*
 * Describes a water source that covers an area, adding one Polygon to the members of
 * CIMFloodSimulationWaterObject. CIMFloodSimulationStorage keeps these in its WaterSourceAreas
 * array. The polygon follows the base members in XML, JSON and binary form, and binary reading
 * assumes the same order. Assigning Area raises a change notification named "Area", the same
 * string used as its XML element name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFloodSimulationWaterSourceArea : CIMFloodSimulationWaterObject
  {
    #region Constructors
    public CIMFloodSimulationWaterSourceArea()
    {
    }
    #endregion


    #region Members, Properties, Accessors
    private const string _xml_element_Area = "Area";
    private Polygon _area;

    public Polygon Area
    {
      get { return _area; }
      set
      {
        _area = value;
        RaisePropertyChanged(_xml_element_Area);
      }
    }
    #endregion

    #region Xml Serialization Methods

    /// <summary>
    /// Gives base classes the first chance at the element. An element named Area is read as a
    /// Polygon and reported as consumed; any other name returns false. A missing Area element
    /// leaves _area unchanged, null on a new object.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Area)
      {
        _area = reader.ReadGeometryElement<Polygon>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteGeometryElement(_xml_element_Area, _area, false);
    }

    #endregion

    #region Json Serialization Methods

    private const string _json_property_area = "area";

    /// <summary>
    /// The polygon is a geometry, not a CIMObject, so it goes through the external-object helper
    /// under the "area" property.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_area, _area, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetExternalObjectMember(_json_property_area, ref _area);
    }
    public static CIMFloodSimulationWaterSourceArea FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFloodSimulationWaterSourceArea>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMFloodSimulationWaterSourceArea Clone()
    {
      return ProJsonUtils.Clone<CIMFloodSimulationWaterSourceArea>(this);
    }
    #endregion

    #region Binary Serialization Methods
    internal static Guid CLSID { get; } = new Guid("{6c9112a2-3982-4922-b594-7bd0d186a921}");


    /// <summary>
    /// Reads the base members before the polygon, matching the write sequence in Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _area, reader);
    }

    /// <summary>
    /// The GUID is written only when writeCLSID is true. The base is told not to write its own
    /// GUID, and the polygon comes last.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_area, writer);
    }

    #endregion

  }
}
