using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>Non-spatial property for a Knowledge graph median symbol's text override.</summary>
	public class CIMKnowledgeGraphNonspatialProperty : CIMKnowledgeGraphProperty
	{
		#region Protected Methods
		/// <summary>
		/// Adds no elements of its own. Returning false tells the caller that this element was not
		/// handled here.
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

		#region Public JSON Methods
		/// <summary> Creates a new <see cref="CIMKnowledgeGraphNonspatialProperty"/> object from a JSON string. </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings"> Optional deserialization settings.</param>
		public static CIMKnowledgeGraphNonspatialProperty FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphNonspatialProperty>(json, settings);
		/// <summary>The object as a JSON string</summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		/// <summary>Creates a deep copy of this object.</summary>
		public CIMKnowledgeGraphNonspatialProperty Clone() => ProJsonUtils.Clone<CIMKnowledgeGraphNonspatialProperty>(this);
		#region Deserialize
		/// <summary>Deserializes the object given the Specified binary content.</summary>
		///<remarks>Do not call this member directly. It is intended to be called by the Deserialize factory method.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}
		#endregion
		#region Serialize
		/// <summary>
		/// Serializes the object to compact binary form.
		/// </summary>
		///<remarks>Do not call this method directly. It is intended to be called by the Serialize factory method.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only this concrete class writes the tag. It passes false down so the abstract base
			// adds none, giving one GUID followed by the base fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
		}
		#endregion
		#endregion Public JSON Methods

        /// <summary> Constructor. </summary>
		public CIMKnowledgeGraphNonspatialProperty() { }

		#region Protected

		/// <summary>
		/// Type tag for this class in compact binary form, written ahead of the fields. Deserialize
		/// below reads no GUID, so the stream is already past the tag when it runs. Content written
		/// with this value would no longer match the class if the value changed.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2462508033u, 7373, 16744, 150, 117, 122, 14, 137, 202, 103, 238);

		#endregion		
	}
}
