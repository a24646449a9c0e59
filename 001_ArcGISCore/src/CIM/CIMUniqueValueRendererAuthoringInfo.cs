using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

#region IMPORTANT: READ BEFORE MODIFYING

// This is an auto-generated file. DO NOT MODIFY!
// If changes should be made to the binding classes, they will be made at the spec level for all languages.

#endregion

namespace ArcGIS.Core.CIM
{
  #region CIMUniqueValueRendererAuthoringInfo

  /// <summary>CIMUniqueValueRendererAuthoringInfo</summary>
  public abstract class CIMUniqueValueRendererAuthoringInfo : CIMRendererAuthoringInfo
  {
    #region Public members

    #region Constructors

    /// <summary>
    /// Abstract and holds no fields of its own; concrete subclasses supply the authoring settings.
    /// </summary>
    protected CIMUniqueValueRendererAuthoringInfo()
    {
    }

    #endregion

    #region Xml methods

    /// <summary>Read xml properties into object.</summary> 
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Adds no elements of its own, so anything the base does not claim is reported as not
      // handled.
      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }
    /// <summary>Write xml properties into XML.</summary> 
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);			
    }

    #endregion

    #region Json methods

    /// <summary>Serializes object to json file format.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);               
    }

    /// <summary>Deserializes json file format to object.</summary>/// <param name="jObject"></param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);               
    }

    #endregion

    #region Binary methods 

    /// <summary>Deserializes binary file to object.</summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);      
    }

    /// <summary>Serializes object to binary file format.</summary>    
    /// <param name="writeCLSID">write the binary GUID identifier for the type</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Never writes a GUID, whatever writeCLSID says: the abstract type has no CLSID of its own,
      // and the concrete subclass's Serialize is expected to write its own before calling here.
      base.Serialize(writer, false);			
    }

    #endregion

    #endregion
  }

  #endregion
}
