using System;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Graduated point-attribute style for terrain. It adds no members, so every format holds only
	/// the color-ramp base data; only the class id written to binary tells it apart from the other
	/// color-ramp types.
	/// </summary>
	public class CIMTerrainPointAttributeGraduatedRenderer : CIMTinColorRampRenderer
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
		/// Nothing of its own to read; the result is whatever the base reports for the element.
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
		public new static CIMTerrainPointAttributeGraduatedRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMTerrainPointAttributeGraduatedRenderer>(settings);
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
		public new CIMTerrainPointAttributeGraduatedRenderer Clone()
		{
			return ProJsonUtils.Clone<CIMTerrainPointAttributeGraduatedRenderer>(this);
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
		/// Writes its own id when asked, then the base with false so the id is not written a second
		/// time.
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
		/// Fixed binary type id; changing it orphans existing binary data.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("F0916A47-DA40-4B22-B2BB-678921776C2F");
		#endregion
	}
}
