using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  ///Displayability properties for label classes in relationship (split scale) annotation. Most properties, except the name and where clause, of a class in the relationship are overridden by the settings specified here.
  /// </summary>
  public class CIMLabelClassProperties : CIMObject
  {
    /// <summary>
    /// Type tag for binary output. This class has no fields of its own, so after the tag the binary
    /// form holds only the base class's data.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2854153037u, 39642, 16977, 159, 208, 75, 171, 2, 180, 17, 156);

    /// <summary>
    /// No elements belong to this class, so anything the base class does not claim is reported as
    /// not handled.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    ///<summary>
    ///Loads the contents of a <see cref="CIMLabelClassProperties" /> from a json string.
    ///</summary>
    ///<param name="json">The Json string that will be deserialized to form the <see cref="CIMLabelClassProperties" /></param>
    ///<param name="settings">An optional <see cref="JsonDeserializationSettings"/> argument to control the 
    ///deserialization process.
    ///<para/>If this argument is not specified, a default <see cref="JsonDeserializationSettings"/> 
    ///will be used.
    ///Some such settings include: version, context and a value indicating whether or not to throw exceptions.
    ///throwing. Refer to the <see cref="JsonDeserializationSettings"/> class for more details.
    ///<para/></param>
    ///<returns>
    ///The <see cref="CIMLabelClassProperties" />
    ///</returns>
    ///<exception cref="ArgumentException">Throws if the input string does not represent a serialized <see cref="CIMLabelClassProperties" />.</exception>
    public new static CIMLabelClassProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLabelClassProperties>(json, settings);
    }
    
    ///<summary>
    /// Represents the state of this <see cref="CIMLabelClassProperties" /> as a Json string.
    ///</summary>
    ///<param name="settings">An optional <see cref="JsonSerializationSettings"/> argument to control the 
    ///serialization process. If this parameter is not specified, a default <see cref="JsonSerializationSettings"/> 
    ///will be used.
    ///Some such settings may include version, context and a value indicating whether or not to throw exceptions
    ///throwing. Refer to the <see cref="JsonSerializationSettings"/> class for more details.
    ///</param>
    ///<returns>
    /// A serialized json string representing this <see cref="CIMLabelClassProperties" /> instance. 
    ///</returns>
    ///<remarks>
    ///ToJson will throw an exception under such circumstances - serious error, serialization restriction violated 
    /// and version not applicable.
    ///</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    ///  Creates a deep copy of a <see cref="CIMLabelClassProperties" /> object.
    /// </summary>
    /// <returns>
    /// The newly cloned object.
    /// </returns>
    new public CIMLabelClassProperties Clone()
    {
      return ProJsonUtils.Clone<CIMLabelClassProperties>(this);
    }
    #region Binary Members
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Even with no fields of its own, the CLSID must still be written when requested, so that a
    /// reader can recreate this exact type.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      base.Serialize(writer, false);
    }
    #endregion
  }
}
