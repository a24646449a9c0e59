#pragma warning disable 1591
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal;
using ArcGIS.Core.Internal;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// TINFaceClassBreaksRenderer.
  /// </summary>
  public  class CIMTinFaceClassBreaksRenderer : CIMTinColorRampRenderer
  {
		#region ToXml
		/// <summary>
		/// Reads an xml element
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if successful. False otherwise</returns>
		/// <exception cref="ArgumentNullException">if a required element is not present</exception>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// This renderer adds no elements of its own; all XML reading is left to the base, and
			// false means the element is unknown at every level.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes xml element
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <exception cref="ArgumentNullException">if a required element is not set</exception>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
		}
		#endregion ToXml

		#region ToJson
		/// <summary>
		/// No members are added here; JSON content is exactly what the base writes.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
		}
		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		
		/// <summary>
		/// Converts a json-serialized TINFaceClassBreaksRenderer to a TINFaceClassBreaksRenderer
		/// </summary>
		/// <param name="json">json-serialization of a TINFaceClassBreaksRenderer</param>
		/// <param name="settings">settings to tweak the deserialization process</param>
		/// <returns>The corresponding typed-object</returns>
		public static CIMTinFaceClassBreaksRenderer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMTinFaceClassBreaksRenderer>(json, settings);

		/// <summary>
		/// Returns a json string that represents the CIMTinFaceClassBreaksRenderer
		/// </summary>
		/// <param name="settings">settings to tweak the serialization process</param>
		/// <returns>The json-serialized form of the CIMTinFaceClassBreaksRenderer</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		#endregion ToJson

		#region Clone
		/// <summary>
		/// Creates a clone of the current object.
		/// </summary>
		/// <returns>An object clone.</returns>
		public CIMTinFaceClassBreaksRenderer Clone()
		{
			return (CIMTinFaceClassBreaksRenderer)ProJsonUtils.Clone(this);
		}
		#endregion Clone

		#region ToBinary
		/// <summary>
		/// The binary identifier is all that tells this type apart from other renderers sharing the
		/// same base data, so it must stay unique and unchanged.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(734027418, 60782, 19116, 135, 31, 198, 243, 249, 94, 138, 165);

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// The base is told not to write its own identifier, so only this type's identifier
			// precedes the data.
			base.Serialize(writer, false);
		}
		#endregion ToBinary

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CIMTinFaceClassBreaksRenderer()
		{
		}
  }
}
#pragma warning restore 1591
