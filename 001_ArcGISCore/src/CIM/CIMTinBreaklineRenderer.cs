using System;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Breakline style for TIN surfaces. It adds nothing to the unique-value base, so only its
	/// class id marks the type in binary.
	/// </summary>
	public class CIMTinBreaklineRenderer : CIMTinUniqueValueRenderer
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
		/// Passes everything to the base, and reports an element as unhandled when the base does.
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
		public new static CIMTinBreaklineRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMTinBreaklineRenderer>(settings);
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
		public new CIMTinBreaklineRenderer Clone()
		{
			return ProJsonUtils.Clone<CIMTinBreaklineRenderer>(this);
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
		/// The class id is written once at the top level; the base always gets false so no second
		/// id appears.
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
		/// Fixed binary type id identifying this renderer; changing it breaks loading of existing
		/// binary data.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("0C308FC3-8DB6-483C-8B1C-68ED2861B87E");
		#endregion
	}
}
