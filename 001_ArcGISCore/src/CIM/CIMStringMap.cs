using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;


namespace ArcGIS.Core.CIM
{  
	/// <summary>
	/// A string/string pair used in the context of storing engine specific options.
	/// </summary>
	public class CIMStringMap : CIMObject
	{   
		#region xml element names
		private const string _xml_element_Key = "Key";
		private const string _xml_element_Value = "Value";
		#endregion
		#region json property names
		private const string _json_property_key = "key";
		private const string _json_property_value = "value";
		#endregion

		/// <summary>
		/// Exposed constructor.
		/// </summary>
		public CIMStringMap()
		{   
		}
		   
		/// <summary>
		/// Identifies this type in the binary stream; Serialize writes it first when writeCLSID is
		/// true, so changing it breaks reading of previously written binary data.
		/// </summary>
		internal static new Guid CLSID { get; } = new Guid(2992522048, 51565, 17899, 150, 198, 61, 178, 15, 221, 181, 7);
    
		#region Members
		private string _key;
		private string _value;
		#endregion
      
		#region public properties   
		///  <summary>
		///  The map key.
		///  </summary>
		public string Key 
		{
			get => _key;
			set
			{
				_key = value; RaisePropertyChanged(_xml_element_Key);
			}
		}
		/// <summary>
		/// The string paired with Key; either may be null, and both round-trip through every
		/// format.
		/// </summary>
		public string Value 
		{
			get => _value;
			set
			{
				_value = value; RaisePropertyChanged(_xml_element_Value);
			}
		}
    
		#endregion
    
		#region Xml Serialization
		/// <summary>
		/// Read an xml element.
		/// </summary>
		/// <returns>True if the element was read.</returns>
		/// <remarks>Typically this function is overridden and it first calls the base class to allow the base members to serialize,
		///   then if the base class returns false, the derived class checks the reader.Name and if it is a member it reads and returns true.</remarks>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base members are tried first; Key and Value are matched only when the base did not
			// handle the element.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Key)
			{
				_key = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Value)
			{
				_value = reader.ReadBasicElement<string>();
				return true;
			}
																	
			return false;
		}
		/// <summary>
		/// Write the members in xml format.
		/// </summary>
		/// <param name="writer">The output xml stream.</param>
		/// <remarks>This function typically is overridden to call the base class function first to allow any base members to be serialized.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{   
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Key, _key);
			writer.WriteElement<string>(_xml_element_Value, _value);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The true argument is passed for both strings, controlling how null or empty is
			// written; Deserialize leaves a field untouched when its property is absent.
			jObject.AddValueProperty(_json_property_key,_key,true);
			jObject.AddValueProperty(_json_property_value,_value,true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_key,ref _key);
			jObject.TrySetSimpleMember(_json_property_value,ref _value);
		}

		/// <summary>
		/// Create an instance of CIMStringMap from json.
		/// </summary>
		/// <param name="json">The json as a string.</param>
		/// <param name="settings">The deserialization settings.</param>
		public static CIMStringMap FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStringMap>(json, settings);
		}
		
		/// <summary>
		/// Create json representing this instance of CIMStringMap.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a deep copy (clone) of this instance of CIMStringMap.
		/// </summary>
		public CIMStringMap Clone()
		{
			return this.Clone<CIMStringMap>();
		}
		
		#endregion
       
		#region Binary Serialization
       
		/// <summary>
		/// Reads Key then Value with no names or tags, matching the write order in Serialize;
		/// swapping either side swaps the two strings.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{   
			base.Deserialize(reader);
			_key = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_value = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}
		
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				// Only the outermost call writes the type id; the base call below passes false so
				// the id is not written twice.
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer,false);
			BinaryUtil.WriteString(_key, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_value, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}
}
