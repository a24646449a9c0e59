/*
 * Abstract base for knowledge graph property values, with no fields of its own. Each override only
 * forwards to CIMObject, which gives subclasses such as the ID value a base to chain through.
 * CIMKnowledgeGraphProperty.Value is declared with this type.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents the value of a knowledge graph property.
	/// </summary>
	public abstract class CIMKnowledgeGraphPropertyValue : CIMObject
	{
		#region  XML deserialization override methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Anything CIMObject does not consume is reported as unhandled.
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
	}
}
