/*
 * Adds no fields to the abstract knowledge graph property; each override only forwards to the
 * base. Its XML and JSON content is therefore exactly the base's name, field type, value and merge
 * flag. Unlike its abstract base, this class is concrete, so it provides the typed FromJson and
 * Clone entry points.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents a property in a knowledge graph having a nonspatial value.
	/// </summary>
	public class CIMKnowledgeGraphNonspatialProperty : CIMKnowledgeGraphProperty
	{
		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// All recognition is done by the base; this class contributes no elements of its own.
			if (base.ReadXmlElement(reader))
				return true;

			// Returned for any element the base chain did not consume.
			return false;
		}
		#endregion

		#region XML serialization override methods
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion

		#region  JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		#endregion

		#region  JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion

		#region Factory methods
		public static CIMKnowledgeGraphNonspatialProperty FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Creates an instance of this concrete type from JSON text.
			return json.FromJson<CIMKnowledgeGraphNonspatialProperty>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphNonspatialProperty Clone()
		{
			// Returns a typed copy through the generic Clone extension.
			return this.Clone<CIMKnowledgeGraphNonspatialProperty>();
		}
		#endregion
	}
}
