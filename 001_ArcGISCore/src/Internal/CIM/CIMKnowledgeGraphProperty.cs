/*
 * Abstract base for knowledge graph properties, holding a name, a field type, a value object and a
 * merge flag. Subclasses' serialization overrides call into these methods, so these four fields
 * come before anything a subclass adds. Value is declared as the abstract property value type, so
 * it can hold any subclass, such as the ID value. In JSON the field type is written through
 * EnumText and read back through TrySetEnumMember. Being abstract, it has no FromJson or Clone of
 * its own.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents a knowledge graph property.
	/// </summary>
	public abstract class CIMKnowledgeGraphProperty : CIMObject
	{
		private const string _xml_element_Name = "Name";
		private const string _xml_element_PropertyType = "PropertyType";
		private const string _xml_element_Value = "Value";
		private const string _xml_element_Merge = "Merge";
		private const string _json_property_name = "name";
		private const string _json_property_propertyType = "propertyType";
		private const string _json_property_value = "value";
		private const string _json_property_merge = "merge";

		#region  Private Members
		private string _name;
		/// <summary>
		/// Starts at the zero-valued member of esriFieldType until set or read.
		/// </summary>
		private esriFieldType _propertyType;
		private CIMKnowledgeGraphPropertyValue _value;
		/// <summary>
		/// Starts false, the same value passed to AddValueProperty for this key on write.
		/// </summary>
		private bool _merge;
		#endregion

		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		public esriFieldType PropertyType
		{
			get => _propertyType;
			set
			{
				_propertyType = value;
				RaisePropertyChanged(_xml_element_PropertyType);
			}
		}

		/// <summary>
		/// Declared with the abstract value type, so any subclass instance can be stored here.
		/// </summary>
		public CIMKnowledgeGraphPropertyValue Value
		{
			get => _value;
			set
			{
				_value = value;
				RaisePropertyChanged(_xml_element_Value);
			}
		}

		public bool Merge
		{
			get => _merge;
			set
			{
				_merge = value;
				RaisePropertyChanged(_xml_element_Merge);
			}
		}

		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Each matching element is read straight into its field and reported as handled;
			// anything else falls through to false.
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
				// Reads using the abstract type as the type argument, so the concrete value type
				// has to be resolved by ReadCIMElement.
				_value = reader.ReadCIMElement<CIMKnowledgeGraphPropertyValue>();
				return true;
			}
			if (reader.Name == _xml_element_Merge)
			{
				_merge = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name);
			// The enum is written through the same WriteElement call used for the other fields.
			writer.WriteElement(_xml_element_PropertyType, _propertyType);
			writer.WriteElement(_xml_element_Value, _value);
			writer.WriteElement(_xml_element_Merge, _merge);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			// Uses XmlWriterExtensions.EnumText for the enum text, rather than the ToString used
			// for enum fields elsewhere in these files.
			jObject[_json_property_propertyType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_propertyType);
			jObject.AddCIMObjectProperty(_json_property_value, _value, settings);
			jObject.AddValueProperty(_json_property_merge, _merge, false);
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetEnumMember(_json_property_propertyType, ref _propertyType);
			// Reads the nested value with the abstract type as the type argument and passes the
			// settings along.
			jObject.TrySetCIMObjectMember<CIMKnowledgeGraphPropertyValue>(_json_property_value, ref _value, settings);
			jObject.TrySetSimpleMember(_json_property_merge, ref _merge);
		}
		#endregion
	}
}
