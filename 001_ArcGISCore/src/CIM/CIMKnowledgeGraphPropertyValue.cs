using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary> Contains infomation for a specific FDO property to build a label off from.</summary>
	public abstract class CIMKnowledgeGraphPropertyValue : CIMObject
	{

		#region Protected Methods
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion Protected Methods

		#region Internal Methods
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion Internal Methods

		#region Internal Serialize/Deserialize
		/// <summary>Deserializes the object given the Specified binary content.</summary>
		///<remarks>Do not call this member directly. It is intended to be called by the Deserialize factory method.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			// This class has no fields of its own. Every override only forwards to CIMObject, so
			// its binary content is just the base fields.
			base.Deserialize(reader);
		}
		/// <summary>
		/// Serializes the object to compact binary form.
		/// </summary>
		///<remarks>Do not call this method directly. It is intended to be called by the Serialize factory method.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// No type tag is written here even when writeCLSID is true. Concrete subclasses write
			// their own tag before calling in.
			base.Serialize(writer, false);
		}
		#endregion

		protected CIMKnowledgeGraphPropertyValue() {}
	}

}
