using System;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Elevation point style for terrain, built on the color-ramp base with no members of its own;
	/// this type and the graduated style share the same base, so only their class ids separate them
	/// in binary.
	/// </summary>
	public class CIMTerrainPointElevationRenderer : CIMTinColorRampRenderer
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
		/// Reads only what the base reads, returning false for anything else.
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
		public new static CIMTerrainPointElevationRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMTerrainPointElevationRenderer>(settings);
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
		public new CIMTerrainPointElevationRenderer Clone()
		{
			return ProJsonUtils.Clone<CIMTerrainPointElevationRenderer>(this);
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
		/// The id is written ahead of the base fields when requested, and never by the base, since
		/// the base always gets false.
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
		/// Binary type id; must never change once data has been saved.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("7A28F801-5B8C-4D21-BA14-C4EE371EEDF0");
		#endregion
	}
}
