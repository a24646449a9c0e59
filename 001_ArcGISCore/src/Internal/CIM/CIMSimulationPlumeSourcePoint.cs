/*
 * A concrete plume source placed at a single MapPoint, adding that location to the inherited
 * emission and stack fields in XML, JSON and binary form. It also provides a JSON round-trip,
 * cloning, and a type GUID that marks it in binary streams.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMSimulationPlumeSourcePoint : CIMSimulationPlumeSourceObject
  {
    private const string _xml_element_Location = @"Location";

    private const string _json_property_location = @"location";

    public CIMSimulationPlumeSourcePoint()
    {
    }

    /// <summary>
    /// Identifies this type in binary streams; Serialize writes it only when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(@"720C7DEA-A25F-4EB1-9BA0-1A9F02EC37A8");

    MapPoint _location;

    public MapPoint Location
    {
      get { return _location; }
      set
      {
        _location = value;
        RaisePropertyChanged(_xml_element_Location);
      }
    }

    /// <summary>
    /// Inherited elements are tried first; Location is the only element this class adds.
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

    protected override void  WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer) ;
      writer.WriteGeometryElement(_xml_element_Location, _location);
    }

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

    public static CIMSimulationPlumeSourcePoint FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSimulationPlumeSourcePoint>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMSimulationPlumeSourcePoint Clone()
    {
      return this.Clone<CIMSimulationPlumeSourcePoint>();
    }

    /// <summary>
    /// Reads no GUID, so the caller must already have consumed the CLSID that Serialize writes by
    /// default. Base fields are read before the geometry, matching the write order.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _location, reader);
    }

    /// <summary>
    /// Write order is the optional CLSID, then the base fields with the base told not to add a
    /// GUID, then the location geometry; writeCLSID defaults to true.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_location, writer);
    }
  }
}
