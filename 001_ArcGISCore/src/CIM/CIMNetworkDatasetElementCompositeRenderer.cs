/*
 * Groups four simple network dataset renderers, one each for edge lines, edge points, junction
 * points and turn lines, under a composite that extends CIMNetworkDatasetRenderer. It carries them
 * through XML, JSON and binary, and does no drawing of its own. Every format handles the base
 * renderer's data first, then the four sub-renderers in the order edge line, edge point, junction
 * point, turn line. The binary reader relies on that order since its entries carry no names.
 * Setters raise a change notification keyed by the matching XML element name.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This renderer is for rendering network datasets by element type (Edges, Junctions and Turns), including 
  /// showing connectivity errors and isolated features. For network datasets, Turn Features get drawn as Polylines only. The 
  /// TurnPointRenderer can't be set in Pro.
  /// </summary>
  public class CIMNetworkDatasetElementCompositeRenderer : CIMNetworkDatasetRenderer
  {
    /// <summary>
    /// XML element names, which are also used as the property-change keys in the setters.
    /// </summary>
    private const string _xml_element_EdgeLineRenderer = "EdgeLineRenderer";
    private const string _xml_element_EdgePointRenderer = "EdgePointRenderer";
    private const string _xml_element_JunctionPointRenderer = "JunctionPointRenderer";
    private const string _xml_element_TurnLineRenderer = "TurnLineRenderer";
    /// <summary>
    /// JSON keys are separate camel-case constants, so renaming a key in one format leaves the
    /// other format unchanged.
    /// </summary>
    private const string _json_property_edgeLineRenderer = "edgeLineRenderer";
    private const string _json_property_edgePointRenderer = "edgePointRenderer";
    private const string _json_property_junctionPointRenderer = "junctionPointRenderer";
    private const string _json_property_turnLineRenderer = "turnLineRenderer";
    
    /// <summary>
    /// All four start as null until they are set or deserialized. The writers pass each field to
    /// the serialization helpers exactly as it stands.
    /// </summary>
    private CIMNetworkDatasetSimpleRenderer _edgeLineRenderer;
    private CIMNetworkDatasetSimpleRenderer _edgePointRenderer;
    private CIMNetworkDatasetSimpleRenderer _junctionPointRenderer;
    private CIMNetworkDatasetSimpleRenderer _turnLineRenderer;

    /// <summary>
    /// Type identifier that the binary Serialize writes before all fields, but only when writeCLSID
    /// is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2050444553u, (ushort)46330, (ushort)20450, (byte)159, (byte)207, (byte)248, (byte)72, (byte)108, (byte)100, (byte)253, (byte)179);

    /// <summary>
    /// Simple Renderer for Edge Lines
    /// </summary>
    public CIMNetworkDatasetSimpleRenderer EdgeLineRenderer
    {
      get {return _edgeLineRenderer;}
      set 
      {
        _edgeLineRenderer = value; 
        RaisePropertyChanged(_xml_element_EdgeLineRenderer);
      }
    }

    /// <summary>
    /// Simple Renderer for Edge Points
    /// </summary>
    public CIMNetworkDatasetSimpleRenderer EdgePointRenderer
    {
      get {return _edgePointRenderer;}
      set 
      {
        _edgePointRenderer = value; 
        RaisePropertyChanged(_xml_element_EdgePointRenderer);
      }
    }

    /// <summary>
    /// Simple Renderer for Junction Points
    /// </summary>
    public CIMNetworkDatasetSimpleRenderer JunctionPointRenderer
    {
      get {return _junctionPointRenderer;}
      set 
      {
        _junctionPointRenderer = value; 
        RaisePropertyChanged(_xml_element_JunctionPointRenderer);
      }
    }

    /// <summary>
    /// Simple Renderer for Turn Lines
    /// </summary>
    public CIMNetworkDatasetSimpleRenderer TurnLineRenderer
    {
      get {return _turnLineRenderer;}
      set 
      {
        _turnLineRenderer = value; 
        RaisePropertyChanged(_xml_element_TurnLineRenderer);
      }
    }

    /// <summary>
    /// Each element name maps to exactly one field and is read with ReadCIMElement typed to
    /// CIMNetworkDatasetSimpleRenderer. The base gets first refusal, and names that neither the
    /// base nor this method knows return false.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;
      else if (reader.Name == _xml_element_EdgeLineRenderer)
      {
        _edgeLineRenderer = XmlReaderExtensions.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_EdgePointRenderer)
      {
        _edgePointRenderer = XmlReaderExtensions.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_JunctionPointRenderer)
      {
        _junctionPointRenderer = XmlReaderExtensions.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_TurnLineRenderer)
      {
        _turnLineRenderer = XmlReaderExtensions.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>(reader);
        return true;
      }
      else return false;
    }

    /// <summary>
    /// Base data is written before the four sub-renderers, in the same order used by the JSON and
    /// binary writers.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_EdgeLineRenderer, _edgeLineRenderer);
      writer.WriteElement(_xml_element_EdgePointRenderer, _edgePointRenderer);
      writer.WriteElement(_xml_element_JunctionPointRenderer, _junctionPointRenderer);
      writer.WriteElement(_xml_element_TurnLineRenderer, _turnLineRenderer);
    }

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Each sub-renderer is added as a nested CIM object, and the settings are passed on so that
      // nested serialization uses them too.
      jObject.AddCIMObjectProperty(_json_property_edgeLineRenderer, _edgeLineRenderer, settings);
      jObject.AddCIMObjectProperty(_json_property_edgePointRenderer, _edgePointRenderer, settings);
      jObject.AddCIMObjectProperty(_json_property_junctionPointRenderer, _junctionPointRenderer, settings);
      jObject.AddCIMObjectProperty(_json_property_turnLineRenderer, _turnLineRenderer, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Reads the same four keys that Serialize writes, passing settings through to each nested
      // renderer.
      jObject.TrySetCIMObjectMember(_json_property_edgeLineRenderer, ref _edgeLineRenderer, settings);
      jObject.TrySetCIMObjectMember(_json_property_edgePointRenderer, ref _edgePointRenderer, settings);
      jObject.TrySetCIMObjectMember(_json_property_junctionPointRenderer, ref _junctionPointRenderer, settings);
      jObject.TrySetCIMObjectMember(_json_property_turnLineRenderer, ref _turnLineRenderer, settings);
    }

    public static CIMNetworkDatasetElementCompositeRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNetworkDatasetElementCompositeRenderer>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Copying is left entirely to ProJsonUtils.Clone, and the typed return spares callers a cast.
    /// </summary>
    public CIMNetworkDatasetElementCompositeRenderer Clone()
    {
      return ProJsonUtils.Clone<CIMNetworkDatasetElementCompositeRenderer>(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
       // The four objects are read back in writing order. A stored object of another type becomes
       // null through the as cast instead of throwing, and the reading continues.
       _edgeLineRenderer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
       _edgePointRenderer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
       _junctionPointRenderer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
       _turnLineRenderer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID goes first only when requested. The base is then told not to write its own, so a
      // single identifier precedes the whole record.
      if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
       // Each WriteCIMObject here pairs one-for-one with a ReadCIMObject in Deserialize. Adding,
       // removing or reordering a renderer on only one side would misread every renderer that
       // follows it.
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_edgeLineRenderer, writer);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_edgePointRenderer, writer);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_junctionPointRenderer, writer);
       ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_turnLineRenderer, writer);
    }

    #endregion
  }

}
