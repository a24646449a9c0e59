/*
 * Holds two string arrays, standalone tables and layers, on top of a base layer and carries them
 * through XML, JSON and binary forms. XML and JSON handle standalone tables before layers, but the
 * binary writer and reader put layers first. What matters is that the binary Serialize and
 * Deserialize keep the same order as each other. Setters store the array reference as given and
 * raise a change notification named after the XML element.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMNitfGroupSubLayer : CIMBaseLayer
  {
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_Layers = "Layers";
    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_layers = "layers";

    private string[] _standaloneTables;
    private string[] _layers;

    /// <summary>
    /// Assigning a new array raises a notification, but editing its elements in place does not.
    /// </summary>
    public string[] StandaloneTables
    {
      get { return _standaloneTables; }
      set
      {
        _standaloneTables = value;
        RaisePropertyChanged(_xml_element_StandaloneTables);
      }
    }

    public string[] Layers
    {
      get { return _layers; }
      set
      {
        _layers = value;
        RaisePropertyChanged(_xml_element_Layers);
      }
    }


    #region Object XML Serialization

    /// <summary>
    /// Each array is matched by its element name, so the two may appear in either order in the XML;
    /// a case-sensitive mismatch leaves the element for the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
				return true;
      }

      if (reader.Name == _xml_element_StandaloneTables)
      {
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Layers)
      {
        _layers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // XML writes standalone tables before layers, which carries no meaning here because the
      // reader matches by name.
      writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables);
      writer.WriteArrayElement(_xml_element_Layers, _layers);
    }
    #endregion  Object XML Serialization

    #region Object JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // JSON members are also found by name when read, so their order in the object does not
      // matter.
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
      jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
    }

    internal override void Deserialize(JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
      jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
    }

    public static CIMNitfGroupSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNitfGroupSubLayer>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMNitfGroupSubLayer Clone()
    {
      return ProJsonUtils.Clone<CIMNitfGroupSubLayer>(this);
    }

    #endregion  Object JSON Serialization

    #region Object Internal Binary Serialization

    internal static Guid CLSID { get; } = new Guid("46951A2C-610B-4B8B-BF68-7152B4CC7A5E");

    /// <summary>
    /// Layers are read before standalone tables, the order Serialize writes them; changing only one
    /// side would load each list into the other's field.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _layers = BinaryUtil.ReadStringArray(reader);
      _standaloneTables = BinaryUtil.ReadStringArray(reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);
      // The binary order must stay layers then standalone tables to match Deserialize, even though
      // XML and JSON list them the other way round.
      BinaryUtil.WriteSimpleArray(_layers, writer);
      BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
    }
    #endregion  Object Internal Binary Serialization

  }
}
