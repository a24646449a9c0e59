/*
 * Adds one string, the data loading item name, to the general knowledge graph property value and
 * carries it through XML and JSON. Every read and write hands control to the base class first and
 * then handles this one extra field, so the base's content always comes before it in output. When
 * XML is read, the field is set directly rather than through the property, so loading raises no
 * change notification.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents the value of an ID property in the knowledge graph.
	/// </summary>
	public class CIMKnowledgeGraphIDPropertyValue : CIMKnowledgeGraphPropertyValue
	{
		/// <summary>
		/// Reading matches incoming elements and keys against these exact names, so renaming either
		/// constant stops existing documents from loading this field.
		/// </summary>
		private const string _xml_element_DataLoadingItemName = "DataLoadingItemName";
		private const string _json_property_dataLoadingItemName = "dataLoadingItemName";

		#region  Private Members
		private string _dataLoadingItemName;
		#endregion

		public string DataLoadingItemName
		{
			get => _dataLoadingItemName;
			set
			{
				_dataLoadingItemName = value;
				// The XML element constant doubles as the change-notification name; this works
				// because its text equals the property name.
				RaisePropertyChanged(_xml_element_DataLoadingItemName);
			}
		}

		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base gets the first chance to consume the element; only if it declines is the
			// extra element checked here.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataLoadingItemName)
			{
				// Assigns the field directly, bypassing the setter, so no property-changed event
				// fires while loading.
				_dataLoadingItemName = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false reports the element as unrecognized by this class and its bases.
			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Written after the base's elements, which is the same order the reader sees them in.
			writer.WriteElement(_xml_element_DataLoadingItemName, _dataLoadingItemName);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_dataLoadingItemName, _dataLoadingItemName, true);
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Passing the field by reference writes it in place, so the setter and its
			// notification are skipped here as well.
			jObject.TrySetSimpleMember(_json_property_dataLoadingItemName, ref _dataLoadingItemName);
		}
		#endregion

		#region Factory methods
		public static CIMKnowledgeGraphIDPropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Delegates to the generic extension with this concrete type, so the result is typed
			// without a cast.
			return json.FromJson<CIMKnowledgeGraphIDPropertyValue>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphIDPropertyValue Clone()
		{
			// Typed wrapper over the generic Clone extension, so callers get this class back
			// rather than the base type.
			return this.Clone<CIMKnowledgeGraphIDPropertyValue>();
		}
		#endregion
	}
}
