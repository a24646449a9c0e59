using System;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Unique-value point-attribute style for terrain. It declares no members, so its content is
	/// the unique-value base's; it is told apart in binary only by its class id.
	/// </summary>
	public class CIMTerrainPointAttributeUniqueRenderer : CIMTinUniqueValueRenderer
	{
		#region Constants

		#region Xml element name constants
		#endregion

		#region Json name constants
		#endregion
		#endregion


		#region Fields
		#endregion

		#region Properties
		#endregion

		#region XML Deserialization
		/// <summary>
		/// Handles nothing beyond the base, and unknown elements fall through as false.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			return false;
		}
		#endregion

		#region XML Serialization
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion

		#region JSON Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		#endregion

		#region JSON Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#endregion
		#region JSON methods
        /// <summary> 
        /// A static method that converts the supplied json string into a CIMObject.
        /// </summary>
        /// <param name="json">CIMObject in JSON Format.</param>
        /// <param name="settings">JSON deserialization settings. If null, CIMObject will 
        /// be deserialized using <see href="HtmlFile/HtmlFile.html#DeserializationConventions">default de-serialization conventions</see>.
        /// </param>
		/// <returns>CIMObject</returns>
		public new static CIMTerrainPointAttributeUniqueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMTerrainPointAttributeUniqueRenderer>(settings);
		}
        /// <summary> 
        /// An instance method that converts the supplied CIMObject into a json string.
        /// </summary>
        /// <param name="settings">JSON serialization settings. If null, CIMObject will 
        /// be serialized using <see href="HtmlFile/HtmlFile.html#DeserializationConventions">default serialization conventions</see>.
        /// </param>
		/// <returns>CIMObject in JSON format</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
        /// <summary> 
        /// Deep Copies the existing object.
        /// </summary>
		/// <returns>CIMObject</returns>
		public new CIMTerrainPointAttributeUniqueRenderer Clone()
		{
			return ProJsonUtils.Clone<CIMTerrainPointAttributeUniqueRenderer>(this);
		}
		#endregion JSON methods

		#region Binary Deserialization
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// The class id goes first, and only once, because the base is always called with false.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
		}
		#endregion

		#region CLSID
		/// <summary>
		/// Fixed binary type id that must stay stable for existing data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("E8E576D3-91EF-49F4-92CC-6858E4DDC8F6");
		#endregion
	}
}
