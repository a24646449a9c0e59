using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Filter setting for knowledge graph search.
	/// </summary>
	public class CIMKnowledgeGraphSearchFilterSetting : CIMObject
	{
		private const string _xml_element_Scope = "Scope";
		private const string _xml_element_TypeNames = "TypeNames";
		private const string _json_property_scope = "scope";
		private const string _json_property_typeNames = "typeNames";

		/// <summary>
		/// A new instance holds 0 here, which matches no member of KnowledgeGraphSearchFilterScope,
		/// since its members start at 1. Serialize writes the scope with ToString, so an unset
		/// scope is written as "0". A set scope is written by member name, for example
		/// "Relationships".
		/// </summary>
		private KnowledgeGraphSearchFilterScope _scope;
		/// <summary>
		/// TypeNames returns this same array, not a copy. Changing its elements in place raises no
		/// PropertyChanged but still changes what is serialized.
		/// </summary>
		private string[] _typeNames;

		// Public properties

		/// <summary>
		/// The scope of the filter to be applied to search results.
		/// </summary>
		public KnowledgeGraphSearchFilterScope Scope
		{
			get
			{
				return _scope;
			}
			set
			{
				_scope = value;
				RaisePropertyChanged(_xml_element_Scope);
			}
		}

		/// <summary>
		/// The set of types to be included in the search results based on the
		/// provided <see cref="Scope"/>.
		/// </summary>
		/// <remarks>
		/// <para><b>Examples:</b></para>
		/// <para>1. To filter for entities only, you can set <see cref="Scope"/> to
		/// <see cref="KnowledgeGraphSearchFilterScope.Entities"/> and specify the type names.</para>
		/// <para>2. To filter for relationships only, you can set <see cref="Scope"/> to
		/// <see cref="KnowledgeGraphSearchFilterScope.Relationships"/> and specify the type names.</para>
		/// <para>3. To clear the filter, pass an empty array.</para>
		/// </remarks>
		public string[] TypeNames
		{
			get
			{
				return _typeNames;
			}
			set
			{
				_typeNames = value;
				RaisePropertyChanged(_xml_element_TypeNames);
			}
		}

		// XML Serialization
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Scope)
			{
				_scope = reader.ReadBasicElement<KnowledgeGraphSearchFilterScope>();
				return true;
			}

			if (reader.Name == _xml_element_TypeNames)
			{
				// The array read here replaces the whole previous array.
				_typeNames = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Scope, _scope);
			// Type names are written as an array element, unlike Scope, which is written as a
			// single value.
			writer.WriteArrayElement(_xml_element_TypeNames, _typeNames);
		}

		// JSON Serialization
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonSerializationSettings settings)
		{
			// call the base serialize first
			base.Serialize(jObject, settings);

			// then serialize our properties
			jObject[_json_property_scope] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_scope);
			jObject.AddSimpleArrayProperty(_json_property_typeNames, _typeNames);
		}

		/// <summary>
		/// Deserialize reads the same two JSON names that Serialize writes, so a rename must be
		/// made in both places.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
			Core.CIM.JsonDeserializationSettings settings)
		{
			// call the base deserialize first
			base.Deserialize(jObject, settings);

			// then deserialize our properties
			jObject.TrySetEnumMember(_json_property_scope, ref _scope);
			jObject.TrySetSimpleArrayMember(_json_property_typeNames, ref _typeNames);
		}

		// FromJson static convenience method
		/// <summary>
		/// Create a new instance of <see cref="CIMKnowledgeGraphSearchFilterSetting"/> from its JSON representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonDeserializationSettings"/> for deserialization.</param>
		/// <returns>A new instance of <see cref="CIMKnowledgeGraphSearchFilterSetting"/>.</returns>
		public static CIMKnowledgeGraphSearchFilterSetting FromJson(string json, Core.CIM.JsonDeserializationSettings settings = null)
			=> Core.CIM.JsonUtils.FromJson<CIMKnowledgeGraphSearchFilterSetting>(json, settings);

		// ToJson public method
		/// <summary>
		/// Returns the JSON representation of the instance.
		/// </summary>
		/// <param name="settings">Optional <see cref="Core.CIM.JsonSerializationSettings"/> for serialization.</param>
		public override string ToJson(Core.CIM.JsonSerializationSettings settings = null)
			=> Core.CIM.JsonUtils.ToJson(this, settings);

		// Clone
		/// <summary>
		/// Create a CIM clone of this Filter Setting.
		/// </summary>
		/// <returns>A copy of this Filter Setting with that shares no references.</returns>
		public CIMKnowledgeGraphSearchFilterSetting Clone()
			=> Core.CIM.JsonUtils.Clone<CIMKnowledgeGraphSearchFilterSetting>(this);
	}
}
