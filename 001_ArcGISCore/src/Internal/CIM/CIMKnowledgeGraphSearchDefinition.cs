using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Basic information needed for performing a knowledge graph search.
	/// </summary>
	public class CIMKnowledgeGraphSearchDefinition : CIMObject
	{
		/// <summary>
		/// Each XML element name is also the PropertyChanged name. It must stay equal to the public
		/// property name, or listeners that match on the property name stop seeing the change.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_SearchString = "SearchString";
		private const string _xml_element_FilterSetting = "FilterSetting";
		/// <summary>
		/// JSON names are the camel-case forms of the XML names. Saved JSON is read back only by
		/// these exact strings, so renaming one leaves that member unread in existing documents.
		/// </summary>
		private const string _json_property_name = "name";
		private const string _json_property_searchString = "searchString";
		private const string _json_property_filterSetting = "filterSetting";

		private string _name;
		private string _searchString;
		private CIMKnowledgeGraphSearchFilterSetting _filterSetting;

		// Public properties
		/// <summary>
		/// The search model name. A search model defines the searchable properties
		/// for a knowledge graph.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// There is no equality check, so PropertyChanged is raised even when the same
				// value is assigned again.
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// The query string to be used for performing the search.
		/// </summary>
		public string SearchString
		{
			get
			{
				return _searchString;
			}
			set
			{
				_searchString = value;
				RaisePropertyChanged(_xml_element_SearchString);
			}
		}

		/// <summary>
		/// The search filter setting.
		/// </summary>
		public CIMKnowledgeGraphSearchFilterSetting FilterSetting
		{
			get
			{
				return _filterSetting;
			}
			set
			{
				_filterSetting = value;
				RaisePropertyChanged(_xml_element_FilterSetting);
			}
		}

		// XML Serialization
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class sees each element first, so inherited elements are consumed before
			// this class's names are tested.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SearchString)
			{
				_searchString = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FilterSetting)
			{
				// The whole filter object is replaced by the one read here; nothing is merged into
				// an existing filter.
				_filterSetting = reader.ReadCIMElement<CIMKnowledgeGraphSearchFilterSetting>();
				return true;
			}

			// False means neither this class nor its bases recognized the element, and the caller
			// decides what to do with it.
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, then Name, SearchString and FilterSetting in this
			// fixed order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_SearchString, _searchString);
			writer.WriteElement(_xml_element_FilterSetting, _filterSetting);
		}

		// JSON Serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonSerializationSettings settings)
		{
			// call the base serialize first
			base.Serialize(jObject, settings);

			// then serialize our properties
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_searchString, _searchString, true);
			// The settings are passed down so the nested filter is serialized with the same
			// options as this object.
			jObject.AddCIMObjectProperty(_json_property_filterSetting, _filterSetting, settings);
		}

		/// <summary>
		/// This mirrors Serialize: base members first, then the same three JSON names. Keep both
		/// lists in step when adding a member.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonDeserializationSettings settings)
		{
			// call the base deserialize first
			base.Deserialize(jObject, settings);

			// then deserialize our properties
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_searchString, ref _searchString);
			jObject.TrySetCIMObjectMember(_json_property_filterSetting, ref _filterSetting, settings);
		}

		// FromJson static convenience method
		/// <summary>
		/// Create a new instance of <see cref="CIMKnowledgeGraphSearchDefinition"/> from its JSON representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonDeserializationSettings"/> for deserialization.</param>
		/// <returns>A new instance of <see cref="CIMKnowledgeGraphSearchDefinition"/>.</returns>
		public static CIMKnowledgeGraphSearchDefinition FromJson(string json, Core.CIM.JsonDeserializationSettings settings = null)
			=> Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphSearchDefinition>(json, settings);

		// ToJson public method
		/// <summary>
		/// Returns the JSON representation of the instance.
		/// </summary>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonSerializationSettings"/> for serialization.</param>
		public override string ToJson(Core.CIM.JsonSerializationSettings settings = null)
			=> Core.CIM.JsonUtils.ToJson(this, settings);

		// Clone
		/// <summary>
		/// Create a CIM clone of this Definition.
		/// </summary>
		/// <returns>A copy of this Definition with that shares no references.</returns>
		public CIMKnowledgeGraphSearchDefinition Clone()
			=> Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphSearchDefinition>(this);
	}
}
