/*
 * Holds five arrays of flood simulation elements (water source areas, water sources, barriers,
 * culverts and water sink areas) and carries them through XML, JSON and binary forms. Each
 * property setter stores the array and raises a change notification named by the matching XML
 * element constant, so those names also serve as property-change keys. Every format handles the
 * base class first and then the five arrays in the same fixed order. Binary reading depends on
 * that order matching writing exactly. The WaterSources and WaterSourceAreas arrays hold the types
 * defined in the next two files.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFloodSimulationStorage : CIMObject
  {
    #region Constructors
    public CIMFloodSimulationStorage()
    {
    }
    #endregion


    #region Members, Properties, Accessors
    /// <summary>
    /// These constants are used twice: as XML element names in ReadXmlElement and WriteXmlElements,
    /// and as the names passed to RaisePropertyChanged by the setters. Renaming one changes both
    /// the XML format and the notification name.
    /// </summary>
    private const string _xml_element_WaterSourceAreas = "WaterSourceAreas";
    private const string _xml_element_WaterSources = "WaterSources";
    private const string _xml_element_Barriers = "Barriers";
    private const string _xml_element_Culverts = "Culverts";
    private const string _xml_element_WaterSinkAreas = "WaterSinkAreas";
    private CIMFloodSimulationWaterSourceArea[] _waterSourceAreas;

    /// <summary>
    /// The setter only fires on assignment of a whole array, so changing items inside the existing
    /// array raises no notification.
    /// </summary>
    public CIMFloodSimulationWaterSourceArea[] WaterSourceAreas
    {
      get { return _waterSourceAreas; }
      set
      {
        _waterSourceAreas = value;
        RaisePropertyChanged(_xml_element_WaterSourceAreas);
      }
    }
    private CIMFloodSimulationWaterSource[] _waterSources;

    public CIMFloodSimulationWaterSource[] WaterSources
    {
      get { return _waterSources; }
      set
      {
        _waterSources = value;
        RaisePropertyChanged(_xml_element_WaterSources);
      }
    }
    private CIMFloodSimulationBarrier[] _barriers;

    public CIMFloodSimulationBarrier[] Barriers
    {
      get { return _barriers; }
      set
      {
        _barriers = value;
        RaisePropertyChanged(_xml_element_Barriers);
      }
    }
    private CIMFloodSimulationCulvert[] _culverts;

    public CIMFloodSimulationCulvert[] Culverts
    {
      get { return _culverts; }
      set
      {
        _culverts = value;
        RaisePropertyChanged(_xml_element_Culverts);
      }
    }
    private CIMFloodSimulationWaterSinkArea[] _waterSinkAreas;

    public CIMFloodSimulationWaterSinkArea[] WaterSinkAreas
    {
      get { return _waterSinkAreas; }
      set
      {
        _waterSinkAreas = value;
        RaisePropertyChanged(_xml_element_WaterSinkAreas);
      }
    }
    #endregion

    #region Xml Serialization Methods

    /// <summary>
    /// Called once per child element, and base classes get the first chance at it. reader.Name is
    /// then matched against the five element names. It returns true when the element was consumed
    /// and false so the caller can handle an unknown element. An array whose element is absent
    /// keeps its current value, which is null on a freshly constructed object because the fields
    /// have no initializers.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_WaterSourceAreas)
      {
        _waterSourceAreas = reader.ReadCIMArrayElement<CIMFloodSimulationWaterSourceArea>();
        return true;
      }
      if (reader.Name == _xml_element_WaterSources)
      {
        _waterSources = reader.ReadCIMArrayElement<CIMFloodSimulationWaterSource>();
        return true;
      }
      if (reader.Name == _xml_element_Barriers)
      {
        _barriers = reader.ReadCIMArrayElement<CIMFloodSimulationBarrier>();
        return true;
      }
      if (reader.Name == _xml_element_Culverts)
      {
        _culverts = reader.ReadCIMArrayElement<CIMFloodSimulationCulvert>();
        return true;
      }
      if (reader.Name == _xml_element_WaterSinkAreas)
      {
        _waterSinkAreas = reader.ReadCIMArrayElement<CIMFloodSimulationWaterSinkArea>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Base content is written first and then the five arrays in a fixed order, which is the order
    /// their elements appear in the output XML.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<CIMFloodSimulationWaterSourceArea>(_xml_element_WaterSourceAreas, _waterSourceAreas, false);
      writer.WriteArrayElement<CIMFloodSimulationWaterSource>(_xml_element_WaterSources, _waterSources, false);
      writer.WriteArrayElement<CIMFloodSimulationBarrier>(_xml_element_Barriers, _barriers, false);
      writer.WriteArrayElement<CIMFloodSimulationCulvert>(_xml_element_Culverts, _culverts, false);
      writer.WriteArrayElement<CIMFloodSimulationWaterSinkArea>(_xml_element_WaterSinkAreas, _waterSinkAreas, false);
    }

    #endregion

    #region Json Serialization Methods

    /// <summary>
    /// These are the camel-case counterparts of the XML element names, and changing one changes the
    /// JSON format.
    /// </summary>
    private const string _json_property_waterSourceAreas = "waterSourceAreas";
    private const string _json_property_waterSources = "waterSources";
    private const string _json_property_barriers = "barriers";
    private const string _json_property_culverts = "culverts";
    private const string _json_property_waterSinkAreas = "waterSinkAreas";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_waterSourceAreas, _waterSourceAreas, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_waterSources, _waterSources, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_barriers, _barriers, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_culverts, _culverts, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_waterSinkAreas, _waterSinkAreas, settings);
    }

    /// <summary>
    /// Mirrors Serialize: the base members are read first, then each array under its JSON property
    /// name into the matching field by reference.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_waterSourceAreas, ref _waterSourceAreas, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_waterSources, ref _waterSources, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_barriers, ref _barriers, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_culverts, ref _culverts, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_waterSinkAreas, ref _waterSinkAreas, settings);
    }
    /// <summary>
    /// Static parsing entry point that pairs with ToJson for a text round trip of the whole storage
    /// object.
    /// </summary>
    public static CIMFloodSimulationStorage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFloodSimulationStorage>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMFloodSimulationStorage Clone()
    {
      return ProJsonUtils.Clone<CIMFloodSimulationStorage>(this);
    }
    #endregion

    #region Binary Serialization Methods
    /// <summary>
    /// Serialize writes this GUID ahead of the payload only when writeCLSID is true. Deserialize
    /// never reads it, so whoever reads the stream must already be past it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{261333c7-2d89-4c5e-9788-7f3025fb4080}");


    /// <summary>
    /// Reads the base members and then the five arrays in exactly the order Serialize writes them.
    /// Reordering either method without the other misaligns every field that follows.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray<CIMFloodSimulationWaterSourceArea>(ref _waterSourceAreas, reader);
      BinaryUtil.ReadCIMObjectArray<CIMFloodSimulationWaterSource>(ref _waterSources, reader);
      BinaryUtil.ReadCIMObjectArray<CIMFloodSimulationBarrier>(ref _barriers, reader);
      BinaryUtil.ReadCIMObjectArray<CIMFloodSimulationCulvert>(ref _culverts, reader);
      BinaryUtil.ReadCIMObjectArray<CIMFloodSimulationWaterSinkArea>(ref _waterSinkAreas, reader);
    }

    /// <summary>
    /// The base is called with writeCLSID false so that only this type's GUID precedes the data.
    /// After it come the base fields, then the five arrays in the order Deserialize expects.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray(_waterSourceAreas, writer);
      BinaryUtil.WriteCIMObjectArray(_waterSources, writer);
      BinaryUtil.WriteCIMObjectArray(_barriers, writer);
      BinaryUtil.WriteCIMObjectArray(_culverts, writer);
      BinaryUtil.WriteCIMObjectArray(_waterSinkAreas, writer);
    }

    #endregion

  }
}
