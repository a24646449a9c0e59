using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///  <summary>  
  /// An object representing a subtype group table.
  /// </summary>
  public class CIMSubtypeGroupTable : CIMStandaloneTable
  {
    #region Xml constants
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_Expanded = "Expanded";
    #endregion

    #region Json constants
    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_expanded = "expanded";
    #endregion
	private string[] _standaloneTables;

	/// <summary>
	/// A sequence of unique identifiers, one per standalone table.
	/// </summary>
	public string[] StandaloneTables
		{
			get { return _standaloneTables; }
			set { _standaloneTables = value; 
       RaisePropertyChanged(_xml_element_StandaloneTables);
      }
		}
	
	/// <summary>
	/// Defaults to true; JSON omits the value when it is true, and binary reading falls back to
	/// true.
	/// </summary>
	private bool _expanded = true;

	/// <summary>
	/// The subtype group table should be expanded. On by default.
	/// </summary>
	public bool Expanded
		{
			get { return _expanded; }
			set { _expanded = value; 
       RaisePropertyChanged(_xml_element_Expanded);
      }
		}
	

    #region Xml serialization
    /// <summary>
    /// Base elements take precedence; only the table list and the expanded flag are handled here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_StandaloneTables)
      {
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Expanded)
      {
        _expanded = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables);
      writer.WriteElement(_xml_element_Expanded, _expanded);
    }
    #endregion
    
    #region Json serialization
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
      // The flag is written only when it differs from its default of true, subject to settings; a
      // reader missing it keeps the field default of true.
      jObject.AddValueProperty(_json_property_expanded, _expanded, true, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
      jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
    }
    #endregion
		
		/// <summary>
		/// Return the object defined by the specified JSON.
		/// </summary>
		/// <param name="json">JSON string.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns>Instantiated object.</returns>
		public static CIMSubtypeGroupTable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSubtypeGroupTable>(json, settings);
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
		public CIMSubtypeGroupTable Clone()
		{
			return ProJsonUtils.Clone<CIMSubtypeGroupTable>(this);
		}

	#region Binary serialization
        private static Guid _CLSID = new Guid("666e20c5-fe6d-4235-a75f-3abc10908dd4");
        internal new static Guid CLSID => _CLSID;
    
	///<summary>Constructor.</summary>
	public CIMSubtypeGroupTable()
		: base() 
	{}
	
		///<summary>
		///Deserialize a CIM CIMSubtypeGroupTable instance from a BinaryReader. 
		///</summary>
		///<param name="reader">BinaryReader with which to deserialize.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Read order must mirror Serialize: base fields, then the identifier array, then the
			// flag.
			base.Deserialize(reader);
			_standaloneTables = BinaryUtil.ReadStringArray(reader);
			// The flag is stored as a variant boolean; true is passed as the value to use when
			// none can be read.
			_expanded = BinaryUtil.ReadVariantBool(reader, true);
		}

		///<summary>
		///Serialize a CIM CIMSubtypeGroupTable instance using a BinaryWriter. 
		///</summary>
		///<param name="writer">BinaryWriter with which to serialize.</param>
		///<param name="writeCLSID">True to write class ID, false to skip.  Optional, default is true.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type identifier; the base call passes false.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
			BinaryUtil.WriteVariantBool(_expanded, writer);
		}
	#endregion
	}
}
