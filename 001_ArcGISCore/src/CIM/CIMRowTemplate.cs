using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Adds no fields of its own. Every serialisation path defers wholly to CIMBasicRowTemplate,
	/// and this type exists mainly to carry its own CLSID and typed FromJson and Clone.
	/// </summary>
	public class CIMRowTemplate : CIMBasicRowTemplate
	{

		#region Xml Serialization
		/// <summary>
		/// An element is claimed only when the base claims it. Everything else returns false.
		/// </summary>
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
		#endregion

		#region Json Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		/// <summary>
		/// This method takes a JSON string and generates a new CIM instance (anonymous type) by deserializing the property values in the JSON to new managed object instances.
		/// </summary>
		/// <param name="json">A string containing the serialized CIM definition of the object.</param>
		/// <param name="settings">Custom serialization settings to specify how the class fields are serialized.</param>
		/// <returns>The deserialized object.</returns>
		public static CIMRowTemplate FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRowTemplate>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// This method creates an (anonymous type) copy of the current CIM instance.
		/// </summary>
		/// <returns>The instance that is cloned by Clone() will be of the same type as the current instance (e.g. CIMPolygonSymbol).</returns>
		public CIMRowTemplate Clone()
		{
			// Copies through a JSON round trip, so the clone holds only what the base JSON paths
			// carry.
			return ProJsonUtils.Clone<CIMRowTemplate>(this);
		}
		#endregion

		#region Binary Serialization

		#region Constants

		/// <summary>
		/// Identifies this type in binary data. It must stay distinct from the base type's CLSID so
		/// a reader can tell the two apart.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("caec9988-e7d7-46a3-bd99-e7262b4e7fbc");

		#endregion

		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			// NOTE: in order to support polymorphism the CLSID was read
			// by the caller and was used to create this instance.  We don't
			// need to read it here as well.

			base.Deserialize(reader);
		}

		/// <summary>
		/// Writes its own CLSID, then stops the base from writing a second one.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
		}

		#endregion
		#endregion
	}
}
