using System;
using System.Xml;
using System.Linq;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The elements dealing with createing an ENC cell collection layer
  /// </summary>
  public  class CIMENCSubLayer : CIMSubLayerBase
  {
    #region Constructors
    /// <summary>
    /// Adds no fields; all state comes from CIMSubLayerBase, and only the type identifier sets this
    /// class apart in the binary form.
    /// </summary>
    public CIMENCSubLayer()
      : base()
  	{
      // Sub-Types Constructor
  		
  			
  	}
    #endregion
    #region ReadOnly

    
    /// <summary>
    /// This identifier alone tells ENC sublayers apart from other sublayer types in binary data.
    /// </summary>
    internal static new Guid CLSID => new Guid(2312020910U, 10914, 16555, 148, 234, 34, 91, 10, 43, 236, 188);
    #endregion
    #region XML Element Names

    #endregion
    #region JSON Property Names

    #endregion
    #region Protected/Internal Methods


    #region Xml
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // No element names of its own, so XML and JSON handling is just the base behaviour.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
      return false;
    }
    
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion
    #region JSON
    /// <summary>
    /// Serializes the object to JSON
    /// </summary>
    /// <param name="jObject">The JObject to serialize the object to</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    
    /// <summary>
    /// Initialize an instance of this class from a JSON string.
    /// </summary>
    /// <param name="json">A string containing the JSON representation of this type.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>An instance of this object created from JSON.</returns>
    public static CIMENCSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
       return json.FromJson<CIMENCSubLayer>(settings);
    }
      
    
    /// <summary>
    /// Serialize a CIMObject to a JSON string.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    /// <returns>A JSON string containing the serialized object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
    	return JsonUtils.ToJson(this, settings);
    }
    
    /// <summary>
    /// Creates a deep copy of the current CIMENCSubLayer instance via JSON serialization and deserialization.
    /// </summary>
    /// <remarks>The returned object is completely independent of the original instance. No properties are shared between them.</remarks>
    /// <returns>A new CIMENCSubLayer object that is a deep copy of the current instance.</returns>
    public CIMENCSubLayer Clone()
    {
      // A JSON round trip copy, so it copies exactly what the base JSON members carry.
      return ProJsonUtils.Clone<CIMENCSubLayer>(this);
    }

    #endregion
    
    #endregion
    #region Internal Methods

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid

      base.Deserialize(reader);
      
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid

      if (writeCLSID)
      {
        // The identifier is written only when this is the outermost call, and the base is then
        // told not to write one.
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      
    }
    #endregion


    #endregion
  }
}
