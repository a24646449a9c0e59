using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///  <summary>  
  /// An object representing a group subtype layer.
  /// 
  /// </summary>
  public abstract class CIMSubtypeGroupLayerBase : CIMBasicFeatureLayer
  {

    #region Xml serialization
    /// <summary>
    /// Adds no elements of its own; it only forwards to the base so derived classes have a
    /// consistent override chain.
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
    #endregion
    
    #region Json serialization
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    #endregion
		
	#region Binary serialization
	///<summary>Constructor.</summary>
	protected CIMSubtypeGroupLayerBase()
		: base() 
	{}
	
		///<summary>
		///Deserialize a CIM CIMSubtypeGroupLayerBase instance from a BinaryReader. 
		///</summary>
		///<param name="reader">BinaryReader with which to deserialize.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// No fields of its own, so the binary payload is exactly the base payload.
			base.Deserialize(reader);
		}

		///<summary>
		///Serialize a CIM CIMSubtypeGroupLayerBase instance using a BinaryWriter. 
		///</summary>
		///<param name="writer">BinaryWriter with which to serialize.</param>
		///<param name="writeCLSID">True to write class ID, false to skip.  Optional, default is true.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);
		}
	#endregion
	}
}
