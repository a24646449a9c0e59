using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///  <summary>  
  /// An object representing a subtype group layer.
  /// </summary>
  public class CIMSubtypeGroupLayer : CIMBasicFeatureLayer
  {
    #region Xml constants
    private const string _xml_element_SubtypeLayers = "SubtypeLayers";
    #endregion

    #region Json constants
    private const string _json_property_subtypeLayers = "subtypeLayers";
    #endregion
	/// <summary>
	/// Holds identifiers rather than layer objects; the layers they name are resolved elsewhere.
	/// </summary>
	private string[] _subtypeLayers;

	/// <summary>
	/// A sequence of unique identifiers, one per layer definition.
	/// </summary>
	public string[] SubtypeLayers
		{
			get { return _subtypeLayers; }
			set { _subtypeLayers = value; 
       RaisePropertyChanged(_xml_element_SubtypeLayers);
      }
		}
	

    #region Xml serialization
    /// <summary>
    /// Base elements take precedence; only SubtypeLayers is handled here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SubtypeLayers)
      {
        _subtypeLayers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_SubtypeLayers, _subtypeLayers);
    }
    #endregion
    
    #region Json serialization
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty(_json_property_subtypeLayers, _subtypeLayers);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_subtypeLayers, ref _subtypeLayers);
    }
    #endregion
		
		/// <summary>
		/// Return the object defined by the specified JSON.
		/// </summary>
		/// <param name="json">JSON string.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns>Instantiated object.</returns>
		public static CIMSubtypeGroupLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSubtypeGroupLayer>(json, settings);
		}

		/// <summary>
		/// Return a JSON representation of this object.
		/// </summary>
		/// <param name="settings">JSON serialization settings.  Optional.</param>
		/// <returns>JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Return a clone of this object.
		/// </summary>
		/// <returns>Clone.</returns>
		public CIMSubtypeGroupLayer Clone()
		{
			return ProJsonUtils.Clone<CIMSubtypeGroupLayer>(this);
		}

	#region Binary serialization
        private static Guid _CLSID = new Guid("76a188cc-11a2-48f8-b53a-666c036a5aa8");
        internal new static Guid CLSID => _CLSID;
    
	///<summary>Constructor.</summary>
	public CIMSubtypeGroupLayer()
		: base() 
	{}
	
		///<summary>
		///Deserialize a CIM CIMSubtypeGroupLayer instance from a BinaryReader. 
		///</summary>
		///<param name="reader">BinaryReader with which to deserialize.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Must read in the same order Serialize writes: base fields first, then the identifier
			// array.
			base.Deserialize(reader);
			_subtypeLayers = BinaryUtil.ReadStringArray(reader);
		}

		///<summary>
		///Serialize a CIM CIMSubtypeGroupLayer instance using a BinaryWriter. 
		///</summary>
		///<param name="writer">BinaryWriter with which to serialize.</param>
		///<param name="writeCLSID">True to write class ID, false to skip.  Optional, default is true.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The type identifier is written once at the outermost level; the base call passes
			// false.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			BinaryUtil.WriteSimpleArray(_subtypeLayers, writer);
		}
	#endregion
	}
}
