/*
 * Stores a named openCypher query and a provenance behavior setting, and maps them to XML elements
 * and JSON keys. The query text is kept as a plain string, and nothing here parses or checks it.
 * The enum is written to JSON as its member name and read back by name, so renaming an enum member
 * changes the stored text. The setters raise change notifications named by the XML element
 * constants, while XML and JSON reading assign the fields directly.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents a query definition in a knowledge graph.
	/// </summary>
	public class CIMKnowledgeGraphQueryDefinition : CIMObject
	{
		private const string _xml_element_Name = "Name";
		private const string _xml_element_OpenCypherQuery = "OpenCypherQuery";
		private const string _xml_element_ProvenanceBehavior = "ProvenanceBehavior";
		private const string _json_property_name = "name";
		private const string _json_property_openCypherQuery = "openCypherQuery";
		private const string _json_property_provenanceBehavior = "provenanceBehavior";

		#region  Private Members
		private string _name;
		/// <summary>
		/// Stored verbatim from the setter, from XML or from JSON.
		/// </summary>
		private string _openCypherQuery;
		/// <summary>
		/// Starts at the enum's zero-valued member until set or read.
		/// </summary>
		private ProvenanceBehavior _provenanceBehavior;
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

		public string OpenCypherQuery
		{
			get => _openCypherQuery;
			set
			{
				_openCypherQuery = value;
				RaisePropertyChanged(_xml_element_OpenCypherQuery);
			}
		}

		public ProvenanceBehavior ProvenanceBehavior
		{
			get => _provenanceBehavior;
			set
			{
				_provenanceBehavior = value;
				RaisePropertyChanged(_xml_element_ProvenanceBehavior);
			}
		}

		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is tried first; only elements it declines are matched against these
			// three names.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_OpenCypherQuery)
			{
				// Assigned directly, so loading a query raises no change notification.
				_openCypherQuery = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ProvenanceBehavior)
			{
				_provenanceBehavior = reader.ReadBasicElement<ProvenanceBehavior>();
				return true;
			}

			// Returned for element names this class does not know.
			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Written after the base's elements in declaration order.
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_OpenCypherQuery, _openCypherQuery);
			writer.WriteElement(_xml_element_ProvenanceBehavior, _provenanceBehavior);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_openCypherQuery, _openCypherQuery, true);
			// Written as the enum member name through ToString, matching the name-based read in
			// Deserialize.
			jObject[_json_property_provenanceBehavior] = _provenanceBehavior.ToString();
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_openCypherQuery, ref _openCypherQuery);
			// Reads the enum back by member name into the field by reference.
			jObject.TrySetEnumMember(_json_property_provenanceBehavior, ref _provenanceBehavior);
		}
		#endregion

		#region Factory methods
		public static CIMKnowledgeGraphQueryDefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses JSON text into a new instance of this class through the generic extension.
			return json.FromJson<CIMKnowledgeGraphQueryDefinition>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphQueryDefinition Clone()
		{
			// Returns a typed copy through the generic Clone extension.
			return this.Clone<CIMKnowledgeGraphQueryDefinition>();
		}
		#endregion
	}
}
