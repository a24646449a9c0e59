using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>CIM information for a specific property (field) used in a Knowledge graph label override.</summary>
	public abstract class CIMKnowledgeGraphProperty : CIMObject
	{
		#region Member Variables
		/// <summary>
		/// These element names double as the change-notification names that the setters pass to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_PropertyType = "PropertyType";
		private const string _xml_element_Value = "Value";
		private const string _xml_element_Merge = "Merge";
		private const string _xml_element_MissingDataValue = "MissingDataValue";

		private const string _json_property_name = "name";
		private const string _json_property_propertyType = "propertyType";
		private const string _json_property_value = "value";
		private const string _json_property_merge = "merge";
		private const string _json_property_missingDataValue = "missingDataValue";

		private string _name;
		private esriFieldType _propertyType;
		private CIMKnowledgeGraphPropertyValue _value;
		private bool _merge;
		private CIMKnowledgeGraphFixedPropertyValue _missingDataValue;
		#endregion

		#region Public Properties

		/// <summary>Name of the property.</summary>
		public string Name
		{
			get => _name;
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}
		/// <summary>Type of the property.</summary>
		public esriFieldType PropertyType
		{
			get => _propertyType;
			set { _propertyType = value; RaisePropertyChanged(_xml_element_PropertyType); }
		}
		/// <summary> Object representing how to resolve the value for a property as well as a parameterless OpenCypher statement.</summary>
		public CIMKnowledgeGraphPropertyValue Value
		{
			// Replacing the object raises the change notification. Editing the returned object in
			// place does not.
			get => _value;
			set { _value = value; RaisePropertyChanged(_xml_element_Value); }
		}
		/// <summary>Boolean for if the property value should be merged with the base label</summary>
		public bool Merge
		{
			get => _merge;
			set { _merge = value; RaisePropertyChanged(_xml_element_Merge); }
		}
		/// <summary>The value to use if there is no value for the property</summary>
		public CIMKnowledgeGraphFixedPropertyValue MissingDataValue
		{
			get => _missingDataValue;
			set { _missingDataValue = value; RaisePropertyChanged(_xml_element_MissingDataValue); }
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Elements are matched by name, so their order in the XML does not matter when reading.
		/// Returning false marks an element as not handled by this class.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_PropertyType)
			{
				_propertyType = reader.ReadBasicElement<esriFieldType>();
				return true;
			}

			if (reader.Name == _xml_element_Value)
			{
				_value = reader.ReadCIMElement<CIMKnowledgeGraphPropertyValue>();
				return true;
			}

			if (reader.Name == _xml_element_Merge)
			{
				_merge = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_MissingDataValue)
			{
				_missingDataValue = reader.ReadCIMElement<CIMKnowledgeGraphFixedPropertyValue>();
				return true;
			}

			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Name, _name);
			writer.WriteElement<esriFieldType>(_xml_element_PropertyType, _propertyType);
			writer.WriteElement(_xml_element_Value, _value);
			writer.WriteElement<bool>(_xml_element_Merge, _merge);
			writer.WriteElement(_xml_element_MissingDataValue, _missingDataValue);
		}
		#endregion Protected Methods

		#region Internal Methods
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			// JSON stores the enum member name, while the binary form stores its number. Renaming
			// a member changes the JSON, and renumbering one changes the binary.
			jObject[_json_property_propertyType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_propertyType);
			jObject.AddCIMObjectProperty(_json_property_value, _value, settings);
			jObject.AddValueProperty(_json_property_merge, _merge, false, settings);
			jObject.AddCIMObjectProperty(_json_property_missingDataValue, _missingDataValue, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetEnumMember(_json_property_propertyType, ref _propertyType);
			jObject.TrySetCIMObjectMember(_json_property_value, ref _value, settings);
			jObject.TrySetSimpleMember(_json_property_merge, ref _merge);
			jObject.TrySetCIMObjectMember(_json_property_missingDataValue, ref _missingDataValue, settings);
		}
		#endregion Internal Methods

		#region Internal Serialize/Deserialize
		/// <summary>Deserializes the object given the Specified binary content.</summary>
		///<remarks>Do not call this member directly. It is intended to be called by the Deserialize factory method.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Fields are read in exactly the order Serialize writes them: name, type, value,
			// merge, missing value. Any change must be made to both methods together.
			_propertyType = (esriFieldType)reader.ReadInt32();
			// The as-cast gives null, not an exception, when the stored object is some other CIM
			// type. The same holds for MissingDataValue below.
			_value = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphPropertyValue;
			_merge = BinaryUtil.ReadVariantBool(reader, true);
			_missingDataValue = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphFixedPropertyValue;
		}
		/// <summary>
		/// Serializes the object to compact binary form.
		/// </summary>
		///<remarks>Do not call this method directly. It is intended to be called by the Serialize factory method.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// This class is abstract, so no type tag is written here whatever writeCLSID says. The
			// concrete subclass writes its own tag before calling in.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Stored as the numeric enum value and read back by a plain cast. Existing data
			// therefore depends on the esriFieldType numbering.
			writer.Write(System.Convert.ToInt32(_propertyType));
			BinaryUtil.WriteCIMObject(_value, writer);
			BinaryUtil.WriteVariantBool(_merge, writer);
			BinaryUtil.WriteCIMObject(_missingDataValue, writer);
		}
		#endregion

		protected CIMKnowledgeGraphProperty() {}
	}

}
