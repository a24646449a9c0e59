using System.Xml;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    ///<summary>   
    ///Abstract base object for all different types of service connections.  Acts as a placeholder for any additional connection abstraction functionality to be added in the future.
	///</summary>
    public abstract class CIMServiceConnection : CIMDataConnection
    {
  	string _description;

  	private const string _xml_element_Description = "Description";

  	private const string _json_property_description = "description";

		/// <summary>
		/// Free-text description shared by all service connection types.
		/// </summary>
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		
		#region Xml Serialization

		/// <summary>
		/// Reads the object's child elements from the xml.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}

		  // Any element not matched here or in a base class is reported as unhandled.
		  return false;
		}

		/// <summary>
		/// Writes the object's child elements to the xml.
		/// </summary>
		/// <param name="writer">The Xml writer to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
		  base.WriteXmlElements(writer);

		  writer.WriteElement(_xml_element_Description, _description, false);
		  
		}
		#endregion
				
		#region Json Serialization

		/// <summary>
		/// Serializes the object's properties to a Json object
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_description, _description, true);

		}

		/// <summary>
		/// Deserializes an `JObject` into properties on this object
		/// </summary>
		/// <param name="jObject">The `JObject` that represents the Json serialized object that should be deserialized</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_description, ref _description);
			
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Deserializes fields from a binary stream
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The description is read after all base fields, which mirrors Serialize. Both methods
			// must change together.
			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serializes fields to a binary stream
		/// </summary>
		/// <param name="writer">The binary writer</param>
		/// <param name="writeCLSID">(Optional) Ignored - used to match the method signature of the base type</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// No identifier is written here even when writeCLSID is true. A concrete subclass
			// writes its own before calling this.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
	}
}
