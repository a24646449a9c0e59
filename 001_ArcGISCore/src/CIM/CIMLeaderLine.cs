/*
 * Stores a leader as one polyline on top of the CIMLeader state and carries it through XML, JSON
 * and binary forms. Each reader and writer delegates to the base class first and then handles the
 * single line field. The Line setter raises a change notification named after the XML element,
 * while the deserializers assign the field directly without one.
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
  /// Specifies a line callout.
  /// </summary>
  public class CIMLeaderLine : CIMLeader
  {
    private const string _xml_element_Line = "Line";

    private const string _json_property_line = "line";

    #region Members

    /// <summary>
    /// A leader line consisting of straight line segments.
    /// </summary>
    public ArcGIS.Core.Geometry.Polyline Line
    {
      get { return _line; }
      set
      {
         _line = value;
          RaisePropertyChanged(_xml_element_Line);
      }
    }
    #endregion

    #region XML serialization
    /// <summary>
    /// Base elements are tried first; only an element named Line is consumed here, and false hands
    /// any other name back to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
       if (base.ReadXmlElement(reader))
         return true;

       if (reader.Name == _xml_element_Line)
      {
        _line = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polyline>();
        return true;
      }

       return false;
       }

    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.Polyline>(_xml_element_Line, _line);
       }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Backing field for Line, filled by ref in the JSON and binary readers.
    /// </summary>
    private ArcGIS.Core.Geometry.Polyline _line;

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_line, _line, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Polyline>(jObject, _json_property_line, ref _line);
    }

    ///<summary>Converts JSON string to a CIMLeaderLine object</summary>
    public static new CIMLeaderLine FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLeaderLine>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The new modifier hides the base Clone, so the copy comes back typed as CIMLeaderLine.
    /// </summary>
    public new CIMLeaderLine Clone() => ProJsonUtils.Clone<CIMLeaderLine>(this);
     
    #endregion

    #region BinarySerialization
    internal static Guid CLSID { get; } =
      new Guid(((uint) 888047501), (ushort) 33295, (ushort) 17842, (byte) 145, (byte) 248, (byte) 163, (byte) 12, (byte) 224, (byte) 142, (byte) 11, (byte) 203);

    /// <summary>
    /// Base data is read before the polyline because Serialize writes it in that order with no
    /// field markers between them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Polyline>(ref _line, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes this type's CLSID; passing false to the base call keeps it
      // from adding another identifier ahead of the base fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Polyline>(_line, writer);
    }
    #endregion

   }
}
