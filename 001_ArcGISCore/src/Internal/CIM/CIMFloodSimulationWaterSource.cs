/*
 * Describes a single water source placed at a MapPoint, adding one Location geometry to the
 * members of CIMFloodSimulationWaterObject. CIMFloodSimulationStorage keeps these in its
 * WaterSources array. Location is handled after the base members in XML, JSON and binary form, and
 * the binary reader expects that same order. Setting Location raises a change notification named
 * "Location", which is also the XML element name.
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
  public class CIMFloodSimulationWaterSource : CIMFloodSimulationWaterObject
  {
    #region Constructors
    public CIMFloodSimulationWaterSource()
    {
    }
    #endregion


    #region Members, Properties, Accessors
    private const string _xml_element_Location = "Location";
    private MapPoint _location;

    public MapPoint Location
    {
      get { return _location; }
      set
      {
        _location = value;
        RaisePropertyChanged(_xml_element_Location);
      }
    }
    #endregion

    #region Xml Serialization Methods

    /// <summary>
    /// Base classes consume their elements first. Only an element named Location is taken here,
    /// read as a MapPoint geometry; anything else returns false. Without a Location element,
    /// _location keeps its previous value, null on a new object.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Location)
      {
        _location = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteGeometryElement(_xml_element_Location, _location, false);
    }

    #endregion

    #region Json Serialization Methods

    private const string _json_property_location = "location";

    /// <summary>
    /// MapPoint is a geometry rather than a CIMObject, so it is written through the external-object
    /// helper instead of the CIM object helpers.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_location, _location, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetExternalObjectMember(_json_property_location, ref _location);
    }
    public static CIMFloodSimulationWaterSource FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFloodSimulationWaterSource>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMFloodSimulationWaterSource Clone()
    {
      return ProJsonUtils.Clone<CIMFloodSimulationWaterSource>(this);
    }
    #endregion

    #region Binary Serialization Methods
    internal static Guid CLSID { get; } = new Guid("{e5a6bf36-f4cf-4fe8-b6e6-6633d981e15d}");


    /// <summary>
    /// Reads the base members and then the point, and must stay in step with the write order in
    /// Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _location, reader);
    }

    /// <summary>
    /// Writes this type's GUID only when asked, then the base members without their own GUID, then
    /// the point geometry.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_location, writer);
    }

    #endregion

  }
}
