/*
 * Adds no state of its own to the mesh edge. Every override only passes through to the base, so
 * the XML, JSON and binary content are exactly the base class's. The one difference is the class
 * identifier: when asked to write one, the binary writer emits this class's GUID and not the base
 * one, so the stream records this derived type.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary> Represents the edge of the mesh. </summary>
  ///<remarks> <para>This class extends <see cref="ArcGIS.Core.CIM.CIMMeshEdge">CIMMeshEdge</see>.</para></remarks>
  public class CIMSolidMeshEdge : CIMMeshEdge
  {
    /// <summary>
    /// This identifier is the only thing that sets this class apart in binary output, since it adds
    /// no fields.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("6b511f02-cc29-419e-a177-3153a231478b");


    #region auto-generated code

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // This class claims no element names, so any element the base does not take goes back to the
      // caller.
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

    }

    #region JSON Serialization Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

    }

    #endregion

    #region JSON Serialization Helper Methods

    /// <summary> 
    /// Deserializes an instance from JSON.
    /// </summary>
    public static CIMSolidMeshEdge FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSolidMeshEdge>(json, settings);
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
    public new CIMSolidMeshEdge Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    internal override void Deserialize(BinaryReader reader)
    {
      // No fields are read here, so after the identifier the binary layout is the base layout
      // alone.
      base.Deserialize(reader);

    }


    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // False keeps the base from writing its own GUID after this one.
      base.Serialize(writer, false);

    }

    #endregion

  }
}
